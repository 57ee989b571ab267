// Plain stand-in for the Android platform API (Java.* binding types), written from the app's calls;
// it renders nothing. Java objects here are ordinary .NET objects.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }

    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing releases nothing in this stub, unlike Xamarin.Android, where disposing a
        /// Java.Lang.Object releases its reference to the Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public virtual bool Equals(Object o) => base.Equals(o);

        public static implicit operator Object(string s) => s == null ? null : new String(s);

        public static implicit operator Object(int v) => new Integer(v);
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string s) { _value = s ?? string.Empty; }

        public int Length() => _value.Length;

        public override string ToString() => _value;

        public override bool Equals(object obj) => obj is String s ? s._value == _value : obj is string t && t == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }

    // Box for an int handed to an Object-typed parameter (implicit conversion above).
    internal sealed class Integer : Object
    {
        internal readonly int Value;

        internal Integer(int value) { Value = value; }

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is Integer i && i.Value == Value;

        public override int GetHashCode() => Value;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }

        public Throwable(string message) : base(message) { }

        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Throwable
    {
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Interop
{
    /// <summary>Placeholder: the app imports this namespace but uses nothing from it.</summary>
    public static class JavaInteropNamespace { }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        internal readonly DateTime Value;

        internal Date(DateTime value) { Value = value; }

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public class Locale : Java.Lang.Object
    {
        internal readonly CultureInfo Culture;

        internal Locale(CultureInfo culture) { Culture = culture; }

        public string Language => Culture.TwoLetterISOLanguageName;

        public string Country
        {
            get
            {
                if (Culture.IsNeutralCulture || string.IsNullOrEmpty(Culture.Name)) return string.Empty;
                try { return new RegionInfo(Culture.Name).TwoLetterISORegionName; }
                catch (ArgumentException) { return string.Empty; }
            }
        }

        // Java's form: language, then "_" and the country when there is one (e.g. "en_US").
        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }

    public class TimeZone : Java.Lang.Object
    {
        internal readonly TimeZoneInfo Info;

        TimeZone(TimeZoneInfo info) { Info = info; }

        public static TimeZone Default => new TimeZone(TimeZoneInfo.Local);
    }

    public class Calendar : Java.Lang.Object
    {
        DateTime _value;
        Locale _locale;

        Calendar(DateTime value, Locale locale) { _value = value; _locale = locale; }

        public static Calendar GetInstance(TimeZone zone, Locale locale)
            => new Calendar(TimeZoneInfo.ConvertTime(DateTime.UtcNow, (zone ?? TimeZone.Default).Info), locale);

        // Java months are 0-based; the time of day is kept.
        public void Set(int year, int month, int date)
            => _value = new DateTime(year, 1, 1, _value.Hour, _value.Minute, _value.Second).AddMonths(month).AddDays(date - 1);

        public Date Time
        {
            get => new Date(_value);
            set => _value = value.Value;
        }
    }
}

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public abstract string Format(Java.Util.Date date);
    }

    internal sealed class ShortDateFormat : DateFormat
    {
        readonly CultureInfo _culture;

        internal ShortDateFormat(CultureInfo culture) { _culture = culture; }

        /// <summary>
        /// Formats with .NET's short date pattern ("d") for the culture, which can differ from the
        /// short pattern that Java's DateFormat gives for the same locale.
        /// </summary>
        public override string Format(Java.Util.Date date) => date.Value.ToString("d", _culture);
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        internal readonly System.Text.RegularExpressions.Regex Regex;

        /// <summary>
        /// Compiles the pattern with .NET regex syntax and always ignores case, unlike Java's
        /// Pattern.compile, which uses Java syntax and is case-sensitive unless a flag asks
        /// otherwise.
        /// </summary>
        internal Pattern(string pattern) { Regex = new System.Text.RegularExpressions.Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant); }

        public Matcher Matcher(string input) => new Matcher(this, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly Pattern _pattern;
        readonly string _input;

        internal Matcher(Pattern pattern, string input) { _pattern = pattern; _input = input ?? string.Empty; }

        // Java's matches(): the whole input must match.
        public bool Matches()
        {
            var m = _pattern.Regex.Match(_input);
            return m.Success && m.Index == 0 && m.Length == _input.Length;
        }
    }
}
