/*
 * Serializable record of one copyable property: an Id, two flags written as XML attributes that
 * both start false, and an untyped Value, with Clone returning a member-by-member copy.
 */
using System;
namespace Velroren.AvocetVM.UI
{
    [Serializable]
    public class CopyProperty : ICloneable
    {
        [System.Xml.Serialization.XmlAttribute("Id")]
        public string Id { get; set; }
        private bool _doNotCopy = false;
        [System.Xml.Serialization.XmlAttribute("DoNotCopy")]
        public bool DoNotCopy
        {
            get { return _doNotCopy; }
            set { _doNotCopy = value; }
        }
        private bool _show = false;
        [System.Xml.Serialization.XmlAttribute("Show")]
        public bool Show
        {
            get { return _show; }
            set { _show = value; }
        }
        public Object Value { get; set; }
        #region ICloneable Members

        public object Clone()
        {
            // Value is assigned, not duplicated, so for a reference-type Value the clone and the
            // original share one object.
            return new CopyProperty()
            {
                Id = this.Id,
                DoNotCopy = this.DoNotCopy,
                Show = this.Show,
                Value = this.Value
            };
        }
        #endregion


    }
}
