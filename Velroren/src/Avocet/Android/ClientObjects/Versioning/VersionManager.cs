/*
 * Supplies version metadata to the shared VersionManager by reading the metadata file from the
 * app's bundled Android assets. The parsed XML is then handed to the base class parser.
 */
using System.IO;
using System.Xml.Linq;
using Android.Content.Res;
using MobileClientObjectsShared.DataModels.Versioning;
// ReSharper disable AccessToStaticMemberViaDerivedType
namespace Velroren.Avocet.Android.ClientObjects.Versioning
{
    public class VersionManager : MobileClientObjectsShared.Versioning.VersionManager
    {
        private readonly AssetManager _assets;

        public VersionManager(AssetManager assets, string metaDataFileName) : base(metaDataFileName)
        {
            _assets = assets;
        }

        protected override VersionInfo LoadVersionInfo(string metaDataFileName)
        {
            // Disposing the reader also closes the asset stream opened by AssetManager.Open.
            using (var sr = new StreamReader(_assets.Open(metaDataFileName)))
            {
                var doc = XDocument.Load(sr);
                return _LoadXmlData(doc);
            }           
        }
    }
}
