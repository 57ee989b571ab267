using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace AvocetMobile.Tests.Core.Calculation
{
    /// <summary>
    /// Loads a few units into the unit converter the way the client loads the server's unit
    /// catalogue: rows of (id, base id, A, B, C, D) with value in base = (A + B x) / (C + D x).
    /// Each unit is given as (id, base id, B), or as (id, base id, B, A, C, D) when it is not a
    /// plain factor of its base.
    /// </summary>
    public static class TestUnits
    {
        public static void Load(params string[][] units)
        {
            LoadFor(CoreTestTypes.AppId, units);
        }

        public static void LoadFor(string appId, params string[][] units)
        {
            DataConfig.AppId = appId;
            UnitConverterCache.LoadFromMobileData(Package(units));
        }

        /// <summary>The unit catalogue package as the server sends it, units and their version in the main slots.</summary>
        public static List<NameValuePair> Package(params string[][] units)
        {
            var table = new DataTable("uom");
            string[] columns = { "SYSTEM_UOM_UOM_ID", "SYSTEM_UOM_NAME", "SYSTEM_UOM_CATALOG_NAME", "SYSTEM_UOM_UNIT_SYSTEM", "SYSTEM_UOM_DIMENSION_CLASS",
                "SYSTEM_UOM_BASE_UOM_ID", "SYSTEM_UOM_START_DATETIME", "SYSTEM_UOM_END_DATETIME", "SYSTEM_UOM_A", "SYSTEM_UOM_B", "SYSTEM_UOM_C", "SYSTEM_UOM_D" };
            foreach (var column in columns)
                table.Columns.Add(column, typeof(string)).ColumnMapping = MappingType.Attribute;
            foreach (var u in units)
                table.Rows.Add(u[0], u[0], "POSC", "Metric", u[1], u[1], "1900-01-01T00:00:00", "9000-01-01T00:00:00", u.Length > 3 ? u[3] : "0", u[2], u.Length > 3 ? u[4] : "1", u.Length > 3 ? u[5] : "0");
            var set = new DataSet("uoms");
            set.Tables.Add(table);
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
                set.WriteXml(writer, XmlWriteMode.WriteSchema);

            var data = new List<NameValuePair>();
            for (int i = 0; i < 12; i++)
                data.Add(new NameValuePair(i.ToString(), null));
            data[UnitConverterCache.DataIndices.MainData].Value = doc.Root;
            data[UnitConverterCache.DataIndices.MainVersion].Value = string.Join(";", units.Select(u => u[0] + "=" + u[2]));
            return data;
        }
    }
}
