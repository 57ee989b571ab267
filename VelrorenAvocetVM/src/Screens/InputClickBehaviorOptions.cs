/*
 * String constants for the two input click behaviors, compared by value.
 */
namespace Velroren.AvocetVM.Screens
{
    public class InputClickBehaviorOptions
    {
        public const string SelectAll = "SelectAll";
        public const string CursorAtPointer = "CursorAtPointer";

    }
}
