namespace Velroren.AvocetVM.Data
{
	///<summary>SQL Logical Operator enumerator to use with search clauses</summary>
	public enum SQLLogicalOperator
	{
		/// <summary>"and" operator</summary>
		And,
		///<summary>"or" operator</summary>
		Or
	}
}
