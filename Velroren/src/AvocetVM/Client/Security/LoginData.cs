/*
 * Login settings as properties, loaded from and saved to Constants.LoginDataFile through
 * StorageUtils callbacks. Save writes a LastLogin root with the same element names XmlSerializer
 * produces for the LastLogin class, plus ReadOnlyMode, so either class can read a file the other
 * wrote; LastLogin's loader ignores ReadOnlyMode, and a file from LastLogin gives ReadOnlyMode
 * false here. Load swallows every error and keeps the defaults, while Save lets exceptions reach
 * the caller.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Security
{
	public class LoginData
	{
		public string User { get; set; }

		public bool SavePass { get; set; }

		public string PWD { get; set; }

		public string Database { get; set; }

		public string LoginType { get; set; }

		public string ServerURI { get; set; }

    public string LicenseFilePath { get; set; }

    public string Culture { get; set; }

    public bool DesignMode { get; set; }

    public bool ReadOnlyMode { get; set; }

    public bool DiagnosticMode { get; set; }

		/// <summary>
		/// Private, so instances come only from Load; every string starts empty except LoginType,
		/// which starts as "local".
		/// </summary>
		private LoginData()
		{
      User = string.Empty;
      SavePass = false;
      PWD = string.Empty;
      Database = string.Empty;
      LoginType = "local";
      ServerURI = string.Empty;
      LicenseFilePath = string.Empty;
      Culture = string.Empty;
      DesignMode = false;
      ReadOnlyMode = false;
      DiagnosticMode = false;
		}

		public static LoginData Load()
		{
			LoginData loginData = new LoginData();

			try
			{
        XElement doc = null;

        // doc is assigned inside the callback; if LoadFile never invokes it, doc stays null and
        // the defaults remain.
        Velroren.AvocetVM.Utilities.StorageUtils.LoadFile(Constants.LoginDataFile, (fs) =>
        {
          doc = XElement.Load(fs);
        });

				if (doc != null)
				{
          loginData.User = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "User", string.Empty);
          loginData.PWD = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "PWD", string.Empty);
          loginData.Database = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "Database", string.Empty);
          // A file without LoginType gives an empty string here, overriding the "local" default.
          loginData.LoginType = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "LoginType", string.Empty);
          loginData.ServerURI = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "ServerURI", string.Empty);
          // Uses the bool-default overload of SafeSelectSingle, whereas LastLogin compares the
          // text to "true".
          loginData.SavePass = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "SavePass", false);
          loginData.LicenseFilePath = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "LicenseFilePath", string.Empty);
          loginData.Culture = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "Culture", string.Empty);
          loginData.DesignMode = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "DesignMode", false);
          loginData.ReadOnlyMode = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "ReadOnlyMode", false);
          loginData.DiagnosticMode = Velroren.AvocetVM.Utilities.XUtils.SafeSelectSingle(doc, "DiagnosticMode", false);
				}
			}
			catch (Exception)
			{
			}

			return loginData;
		}

		public void Save()
		{
			XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

			XNamespace xsd = XNamespace.Get("http://www.w3.org/2001/XMLSchema");

			// Booleans are written as lowercase "true" or "false", the only text LastLogin's
			// loader treats as true.
			XElement doc = new XElement("LastLogin",
										new XAttribute(XNamespace.Xmlns + "xsi", xsi),
										new XAttribute(XNamespace.Xmlns + "xsd", xsd),
										new XElement("User", User),
										new XElement("PWD", PWD),
										new XElement("Database", Database),
										new XElement("LoginType", LoginType),
										new XElement("ServerURI", ServerURI),
										new XElement("SavePass", SavePass ? "true" : "false"),
										new XElement("LicenseFilePath", LicenseFilePath),
										new XElement("Culture", Culture),
										new XElement("DesignMode", DesignMode ? "true" : "false"),
										new XElement("ReadOnlyMode", ReadOnlyMode ? "true" : "false"),
										new XElement("DiagnosticMode", DiagnosticMode ? "true" : "false")
										);

      // No catch here: failures while writing reach the caller.
      Velroren.AvocetVM.Utilities.StorageUtils.SaveFile(Constants.LoginDataFile, (fs) =>
      {
        doc.Save(fs);
      });
    }
	}
}
