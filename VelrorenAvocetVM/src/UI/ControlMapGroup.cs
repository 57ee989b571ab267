/*
 * Reads the attributes of a ControlMapGroup element, which ControlMapManager passes to every
 * ControlMap built inside that group. The public constructor reads TypeName, Prefix, Width and
 * AutoCreateControlIdBehavior and stores them through _Initialize. The values can't be changed
 * after construction.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.UI
{
    public class ControlMapGroup
    {
        private string _typeName;
        private string _prefix;
        private int? _width;
        private ControlMapAutoCreateControlIdBehavior? _autoCreateControlIdBehavior;

        private ControlMapGroup() { }

        /// <summary>
        /// A null node throws ArgumentNullException. TypeName and Prefix are read with null passed
        /// as the default for a missing attribute.
        /// </summary>
        public ControlMapGroup(XElement node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            string typeName = node.SafeXPathAttr("@TypeName", null);
            string prefix = node.SafeXPathAttr("@Prefix", null);
            int? width = node.NullableXPathInt("@Width");
            // The attribute text, which may be missing, is turned into the nullable enum by
            // GetEnumValue.
            ControlMapAutoCreateControlIdBehavior? autoCreateControlIdBehavior =
                node.SafeXPathAttr("@AutoCreateControlIdBehavior", null).GetEnumValue<ControlMapAutoCreateControlIdBehavior>();

            _Initialize(typeName, prefix, width, autoCreateControlIdBehavior);
        }

        private void _Initialize(string typeName, string prefix, int? width, ControlMapAutoCreateControlIdBehavior? autoCreateControlIdBehavior)
        {
            _typeName = typeName;
            _prefix = prefix;
            _width = width;
            _autoCreateControlIdBehavior = autoCreateControlIdBehavior;
        }

        public string TypeName { get { return _typeName; } }
        public string Prefix { get { return _prefix; } }
        public int? Width { get { return _width; } }
        public ControlMapAutoCreateControlIdBehavior? AutoCreateControlIdBehavior { get { return _autoCreateControlIdBehavior; } }
    }
}
