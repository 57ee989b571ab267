/*
 * Login settings kept as public fields and stored as XML in Constants.LoginDataFile. Loading reads
 * each element by name with a fallback value and swallows any error, so callers always get an
 * object back. Saving serializes the whole object with XmlSerializer and also ignores failures.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;
using System.IO;

namespace Velroren.AvocetVM.Client.Security
{
	public class LastLogin
	{
		public string User = "";

		public string PWD = "";

		public bool SavePass;

    public bool DesignMode;

    public bool DiagnosticMode;

		public string Database = "";

		/// <summary>
		/// Only the default for new instances; LoadLastLogin reads a missing LoginType element as
		/// an empty string, not "local".
		/// </summary>
		public string LoginType = "local";

		public string ServerURI = "";

    public string LicenseFilePath = string.Empty;

    public string Culture = "";

    /// <summary>
    /// Returns an empty string when the file is missing or cannot be read.
    /// </summary>
    public static string GetLastSavedCulture()
    {
      string culture = "";

      try
      {
        XElement doc = LoadLastLoginXElement();

        if (doc != null)
        {
          culture = XUtils.SafeSelectSingle(doc, "Culture", "");
        }
      }
      catch (Exception)
      {
      }

      return culture;
    }

		public static LastLogin LoadLastLogin()
		{
			LastLogin lastLogin = new LastLogin();
      try
      {
        XElement doc = LoadLastLoginXElement();

        if (doc != null)
				{
          lastLogin.User = XUtils.SafeSelectSingle(doc, "User", "");
					lastLogin.PWD = XUtils.SafeSelectSingle(doc, "PWD", "");
          lastLogin.Database = XUtils.SafeSelectSingle(doc, "Database", "");
          lastLogin.LoginType = XUtils.SafeSelectSingle(doc, "LoginType", "");
          lastLogin.ServerURI = XUtils.SafeSelectSingle(doc, "ServerURI", "");
          // Only the exact text "true" gives true, so "True" or "1" read as false.
          lastLogin.SavePass = XUtils.SafeSelectSingle(doc, "SavePass", "false") == "true";
          lastLogin.LicenseFilePath = XUtils.SafeSelectSingle(doc, "LicenseFilePath", string.Empty);
          lastLogin.Culture = XUtils.SafeSelectSingle(doc, "Culture", "");
          lastLogin.DesignMode = XUtils.SafeSelectSingle(doc, "DesignMode", "false") == "true";
          lastLogin.DiagnosticMode = XUtils.SafeSelectSingle(doc, "DiagnosticMode", "false") == "true";
				}
			}
			catch (Exception)
			{
			}

			return lastLogin;
		}

    private static XElement LoadLastLoginXElement()
    {
      XElement xElement = null;

      if (File.Exists(Constants.LoginDataFile))
      {
        // Parse errors propagate to the callers, which catch them.
        xElement = XElement.Load(Constants.LoginDataFile);
      }

      return xElement;
    }

    /// <summary>
    /// Writes the lastLogin argument, not this instance; FileMode.Create replaces any earlier file
    /// content.
    /// </summary>
    public void SaveLastLogin(LastLogin lastLogin)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(LastLogin));
        using (FileStream fs = new FileStream(Constants.LoginDataFile, FileMode.Create))
				{
					serializer.Serialize(fs, lastLogin);
          fs.Close();
				}
			}
			catch (Exception)
			{
			}
		}
  }
}
