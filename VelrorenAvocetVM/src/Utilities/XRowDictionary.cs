using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Utilities
{
    public class XRowDictionary
    {
		private XElement _table = null;

		private Dictionary<string, List<XElement>> _lookup = null;

        /// <summary>
        /// Private so that every instance is built from a table and its key columns.
        /// </summary>
        private XRowDictionary()
        {
        }

        /// <summary>
        /// Cannot use "preferred" Search result class here since we need to cache multiple rows for the same key, some units have values, some don't, so the 
        /// current merged row doesn't fetch rows that don't have a value
        /// </summary>
        /// <param name="table"></param>
        /// <param name="columnNames"></param>
        public XRowDictionary(XElement table, List<string> columnNames)
        {
			_Initialize(table, columnNames);
		}


        /// <summary>
        /// A null table throws; every row read is grouped under the key built from columnNames.
        /// </summary>
        private void _Initialize(XElement table, List<string> columnNames)
        {
			if (table == null)
				throw new ArgumentNullException("table");

			_table = table;
			_lookup = new Dictionary<string, List<XElement>>();
			XmlCompressedReader reader = new XmlCompressedReader(table);
			while (reader.Read())
			{
				XElement rowXml = reader.GetElement();
				_AddRow(rowXml, columnNames);
			}
		}


		/// <summary>
		/// Adds a row to the lookup under its key
		/// </summary>
		/// <param name="row"></param>
		/// <param name="columnNames"></param>
		private void _AddRow(XElement row, List<string> columnNames)
        {
            string key = MiscUtils.GetKey(row, columnNames);
            List<XElement> rows;

            if (!_lookup.TryGetValue(key, out rows))
            {
                rows = new List<XElement>();
                _lookup.Add(key, rows);
            }

            // Rows with the same key keep their read order, so the first row read is index 0.
            rows.Add(row);
        }


		/// <summary>
		/// Returns false when the key is not present.
		/// </summary>
		public bool Remove(string key)
		{
			return _lookup.Remove(key);
		}

		/// <summary>
		/// Keys and Values are live views of the lookup and change with Remove.
		/// </summary>
		public ICollection<string> Keys
		{
			get { return _lookup.Keys; }
		}

		public ICollection<List<XElement>> Values
		{
			get { return _lookup.Values; }
		}

		public bool ContainsKey(string key)
		{
			return _lookup.ContainsKey(key);
		}


		/// <summary>
		/// Returns list of rows if they exist for the given key, empty list if they don't
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public List<XElement> this[string key]
		{
			get
			{
				return _GetRows(key);
			}
		}


		/// <summary>
		/// On a miss a new empty list is returned but not stored, so adding to it does not change
		/// the lookup.
		/// </summary>
		private List<XElement> _GetRows(string key)
		{
			List<XElement> rows = null;
			if (!_lookup.TryGetValue(key, out rows))
			{
				rows = new List<XElement>();
			}

			return rows;
		}


		/// <summary>
		/// Returns first row for the given key, null if not found
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public XElement GetFirstRow(string key)
		{
			// Returns the earliest row read for the key.
			XElement row = null;
			List<XElement> rows = _GetRows(key);
			if (rows.Count > 0)
				row = rows[0];

			return row;
		}


		/// <summary>
		/// Unlike the indexer, a miss here gives false and a null list.
		/// </summary>
		public bool TryGetValue(string key, out List<XElement> rows)
		{
			return _lookup.TryGetValue(key, out rows);
		}
    }
}
