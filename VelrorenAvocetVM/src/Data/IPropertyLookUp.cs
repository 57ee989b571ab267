namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// Describes a lookup of a value through a property of a type
	/// </summary>
	public interface IPropertyLookUp
	{
		/// <summary>The type to look up</summary>
		string LookUpType { get; set; }

		/// <summary>The property of the type to look up</summary>
		string LookUpProperty { get; set; }

		/// <summary>The value to look up</summary>
		string LookUpValue { get; set; }
	}
}
