using System.Threading.Tasks;

namespace MobileClientObjectsShared.Versioning
{
    /// <summary>
    /// Version Manager service interface.
    /// </summary>
    public interface IVersionManager
    {
        /// <summary>
        /// Gets the WebAPI version.
        /// </summary>
        /// <value>
        /// The WebAPI version which may be 0 if it is not valid.
        /// </value>
        double WebAPIVersion { get; }

        /// <summary>
        /// Gets the task of setting the WebAPI version.
        /// </summary>
        Task SetWebAPIVersionTask { get; }

        /// <summary>
        /// Determines whether the feature is compatible with the current version.
        /// </summary>
        /// <param name="featureId">The feature identifier.</param>
        /// <returns>
        ///   <c>true</c> if the feature is compatible with the current version; otherwise, <c>false</c>.
        /// </returns>
        bool IsFeatureCompatible(string featureId);

        /// <summary>
        /// Checks the compatibility.
        /// </summary>
        /// <returns>The compatibility type.</returns>
        Compatibility CheckCompatibility();

        /// <summary>
        /// Gets the URL prefix for the specific path(API or supporting path).
        /// </summary>
        /// <param name="path">The URL path that may contain WebAPI placeholder.</param>
        /// <returns>The full URL prefix.</returns>
        string GetURLPrefix(string path);
    }
}
