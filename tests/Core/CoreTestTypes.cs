/*
 * Shared type definitions for the core tests. Apply sets DataConfig.AppId and registers TST_METER
 * with name, code type and factor, and TST_READ with start and end times and two volumes. Other
 * test classes reuse AppId without Apply.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;

namespace AvocetMobile.Tests.Core
{
    /// <summary>
    /// Type definitions as the server sends them: a meter type and a reading transaction.
    /// </summary>
    public static class CoreTestTypes
    {
        public const string AppId = "CORE_TEST_APP";
        public const string Meter = "TST_METER";
        public const string Read = "TST_READ";

        public static void Apply()
        {
            DataConfig.AppId = AppId;
            ItemTypeDefCache.ApplyTypeDefinitions(new TypeDefinitions
            {
                ItemDefs = new List<ItemDef> { new ItemDef { Type = Meter }, new ItemDef { Type = Read } },
                ItemPropertyDefs = new List<ItemPropertyDef>
                {
                    Prop(Meter, "NAME", "TEXT"), Prop(Meter, "TYPE", "CODE"), Prop(Meter, "FACTOR", "NUMBER"),
                    Prop(Read, "START_DATETIME", "DATETIME"), Prop(Read, "END_DATETIME", "DATETIME"),
                    Prop(Read, "OIL_VOL", "NUMBER"), Prop(Read, "GROSS_VOL", "NUMBER"),
                },
            });
        }

        private static ItemPropertyDef Prop(string type, string name, string dataType)
        {
            // Datatype holds the item type and Type holds the data type. PropertyColumn equals the
            // name, and no unit or decimals are given.
            return new ItemPropertyDef { Datatype = type, Name = name, Type = dataType, PropertyColumn = name };
        }
    }
}
