/*
 * Gives typed access to the "COMP_ANALYSIS" item definition and to the definitions of its
 * properties. Each definition is read from ItemTypeDefCache on first use and kept in a private
 * field of the instance. Most properties come in pairs that share a prefix, one key ending in
 * "_MASS_FRAC" and one in "_MOL_FRAC". The rest are bookkeeping keys whose names also appear in
 * CalculatorDetDef. Each getter checks only its own field, so getters can be read in any order and
 * none loads another. Def uses GetItemDef, and every other getter uses GetPropertyDef with the
 * item type and a key.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    using System;


    /// <summary>
    /// Each instance caches on its own. Two CompAnalysisDef objects that both read ArMassFrac call
    /// the cache once each. One instance read twice calls it once, provided the first call returned
    /// a non-null definition.
    /// </summary>
    public class CompAnalysisDef
    {
        /// <summary>
        /// Null here means either not yet fetched or fetched as null. The getter cannot tell these
        /// apart, so it simply looks up again.
        /// </summary>
        private ItemDef _def;

        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("COMP_ANALYSIS");
                }

                return _def;
            }
        }

        private ItemPropertyDef _arMassFrac;

        /// <summary>
        /// The key "Ar_MASS_FRAC" is passed in mixed case exactly as written, unlike the upper-case
        /// keys of most getters here. Any change to its casing changes the string the cache is
        /// asked for.
        /// </summary>
        public ItemPropertyDef ArMassFrac
        {
            get
            {
                if (_arMassFrac == null)
                {
                    _arMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "Ar_MASS_FRAC");
                }

                return _arMassFrac;
            }
        }

        private ItemPropertyDef _arMolFrac;

        /// <summary>
        /// The mass and mole fractions of one prefix use separate keys and separate fields. Reading
        /// ArMolFrac after ArMassFrac still makes one new lookup, because this getter never
        /// consults _arMassFrac.
        /// </summary>
        public ItemPropertyDef ArMolFrac
        {
            get
            {
                if (_arMolFrac == null)
                {
                    _arMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "Ar_MOL_FRAC");
                }

                return _arMolFrac;
            }
        }

        private ItemPropertyDef _c1MassFrac;

        /// <summary>
        /// Trace for C1MassFrac. The first read finds _c1MassFrac null, calls
        /// GetPropertyDef("COMP_ANALYSIS", "C1_MASS_FRAC"), then stores and returns the result. Any
        /// later read returns that stored reference without calling the cache.
        /// </summary>
        public ItemPropertyDef C1MassFrac
        {
            get
            {
                if (_c1MassFrac == null)
                {
                    _c1MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C1_MASS_FRAC");
                }

                return _c1MassFrac;
            }
        }

        private ItemPropertyDef _c1MolFrac;

        public ItemPropertyDef C1MolFrac
        {
            get
            {
                if (_c1MolFrac == null)
                {
                    _c1MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C1_MOL_FRAC");
                }

                return _c1MolFrac;
            }
        }

        /// <summary>
        /// The getters follow the text order of their key strings, so "C10_..." sits between
        /// "C1_..." and "C2_..." rather than in numeric order. To keep that order, place a new
        /// getter by its key text.
        /// </summary>
        private ItemPropertyDef _c10MassFrac;

        public ItemPropertyDef C10MassFrac
        {
            get
            {
                if (_c10MassFrac == null)
                {
                    _c10MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C10_MASS_FRAC");
                }

                return _c10MassFrac;
            }
        }

        private ItemPropertyDef _c10MolFrac;

        public ItemPropertyDef C10MolFrac
        {
            get
            {
                if (_c10MolFrac == null)
                {
                    _c10MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C10_MOL_FRAC");
                }

                return _c10MolFrac;
            }
        }

        private ItemPropertyDef _c2MassFrac;

        public ItemPropertyDef C2MassFrac
        {
            get
            {
                if (_c2MassFrac == null)
                {
                    _c2MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C2_MASS_FRAC");
                }

                return _c2MassFrac;
            }
        }

        private ItemPropertyDef _c2MolFrac;

        public ItemPropertyDef C2MolFrac
        {
            get
            {
                if (_c2MolFrac == null)
                {
                    _c2MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C2_MOL_FRAC");
                }

                return _c2MolFrac;
            }
        }

        private ItemPropertyDef _c3MassFrac;

        public ItemPropertyDef C3MassFrac
        {
            get
            {
                if (_c3MassFrac == null)
                {
                    _c3MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C3_MASS_FRAC");
                }

                return _c3MassFrac;
            }
        }

        private ItemPropertyDef _c3MolFrac;

        public ItemPropertyDef C3MolFrac
        {
            get
            {
                if (_c3MolFrac == null)
                {
                    _c3MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C3_MOL_FRAC");
                }

                return _c3MolFrac;
            }
        }

        private ItemPropertyDef _c6MassFrac;

        /// <summary>
        /// A getter copied from this pattern needs its own field in the null test, the assignment
        /// and the return. If any of the three still names an old field, two properties end up
        /// sharing one cached definition, or a field is filled but never returned.
        /// </summary>
        public ItemPropertyDef C6MassFrac
        {
            get
            {
                if (_c6MassFrac == null)
                {
                    _c6MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C6_MASS_FRAC");
                }

                return _c6MassFrac;
            }
        }

        private ItemPropertyDef _c6MolFrac;

        public ItemPropertyDef C6MolFrac
        {
            get
            {
                if (_c6MolFrac == null)
                {
                    _c6MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C6_MOL_FRAC");
                }

                return _c6MolFrac;
            }
        }

        private ItemPropertyDef _c7MassFrac;

        public ItemPropertyDef C7MassFrac
        {
            get
            {
                if (_c7MassFrac == null)
                {
                    _c7MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C7_MASS_FRAC");
                }

                return _c7MassFrac;
            }
        }

        private ItemPropertyDef _c7MolFrac;

        public ItemPropertyDef C7MolFrac
        {
            get
            {
                if (_c7MolFrac == null)
                {
                    _c7MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C7_MOL_FRAC");
                }

                return _c7MolFrac;
            }
        }

        private ItemPropertyDef _c8MassFrac;

        public ItemPropertyDef C8MassFrac
        {
            get
            {
                if (_c8MassFrac == null)
                {
                    _c8MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C8_MASS_FRAC");
                }

                return _c8MassFrac;
            }
        }

        private ItemPropertyDef _c8MolFrac;

        public ItemPropertyDef C8MolFrac
        {
            get
            {
                if (_c8MolFrac == null)
                {
                    _c8MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C8_MOL_FRAC");
                }

                return _c8MolFrac;
            }
        }

        private ItemPropertyDef _c9MassFrac;

        public ItemPropertyDef C9MassFrac
        {
            get
            {
                if (_c9MassFrac == null)
                {
                    _c9MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C9_MASS_FRAC");
                }

                return _c9MassFrac;
            }
        }

        private ItemPropertyDef _c9MolFrac;

        public ItemPropertyDef C9MolFrac
        {
            get
            {
                if (_c9MolFrac == null)
                {
                    _c9MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "C9_MOL_FRAC");
                }

                return _c9MolFrac;
            }
        }

        private ItemPropertyDef _coMassFrac;

        /// <summary>
        /// Property names do not always follow the key's casing: CoMassFrac asks for
        /// "CO_MASS_FRAC", and Co2MassFrac asks for "CO2_MASS_FRAC". When tracing a stored value
        /// back to its getter, search by the key string.
        /// </summary>
        public ItemPropertyDef CoMassFrac
        {
            get
            {
                if (_coMassFrac == null)
                {
                    _coMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CO_MASS_FRAC");
                }

                return _coMassFrac;
            }
        }

        private ItemPropertyDef _coMolFrac;

        public ItemPropertyDef CoMolFrac
        {
            get
            {
                if (_coMolFrac == null)
                {
                    _coMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CO_MOL_FRAC");
                }

                return _coMolFrac;
            }
        }

        private ItemPropertyDef _co2MassFrac;

        public ItemPropertyDef Co2MassFrac
        {
            get
            {
                if (_co2MassFrac == null)
                {
                    _co2MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CO2_MASS_FRAC");
                }

                return _co2MassFrac;
            }
        }

        private ItemPropertyDef _co2MolFrac;

        public ItemPropertyDef Co2MolFrac
        {
            get
            {
                if (_co2MolFrac == null)
                {
                    _co2MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CO2_MOL_FRAC");
                }

                return _co2MolFrac;
            }
        }

        private ItemPropertyDef _cpMassFrac;

        /// <summary>
        /// CpMassFrac and CpMolFrac follow the same pairing as the other prefixes: "CP_MASS_FRAC"
        /// and "CP_MOL_FRAC", each cached in its own field.
        /// </summary>
        public ItemPropertyDef CpMassFrac
        {
            get
            {
                if (_cpMassFrac == null)
                {
                    _cpMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CP_MASS_FRAC");
                }

                return _cpMassFrac;
            }
        }

        private ItemPropertyDef _cpMolFrac;

        public ItemPropertyDef CpMolFrac
        {
            get
            {
                if (_cpMolFrac == null)
                {
                    _cpMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CP_MOL_FRAC");
                }

                return _cpMolFrac;
            }
        }

        private ItemPropertyDef _createSource;

        /// <summary>
        /// CreateSource, DbId, EndDatetime, EventType and the other bookkeeping getters use the
        /// same keys as the like-named getters of CalculatorDetDef. Each one passes "COMP_ANALYSIS"
        /// as the item type, though, so these are requested and cached apart from those.
        /// </summary>
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "CREATE_SOURCE");
                }

                return _createSource;
            }
        }

        private ItemPropertyDef _dbId;

        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "DB_ID");
                }

                return _dbId;
            }
        }

        private ItemPropertyDef _endDatetime;

        /// <summary>
        /// EndDatetime and StartDatetime are fetched independently. Reading one leaves the other's
        /// field null until it is read itself.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "END_DATETIME");
                }

                return _endDatetime;
            }
        }

        private ItemPropertyDef _eventType;

        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "EVENT_TYPE");
                }

                return _eventType;
            }
        }

        private ItemPropertyDef _h2MassFrac;

        public ItemPropertyDef H2MassFrac
        {
            get
            {
                if (_h2MassFrac == null)
                {
                    _h2MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2_MASS_FRAC");
                }

                return _h2MassFrac;
            }
        }

        private ItemPropertyDef _h2MolFrac;

        public ItemPropertyDef H2MolFrac
        {
            get
            {
                if (_h2MolFrac == null)
                {
                    _h2MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2_MOL_FRAC");
                }

                return _h2MolFrac;
            }
        }

        private ItemPropertyDef _h2oMassFrac;

        /// <summary>
        /// The keys of H2oMassFrac and H2MassFrac differ only by the letter O, "H2O_MASS_FRAC"
        /// against "H2_MASS_FRAC". Swapping them returns the other property's definition, with no
        /// error from this code.
        /// </summary>
        public ItemPropertyDef H2oMassFrac
        {
            get
            {
                if (_h2oMassFrac == null)
                {
                    _h2oMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2O_MASS_FRAC");
                }

                return _h2oMassFrac;
            }
        }

        private ItemPropertyDef _h2oMolFrac;

        public ItemPropertyDef H2oMolFrac
        {
            get
            {
                if (_h2oMolFrac == null)
                {
                    _h2oMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2O_MOL_FRAC");
                }

                return _h2oMolFrac;
            }
        }

        private ItemPropertyDef _h2sMassFrac;

        /// <summary>
        /// H2sMassFrac asks for "H2S_MASS_FRAC", a third key on the "H2" prefix. It sits after
        /// "H2O_..." in the key order that these getters follow.
        /// </summary>
        public ItemPropertyDef H2sMassFrac
        {
            get
            {
                if (_h2sMassFrac == null)
                {
                    _h2sMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2S_MASS_FRAC");
                }

                return _h2sMassFrac;
            }
        }

        private ItemPropertyDef _h2sMolFrac;

        public ItemPropertyDef H2sMolFrac
        {
            get
            {
                if (_h2sMolFrac == null)
                {
                    _h2sMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "H2S_MOL_FRAC");
                }

                return _h2sMolFrac;
            }
        }

        private ItemPropertyDef _heMassFrac;

        public ItemPropertyDef HeMassFrac
        {
            get
            {
                if (_heMassFrac == null)
                {
                    // Like "Ar_MASS_FRAC", the key "He_MASS_FRAC" keeps its mixed case. It also
                    // sorts after "H2S_..." because the lowercase letter follows the digit in text
                    // order.
                    _heMassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "He_MASS_FRAC");
                }

                return _heMassFrac;
            }
        }

        private ItemPropertyDef _heMolFrac;

        public ItemPropertyDef HeMolFrac
        {
            get
            {
                if (_heMolFrac == null)
                {
                    _heMolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "He_MOL_FRAC");
                }

                return _heMolFrac;
            }
        }

        private ItemPropertyDef _ic4MassFrac;

        /// <summary>
        /// Ic4MassFrac and Nc4MassFrac ask for keys that differ only in the first letter,
        /// "IC4_MASS_FRAC" and "NC4_MASS_FRAC". Only the key decides which definition is returned.
        /// </summary>
        public ItemPropertyDef Ic4MassFrac
        {
            get
            {
                if (_ic4MassFrac == null)
                {
                    _ic4MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "IC4_MASS_FRAC");
                }

                return _ic4MassFrac;
            }
        }

        private ItemPropertyDef _ic4MolFrac;

        public ItemPropertyDef Ic4MolFrac
        {
            get
            {
                if (_ic4MolFrac == null)
                {
                    _ic4MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "IC4_MOL_FRAC");
                }

                return _ic4MolFrac;
            }
        }

        private ItemPropertyDef _ic5MassFrac;

        public ItemPropertyDef Ic5MassFrac
        {
            get
            {
                if (_ic5MassFrac == null)
                {
                    _ic5MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "IC5_MASS_FRAC");
                }

                return _ic5MassFrac;
            }
        }

        private ItemPropertyDef _ic5MolFrac;

        public ItemPropertyDef Ic5MolFrac
        {
            get
            {
                if (_ic5MolFrac == null)
                {
                    _ic5MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "IC5_MOL_FRAC");
                }

                return _ic5MolFrac;
            }
        }

        private ItemPropertyDef _itemId;

        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    // ITEM_ID is requested as a property of "COMP_ANALYSIS" through
                    // GetPropertyDef. It is unrelated to Def, which comes from GetItemDef, and
                    // reading one does not fill the other's field.
                    _itemId = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "ITEM_ID");
                }

                return _itemId;
            }
        }

        private ItemPropertyDef _lastUpdtDate;

        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "LAST_UPDT_DATE");
                }

                return _lastUpdtDate;
            }
        }

        private ItemPropertyDef _lastUpdtUser;

        /// <summary>
        /// The key "LAST_UPDT_USER" is passed in the short form shown. The property name
        /// LastUpdtUser mirrors it, but the cache sees only the string.
        /// </summary>
        public ItemPropertyDef LastUpdtUser
        {
            get
            {
                if (_lastUpdtUser == null)
                {
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "LAST_UPDT_USER");
                }

                return _lastUpdtUser;
            }
        }

        private ItemPropertyDef _n2MassFrac;

        public ItemPropertyDef N2MassFrac
        {
            get
            {
                if (_n2MassFrac == null)
                {
                    _n2MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "N2_MASS_FRAC");
                }

                return _n2MassFrac;
            }
        }

        private ItemPropertyDef _n2MolFrac;

        public ItemPropertyDef N2MolFrac
        {
            get
            {
                if (_n2MolFrac == null)
                {
                    _n2MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "N2_MOL_FRAC");
                }

                return _n2MolFrac;
            }
        }

        private ItemPropertyDef _nc4MassFrac;

        public ItemPropertyDef Nc4MassFrac
        {
            get
            {
                if (_nc4MassFrac == null)
                {
                    _nc4MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "NC4_MASS_FRAC");
                }

                return _nc4MassFrac;
            }
        }

        private ItemPropertyDef _nc4MolFrac;

        public ItemPropertyDef Nc4MolFrac
        {
            get
            {
                if (_nc4MolFrac == null)
                {
                    _nc4MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "NC4_MOL_FRAC");
                }

                return _nc4MolFrac;
            }
        }

        private ItemPropertyDef _o2MassFrac;

        public ItemPropertyDef O2MassFrac
        {
            get
            {
                if (_o2MassFrac == null)
                {
                    _o2MassFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "O2_MASS_FRAC");
                }

                return _o2MassFrac;
            }
        }

        private ItemPropertyDef _o2MolFrac;

        public ItemPropertyDef O2MolFrac
        {
            get
            {
                if (_o2MolFrac == null)
                {
                    _o2MolFrac = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "O2_MOL_FRAC");
                }

                return _o2MolFrac;
            }
        }

        private ItemPropertyDef _period;

        /// <summary>
        /// Period is read and cached on its own like every other getter. An instance that never
        /// reads it never calls the cache for "PERIOD".
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "PERIOD");
                }

                return _period;
            }
        }

        private ItemPropertyDef _rowId;

        /// <summary>
        /// RowId and RowStatus use adjacent keys, "ROW_ID" and "ROW_STATUS". Their fields are
        /// independent, so a null result for one does not affect the other.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "ROW_ID");
                }

                return _rowId;
            }
        }

        private ItemPropertyDef _rowStatus;

        public ItemPropertyDef RowStatus
        {
            get
            {
                if (_rowStatus == null)
                {
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "ROW_STATUS");
                }

                return _rowStatus;
            }
        }

        private ItemPropertyDef _startDatetime;

        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "START_DATETIME");
                }

                return _startDatetime;
            }
        }

        private ItemPropertyDef _updateSource;

        /// <summary>
        /// UpdateSource uses the same caching rule as CreateSource. A non-null result is kept for
        /// the life of this instance, and a null result is asked for again on the next read.
        /// </summary>
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "UPDATE_SOURCE");
                }

                return _updateSource;
            }
        }

        private ItemPropertyDef _version;

        /// <summary>
        /// The last getter. Whatever GetPropertyDef returns for "VERSION", null included, is stored
        /// and handed to the caller unchanged.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("COMP_ANALYSIS", "VERSION");
                }

                return _version;
            }
        }
    }
}
