using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Data;
using System.Xml.Linq;
using System.Xml.XPath;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Resources;


namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// An (itemType/id) combination containing properties which can be applied to any Item instance passed in.
	/// </summary>
	public class ItemTemplate
	{
		#region FIELDS

		private string _id;
		private ItemTemplateType _templateType;
		private string _typeName;
		private bool _hidden = false;
		private string _label;
		private string _unitSystem;

		private Dictionary<string, ItemPropertyTemplate> _propTemplateLookup = new Dictionary<string, ItemPropertyTemplate>();
		private Dictionary<string, ItemMandatoryPropertyTemplate> _mandatoryLookup = new Dictionary<string, ItemMandatoryPropertyTemplate>();

		#endregion //FIELDS

		#region CONSTRUCTORS

		/// <summary>
		/// Dummy constructor to comply with deserialization requirements.
		/// </summary>
		private ItemTemplate()
		{
		}

		/// <summary>
		/// Normal constructor.
		/// </summary>
		public ItemTemplate(XElement node)
		{
			// A missing or unknown templateType makes the whole template unusable, so construction
			// throws rather than guessing.
			ItemTemplateType? templateType = MiscUtils.GetEnumValue<ItemTemplateType>(node.SafeAttr("templateType"));
			if (templateType != null)
			{
				this._templateType = (ItemTemplateType)templateType;
			}
			else
			{
				throw new VmLogicalException(string.Format("ItemTemplateType could not be determined.  TemplateType={0}.", node.SafeAttr("templateType")));
			}

			this._id = node.SafeAttr("id");
			this._typeName = node.SafeAttr("typeName");
			this._hidden = node.SafeBool("hidden", false);

			string resourceId = node.SafeAttr("resourceId", "");
			// Without a text attribute the id is used as the label fallback.
			string defaultResourceValue = node.SafeAttr("text", this._id);
			this._label = ResMgr.GetString(resourceId, defaultResourceValue);

			this._unitSystem = node.SafeAttr("unitSystem", "");

			// Load in up all the property templats
			foreach (XElement propertyNode in node.XPathSelectElements("./property"))
			{
				string propName = propertyNode.SafeAttr("name", "");
				string propValue = propertyNode.SafeAttr("value", "");
				try
				{
					ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(this._typeName, propName);
					// A null definition yields no value here, so the property is
					// skipped by the null check below.
					object oVal = propDef != null ? DataUtils.ToDbPropertyValue(propValue, propDef.Type) : null;
					// Values that convert to null are left out of the lookup, so such properties
					// are neither applied nor compared.
					if (propDef != null && oVal != null)
					{
						ItemPropertyTemplate itemPropTemplate = new ItemPropertyTemplate(propDef, oVal);
						// Dictionary.Add throws on a repeated property name in the same template;
						// that ArgumentException is not caught.
						this._propTemplateLookup.Add(itemPropTemplate.PropertyName, itemPropTemplate);
					}
					
				}
				catch (ItemPropertyDefMissingException)
				{
					// The metadata for the type defined by the template could not be located by PropertyName.
					// We will be unable to do anything with this template so give it up as a loss.
				}
				catch (ItemDefMissingException)
				{
					// The metadata for the type defined by the template could not be located.
					// We will be unable to do anything with this template so give it up as a loss.
				}
			}

			//Load in up the mandatory property settings
			foreach (XElement propertyNode in node.XPathSelectElements("./mandatoryProperty"))
			{
				string propName = propertyNode.SafeAttr("name", "");
				try
				{
					ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(this._typeName, propName);
					if (propDef != null)
					{
						ItemMandatoryPropertyTemplate itemPropTemplate = new ItemMandatoryPropertyTemplate(propDef);
						// A repeated mandatoryProperty name also throws here.
						this._mandatoryLookup.Add(itemPropTemplate.PropertyName, itemPropTemplate);
					}
				}
				catch (ItemPropertyDefMissingException)
				{
					// The metadata for the type defined by the template could not be located by PropertyName.
					// We will be unable to do anything with this template so give it up as a loss.
				}
				catch (ItemDefMissingException)
				{
					// The metadata for the type defined by the template could not be located.
					// We will be unable to do anything with this template so give it up as a loss.
				}
			}
		}

		#endregion //CONSTRUCTORS

		#region PROERPTIES

		/// <summary>
		/// This is the itemType this template can be used on e.g. Well, Wellbore, Data, etc.
		/// </summary>
		public string TypeName
		{
			[DebuggerStepThrough]
			get { return _typeName; }
		}

		/// <summary>
		/// Type is either Default, SubType, or Operation
		/// </summary>
		public ItemTemplateType TemplateType
		{
			get { return _templateType; }
		}

		/// <summary>
		///  "hidden"
		/// </summary>
		public bool Hidden
		{
			[DebuggerStepThrough]
			get { return _hidden; }
		}

		/// <summary>
		/// This is the ...//itemTemplates/itemTemplate/@id element
		/// </summary>
		public string Id
		{
			get { return _id; }
		}

		/// <summary>
		/// This is the external (human) readable identifier for this particular node.
		/// </summary>
		public string Label
		{
			[DebuggerStepThrough]
			get { return _label; }
		}

		/// <summary>
		/// Units can have unique values per item 
		/// </summary>
		public string UnitSystem
		{
			[DebuggerStepThrough]
			get { return _unitSystem; }
		}

		/// <summary>
		/// This is a collection of ItemPropertyTemplate objects.  This object focuses on actually storing the the proerpty metadata.
		/// </summary>
		public ICollection<ItemPropertyTemplate> PropertyTemplates
		{
			get { return this._propTemplateLookup.Values; }
		}

		/// <summary>
		/// Property Templates 
		/// </summary>
		public ICollection<ItemMandatoryPropertyTemplate> MandatoryPropertyTemplates
		{
			get { return this._mandatoryLookup.Values; }
		}
		#endregion //PROPERTIES

		#region PUBLIC_METHODS

		public bool ContainsMandatoryPropertyTemplate(string propertyName)
		{
			bool retVal = false;
			// A null name would make ContainsKey throw, so it is answered as false instead.
			if (propertyName != null)
			{
				retVal = this._mandatoryLookup.ContainsKey(propertyName);
			}
			return retVal;
		}

		#endregion //PUBLIC_METHODS
	}
}
