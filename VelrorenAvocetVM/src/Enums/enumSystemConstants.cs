/*
 * System-wide constants: a fixed system key and codes, -1 as the invalid-index marker, and two SQL
 * error numbers. CodeList has the same text as ItemCoreTables.CodeList.
 */
namespace Velroren.AvocetVM.Enums
{
    public class SystemConstants
    {
        public const string SystemId = "SystemIdBlobKey.............FILL";
        public const string Unknown = "UNKNOWN";
        public const string CodeList = "CODE_LIST";
    }

    public class InvalidConsts
    {

        public const int InvalidIndex = -1;

    }

    public class SQLErrorNumber
    {
        public const int SP_NOT_EXIST = 2812;
        public const int DEADLOACK = 1205;
    }
}
