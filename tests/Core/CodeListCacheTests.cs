/*
 * Tests CodeListCache lookups after loading lists the way the server sends them. LoadList builds a
 * CODE, CODE_TEXT, PARENT table, loads it as a single cache token and returns it so tests can also
 * pass the table itself. The tests cover text lookup with fallback, parent chains with level
 * count, and restricted list box entries.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Xunit;

namespace AvocetMobile.Tests.Core
{
    public class CodeListCacheTests
    {
        public CodeListCacheTests()
        {
            // Sets the shared core test app id and type definitions before any list is loaded.
            CoreTestTypes.Apply();
        }

        /// <summary>
        /// A code list token as the server sends it; rows are CODE, CODE_TEXT, PARENT.
        /// </summary>
        private static DataTable LoadList(string listType, params string[][] rows)
        {
            // The table is named after the list type, which is also the token's list type.
            var table = new DataTable(listType);
            table.Columns.Add("CODE");
            table.Columns.Add("CODE_TEXT");
            table.Columns.Add("PARENT");
            foreach (var row in rows)
                table.Rows.Add(row[0], row[1], row.Length > 2 ? row[2] : null);
            // Each call loads a single token with version "1".
            CodeListCache.LoadMobileCodeLists(new List<CodeListCacheToken> { new CodeListCacheToken(listType, "1", null, table) });
            return table;
        }

        [Fact]
        public void LoadedListGivesCodeTextsAndTheCodeItselfForAnUnknownCode()
        {
            LoadList("TST_ROW_STATUS", new[] { "RAW", "Raw data" }, new[] { "APPR", "Approved" });

            Assert.Equal("Approved", CodeListCache.GetCodeText("TST_ROW_STATUS", "APPR"));
            // An unknown code comes back as the code itself from GetCodeText, while TryGetCodeText
            // reports false for it.
            Assert.Equal("LOCKED", CodeListCache.GetCodeText("TST_ROW_STATUS", "LOCKED"));
            Assert.False(CodeListCache.TryGetCodeText("TST_ROW_STATUS", "LOCKED", out _));
            Assert.Equal("Raw data", CodeListCache.GetCodeRow("TST_ROW_STATUS", "RAW")["CODE_TEXT"]);
        }

        [Fact]
        public void HierarchicalCodeListGivesEachCodeItsChainFromTheTop()
        {
            var table = LoadList("TST_AREA",
                new[] { "NORTH", "North" }, new[] { "FIELD_A", "Field A", "NORTH" }, new[] { "PAD_1", "Pad 1", "FIELD_A" });

            // The parent lookup is built from the loaded table, and the chains are built from that
            // lookup.
            var chains = CodeListCache.GetHierarchicalCodeLookup(CodeListCache.GetParentCodeLookup(table));

            // A chain runs from the top code down to the code itself: PAD_1 gives NORTH, FIELD_A,
            // PAD_1, and a top-level code gives only itself. NORTH, FIELD_A and PAD_1 form three
            // levels.
            Assert.Equal(new[] { "NORTH", "FIELD_A", "PAD_1" }, chains["PAD_1"]);
            Assert.Equal(new[] { "NORTH" }, chains["NORTH"]);
            Assert.Equal(3, CodeListCache.CodeListHierarchicalLevels("TST_AREA"));
        }

        [Fact]
        public void ListBoxEntriesKeepOnlyRestrictedCodesAfterTheNullEntry()
        {
            var table = LoadList("TST_PRODUCT", new[] { "OIL", "Oil" }, new[] { "WATER", "Water" }, new[] { "GAS", "Gas" });
            var restriction = new CodeListRestriction { Column = "CODE", ListEntries = new HashSet<string> { "OIL", "GAS" } };

            // Passing true asks for the leading entry with a null key.
            var entries = table.ToListBoxEntries(restriction, true);

            // WATER is not in the restriction set and is dropped. OIL and GAS keep the table's
            // order, so GAS is at index 2 after the null entry.
            Assert.Equal(new string[] { null, "OIL", "GAS" }, entries.Select(e => e.Key));
            Assert.Equal("Gas", entries[2].Text);
        }
    }
}
