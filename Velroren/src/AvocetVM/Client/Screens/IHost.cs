using System.Xml.Linq;
using Velroren.AvocetVM.Client.Shell;

namespace Velroren.AvocetVM.Client.Screens
{
    /// <summary>
    /// Provides an interface to host.
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// Gets the application partition.
        /// </summary>
        IApplicationPartition Partition { get; }

        /// <summary>
        /// Gets the host configuration object.
        /// </summary>
        /// <returns>The host configuration.</returns>
        XElement GetHostConfig();
    }
}
