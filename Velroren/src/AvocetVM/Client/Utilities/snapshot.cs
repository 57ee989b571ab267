/*
 * A serializable holder of an id and XML fragments for the shell, navigator, history grid, graph
 * and screen, which can be written to a file as one serialized element. Static helpers derive a
 * per-application, per-user snapshot file path from Constants.RestoreSnapshotFile and list every
 * ".as" file in the user data folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	[Serializable]
	public class Snapshot
	{
		#region Constructors (1) 

		public Snapshot()
		{
		}

		#endregion Constructors 

		#region Properties (6) 

		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public XElement ShellSnap
		{
			get { return _shellSnap; }
			set { _shellSnap = value; }
		}

		public XElement NavigatorSnap
		{
			get { return _navigatorSnap; }
			set { _navigatorSnap = value; }
		}

		public XElement HistoryGridSnap
		{
			get { return _historyGridSnap; }
			set { _historyGridSnap = value; }
		}

		public XElement GraphSnap
		{
			get { return _graphSnap; }
			set { _graphSnap = value; }
		}

		public XElement ScreenSnap
		{
			get { return _screenSnap; }
			set { _screenSnap = value; }
		}

		#endregion Properties 

		#region Methods (7) 

		public void SaveSnapshotToFile(string path)
		{
			// The whole object, including every XElement property, is serialized to a single
			// element and saved at path.
			XUtils.SimpleSerializeToElement(this).SaveToFile(path);
		}

		public static Snapshot OpenSnapshotFromFile(string ssFile)
		{
			return null;
		}

		public static void DumpCache()
		{
		}

		public static string GetSnapshotFilePath()
		{
			// AppId and the principal id are concatenated before cleaning, so characters invalid
			// in file names are removed from both.
			string filenameSafePrincipalId = CleanUpString(DataConfig.AppId + Principal.CurrentId);
			// Every ".as" occurrence in the configured file name is replaced by the cleaned id,
			// and ".as" is then appended again, inserting the id where the extension was.
			return Constants.RestoreSnapshotFile.Replace(".as", filenameSafePrincipalId) + ".as";
		}

		public static string GetCurrentAppSnapshotId()
		{
			// Strips the user data folder prefix and every ".as" occurrence from the path, leaving
			// the id portion.
			return Snapshot.GetSnapshotFilePath().Replace(Constants.UserDataPath, "").Replace(".as", "");
		}
		
		public static string[] GetAllSnapshotFilePath()
		{
			return Directory.GetFiles(Constants.UserDataPath, "*.as");
		}

		private static string CleanUpString(string uglyString)
		{
			// Folds over each invalid file-name character, removing all of its occurrences; for
			// example "A/B" becomes "AB".
			return
				Path.GetInvalidFileNameChars().Select(ch => ch.ToString(CultureInfo.InvariantCulture)).Aggregate(uglyString,
					(current, chr) => current.Replace(chr, ""));
		}

		#endregion Methods 

		#region Fields (6) 

		private string _id;
		private XElement _shellSnap;
		private XElement _navigatorSnap;
		private XElement _historyGridSnap;
		private XElement _graphSnap;
		private XElement _screenSnap;

		#endregion Fields 
	}
}
