using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Config.UiConfig
{
	/// <summary>
	/// Use to allow polymorphism of itemFilterDef between Viewmatrix side and Avocet side.
	/// </summary>
	public interface IItemFilterDef
	{
		/// <summary>
		/// Checks filterItem against this definition as of the given date, since type and property
		/// values can differ over time.
		/// </summary>
		bool IsItemOfTypeFilterDefinition(Item filterItem, DateTime asOfDate);

		List<FilterElementBase> FilterElements { get; set; }
	}
}
