/*
 * Exception that carries a SQL string in a settable SqlSyntax property, separate from the
 * exception message.
 */
using System;

namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// Some OleDb data providers do not support queries of arbitrary syntax.
	/// </summary>
	public class SqlSyntaxNotSupportedException : Exception
	{
		#region Data/Methods Members

		private string _sqlSyntax;

		#endregion

		#region Public Properties

		public string SqlSyntax
		{
			get
			{
				return _sqlSyntax;
			}
			set
			{
				_sqlSyntax = value;
			}
		}

		#endregion

		#region ctor

		/// <summary>
		/// The public constructor passes an empty message, so Message gives no detail and the SQL
		/// text is available only through SqlSyntax.
		/// </summary>
		public SqlSyntaxNotSupportedException(string sqlSyntax) : this(sqlSyntax, "", false)
		{
		}

		private SqlSyntaxNotSupportedException(string sqlSyntax, string message, bool isInternal) : base(message)
		{
			_sqlSyntax = sqlSyntax;
		}

		#endregion
	}

}
