using System;
using System.Linq;
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Velroren.AvocetVM.Config.VmConfig
{
    /// <summary>
    /// Configuration for one screen: which CoreVM to create, its title, toolbars and arguments. The
    /// XML element names are set in AppendXmlAttributeOverrides, not by attributes on the members.
    /// </summary>
    public class CoreConfigDef : VmConfigElementBase
    {
        #region Fields (6)

        private List<ArgsDef> _args = new List<ArgsDef>();

        private string _screenId;

        private string _screenLinkToolbarId;
        private string _titleRes;
        private string _titleText;
        private List<string> _toolbarSetIds = new List<string>();

        #endregion Fields

        #region Constructors (1)

        public CoreConfigDef()
        {
        }

        #endregion Constructors

        #region Properties (8)

        /// <summary>
        /// Reference to an existing ArgsDef
        /// </summary>
        /// <value>The args.</value>
        [XmlIgnore]
        public List<ArgsDef> Args
        {
            get { return _args; }
            set { _args = MiscUtils.ToList(value); }
        }

        /// <summary>
        /// Gets or sets the args for XML.
        /// </summary>
        /// <value>The args for XML.</value>
        public ArgsDef[] ArgsForXml
        {
            // An empty list becomes null so XmlSerializer writes no Args elements at all rather
            // than an empty group.
            get { return _args.Count <= 0 ? null : _args.ToArray(); }
            set { _args = MiscUtils.ToList(value); }
        }

        /// <summary>
        /// The id of the CoreVM (or derived) that should be created.
        /// </summary>
        /// <value>The screen Id.</value>
        public string ScreenId
        {
            get { return _screenId; }
            set { _screenId = value; }
        }

        /// <summary>
        /// The id of the ToolbarSetManager that should be used to associate one or more
        /// content toolbars with the resulting CoreVM.
        /// </summary>
        /// <value>The screen link toolbar Id.</value>
        public string ScreenLinkToolbarId
        {
            get { return _screenLinkToolbarId; }
            set { _screenLinkToolbarId = value; }
        }
        /// <summary>
        /// Gets or sets the title res.
        /// </summary>
        /// <value>The title res.</value>
        public string TitleRes
        {
            get { return _titleRes; }
            set { _titleRes = value; }
        }
        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        /// <value>The title text.</value>
        public string TitleText
        {
            get { return _titleText; }
            set { _titleText = value; }
        }

        /// <summary>
        /// A collection of strings which serve as keys to window toolbar lists.
        /// </summary>
        /// <value>The toolbar set Ids.</value>
        [XmlIgnore]
        public List<string> ToolbarSetIds
        {
            get { return _toolbarSetIds; }
            set { _toolbarSetIds = MiscUtils.ToList(value); }
        }

        /// <summary>
        /// The xml serializeable version of ToolbarSetIds
        /// </summary>
        /// <value>The toolbar set IDS for XML.</value>
        public string[] ToolbarSetIdsForXml
        {
            // Returning null when there are no ids keeps empty toolbarSet elements out of the
            // written XML.
            get { return (_toolbarSetIds.Count <= 0 ? null : _toolbarSetIds.ToArray()); }
            set { _toolbarSetIds = MiscUtils.ToList(value); }

        }
        #endregion Properties

        #region Methods (2)

        // Public Methods (1) 

        /// <summary>
        /// Appends the XML attribute overrides.
        /// </summary>
        /// <returns>XmlAttributeOverrides.</returns>
        /// <param name="xao">Xao.</param>
        /// <param name="formatVersion">Format version.</param>
        /// <param name="isSerializing">If set to <c>true</c> is serializing.</param>
        public static new XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, Boolean isSerializing)
        {
            // Base and ArgsDef overrides are added first so one XmlAttributeOverrides covers every
            // type this element can contain when it is read or written.
            xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            xao = ArgsDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            var headType = typeof(CoreConfigDef);
            // These map property names to element names such as "screen" and "toolbarSet".
            // Renaming a property without changing its string here breaks reading of existing
            // config files.
            xao.AppendElementAttributeOverride(headType, "ScreenId", "screen");
            xao.AppendElementAttributeOverride(headType, "ToolbarSetIdsForXml", "toolbarSet");
            xao.AppendElementAttributeOverride(headType, "ScreenLinkToolbarId", "screenLinkToolbar");
            xao.AppendElementAttributeOverride(headType, "TitleText", "text");
            xao.AppendElementAttributeOverride(headType, "TitleRes", "titleRes");
            xao.AppendElementAttributeOverride(headType, "ArgsForXml", "Args");

            return xao;
        }

        // Protected Methods (1) 

        /// <summary>
        /// Copies for XML clone.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="deep">Deep.</param>
	    protected override void CopyForXmlClone(VmConfigElementBase source, Boolean deep)
        {
            base.CopyForXmlClone(source, deep);

            var casted = source as CoreConfigDef;
			if (null != casted)
            {
				_screenId = casted._screenId;
				_titleRes = casted._titleRes;
				_titleText = casted._titleText;
				_screenLinkToolbarId = casted._screenLinkToolbarId;
                // A shallow clone copies only the scalar fields and keeps the new instance's own
                // empty lists. Only a deep clone copies the toolbar ids and clones each ArgsDef.
                if (deep)
                {
                    _toolbarSetIds = MiscUtils.ToList(casted._toolbarSetIds);
                    _args = casted._args.GetXmlClones(deep).ToList();
                }
            }
        }

        #endregion Methods
    }
}
