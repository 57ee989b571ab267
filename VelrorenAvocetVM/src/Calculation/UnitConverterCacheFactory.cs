/*
 * Defines paired version type and version key strings for four unit-converter parts, with each
 * type equal to its key. It also defines a base class whose two virtual methods throw
 * NotImplementedException, so a usable factory must override both.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class UnitConverterConstants
    {
        public const string MainVersionType = "UNITCONVERTER";
        public const string MainVersionKey = "UNITCONVERTER";
        public const string PropertyUomMapVersionType = "PROP_UOM_MAP";
        public const string PropertyUomMapVersionKey = "PROP_UOM_MAP";
        public const string UomSetVersionType = "UOM_SET";
        public const string UomSetVersionKey = "UOM_SET";
        public const string ItemUomMapVersionType = "ITEM_UOM_MAP";
        public const string ItemUomMapVersionKey = "ITEM_UOM_MAP";
    }

    public class UnitConverterCacheFactoryBase
    {
        /// <summary>
        /// This base never reads doGet; any meaning its flags have comes from an override.
        /// </summary>
        virtual public List<NameValuePair> GetData(bool[] doGet)
        {
            throw new NotImplementedException();
        }

        virtual public List<string> GetVersion()
        {
            throw new NotImplementedException();
        }
    }
}
