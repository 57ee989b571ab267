/*
 * Declares a class with a parameterless static DumpCache method.
 */
namespace Velroren.AvocetVM.Client.Utilities
{
	public class SnapshotManager
	{
		public static void DumpCache()
		{

		}
	}
}
