namespace AvocetMobile.Shell.Utilities
{
    /// <summary>
    /// Names of the change intervals used by the shell.
    /// </summary>
    public static class EPWConstant
    {
        public const string EVENT = "EVENT";
    }
}
