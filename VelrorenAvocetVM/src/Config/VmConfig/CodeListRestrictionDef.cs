/*
 * Holds one restriction as plain data: a column, a code list name and a list of entries. A static
 * helper registers how these three properties map to XML: the first two as attributes, the entries
 * as ListEntry elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class CodeListRestrictionDef
	{
		private string column;
		private string codeList;
		/// <summary>
		/// listEntries has no initializer, so ListEntries is null until something assigns it.
		/// </summary>
		private List<string> listEntries;

		public static void PopulateAttributeOverrides(XmlAttributeOverrides xao, string key)
		{
			// When xao is null, nothing is registered and the method simply returns.
			if (xao != null)
			{
				var t = typeof(CodeListRestrictionDef);
				xao.AppendAttributeAttributeOverride(t, "Column");
				xao.AppendAttributeAttributeOverride(t, "CodeList");
				xao.AppendElementAttributeOverride(t, "ListEntries", "ListEntry");
			}
		}

		public string Column
		{
			get { return this.column; }
			set
			{
				this.column = value;
			}
		}

		public string CodeList
		{
			get { return this.codeList; }
			set
			{
				this.codeList = value;
			}
		}

		public List<string> ListEntries
		{
			get { return this.listEntries; }
			set
			{
				this.listEntries = value;
			}
		}

	}
}
