namespace Velroren.AvocetVM.Config.VmConfig
{
	/// <summary>
	/// One change made by VmConfigParser.Fixup. Fixup makes none yet, so no instance is created.
	/// </summary>
	public class XmlFixupInfo
	{
	}
}
