namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// Constants naming the time zone a date time value is expressed in
    /// </summary>
    public static class DateTimeType
	{
        /// <summary>
        /// Constant for specifying if a date time value is in UTC
        /// </summary>
        public const string Utc = "UTC";

        /// <summary>
        /// Constant for specifying if the local time zone is to be used
        /// </summary>
        public const string Local = "Local";
	}
}
