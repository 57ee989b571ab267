/*
 * Four string constants naming override commands, for comparing against command names held as
 * text.
 */
namespace Velroren.AvocetVM.Config
{
    public class OverrideCommands
    {
        public const string Delete = "Delete";
        public const string Hide = "Hide";
        public const string Merge = "Merge";
        public const string Replace = "Replace";
    }
}
