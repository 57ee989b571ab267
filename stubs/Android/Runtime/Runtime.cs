// Plain stand-in for the Android platform API (Android.Runtime and the framework Android.Resource
// constants), written from the app's calls; it renders nothing.
using System;
using System.Linq;

namespace Android.Runtime
{
    public interface IJavaObject { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class CharSequence
    {
        public static Java.Lang.ICharSequence[] ArrayFromStringArray(string[] val)
            => val?.Select(s => (Java.Lang.ICharSequence)new Java.Lang.String(s)).ToArray();
    }

    // The generated Resource classes here are all const ints with one id space, so there is
    // nothing to update at run time.
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    // Framework resources the app names. The values are this stand-in's own (0x0101xxxx range,
    // apart from the app's 0x7fxxxxxx ids); the stand-in knows what each one stands for.
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StateChecked = 0x01010001;
        }

        public sealed class Color
        {
            public const int Transparent = 0x01060001;
        }

        public sealed class Drawable
        {
            public const int IcDialogAlert = 0x01080001;
            public const int IcDialogInfo = 0x01080002;
            public const int IcMenuCloseClearCancel = 0x01080003;
            public const int IcMenuHelp = 0x01080004;
            public const int IcSearchCategoryDefault = 0x01080005;
        }

        public sealed class Id
        {
            public const int Home = 0x01020001;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090001;
            public const int SimpleListItemChecked = 0x01090002;
            public const int SimpleSpinnerDropDownItem = 0x01090003;
            public const int SimpleSpinnerItem = 0x01090004;
        }
    }
}
