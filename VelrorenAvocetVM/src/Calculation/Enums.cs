/*
 * Three enums: how a unit conversion is expressed, what kind of value a system constant holds, and
 * which unit system applies.
 */
namespace Velroren.AvocetVM.Calculation
{
    #region [1]SI Conversions
    public enum UnitOfMeasureConversionType
    {
        Factor,
        Fraction,
        Forumla
    }

    #endregion

    #region SystemConstantType
    public enum SystemConstantType
    {
        Undefined,
        Scalar,
        UnitValue,
        Text
    }

	#endregion

	#region UnitSystem
	public enum UnitSystem
	{
		Unspecified,
		Imperial,
		Metric
	}
#endregion
}
