/*
 * Describes one licensed feature as a record whose fields are serialized as XML attributes, plus a
 * property-based copy of it for display. A LicenseDisplayInfo is built from an existing
 * LicenseInfo and copies each of its seven values in its constructor.
 */
using System;
using System.IO.Compression;
using System.Xml;
using System.Xml.XPath;

namespace Velroren.AvocetVM.Security
{
	[Serializable]
	public class LicenseInfo
	{
		[System.Xml.Serialization.XmlAttribute]
		public string Description;
		[System.Xml.Serialization.XmlAttribute]
		public string FeatureName;
		[System.Xml.Serialization.XmlAttribute]
		public int LicenseCount;
		[System.Xml.Serialization.XmlAttribute]
		public int DaysLeft;
		[System.Xml.Serialization.XmlAttribute]
		public DateTime ExpireDate;
		[System.Xml.Serialization.XmlAttribute]
		public string FeatureVersion;
		[System.Xml.Serialization.XmlAttribute]
		public string ServerName;


        /// <summary>
        /// The parameterless constructor lets XmlSerializer create an instance before it fills the
        /// attribute fields.
        /// </summary>
        public LicenseInfo()
        {

        }

		/// <summary>
		/// Note the parameter order: licCount comes before daysLeft, while the fields are declared
		/// the other way round.
		/// </summary>
		public LicenseInfo(string description, string featureName, int licCount, 
			int daysLeft, DateTime expDate, string featureVersion, string licenseServer)
		{
			Description = description;    
			FeatureName = featureName;
			DaysLeft = daysLeft;
			LicenseCount = licCount;    
			ExpireDate = expDate;
			FeatureVersion = featureVersion;
			ServerName = licenseServer;
		}
	}

    public class LicenseDisplayInfo
    {
		
		public string Description { get; set; }
		
		public string FeatureName { get; set; }
		
		public string FeatureVersion { get; set; }
		
		public int LicenseCount { get; set; }
		
		public int DaysLeft { get; set; }
		
		public DateTime ExpireDate { get; set; }
		
		public string ServerName { get; set; }

        /// <summary>
        /// Values are copied only at construction, so later changes to the source are not seen; a
        /// null source throws NullReferenceException.
        /// </summary>
        public LicenseDisplayInfo(LicenseInfo from)
        {
            Description = from.Description;
            FeatureName = from.FeatureName;        
            LicenseCount = from.LicenseCount;        
            DaysLeft = from.DaysLeft;
            ExpireDate = from.ExpireDate;
            FeatureVersion = from.FeatureVersion;
            ServerName = from.ServerName;
        }
    }
}
