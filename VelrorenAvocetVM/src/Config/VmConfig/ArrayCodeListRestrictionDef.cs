/*
 * Keeps a list of code-list restrictions and exposes it in two ways: as a live List for code,
 * hidden from XML, and as an array property for XmlSerializer. The array property's setter
 * rebuilds the list and drops null entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Config.VmConfig
{
    public class ArrayCodeListRestrictionDef
    {
        private List<CodeListRestrictionDef> _restrictions;

        public ArrayCodeListRestrictionDef()
        {
            _restrictions = new List<CodeListRestrictionDef>();
        }

        [XmlIgnore]
        public List<CodeListRestrictionDef> CodeListRestrictions
        {
            get { return _restrictions; }
            set { _restrictions = value; }
        }

        private void _AddRestrictions(CodeListRestrictionDef item)
        {
            if (item != null)
            {
                _restrictions.Add(item);
            }
        }
        public CodeListRestrictionDef[] CodeListRestrictionsForXml
        {
            get { return _restrictions.ToArray(); }
            set
            {
                // Clear empties whatever list _restrictions currently refers to, so a list passed
                // in through CodeListRestrictions is emptied in place rather than replaced.
                _restrictions.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _AddRestrictions(item);
                    }
                }
            }
        }
    }
}
