/*
 * Gives named access to the item definition of the WELL_TEST type and to the definition of each of
 * its property keys. Every getter follows one pattern: on first read it asks ItemTypeDefCache
 * using the hard-coded type name and key, keeps the result in its own private field, and returns
 * that field on later reads. The fields belong to the instance, so a new WellTestDef repeats every
 * lookup. Getters can be read in any order, and because the test is for null, a lookup that yields
 * null is tried again on the next read.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    public class WellTestDef
    {
        /// <summary>
        /// Holds the whole WELL_TEST type definition once Def has been read; null until then.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each field from here on backs the getter with the same stem and stays null until that
        /// getter first runs. The _gl_ and _tot_gas_ fields keep underscore names while their
        /// properties use Pascal case.
        /// </summary>
        private ItemPropertyDef _bswMassFrac;
        private ItemPropertyDef _bswVolFrac;
        private ItemPropertyDef _cgr;
        private ItemPropertyDef _choke1;
        private ItemPropertyDef _choke2;
        private ItemPropertyDef _comment;
        private ItemPropertyDef _condDensity;
        private ItemPropertyDef _condMass;
        private ItemPropertyDef _condMassRate;
        private ItemPropertyDef _condVol;
        private ItemPropertyDef _condVolRate;
        private ItemPropertyDef _createSource;
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _duration;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _gasDensity;
        private ItemPropertyDef _gasMass;
        private ItemPropertyDef _gasMassRate;
        private ItemPropertyDef _gasVol;
        private ItemPropertyDef _gasVolRate;
        private ItemPropertyDef _gl_mass_rate;
        private ItemPropertyDef _gl_vol;
        private ItemPropertyDef _gl_vol_rate;
        private ItemPropertyDef _glr;
        private ItemPropertyDef _gor;
        private ItemPropertyDef _indBswVolFr;
        private ItemPropertyDef _indGasVolRt;
        private ItemPropertyDef _indLiqVolRt;
        private ItemPropertyDef _indOilVolRt;
        private ItemPropertyDef _indWatVolRt;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        private ItemPropertyDef _liqDensity;
        private ItemPropertyDef _liqMass;
        private ItemPropertyDef _liqMassRate;
        private ItemPropertyDef _liqVol;
        private ItemPropertyDef _liqVolRate;
        private ItemPropertyDef _oilDensity;
        private ItemPropertyDef _oilMass;
        private ItemPropertyDef _oilMassRate;
        private ItemPropertyDef _oilVol;
        private ItemPropertyDef _oilVolRate;
        private ItemPropertyDef _ovrdBswVolFr;
        private ItemPropertyDef _ovrdCndVolRt;
        private ItemPropertyDef _ovrdLiqVolRt;
        private ItemPropertyDef _ovrdOilVolRt;
        private ItemPropertyDef _ovrdWatVolRt;
        private ItemPropertyDef _period;
        private ItemPropertyDef _press;
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _separItemId;
        private ItemPropertyDef _separName;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _temp;
        private ItemPropertyDef _testEnd;
        private ItemPropertyDef _testStart;
        private ItemPropertyDef _testType;
        private ItemPropertyDef _tot_gas_m_rt;
        private ItemPropertyDef _tot_gas_mass;
        private ItemPropertyDef _tot_gas_vol;
        private ItemPropertyDef _tot_gas_vol_rt;
        private ItemPropertyDef _upCurrent;
        private ItemPropertyDef _updateSource;
        private ItemPropertyDef _validTest;
        private ItemPropertyDef _version;
        private ItemPropertyDef _watDensity;
        private ItemPropertyDef _watMass;
        private ItemPropertyDef _watMassRate;
        private ItemPropertyDef _watVolRate;
        private ItemPropertyDef _waterVol;
        private ItemPropertyDef _wgr;

        /// <summary>
        /// Unlike the getters below, this calls GetItemDef with the type name alone, so it returns
        /// the type's definition rather than one property key's.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    // The verbatim type name recurs in every getter below, so renaming the type
                    // means editing each one.
                    _def = ItemTypeDefCache.GetItemDef(@"WELL_TEST");
                }

                return _def;
            }
        }

	    /// <summary>
	    /// Key BSW_MASS_FRAC. The first read stores the definition in _bswMassFrac, and later reads
	    /// skip ItemTypeDefCache.
	    /// </summary>
	    public ItemPropertyDef BswMassFrac
	    {
		    get
		    {
			    if (_bswMassFrac == null)
			    {
				    _bswMassFrac = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"BSW_MASS_FRAC");
                }

			    return _bswMassFrac;
		    }
	    }

	    /// <summary>
	    /// Key BSW_VOL_FRAC, cached apart from the mass fraction, so reading one does not fill the
	    /// other.
	    /// </summary>
	    public ItemPropertyDef BswVolFrac
	    {
		    get
		    {
			    if (_bswVolFrac == null)
			    {
				    _bswVolFrac = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"BSW_VOL_FRAC");
                }

			    return _bswVolFrac;
		    }
	    }

	    /// <summary>
	    /// Key CGR. Here the property name is the key in Pascal case, as with Glr, Gor and Wgr.
	    /// </summary>
	    public ItemPropertyDef Cgr
	    {
		    get
		    {
			    if (_cgr == null)
			    {
				    _cgr = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"CGR");
                }

			    return _cgr;
		    }
	    }

	    /// <summary>
	    /// Key CHOKE_1. The key keeps an underscore before the digit that the property name drops.
	    /// </summary>
	    public ItemPropertyDef Choke1
	    {
		    get
		    {
			    if (_choke1 == null)
			    {
				    _choke1 = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"CHOKE_1");
                }

			    return _choke1;
		    }
	    }

	    /// <summary>
	    /// Key CHOKE_2; reading Choke1 does not fill this field.
	    /// </summary>
	    public ItemPropertyDef Choke2
	    {
		    get
		    {
			    if (_choke2 == null)
			    {
				    _choke2 = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"CHOKE_2");
                }

			    return _choke2;
		    }
	    }

	    /// <summary>
	    /// Key COMMENT. Repeated reads on one instance return the same stored reference.
	    /// </summary>
	    public ItemPropertyDef Comment
	    {
		    get
		    {
			    if (_comment == null)
			    {
				    _comment = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COMMENT");
                }

			    return _comment;
		    }
	    }

	    /// <summary>
	    /// Key COND_DENSITY, fetched once per instance.
	    /// </summary>
	    public ItemPropertyDef CondDensity
	    {
		    get
		    {
			    if (_condDensity == null)
			    {
				    _condDensity = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COND_DENSITY");
                }

			    return _condDensity;
		    }
	    }

	    /// <summary>
	    /// Key COND_MASS, separate from the mass-rate key below.
	    /// </summary>
	    public ItemPropertyDef CondMass
	    {
		    get
		    {
			    if (_condMass == null)
			    {
				    _condMass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COND_MASS");
                }

			    return _condMass;
		    }
	    }

	    /// <summary>
	    /// Key COND_MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef CondMassRate
	    {
		    get
		    {
			    if (_condMassRate == null)
			    {
				    _condMassRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COND_MASS_RATE");
                }

			    return _condMassRate;
		    }
	    }

	    /// <summary>
	    /// Key COND_VOL.
	    /// </summary>
	    public ItemPropertyDef CondVol
	    {
		    get
		    {
			    if (_condVol == null)
			    {
				    _condVol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COND_VOL");
                }

			    return _condVol;
		    }
	    }

	    /// <summary>
	    /// Key COND_VOL_RATE, a different key from OVRD_CND_VOL_RT further down.
	    /// </summary>
	    public ItemPropertyDef CondVolRate
	    {
		    get
		    {
			    if (_condVolRate == null)
			    {
				    _condVolRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"COND_VOL_RATE");
                }

			    return _condVolRate;
		    }
	    }

	    /// <summary>
	    /// Key CREATE_SOURCE. It has its own field, apart from UpdateSource.
	    /// </summary>
	    public ItemPropertyDef CreateSource
	    {
		    get
		    {
			    if (_createSource == null)
			    {
				    _createSource = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"CREATE_SOURCE");
                }

			    return _createSource;
		    }
	    }

	    /// <summary>
	    /// Key DB_ID.
	    /// </summary>
	    public ItemPropertyDef DbId
	    {
		    get
		    {
			    if (_dbId == null)
			    {
				    _dbId = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"DB_ID");
                }

			    return _dbId;
		    }
	    }

	    /// <summary>
	    /// Key DURATION. It is looked up independently of the start and end keys; nothing here
	    /// derives one from the others.
	    /// </summary>
	    public ItemPropertyDef Duration
	    {
		    get
		    {
			    if (_duration == null)
			    {
				    _duration = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"DURATION");
                }

			    return _duration;
		    }
	    }

	    /// <summary>
	    /// Key END_DATETIME, a different key from TEST_END further down.
	    /// </summary>
	    public ItemPropertyDef EndDatetime
	    {
		    get
		    {
			    if (_endDatetime == null)
			    {
				    _endDatetime = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"END_DATETIME");
                }

			    return _endDatetime;
		    }
	    }

	    /// <summary>
	    /// Key EVENT_TYPE, distinct from TEST_TYPE.
	    /// </summary>
	    public ItemPropertyDef EventType
	    {
		    get
		    {
			    if (_eventType == null)
			    {
				    _eventType = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"EVENT_TYPE");
                }

			    return _eventType;
		    }
	    }

	    /// <summary>
	    /// Key GAS_DENSITY, the first of five GAS_ keys that follow the same density, mass, rate
	    /// and volume naming as the COND_ keys.
	    /// </summary>
	    public ItemPropertyDef GasDensity
	    {
		    get
		    {
			    if (_gasDensity == null)
			    {
				    _gasDensity = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GAS_DENSITY");
                }

			    return _gasDensity;
		    }
	    }

	    /// <summary>
	    /// Key GAS_MASS.
	    /// </summary>
	    public ItemPropertyDef GasMass
	    {
		    get
		    {
			    if (_gasMass == null)
			    {
				    _gasMass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GAS_MASS");
                }

			    return _gasMass;
		    }
	    }

	    /// <summary>
	    /// Key GAS_MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef GasMassRate
	    {
		    get
		    {
			    if (_gasMassRate == null)
			    {
				    _gasMassRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GAS_MASS_RATE");
                }

			    return _gasMassRate;
		    }
	    }

	    /// <summary>
	    /// Key GAS_VOL.
	    /// </summary>
	    public ItemPropertyDef GasVol
	    {
		    get
		    {
			    if (_gasVol == null)
			    {
				    _gasVol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GAS_VOL");
                }

			    return _gasVol;
		    }
	    }

	    /// <summary>
	    /// Key GAS_VOL_RATE, separate from TOT_GAS_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef GasVolRate
	    {
		    get
		    {
			    if (_gasVolRate == null)
			    {
				    _gasVolRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GAS_VOL_RATE");
                }

			    return _gasVolRate;
		    }
	    }

	    /// <summary>
	    /// Key GL_MASS_RATE, stored in _gl_mass_rate. The property name differs from the key
	    /// prefix, so search by key when tracing usages.
	    /// </summary>
	    public ItemPropertyDef GasLiftMassRate
	    {
		    get
		    {
			    if (_gl_mass_rate == null)
			    {
				    _gl_mass_rate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GL_MASS_RATE");
                }

			    return _gl_mass_rate;
		    }
	    }

	    /// <summary>
	    /// Key GL_VOL, stored in _gl_vol.
	    /// </summary>
	    public ItemPropertyDef GasLiftVol
	    {
		    get
		    {
			    if (_gl_vol == null)
			    {
				    _gl_vol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GL_VOL");
                }

			    return _gl_vol;
		    }
	    }

	    /// <summary>
	    /// Key GL_VOL_RATE, stored in _gl_vol_rate.
	    /// </summary>
	    public ItemPropertyDef GasLiftVolRate
	    {
		    get
		    {
			    if (_gl_vol_rate == null)
			    {
				    _gl_vol_rate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GL_VOL_RATE");
                }

			    return _gl_vol_rate;
		    }
	    }

	    /// <summary>
	    /// Key GLR.
	    /// </summary>
	    public ItemPropertyDef Glr
	    {
		    get
		    {
			    if (_glr == null)
			    {
				    _glr = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GLR");
                }

			    return _glr;
		    }
	    }

	    /// <summary>
	    /// Key GOR.
	    /// </summary>
	    public ItemPropertyDef Gor
	    {
		    get
		    {
			    if (_gor == null)
			    {
				    _gor = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"GOR");
                }

			    return _gor;
		    }
	    }

	    /// <summary>
	    /// Key IND_BSW_VOL_FR. This begins five IND_ keys that mirror the OVRD_ keys below, except
	    /// that IND_ has a gas rate key and OVRD_ has a CND one.
	    /// </summary>
	    public ItemPropertyDef IndBswVolFr
	    {
		    get
		    {
			    if (_indBswVolFr == null)
			    {
				    _indBswVolFr = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"IND_BSW_VOL_FR");
                }

			    return _indBswVolFr;
		    }
	    }

	    /// <summary>
	    /// Key IND_GAS_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef IndGasVolRt
	    {
		    get
		    {
			    if (_indGasVolRt == null)
			    {
				    _indGasVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"IND_GAS_VOL_RT");
                }

			    return _indGasVolRt;
		    }
	    }
	    /// <summary>
	    /// Key IND_LIQ_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef IndLiqVolRt
	    {
		    get
		    {
			    if (_indLiqVolRt == null)
			    {
				    _indLiqVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"IND_LIQ_VOL_RT");
                }

			    return _indLiqVolRt;
		    }
	    }

	    /// <summary>
	    /// Key IND_OIL_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef IndOilVolRt
	    {
		    get
		    {
			    if (_indOilVolRt == null)
			    {
				    _indOilVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"IND_OIL_VOL_RT");
                }

			    return _indOilVolRt;
		    }
	    }

	    /// <summary>
	    /// Key IND_WAT_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef IndWatVolRt
	    {
		    get
		    {
			    if (_indWatVolRt == null)
			    {
				    _indWatVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"IND_WAT_VOL_RT");
                }

			    return _indWatVolRt;
		    }
	    }

	    /// <summary>
	    /// Key ITEM_ID, a property key of WELL_TEST. It is not the type definition returned by Def,
	    /// and it is distinct from SEPAR_ITEM_ID.
	    /// </summary>
	    public ItemPropertyDef ItemId
	    {
		    get
		    {
			    if (_itemId == null)
			    {
				    _itemId = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"ITEM_ID");
                }

			    return _itemId;
		    }
	    }

	    /// <summary>
	    /// Key LAST_UPDT_DATE; the abbreviation is kept as in the key.
	    /// </summary>
	    public ItemPropertyDef LastUpdtDate
	    {
		    get
		    {
			    if (_lastUpdtDate == null)
			    {
				    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LAST_UPDT_DATE");
                }

			    return _lastUpdtDate;
		    }
	    }

	    /// <summary>
	    /// Key LAST_UPDT_USER.
	    /// </summary>
	    public ItemPropertyDef LastUpdtUser
	    {
		    get
		    {
			    if (_lastUpdtUser == null)
			    {
				    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LAST_UPDT_USER");
                }

			    return _lastUpdtUser;
		    }
	    }

	    /// <summary>
	    /// Key LIQ_DENSITY, the first of five LIQ_ keys in the same density, mass, rate and volume
	    /// pattern.
	    /// </summary>
	    public ItemPropertyDef LiqDensity
	    {
		    get
		    {
			    if (_liqDensity == null)
			    {
				    _liqDensity = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LIQ_DENSITY");
                }

			    return _liqDensity;
		    }
	    }

	    /// <summary>
	    /// Key LIQ_MASS.
	    /// </summary>
	    public ItemPropertyDef LiqMass
	    {
		    get
		    {
			    if (_liqMass == null)
			    {
				    _liqMass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LIQ_MASS");
                }
			    return _liqMass;
		    }
	    }

	    /// <summary>
	    /// Key LIQ_MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef LiqMassRate
	    {
		    get
		    {
			    if (_liqMassRate == null)
			    {
				    _liqMassRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LIQ_MASS_RATE");
                }

			    return _liqMassRate;
		    }
	    }

	    /// <summary>
	    /// Key LIQ_VOL.
	    /// </summary>
	    public ItemPropertyDef LiqVol
	    {
		    get
		    {
			    if (_liqVol == null)
			    {
				    _liqVol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LIQ_VOL");
                }

			    return _liqVol;
		    }
	    }

	    /// <summary>
	    /// Key LIQ_VOL_RATE, separate from both IND_LIQ_VOL_RT and OVRD_LIQ_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef LiqVolRate
	    {
		    get
		    {
			    if (_liqVolRate == null)
			    {
				    _liqVolRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"LIQ_VOL_RATE");
                }

			    return _liqVolRate;
		    }
	    }

	    /// <summary>
	    /// Key OIL_DENSITY, the first of five OIL_ keys.
	    /// </summary>
	    public ItemPropertyDef OilDensity
	    {
		    get
		    {
			    if (_oilDensity == null)
			    {
				    _oilDensity = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OIL_DENSITY");
                }

			    return _oilDensity;
		    }
	    }

	    /// <summary>
	    /// Key OIL_MASS.
	    /// </summary>
	    public ItemPropertyDef OilMass
	    {
		    get
		    {
			    if (_oilMass == null)
			    {
				    _oilMass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OIL_MASS");
                }

			    return _oilMass;
		    }
	    }

	    /// <summary>
	    /// Key OIL_MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef OilMassRate
	    {
		    get
		    {
			    if (_oilMassRate == null)
			    {
				    _oilMassRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OIL_MASS_RATE");
                }

			    return _oilMassRate;
		    }
	    }

	    /// <summary>
	    /// Key OIL_VOL.
	    /// </summary>
	    public ItemPropertyDef OilVol
	    {
		    get
		    {
			    if (_oilVol == null)
			    {
				    _oilVol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OIL_VOL");
                }

			    return _oilVol;
		    }
	    }

	    /// <summary>
	    /// Key OIL_VOL_RATE.
	    /// </summary>
	    public ItemPropertyDef OilVolRate
	    {
		    get
		    {
			    if (_oilVolRate == null)
			    {
				    _oilVolRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OIL_VOL_RATE");
                }

			    return _oilVolRate;
		    }
	    }

	    /// <summary>
	    /// Key OVRD_BSW_VOL_FR. It is cached apart from BSW_VOL_FRAC and IND_BSW_VOL_FR, and the
	    /// three are never combined here.
	    /// </summary>
	    public ItemPropertyDef OvrdBswVolFr
	    {
		    get
		    {
			    if (_ovrdBswVolFr == null)
			    {
				    _ovrdBswVolFr = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OVRD_BSW_VOL_FR");
                }

			    return _ovrdBswVolFr;
		    }
	    }

	    /// <summary>
	    /// Key OVRD_CND_VOL_RT. CND appears only in this key; the other condensate-prefixed keys
	    /// use COND.
	    /// </summary>
	    public ItemPropertyDef OvrdCndVolRt
	    {
		    get
		    {
			    if (_ovrdCndVolRt == null)
			    {
				    _ovrdCndVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OVRD_CND_VOL_RT");
                }

			    return _ovrdCndVolRt;
		    }
	    }

	    /// <summary>
	    /// Key OVRD_LIQ_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef OvrdLiqVolRt
	    {
		    get
		    {
			    if (_ovrdLiqVolRt == null)
			    {
				    _ovrdLiqVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OVRD_LIQ_VOL_RT");
                }

			    return _ovrdLiqVolRt;
		    }
	    }

	    /// <summary>
	    /// Key OVRD_OIL_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef OvrdOilVolRt
	    {
		    get
		    {
			    if (_ovrdOilVolRt == null)
			    {
				    _ovrdOilVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OVRD_OIL_VOL_RT");
                }

			    return _ovrdOilVolRt;
		    }
	    }

	    /// <summary>
	    /// Key OVRD_WAT_VOL_RT.
	    /// </summary>
	    public ItemPropertyDef OvrdWatVolRt
	    {
		    get
		    {
			    if (_ovrdWatVolRt == null)
			    {
				    _ovrdWatVolRt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"OVRD_WAT_VOL_RT");
                }

			    return _ovrdWatVolRt;
		    }
	    }

	    /// <summary>
	    /// Key PERIOD.
	    /// </summary>
	    public ItemPropertyDef Period
	    {
		    get
		    {
			    if (_period == null)
			    {
				    _period = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"PERIOD");
                }

			    return _period;
		    }
	    }

	    /// <summary>
	    /// Key PRESS.
	    /// </summary>
	    public ItemPropertyDef Press
	    {
		    get
		    {
			    if (_press == null)
			    {
				    _press = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"PRESS");
                }

			    return _press;
		    }
	    }

	    /// <summary>
	    /// Key ROW_ID, distinct from DB_ID and ITEM_ID.
	    /// </summary>
	    public ItemPropertyDef RowId
	    {
		    get
		    {
			    if (_rowId == null)
			    {
				    _rowId = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"ROW_ID");
                }

			    return _rowId;
		    }
	    }

	    /// <summary>
	    /// Key ROW_STATUS.
	    /// </summary>
	    public ItemPropertyDef RowStatus
	    {
		    get
		    {
			    if (_rowStatus == null)
			    {
				    _rowStatus = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"ROW_STATUS");
                }

			    return _rowStatus;
		    }
	    }

	    /// <summary>
	    /// Key SEPAR_ITEM_ID, paired with SEPAR_NAME below. Each is fetched and cached on its own.
	    /// </summary>
	    public ItemPropertyDef SeparItemId
	    {
		    get
		    {
			    if (_separItemId == null)
			    {
				    _separItemId = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"SEPAR_ITEM_ID");
                }

			    return _separItemId;
		    }
	    }

	    /// <summary>
	    /// Key SEPAR_NAME.
	    /// </summary>
	    public ItemPropertyDef SeparName
	    {
		    get
		    {
			    if (_separName == null)
			    {
				    _separName = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"SEPAR_NAME");
                }

			    return _separName;
		    }
	    }

	    /// <summary>
	    /// Key START_DATETIME, a different key from TEST_START.
	    /// </summary>
	    public ItemPropertyDef StartDatetime
	    {
		    get
		    {
			    if (_startDatetime == null)
			    {
				    _startDatetime = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"START_DATETIME");
                }

			    return _startDatetime;
		    }
	    }

	    /// <summary>
	    /// Key TEMP.
	    /// </summary>
	    public ItemPropertyDef Temp
	    {
		    get
		    {
			    if (_temp == null)
			    {
				    _temp = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TEMP");
                }

			    return _temp;
		    }
	    }

	    /// <summary>
	    /// Key TEST_END.
	    /// </summary>
	    public ItemPropertyDef TestEnd
	    {
		    get
		    {
			    if (_testEnd == null)
			    {
				    _testEnd = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TEST_END");
                }

			    return _testEnd;
		    }
	    }

	    /// <summary>
	    /// Key TEST_START.
	    /// </summary>
	    public ItemPropertyDef TestStart
	    {
		    get
		    {
			    if (_testStart == null)
			    {
				    _testStart = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TEST_START");
                }

			    return _testStart;
		    }
	    }

	    /// <summary>
	    /// Key TEST_TYPE.
	    /// </summary>
	    public ItemPropertyDef TestType
	    {
		    get
		    {
			    if (_testType == null)
			    {
				    _testType = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TEST_TYPE");
                }

			    return _testType;
		    }
	    }

	    /// <summary>
	    /// Key TOT_GAS_M_RT, stored in _tot_gas_m_rt. Unlike the other mass-rate keys, it uses M_RT
	    /// rather than MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef TotGasMRt
	    {
		    get
		    {
			    if (_tot_gas_m_rt == null)
			    {
				    _tot_gas_m_rt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TOT_GAS_M_RT");
                }

			    return _tot_gas_m_rt;
		    }
	    }

	    /// <summary>
	    /// Key TOT_GAS_MASS, stored in _tot_gas_mass.
	    /// </summary>
	    public ItemPropertyDef TotGasMass
	    {
		    get
		    {
			    if (_tot_gas_mass == null)
			    {
				    _tot_gas_mass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TOT_GAS_MASS");
                }

			    return _tot_gas_mass;
		    }
	    }

	    /// <summary>
	    /// Key TOT_GAS_VOL, stored in _tot_gas_vol.
	    /// </summary>
	    public ItemPropertyDef TotGasVol
	    {
		    get
		    {
			    if (_tot_gas_vol == null)
			    {
				    _tot_gas_vol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TOT_GAS_VOL");
                }

			    return _tot_gas_vol;
		    }
	    }

	    /// <summary>
	    /// Key TOT_GAS_VOL_RT, stored in _tot_gas_vol_rt.
	    /// </summary>
	    public ItemPropertyDef TotGasVolRt
	    {
		    get
		    {
			    if (_tot_gas_vol_rt == null)
			    {
				    _tot_gas_vol_rt = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"TOT_GAS_VOL_RT");
                }

			    return _tot_gas_vol_rt;
		    }
	    }

	    /// <summary>
	    /// Key UP_CURRENT.
	    /// </summary>
	    public ItemPropertyDef UpCurrent
	    {
		    get
		    {
			    if (_upCurrent == null)
			    {
				    _upCurrent = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"UP_CURRENT");
                }

			    return _upCurrent;
		    }
	    }

	    /// <summary>
	    /// Key UPDATE_SOURCE.
	    /// </summary>
	    public ItemPropertyDef UpdateSource
	    {
		    get
		    {
			    if (_updateSource == null)
			    {
				    _updateSource = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"UPDATE_SOURCE");
                }

			    return _updateSource;
		    }
	    }

	    /// <summary>
	    /// Key VALID_TEST.
	    /// </summary>
	    public ItemPropertyDef ValidTest
	    {
		    get
		    {
			    if (_validTest == null)
			    {
				    _validTest = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"VALID_TEST");
                }

			    return _validTest;
		    }
	    }

	    /// <summary>
	    /// Key VERSION. The property hides no base member, since the class derives only from
	    /// object.
	    /// </summary>
	    public ItemPropertyDef Version
	    {
		    get
		    {
			    if (_version == null)
			    {
				    _version = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"VERSION");
                }

			    return _version;
		    }
	    }

	    /// <summary>
	    /// Key WAT_DENSITY, the first of the water keys, which mostly use the WAT_ prefix.
	    /// </summary>
	    public ItemPropertyDef WatDensity
	    {
		    get
		    {
			    if (_watDensity == null)
			    {
				    _watDensity = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WAT_DENSITY");
                }

			    return _watDensity;
		    }
	    }

	    /// <summary>
	    /// Key WAT_MASS.
	    /// </summary>
	    public ItemPropertyDef WatMass
	    {
		    get
		    {
			    if (_watMass == null)
			    {
				    _watMass = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WAT_MASS");
                }
			    return _watMass;
		    }
	    }

	    /// <summary>
	    /// Key WAT_MASS_RATE.
	    /// </summary>
	    public ItemPropertyDef WatMassRate
	    {
		    get
		    {
			    if (_watMassRate == null)
			    {
				    _watMassRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WAT_MASS_RATE");
                }

			    return _watMassRate;
		    }
	    }

	    /// <summary>
	    /// Key WAT_VOL_RATE. Its volume counterpart is WaterVol, whose key uses WATER rather than
	    /// WAT.
	    /// </summary>
	    public ItemPropertyDef WatVolRate
	    {
		    get
		    {
			    if (_watVolRate == null)
			    {
				    _watVolRate = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WAT_VOL_RATE");
                }

			    return _watVolRate;
		    }
	    }

	    /// <summary>
	    /// Key WATER_VOL. This is the only water key spelled WATER_, so a search for WAT_VOL will
	    /// not find it.
	    /// </summary>
	    public ItemPropertyDef WaterVol
	    {
		    get
		    {
			    if (_waterVol == null)
			    {
				    _waterVol = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WATER_VOL");
                }
			    return _waterVol;
		    }
	    }

	    /// <summary>
	    /// Key WGR, the last lazily cached definition. As with every getter here, a null result
	    /// leaves _wgr null, and the lookup runs again on the next read.
	    /// </summary>
	    public ItemPropertyDef Wgr
	    {
		    get
		    {
			    if (_wgr == null)
			    {
				    _wgr = ItemTypeDefCache.GetPropertyDef(@"WELL_TEST", @"WGR");
                }

			    return _wgr;
		    }
	    }
    }
}
