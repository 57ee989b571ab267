/*
 * Asynchronous string key-value storage contract, with a get and a set by key.
 */
using System.Threading.Tasks;

namespace MobileClientObjectsShared.Offline
{
    public interface ISecureStorageService
    {
        Task<string> GetAsync(string key);

        Task SetAsync(string key, string value);
        
    }
}
