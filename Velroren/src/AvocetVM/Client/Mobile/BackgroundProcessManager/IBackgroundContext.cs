/*
 * Starts and stops one background task and reports its status, which is nullable.
 */
using System.Threading.Tasks;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public interface IBackgroundContext
    {
        void Start();
        TaskStatus? GetStatus();
        void Stop();
    }
}
