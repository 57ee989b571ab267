namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// How the transaction was stored
	/// The default is transactionServer
	/// </summary>
	public enum TransactionMethod
	{
		/// <summary>
		/// Using the TransactionServer plugin
		/// </summary>
		TransactionServer,
		/// <summary>
		/// Manual or with specified values
		/// </summary>
		Manual,
	}
}
