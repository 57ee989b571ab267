namespace Velroren.AvocetVM.Enums
{
    /// <summary>
    /// Valid operators
    /// </summary>
    public enum CompareOperator
    {
        /// <summary>
        /// Equal to
        /// </summary>
        Equal,
        /// <summary>
        /// Not equal to
        /// </summary>
        NotEqual,
        /// <summary>
        /// greater than
        /// </summary>
        GreaterThan,
        /// <summary>
        /// greater than or equal too
        /// </summary>
        GreaterThanOrEqualTo,
        /// <summary>
        /// less than
        /// </summary>
        LessThan,
        /// <summary>
        /// less than or equal too
        /// </summary>
        LessThanOrEqualTo
    }
}
