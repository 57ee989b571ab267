using System.Threading.Tasks;
using MobileClientObjectsShared.Offline;

namespace AvocetMobile.Shell.Services
{
    /// <summary>
    /// Keeps the offline credentials in the device's secure storage (Xamarin.Essentials).
    /// </summary>
    public class SecureStorageService : ISecureStorageService
    {
        public Task<string> GetAsync(string key)
        {
            return Xamarin.Essentials.SecureStorage.GetAsync(key);
        }

        public Task SetAsync(string key, string value)
        {
            return Xamarin.Essentials.SecureStorage.SetAsync(key, value);
        }
    }
}
