
/*
 * Looks up the schema definitions of the "TICKET" item type on demand: one definition for the item
 * type itself and one definition for each of its properties, each behind its own read-only getter.
 * Every getter follows the same lazy path. It tests its private backing field, and if the field is
 * null it asks ItemTypeDefCache for the definition, stores the result and returns it. The item
 * type comes from GetItemDef, and each property comes from GetPropertyDef with "TICKET" and that
 * property's code. The backing fields are the only state and belong to one instance. No getter
 * reads another getter's field, so the getters can be called in any order.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
  /// <summary>
  /// The class declares no constructor, so the implicit parameterless one leaves every backing
  /// field null, and the first read of each getter is the one that calls the cache. Two instances
  /// share none of these fields, so each instance fetches its own definitions once. Whether
  /// repeated calls to ItemTypeDefCache hand back the same objects is up to that cache. No member
  /// here ever sets a filled field back to null, so a definition once loaded stays for the life of
  /// the instance.
  /// </summary>
  public class TicketDef
  {
    /// <summary>
    /// Backs Def and is filled through GetItemDef rather than GetPropertyDef. It is independent of
    /// every property field below, so reading Def loads no property definition, and reading a
    /// property loads no item definition.
    /// </summary>
    private ItemDef _def;
    /// <summary>
    /// Each field from here down backs exactly one getter of matching name, with the getter
    /// CloaseLiqMass reading _closeLiqMass, and only that getter writes it. A field that is still
    /// null after its getter has run means the cache returned null for that code.
    /// </summary>
    private ItemPropertyDef _altTicketNo;
    private ItemPropertyDef _bswMassFrac;
    private ItemPropertyDef _bswVolFrac;
    private ItemPropertyDef _calcTicketVol;
    private ItemPropertyDef _chlorides;
    private ItemPropertyDef _closeAmbTemp;
    private ItemPropertyDef _closeEmulFrac;
    private ItemPropertyDef _closeFLiqVol;
    private ItemPropertyDef _closeLiqMass;
    private ItemPropertyDef _closeLiqVol;
    private ItemPropertyDef _closeLvl;
    private ItemPropertyDef _closeLvlFrD;
    private ItemPropertyDef _closeLvlFrac;
    private ItemPropertyDef _closeLvlFt;
    private ItemPropertyDef _closeLvlIn;
    private ItemPropertyDef _closeLvlPct;
    private ItemPropertyDef _closeOilVol;
    private ItemPropertyDef _closePress;
    private ItemPropertyDef _closePressCf;
    private ItemPropertyDef _closeRfCVol;
    private ItemPropertyDef _closeShTmpCf;
    private ItemPropertyDef _closeTemp;
    private ItemPropertyDef _closeTempCf;
    private ItemPropertyDef _closeWatVol;
    private ItemPropertyDef _createSource;
    private ItemPropertyDef _dbId;
    private ItemPropertyDef _density;
    private ItemPropertyDef _dispType;
    private ItemPropertyDef _endDatetime;
    private ItemPropertyDef _eventGroupId;
    private ItemPropertyDef _eventType;
    private ItemPropertyDef _flwDensity;
    private ItemPropertyDef _flwLiqVol;
    private ItemPropertyDef _gatherItemId;
    private ItemPropertyDef _itemId;
    private ItemPropertyDef _lastUpdtDate;
    private ItemPropertyDef _lastUpdtUser;
    private ItemPropertyDef _liqMass;
    private ItemPropertyDef _liqVol;
    private ItemPropertyDef _mtrFactor;
    private ItemPropertyDef _obsTemp;
    private ItemPropertyDef _oilMass;
    private ItemPropertyDef _oilVol;
    private ItemPropertyDef _openAmbTemp;
    private ItemPropertyDef _openEmulFrac;
    private ItemPropertyDef _openFLiqVol;
    private ItemPropertyDef _openLiqMass;
    private ItemPropertyDef _openLiqVol;
    private ItemPropertyDef _openLvl;
    private ItemPropertyDef _openLvlFrD;
    private ItemPropertyDef _openLvlFrac;
    private ItemPropertyDef _openLvlFt;
    private ItemPropertyDef _openLvlIn;
    private ItemPropertyDef _openLvlPct;
    private ItemPropertyDef _openOilVol;
    private ItemPropertyDef _openPress;
    private ItemPropertyDef _openPressCf;
    private ItemPropertyDef _openRfCVol;
    private ItemPropertyDef _openShTmpCf;
    private ItemPropertyDef _openTemp;
    private ItemPropertyDef _openTempCf;
    private ItemPropertyDef _openWatVol;
    private ItemPropertyDef _ovrdTicketVol;
    private ItemPropertyDef _period;
    private ItemPropertyDef _press;
    private ItemPropertyDef _pressCorrFact;
    private ItemPropertyDef _product;
    private ItemPropertyDef _purchItemId;
    private ItemPropertyDef _recType;
    private ItemPropertyDef _remarks;
    private ItemPropertyDef _resetLiqVol;
    private ItemPropertyDef _rowId;
    private ItemPropertyDef _rowStatus;
    private ItemPropertyDef _sand;
    private ItemPropertyDef _sandVolFrac;
    private ItemPropertyDef _startDatetime;
    private ItemPropertyDef _sulphurFrac;
    private ItemPropertyDef _temp;
    private ItemPropertyDef _tempCorrFact;
    private ItemPropertyDef _tempLine;
    private ItemPropertyDef _ticketEgy;
    private ItemPropertyDef _ticketMass;
    private ItemPropertyDef _ticketNo;
    private ItemPropertyDef _ticketVol;
    private ItemPropertyDef _transpItemId;
    private ItemPropertyDef _transpName;
    private ItemPropertyDef _truckNumber;
    private ItemPropertyDef _type;
    private ItemPropertyDef _updateSource;
    private ItemPropertyDef _version;
    private ItemPropertyDef _waterMass;
    private ItemPropertyDef _waterVol;
    private ItemPropertyDef _xferItemId;
    private ItemPropertyDef _xferName;

    /// <summary>
    /// Returns the definition of the ticket item type as a whole, keyed only by "TICKET". Every
    /// property getter passes the same literal as its first argument, so the type key appears in
    /// many places rather than in one shared constant. Changing it means editing every getter in
    /// step.
    /// </summary>
    public ItemDef Def
    {
      get
      {
        // This null test is the only memo check. A non-null result is served from the field on
        // every later read. A null result leaves the field empty, so the next read calls
        // GetItemDef again, and so on until a non-null value comes back.
        if (_def == null)
        {
          _def = ItemTypeDefCache.GetItemDef("TICKET");
        }

        return _def;
      }
    }

    /// <summary>
    /// This is the first property getter, and every later one repeats its shape with a different
    /// field and code. To add a property, declare its field with the others, copy this getter, and
    /// pass "TICKET" plus the new code. A getter returns whatever the cache holds for the pair it
    /// passes, so the field, the getter name and the code string must be kept together.
    /// </summary>
    public ItemPropertyDef AltTicketNo
    {
      get
      {
        // As in Def, a null result from GetPropertyDef is not recorded. A code that resolves to
        // null therefore costs a cache call on every read of this getter.
        if(_altTicketNo == null)
        {
          _altTicketNo = ItemTypeDefCache.GetPropertyDef("TICKET", "ALT_TICKET_NO");
        }
        return _altTicketNo;
      }
    }

    /// <summary>
    /// BswMassFrac and BswVolFrac are two separate definitions with their own codes and fields.
    /// Nothing here derives one from the other or checks that they agree.
    /// </summary>
    public ItemPropertyDef BswMassFrac
    {
      get
      {
        if (_bswMassFrac == null)
        {
          _bswMassFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "BSW_MASS_FRAC");
        }
        return _bswMassFrac;
      }
    }

    public ItemPropertyDef BswVolFrac
    {
      get
      {
        if (_bswVolFrac == null)
        {
          _bswVolFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "BSW_VOL_FRAC");
        }
        return _bswVolFrac;
      }
    }

    /// <summary>
    /// CalcTicketVol, OvrdTicketVol and TicketVol resolve three distinct codes. This class exposes
    /// all three definitions side by side and applies no rule about which volume takes precedence.
    /// </summary>
    public ItemPropertyDef CalcTicketVol
    {
      get
      {
        if (_calcTicketVol == null)
        {
          _calcTicketVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CALC_TICKET_VOL");
        }
        return _calcTicketVol;
      }
    }

    public ItemPropertyDef Chlorides
    {
      get
      {
        if (_chlorides == null)
        {
          _chlorides = ItemTypeDefCache.GetPropertyDef("TICKET", "CHLORIDES");
        }
        return _chlorides;
      }
    }

    /// <summary>
    /// Every Close* getter from here to CloseWatVol has an Open* counterpart, starting at
    /// OpenAmbTemp, with the identical code suffix: AMB_TEMP, EMUL_FRAC, F_LIQ_VOL, LIQ_MASS,
    /// LIQ_VOL, the LVL group, OIL_VOL, PRESS, PRESS_CF, RF_C_VOL, SH_TMP_CF, TEMP, TEMP_CF and
    /// WAT_VOL. When a code is added on one side, the other side is the place to check.
    /// </summary>
    public ItemPropertyDef CloseAmbTemp
    {
      get
      {
        if (_closeAmbTemp == null)
        {
          _closeAmbTemp = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_AMB_TEMP");
        }
        return _closeAmbTemp;
      }
    }

    public ItemPropertyDef CloseEmulFrac
    {
      get
      {
        if (_closeEmulFrac == null)
        {
          _closeEmulFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_EMUL_FRAC");
        }
        return _closeEmulFrac;
      }
    }

    /// <summary>
    /// The code CLOSE_F_LIQ_VOL is distinct from CLOSE_LIQ_VOL, which CloseLiqVol reads a few
    /// getters down. The two share most of their name but are separate definitions with separate
    /// fields.
    /// </summary>
    public ItemPropertyDef CloseFLiqVol
    {
      get
      {
        if (_closeFLiqVol == null)
        {
          _closeFLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_F_LIQ_VOL");
        }
        return _closeFLiqVol;
      }
    }

    /// <summary>
    /// Callers reach this getter as CloaseLiqMass. It fills _closeLiqMass with the CLOSE_LIQ_MASS
    /// definition, the closing counterpart of what OpenLiqMass returns.
    /// </summary>
    public ItemPropertyDef CloaseLiqMass
    {
      get
      {
        if (_closeLiqMass == null)
        {
          _closeLiqMass = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LIQ_MASS");
        }
        return _closeLiqMass;
      }
    }

    public ItemPropertyDef CloseLiqVol
    {
      get
      {
        if (_closeLiqVol == null)
        {
          _closeLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LIQ_VOL");
        }
        return _closeLiqVol;
      }
    }

    /// <summary>
    /// CloseLvl heads six level codes: CLOSE_LVL, CLOSE_LVL_FR_D, CLOSE_LVL_FRAC, CLOSE_LVL_FT,
    /// CLOSE_LVL_IN and CLOSE_LVL_PCT. Each is its own definition. This class holds no conversion
    /// between them, so nothing here reflects a value stored under one code in the others.
    /// </summary>
    public ItemPropertyDef CloseLvl
    {
      get
      {
        if (_closeLvl == null)
        {
          _closeLvl = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL");
        }
        return _closeLvl;
      }
    }

    public ItemPropertyDef CloseLvlFrD
    {
      get
      {
        if (_closeLvlFrD == null)
        {
          _closeLvlFrD = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL_FR_D");
        }
        return _closeLvlFrD;
      }
    }

    public ItemPropertyDef CloseLvlFrac
    {
      get
      {
        if (_closeLvlFrac == null)
        {
          _closeLvlFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL_FRAC");
        }
        return _closeLvlFrac;
      }
    }

    public ItemPropertyDef CloseLvlFt
    {
      get
      {
        if (_closeLvlFt == null)
        {
          _closeLvlFt = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL_FT");
        }
        return _closeLvlFt;
      }
    }

    public ItemPropertyDef CloseLvlIn
    {
      get
      {
        if (_closeLvlIn == null)
        {
          _closeLvlIn = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL_IN");
        }
        return _closeLvlIn;
      }
    }

    public ItemPropertyDef CloseLvlPct
    {
      get
      {
        if (_closeLvlPct == null)
        {
          _closeLvlPct = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_LVL_PCT");
        }
        return _closeLvlPct;
      }
    }

    public ItemPropertyDef CloseOilVol
    {
      get
      {
        if (_closeOilVol == null)
        {
          _closeOilVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_OIL_VOL");
        }
        return _closeOilVol;
      }
    }

    public ItemPropertyDef ClosePress
    {
      get
      {
        if (_closePress == null)
        {
          _closePress = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_PRESS");
        }
        return _closePress;
      }
    }

    /// <summary>
    /// ClosePressCf, CloseShTmpCf and CloseTempCf are separate codes from the unprefixed
    /// PressCorrFact and TempCorrFact further down. Nothing in this class links a closing factor to
    /// its unprefixed counterpart.
    /// </summary>
    public ItemPropertyDef ClosePressCf
    {
      get
      {
        if (_closePressCf == null)
        {
          _closePressCf = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_PRESS_CF");
        }
        return _closePressCf;
      }
    }

    public ItemPropertyDef CloseRfCVol
    {
      get
      {
        if (_closeRfCVol == null)
        {
          _closeRfCVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_RF_C_VOL");
        }
        return _closeRfCVol;
      }
    }

    public ItemPropertyDef CloseShTmpCf
    {
      get
      {
        if (_closeShTmpCf == null)
        {
          _closeShTmpCf = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_SH_TMP_CF");
        }
        return _closeShTmpCf;
      }
    }

    public ItemPropertyDef CloseTemp
    {
      get
      {
        if (_closeTemp == null)
        {
          _closeTemp = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_TEMP");
        }
        return _closeTemp;
      }
    }

    public ItemPropertyDef CloseTempCf
    {
      get
      {
        if (_closeTempCf == null)
        {
          _closeTempCf = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_TEMP_CF");
        }
        return _closeTempCf;
      }
    }

    public ItemPropertyDef CloseWatVol
    {
      get
      {
        if (_closeWatVol == null)
        {
          _closeWatVol = ItemTypeDefCache.GetPropertyDef("TICKET", "CLOSE_WAT_VOL");
        }
        return _closeWatVol;
      }
    }

    /// <summary>
    /// CreateSource, UpdateSource, LastUpdtDate and LastUpdtUser are ordinary property definitions
    /// here. This class only returns their definitions and never stamps or fills in any value of
    /// its own.
    /// </summary>
    public ItemPropertyDef CreateSource
    {
      get
      {
        if (_createSource == null)
        {
          _createSource = ItemTypeDefCache.GetPropertyDef("TICKET", "CREATE_SOURCE");
        }
        return _createSource;
      }
    }

    /// <summary>
    /// DbId, ItemId and RowId resolve three different codes. None of them is marked as the key of a
    /// ticket in this class, so a caller that needs one has to choose the definition itself.
    /// </summary>
    public ItemPropertyDef DbId
    {
      get
      {
        if (_dbId == null)
        {
          _dbId = ItemTypeDefCache.GetPropertyDef("TICKET", "DB_ID");
        }
        return _dbId;
      }
    }

    public ItemPropertyDef Density
    {
      get
      {
        if (_density == null)
        {
          _density = ItemTypeDefCache.GetPropertyDef("TICKET", "DENSITY");
        }
        return _density;
      }
    }

    public ItemPropertyDef DispType
    {
      get
      {
        if (_dispType == null)
        {
          _dispType = ItemTypeDefCache.GetPropertyDef("TICKET", "DISP_TYPE");
        }
        return _dispType;
      }
    }

    /// <summary>
    /// EndDatetime pairs with StartDatetime further down, but the two definitions are fetched
    /// independently. Reading one never loads the other, and no check here orders their values.
    /// </summary>
    public ItemPropertyDef EndDatetime
    {
      get
      {
        if (_endDatetime == null)
        {
          _endDatetime = ItemTypeDefCache.GetPropertyDef("TICKET", "END_DATETIME");
        }
        return _endDatetime;
      }
    }

    /// <summary>
    /// EventGroupId and EventType are distinct from Type and RecType. Those are four separate
    /// codes, and this class maps none of them onto another.
    /// </summary>
    public ItemPropertyDef EventGroupId
    {
      get
      {
        if (_eventGroupId == null)
        {
          _eventGroupId = ItemTypeDefCache.GetPropertyDef("TICKET", "EVENT_GROUP_ID");
        }
        return _eventGroupId;
      }
    }

    public ItemPropertyDef EventType
    {
      get
      {
        if (_eventType == null)
        {
          _eventType = ItemTypeDefCache.GetPropertyDef("TICKET", "EVENT_TYPE");
        }
        return _eventType;
      }
    }

    /// <summary>
    /// FlwDensity and FlwLiqVol carry their own codes, distinct from those of Density and LiqVol.
    /// Each of the four getters keeps its own field.
    /// </summary>
    public ItemPropertyDef FlwDensity
    {
      get
      {
        if (_flwDensity == null)
        {
          _flwDensity = ItemTypeDefCache.GetPropertyDef("TICKET", "FLW_DENSITY");
        }
        return _flwDensity;
      }
    }

    public ItemPropertyDef FlwLiqVol
    {
      get
      {
        if (_flwLiqVol == null)
        {
          _flwLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "FLW_LIQ_VOL");
        }
        return _flwLiqVol;
      }
    }

    /// <summary>
    /// GatherItemId, PurchItemId, TranspItemId and XferItemId each resolve their own code. The
    /// companion TranspName and XferName are separate definitions, and reading an id getter does
    /// not load its name getter.
    /// </summary>
    public ItemPropertyDef GatherItemId
    {
      get
      {
        if (_gatherItemId == null)
        {
          _gatherItemId = ItemTypeDefCache.GetPropertyDef("TICKET", "GATHER_ITEM_ID");
        }
        return _gatherItemId;
      }
    }

    public ItemPropertyDef ItemId
    {
      get
      {
        if (_itemId == null)
        {
          _itemId = ItemTypeDefCache.GetPropertyDef("TICKET", "ITEM_ID");
        }
        return _itemId;
      }
    }

    public ItemPropertyDef LastUpdtDate
    {
      get
      {
        if (_lastUpdtDate == null)
        {
          _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("TICKET", "LAST_UPDT_DATE");
        }
        return _lastUpdtDate;
      }
    }

    public ItemPropertyDef LastUpdtUser
    {
      get
      {
        if (_lastUpdtUser == null)
        {
          _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("TICKET", "LAST_UPDT_USER");
        }
        return _lastUpdtUser;
      }
    }

    public ItemPropertyDef LiqMass
    {
      get
      {
        if (_liqMass == null)
        {
          _liqMass = ItemTypeDefCache.GetPropertyDef("TICKET", "LIQ_MASS");
        }
        return _liqMass;
      }
    }

    /// <summary>
    /// The LIQ_VOL code has no OPEN_ or CLOSE_ prefix, so it is a definition of its own and not an
    /// alias of OpenLiqVol or CloseLiqVol.
    /// </summary>
    public ItemPropertyDef LiqVol
    {
      get
      {
        if (_liqVol == null)
        {
          _liqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "LIQ_VOL");
        }
        return _liqVol;
      }
    }

    /// <summary>
    /// MtrFactor's definition stands alone. No other getter here reads it or combines it with the
    /// temperature or pressure factors.
    /// </summary>
    public ItemPropertyDef MtrFactor
    {
      get
      {
        if (_mtrFactor == null)
        {
          _mtrFactor = ItemTypeDefCache.GetPropertyDef("TICKET", "MTR_FACTOR");
        }
        return _mtrFactor;
      }
    }

    public ItemPropertyDef ObsTemp
    {
      get
      {
        if (_obsTemp == null)
        {
          _obsTemp = ItemTypeDefCache.GetPropertyDef("TICKET", "OBS_TEMP");
        }
        return _obsTemp;
      }
    }

    public ItemPropertyDef OilMass
    {
      get
      {
        if (_oilMass == null)
        {
          _oilMass = ItemTypeDefCache.GetPropertyDef("TICKET", "OIL_MASS");
        }
        return _oilMass;
      }
    }

    public ItemPropertyDef OilVol
    {
      get
      {
        if (_oilVol == null)
        {
          _oilVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OIL_VOL");
        }
        return _oilVol;
      }
    }

    /// <summary>
    /// OpenAmbTemp starts the Open* run, which mirrors the Close* getters suffix for suffix down to
    /// OpenWatVol. Keeping the two runs in the same order lets paired definitions be compared line
    /// by line.
    /// </summary>
    public ItemPropertyDef OpenAmbTemp
    {
      get
      {
        if (_openAmbTemp == null)
        {
          _openAmbTemp = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_AMB_TEMP");
        }
        return _openAmbTemp;
      }
    }

    public ItemPropertyDef OpenEmulFrac
    {
      get
      {
        if (_openEmulFrac == null)
        {
          _openEmulFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_EMUL_FRAC");
        }
        return _openEmulFrac;
      }
    }

    public ItemPropertyDef OpenFLiqVol
    {
      get
      {
        if (_openFLiqVol == null)
        {
          _openFLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_F_LIQ_VOL");
        }
        return _openFLiqVol;
      }
    }

    public ItemPropertyDef OpenLiqMass
    {
      get
      {
        if (_openLiqMass == null)
        {
          _openLiqMass = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LIQ_MASS");
        }
        return _openLiqMass;
      }
    }

    public ItemPropertyDef OpenLiqVol
    {
      get
      {
        if (_openLiqVol == null)
        {
          _openLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LIQ_VOL");
        }
        return _openLiqVol;
      }
    }

    /// <summary>
    /// OpenLvl heads the same six-code level group as CloseLvl, with the OPEN_ prefix. As on the
    /// closing side, each level form is fetched and cached separately.
    /// </summary>
    public ItemPropertyDef OpenLvl
    {
      get
      {
        if (_openLvl == null)
        {
          _openLvl = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL");
        }
        return _openLvl;
      }
    }

    public ItemPropertyDef OpenLvlFrD
    {
      get
      {
        if (_openLvlFrD == null)
        {
          _openLvlFrD = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL_FR_D");
        }
        return _openLvlFrD;
      }
    }

    public ItemPropertyDef OpenLvlFrac
    {
      get
      {
        if (_openLvlFrac == null)
        {
          _openLvlFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL_FRAC");
        }
        return _openLvlFrac;
      }
    }

    public ItemPropertyDef OpenLvlFt
    {
      get
      {
        if (_openLvlFt == null)
        {
          _openLvlFt = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL_FT");
        }
        return _openLvlFt;
      }
    }

    public ItemPropertyDef OpenLvlIn
    {
      get
      {
        if (_openLvlIn == null)
        {
          _openLvlIn = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL_IN");
        }
        return _openLvlIn;
      }
    }

    public ItemPropertyDef OpenLvlPct
    {
      get
      {
        if (_openLvlPct == null)
        {
          _openLvlPct = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_LVL_PCT");
        }
        return _openLvlPct;
      }
    }

    public ItemPropertyDef OpenOilVol
    {
      get
      {
        if (_openOilVol == null)
        {
          _openOilVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_OIL_VOL");
        }
        return _openOilVol;
      }
    }

    public ItemPropertyDef OpenPress
    {
      get
      {
        if (_openPress == null)
        {
          _openPress = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_PRESS");
        }
        return _openPress;
      }
    }

    public ItemPropertyDef OpenPressCf
    {
      get
      {
        if (_openPressCf == null)
        {
          _openPressCf = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_PRESS_CF");
        }
        return _openPressCf;
      }
    }

    public ItemPropertyDef OpenRfCVol
    {
      get
      {
        if (_openRfCVol == null)
        {
          _openRfCVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_RF_C_VOL");
        }
        return _openRfCVol;
      }
    }

    public ItemPropertyDef OpenShTmpCf
    {
      get
      {
        if (_openShTmpCf == null)
        {
          _openShTmpCf = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_SH_TMP_CF");
        }
        return _openShTmpCf;
      }
    }

    public ItemPropertyDef OpenTemp
    {
      get
      {
        if (_openTemp == null)
        {
          _openTemp = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_TEMP");
        }
        return _openTemp;
      }
    }

    public ItemPropertyDef OpenTempCf
    {
      get
      {
        if (_openTempCf == null)
        {
          _openTempCf = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_TEMP_CF");
        }
        return _openTempCf;
      }
    }

    public ItemPropertyDef OpenWatVol
    {
      get
      {
        if (_openWatVol == null)
        {
          _openWatVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OPEN_WAT_VOL");
        }
        return _openWatVol;
      }
    }

    public ItemPropertyDef OvrdTicketVol
    {
      get
      {
        if (_ovrdTicketVol == null)
        {
          _ovrdTicketVol = ItemTypeDefCache.GetPropertyDef("TICKET", "OVRD_TICKET_VOL");
        }
        return _ovrdTicketVol;
      }
    }

    /// <summary>
    /// Only the PERIOD property definition is returned here. This class does no date or period
    /// arithmetic with it.
    /// </summary>
    public ItemPropertyDef Period
    {
      get
      {
        if (_period == null)
        {
          _period = ItemTypeDefCache.GetPropertyDef("TICKET", "PERIOD");
        }
        return _period;
      }
    }

    public ItemPropertyDef Press
    {
      get
      {
        if (_press == null)
        {
          _press = ItemTypeDefCache.GetPropertyDef("TICKET", "PRESS");
        }
        return _press;
      }
    }

    public ItemPropertyDef PressCorrFact
    {
      get
      {
        if (_pressCorrFact == null)
        {
          _pressCorrFact = ItemTypeDefCache.GetPropertyDef("TICKET", "PRESS_CORR_FACT");
        }
        return _pressCorrFact;
      }
    }

    public ItemPropertyDef Product
    {
      get
      {
        if (_product == null)
        {
          _product = ItemTypeDefCache.GetPropertyDef("TICKET", "PRODUCT");
        }
        return _product;
      }
    }

    public ItemPropertyDef PurchItemId
    {
      get
      {
        if (_purchItemId == null)
        {
          _purchItemId = ItemTypeDefCache.GetPropertyDef("TICKET", "PURCH_ITEM_ID");
        }
        return _purchItemId;
      }
    }

    public ItemPropertyDef RecType
    {
      get
      {
        if (_recType == null)
        {
          _recType = ItemTypeDefCache.GetPropertyDef("TICKET", "REC_TYPE");
        }
        return _recType;
      }
    }

    public ItemPropertyDef Remarks
    {
      get
      {
        if (_remarks == null)
        {
          _remarks = ItemTypeDefCache.GetPropertyDef("TICKET", "REMARKS");
        }
        return _remarks;
      }
    }

    public ItemPropertyDef ResetLiqVol
    {
      get
      {
        if (_resetLiqVol == null)
        {
          _resetLiqVol = ItemTypeDefCache.GetPropertyDef("TICKET", "RESET_LIQ_VOL");
        }
        return _resetLiqVol;
      }
    }

    public ItemPropertyDef RowId
    {
      get
      {
        if (_rowId == null)
        {
          _rowId = ItemTypeDefCache.GetPropertyDef("TICKET", "ROW_ID");
        }
        return _rowId;
      }
    }

    public ItemPropertyDef RowStatus
    {
      get
      {
        if (_rowStatus == null)
        {
          _rowStatus = ItemTypeDefCache.GetPropertyDef("TICKET", "ROW_STATUS");
        }
        return _rowStatus;
      }
    }

    public ItemPropertyDef Sand
    {
      get
      {
        if (_sand == null)
        {
          _sand = ItemTypeDefCache.GetPropertyDef("TICKET", "SAND");
        }
        return _sand;
      }
    }

    public ItemPropertyDef SandVolFrac
    {
      get
      {
        if (_sandVolFrac == null)
        {
          _sandVolFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "SAND_VOL_FRAC");
        }
        return _sandVolFrac;
      }
    }

    public ItemPropertyDef StartDatetime
    {
      get
      {
        if (_startDatetime == null)
        {
          _startDatetime = ItemTypeDefCache.GetPropertyDef("TICKET", "START_DATETIME");
        }
        return _startDatetime;
      }
    }

    public ItemPropertyDef SulphurFrac
    {
      get
      {
        if (_sulphurFrac == null)
        {
          _sulphurFrac = ItemTypeDefCache.GetPropertyDef("TICKET", "SULPHUR_FRAC");
        }
        return _sulphurFrac;
      }
    }

    /// <summary>
    /// Temp is one of five temperature codes in this class, alongside ObsTemp, TempLine, OpenTemp
    /// and CloseTemp. Each has its own field, and none falls back to another.
    /// </summary>
    public ItemPropertyDef Temp
    {
      get
      {
        if (_temp == null)
        {
          _temp = ItemTypeDefCache.GetPropertyDef("TICKET", "TEMP");
        }
        return _temp;
      }
    }

    public ItemPropertyDef TempCorrFact
    {
      get
      {
        if (_tempCorrFact == null)
        {
          _tempCorrFact = ItemTypeDefCache.GetPropertyDef("TICKET", "TEMP_CORR_FACT");
        }
        return _tempCorrFact;
      }
    }

    public ItemPropertyDef TempLine
    {
      get
      {
        if (_tempLine == null)
        {
          _tempLine = ItemTypeDefCache.GetPropertyDef("TICKET", "TEMP_LINE");
        }
        return _tempLine;
      }
    }

    /// <summary>
    /// TicketEgy, TicketMass and TicketVol are separate definitions. This class computes none of
    /// them from the others.
    /// </summary>
    public ItemPropertyDef TicketEgy
    {
      get
      {
        if (_ticketEgy == null)
        {
          _ticketEgy = ItemTypeDefCache.GetPropertyDef("TICKET", "TICKET_EGY");
        }
        return _ticketEgy;
      }
    }

    public ItemPropertyDef TicketMass
    {
      get
      {
        if (_ticketMass == null)
        {
          _ticketMass = ItemTypeDefCache.GetPropertyDef("TICKET", "TICKET_MASS");
        }
        return _ticketMass;
      }
    }

    /// <summary>
    /// TicketNo and AltTicketNo resolve different codes and back different fields, so loading one
    /// leaves the other null until it is read.
    /// </summary>
    public ItemPropertyDef TicketNo
    {
      get
      {
        if (_ticketNo == null)
        {
          _ticketNo = ItemTypeDefCache.GetPropertyDef("TICKET", "TICKET_NO");
        }
        return _ticketNo;
      }
    }

    public ItemPropertyDef TicketVol
    {
      get
      {
        if (_ticketVol == null)
        {
          _ticketVol = ItemTypeDefCache.GetPropertyDef("TICKET", "TICKET_VOL");
        }
        return _ticketVol;
      }
    }

    public ItemPropertyDef TranspItemId
    {
      get
      {
        if (_transpItemId == null)
        {
          _transpItemId = ItemTypeDefCache.GetPropertyDef("TICKET", "TRANSP_ITEM_ID");
        }
        return _transpItemId;
      }
    }

    public ItemPropertyDef TranspName
    {
      get
      {
        if (_transpName == null)
        {
          _transpName = ItemTypeDefCache.GetPropertyDef("TICKET", "TRANSP_NAME");
        }
        return _transpName;
      }
    }

    public ItemPropertyDef TruckNumber
    {
      get
      {
        if (_truckNumber == null)
        {
          _truckNumber = ItemTypeDefCache.GetPropertyDef("TICKET", "TRUCK_NUMBER");
        }
        return _truckNumber;
      }
    }

    /// <summary>
    /// The property code "TYPE" names a property of ticket items. It is not the item type itself,
    /// which Def resolves through GetItemDef with "TICKET".
    /// </summary>
    public ItemPropertyDef Type
    {
      get
      {
        if (_type == null)
        {
          _type = ItemTypeDefCache.GetPropertyDef("TICKET", "TYPE");
        }
        return _type;
      }
    }

    public ItemPropertyDef UpdateSource
    {
      get
      {
        if (_updateSource == null)
        {
          _updateSource = ItemTypeDefCache.GetPropertyDef("TICKET", "UPDATE_SOURCE");
        }
        return _updateSource;
      }
    }

    /// <summary>
    /// This getter resolves the VERSION property of a ticket. It reveals nothing about the version
    /// of this class or of ItemTypeDefCache.
    /// </summary>
    public ItemPropertyDef Version
    {
      get
      {
        if (_version == null)
        {
          _version = ItemTypeDefCache.GetPropertyDef("TICKET", "VERSION");
        }
        return _version;
      }
    }

    public ItemPropertyDef WaterMass
    {
      get
      {
        if (_waterMass == null)
        {
          _waterMass = ItemTypeDefCache.GetPropertyDef("TICKET", "WATER_MASS");
        }
        return _waterMass;
      }
    }

    public ItemPropertyDef WaterVol
    {
      get
      {
        if (_waterVol == null)
        {
          _waterVol = ItemTypeDefCache.GetPropertyDef("TICKET", "WATER_VOL");
        }
        return _waterVol;
      }
    }

    public ItemPropertyDef XferItemId
    {
      get
      {
        if (_xferItemId == null)
        {
          _xferItemId = ItemTypeDefCache.GetPropertyDef("TICKET", "XFER_ITEM_ID");
        }
        return _xferItemId;
      }
    }

    /// <summary>
    /// XferName is the last getter. The field list at the top follows the same order as the
    /// getters, so a new property belongs in both lists at matching positions.
    /// </summary>
    public ItemPropertyDef XferName
    {
      get
      {
        if (_xferName == null)
        {
          _xferName = ItemTypeDefCache.GetPropertyDef("TICKET", "XFER_NAME");
        }
        return _xferName;
      }
    }
  }
}
