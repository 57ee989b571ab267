using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
	/// Used for fetching rows from multiple tables, since each table has different columns, the read column indices are aligned.
	/// </summary>
	public class RowInfo
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public DataRow Row { get; set; }

		public RowInfo Clone()
		{
			// The copy is a new row with the same schema as the source table, but it is not added
			// to that table's Rows. Row must not be null.
			var rowInfo = new RowInfo() { StartDate = StartDate, EndDate = EndDate, Row = Row.Table.NewRow() };
			// Values are copied by ordinal, so both rows share the same column order.
			for (int i = 0; i < Row.ItemArray.Length; i++)
			{
				rowInfo.Row[i] = Row[i];
			}

			return rowInfo;
		}

		/// <summary>
		/// Gets Nullable value of type DateTime
		/// </summary>
		/// <param name="ordinal"></param>
		/// <returns></returns>
		public DateTime? GetDateTime(int ordinal)
		{
			DateTime? value = null;
			if (Row != null)
				value = Row.GetNullableDateTime(ordinal, DataRowVersion.Default);

			return value;
		}


		/// <summary>
		/// Returns a DateTime? value of a column with the given column name, from a row.
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public DateTime? GetDateTime(string columnName)
		{
			DateTime? value = null;
			if (Row != null)
				value = Row.GetNullableDateTime(columnName, DataRowVersion.Default);

			return value;
		}


		public decimal? GetDecimal(int ordinal)
		{
			decimal? value = null;
			if (Row != null)
				value = Row.GetNullableDecimal(ordinal, DataRowVersion.Default);

			return value;
		}

		public decimal? GetDecimal(string columnName)
		{
			decimal? value = null;
			if (Row != null)
				value = Row.GetNullableDecimal(columnName, DataRowVersion.Default);

			return value;
		}


		/// <summary>
		/// With no row this returns an empty string rather than null, unlike the date and decimal
		/// getters.
		/// </summary>
		public string GetString(int ordinal)
		{
			string value = string.Empty;
			if (Row != null)
				value = Row.GetString(ordinal, DataRowVersion.Default);

			return value;
		}


		public string GetString(string columnName)
		{
			string value = string.Empty;
			if (Row != null)
				value = Row.GetString(columnName, DataRowVersion.Default);

			return value;
		}



		/// <summary>
		/// With no row the getter returns null and the setter does nothing.
		/// </summary>
		public object this[int key]
		{
			get
			{
				if (Row == null)
					return null;

				return Row[key];
			}
			set
			{
				if (Row != null)
				{
					Row[key] = value;
				}
			}
		}


		public object this[string key]
		{
			get
			{
				if (Row == null)
					return null;

				return Row[key];
			}
			set
			{
				if (Row != null)
				{
					Row[key] = value;
				}
			}
		}
	}
}
