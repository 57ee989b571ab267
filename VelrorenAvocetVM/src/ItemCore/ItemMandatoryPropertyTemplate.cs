namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Simple container marking a property as mandatory.
	/// </summary>
	public class ItemMandatoryPropertyTemplate
	{
		ItemPropertyDef _propDef;

		/// <summary>
		/// Parameterless constructor kept for serialization.
		/// </summary>
		ItemMandatoryPropertyTemplate()
		{
			//Do nothing
		}

		public ItemMandatoryPropertyTemplate(ItemPropertyDef propDef)
		{
			this._propDef = propDef;
		}

		public string PropertyName
		{
			// Throws if built through the parameterless constructor and never given a definition.
			get { return this._propDef.Name; }
		}

		public ItemPropertyDef PropDef
		{
			get { return this._propDef; }
		}
	}
}
