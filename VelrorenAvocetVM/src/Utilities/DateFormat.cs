namespace Velroren.AvocetVM.Utilities
{
    using System;

    /// <summary>
    /// Contains data format constants
    /// </summary>
    public static class DateFormat
    {
        /// <summary>
        /// Datetime format pattern at global and local scales
        /// </summary>
        public static string GlobalFull = @"yyyy-MM-dd\THH:mm:ss.fffffffzzz";

        /// <summary>
        /// Datetime format pattern at local scale
        /// </summary>
        public static string LocalFull = @"yyyy-MM-dd\THH:mm:ss.fffffff";

        /// <summary>
        /// Datetime format pattern at global and local scales
        /// </summary>
        public static string GlobalShort = @"yyyy-MM-dd\THH:mm:sszzz";

        /// <summary>
        /// Datetime format pattern at local scale
        /// </summary>
        public static string LocalShort = @"yyyy-MM-dd\THH:mm:ss";

        /// <summary>
        /// Pattern that represents day only.
        /// </summary>
        public static string Day = @"yyyy-MM-dd";

        /// <summary>
        /// Pattern that represents day only.
        /// </summary>
        public static string Lexicographical = @"yyyyMMdd";

        /// <summary>
        /// Pattern that represents DataTable Datetime only.
        /// </summary>
        public static string DataTableDateTimeTrim = @"yyyy-MM-dd HH:mm:ss:ff";

        /// <summary>
        /// Pattern that represents DataTable Datetime only.
        /// </summary>
        public static string DatatableDateTime = @"yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// DateTime Format Excel
        /// </summary>
        public static string DateTimeExcelFormat = "dd-MMM-yyyy hh:mm:ss tt";

        /// <summary>
        /// Date in the format Apr-2013
        /// </summary>
        public static string MonthAndYear = "MMM-yyyy";
    }
}
