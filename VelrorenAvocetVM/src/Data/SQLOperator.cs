namespace Velroren.AvocetVM.Data
{
	///<summary>SQL Operator enumerator to use with search clauses</summary>
	public enum SQLOperator
	{
		///<summary>Maps to equal "="</summary>
		Equal,
		///<summary>Maps to less than "&lt;"</summary>
		LessThan,
		///<summary>Maps to greater than "&gt;"</summary>
		GreaterThan,
		///<summary>Maps to less than or equal "&lt;="</summary>
		LessThanOrEqual,
		///<summary>Maps to greater than or equal "&gt;="</summary>
		GreaterThanOrEqual,
		///<summary>Maps to the "in ()" clause</summary>
		In,
		///<summary>Maps to not equal "!="</summary>
		NotEqual,
		///<summary>Maps to the "is null" clause</summary>
		IsNull,
		///<summary>Maps to the "is not null" clause</summary>
		IsNotNull,
		///<summary>Maps to the SQL 'like' operator</summary>
		Like,
		///<summary>Maps to the SQL 'not like' operator</summary>
		NotLike
	}
}
