/*
 * Distinguishes adding a new item from updating an existing one; Add is 0 and Update is 1.
 */
namespace AvocetMobile.Shell.Fragments
{
    public enum OperationMode : int
    {
        Add,
        Update
    }
}
