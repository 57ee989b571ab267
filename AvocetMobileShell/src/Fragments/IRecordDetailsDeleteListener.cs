/*
 * Declares an awaitable record deletion for record detail screens.
 */
using System.Threading.Tasks;

namespace AvocetMobile.Shell.Fragments
{
    public interface IRecordDetailsDeleteListener
    {
        Task DeleteRecordAsync();
    }
}
