namespace Velroren.AvocetVM.Data
{
	///<summary>Where the client is located</summary>
	public enum ClientTypeEnum
	{
		///<summary>Clients built in .NET. Assume trusted connection.</summary>
		ClientServer,
		///<summary>Http based client. Implies connection needs to be securely made.</summary>
		Web,
		///<summary>Mobile device based clients</summary>
		Mobile,
		///<summary>Undefined/other</summary>
		Unknown,
		///<summary>Desktop client that works on DataSets directly, without wire conversion</summary>
		WinFormsDataEngine
	}
}
