/*
 * Two codes telling whether a grid report configuration is kept in a blob or a file.
 */
namespace Velroren.AvocetVM.Enums.Reports
{
    public class GridReportConfigLocation
    {
        public const string Blob = "BLOB";
        public const string File = "FILE";
    }
}
