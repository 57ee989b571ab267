/*
 * Uses uint as the base type because this error code is larger than Int32 can hold.
 */
namespace Velroren.AvocetVM.Client.UI
{
    #region --- Classes ---

    public enum SystemErrorCodes : uint
    {
        CLIPBRD_E_CANT_OPEN = 0x800401D0
    }

    #endregion
}
