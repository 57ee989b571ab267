using Android.OS;
using Newtonsoft.Json;

namespace AvocetMobile.Shell.Utilities
{
    /// <summary>
    /// Puts navigation data into a Bundle as JSON and reads it back.
    /// </summary>
    public static class BundleExtensions
    {
        public static void PutObject<T>(this Bundle bundle, string key, T value)
        {
            bundle.PutString(key, JsonConvert.SerializeObject(value));
        }

        public static T GetObject<T>(this Bundle bundle, string key)
        {
            var json = bundle.GetString(key);
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
