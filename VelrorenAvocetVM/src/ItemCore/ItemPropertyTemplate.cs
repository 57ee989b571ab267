/*
 * Pairs a property definition with a value and checks whether an item or link holds that value at
 * a given time. Both DoPropertyValuesMatch overloads read the value by the template's property
 * name, compare it through DataUtils using the definition's type, and count missing metadata as a
 * match.
 */
using System;
using Velroren.AvocetVM.Utilities;



namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Simple container to associate a property with its value.
	/// </summary>
	public class ItemPropertyTemplate
	{
		ItemPropertyDef _propDef;
		object _value;

		/// <summary>
		/// Parameterless constructor kept for serialization.
		/// </summary>
		ItemPropertyTemplate()
		{
			//Do nothing
		}

		public ItemPropertyTemplate(ItemPropertyDef propDef, object value)
		{
			this._propDef = propDef;
			this._value = value;
		}

		public string PropertyName
		{
			get { return this._propDef.Name; }
		}

		public ItemPropertyDef PropDef
		{
			get { return this._propDef; }
		}

		public object Value
		{
			get { return this._value; }
		}

		/// <summary>
		/// A missing item or property definition makes the comparison impossible, so the method
		/// reports a match instead of failing; any other exception reaches the caller.
		/// </summary>
		public static bool DoPropertyValuesMatch(ItemLink link, DateTime asOf, ItemPropertyTemplate template)
		{
			bool doMatch = true;
			try
			{
				doMatch = DataUtils.ArePropertyValueEqual(
					link.GetPropertyValue(template.PropertyName, asOf),
					template.Value,
					template.PropDef.Type);
			}
			catch (ItemPropertyDefMissingException)
			{
				doMatch = true;
			}
			catch (ItemDefMissingException)
			{
				doMatch = true;
			}
			return doMatch;
		}

		/// <summary>
		/// Same rule as the link overload, applied to an item's value at asOf.
		/// </summary>
		public static bool DoPropertyValuesMatch(Item item, DateTime asOf, ItemPropertyTemplate template)
		{
			bool doMatch = true;
			try
			{
				doMatch = DataUtils.ArePropertyValueEqual(
					item.GetPropertyValue(template.PropertyName, asOf),
					template.Value,
					template.PropDef.Type);
			}
			catch (ItemPropertyDefMissingException)
			{
				doMatch = true;
			}
			catch (ItemDefMissingException)
			{
				doMatch = true;
			}
			return doMatch;
		}
	}
}
