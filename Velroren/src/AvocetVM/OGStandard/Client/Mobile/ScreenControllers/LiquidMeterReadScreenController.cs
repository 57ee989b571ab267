/*
 * Runs the liquid meter read entry screen: it declares the control map and layout, loads analysis
 * rows and linked completion items from the fetched entries, and builds the column references and
 * calculators that later hooks depend on. New rows, edited values and recalculation requests all
 * go through the same steps: first the daily rates are taken from the previous row, then item
 * properties fill in defaults, then LiquidCalc computes the row using the analysis row for its
 * timestamp. Most fields are set inside the form-data hooks, not in the constructor. _calc needs
 * _analysisColRef from BeforeGetFormData, and AfterGetFormData reads _readDef from
 * WhileGetFormDataAfterLocalSave, so those hooks must run before the others use these fields.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.OGStandard.Client.Screens.LiquidMeter;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.OGStandard.Screens.LiquidMeter;
using Velroren.AvocetVM.Client.Utilities;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
	public sealed class LiquidMeterReadScreenController : SingleTransInputScreenController
	{
		#region constants NONE
		#endregion constants

		#region events NONE
		#endregion events

		#region fields 

		/// <summary>
		/// The only field set at construction; it is passed to LiquidMeterReadUtils whenever a row
		/// is defaulted from the item.
		/// </summary>
		private readonly LiquidMeterDef _meterDef = new LiquidMeterDef();

		/// <summary>
		/// Bound to ScreenTable; its start_datetime column is the timestamp every calculator and
		/// lookup below is keyed on.
		/// </summary>
		private MtrReadColRef _readColRef;
		private MtrReadDef    _readDef;

		private OilAnalysisColRef _analysisColRef;

		/// <summary>
		/// Indexed by a row's start time to get the analysis row that LiquidCalc uses for that row.
		/// </summary>
		private DatedRowDictionary   _analysisLookup;

		private LiquidCalc                   _calc;
		/// <summary>
		/// These three calculators share the start time column and TransactionDef.ChangeInterval.
		/// Each pairs one volume column with its rate column and needs a previous and a current
		/// row.
		/// </summary>
		private DailyRateMultiRowCalculator  _liqVolRateCalc;
		private DailyRateMultiRowCalculator  _oilVolRateCalc;
		private DailyRateMultiRowCalculator  _watVolRateCalc;

		/// <summary>
		/// Filled from the fetched entries and passed unchanged to DefaultTransactionDataFromItem
		/// for each defaulted row.
		/// </summary>
		private SerializableDictionary<DateTime , Item> _linkedCompletionItems;

		#endregion fields

		#region constructors
		public LiquidMeterReadScreenController(string screenId)
			: base(screenId)
		{
		}
		#endregion constructors

		#region properties

		/// <summary>
		/// START_DATETIME can only be changed on new rows, FLOW_TIME is shown as a duration, and
		/// the audit fields are read-only with no auto-created control id.
		/// </summary>
		public override string ScreenConfig
		{
			get
			{
				return @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='MTR_READ'>
		<ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' />
		<ControlMap Property='PRESS' />
		<ControlMap Property='TEMP' />
        <ControlMap Property='OBS_TEMP' />
		<ControlMap Property='DIFF_PRESS' />
		<ControlMap Property='FLOW_TIME' UIStyle='Duration2DigitHour' />
		<ControlMap Property='CUM_MASS' />
		<ControlMap Property='CUM_LIQ_VOL' />
		<ControlMap Property='RESET_LIQ_VOL' />
		<ControlMap Property='PULSE_COUNT' />
		<ControlMap Property='IND_LIQ_MASS' />
		<ControlMap Property='LIQ_MASS' />
		<ControlMap Property='LIQ_VOL_RATE' />
		<ControlMap Property='OIL_MASS' />
		<ControlMap Property='WATER_MASS' />
		<ControlMap Property='IND_LIQ_VOL' />
		<ControlMap Property='FLW_LIQ_VOL' />
		<ControlMap Property='FLW_OIL_VOL' />
		<ControlMap Property='LIQ_VOL' />
		<ControlMap Property='OIL_VOL' />
		<ControlMap Property='OVRD_OIL_VOL' />
		<ControlMap Property='CALC_OIL_VOL' />
		<ControlMap Property='OIL_VOL_RATE' />
		<ControlMap Property='OVRD_WATER_VOL' />
		<ControlMap Property='CALC_WATER_VOL' />
		<ControlMap Property='WATER_VOL' />
		<ControlMap Property='WATER_VOL_RATE' />
		<ControlMap Property='BSW_MASS_FRAC' />
		<ControlMap Property='BSW_VOL_FRAC' />
		<ControlMap Property='LIQ_DENS' />
		<ControlMap Property='OIL_DENS' />
		<ControlMap Property='FLW_OIL_DENS' />
		<ControlMap Property='FLW_LIQ_DENS' />
		<ControlMap Property='WATER_DENS' />
		<ControlMap Property='PLATE_SIZE' />
		<ControlMap Property='PIPE_SIZE' />
		<ControlMap Property='METER_FACTOR' />
		<ControlMap Property='GAS_VOL' />
		<ControlMap Property='COMMENT_1' UIStyle='TextMultiline' width='304' height='96' />
		<ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
		<TableLayoutControl Id='FLOW_TIME' Column='0' />
		<TableLayoutControl Id='PRESS' Column='0' />
		<TableLayoutControl Id='TEMP' Column='1' />
		<TableLayoutControl Id='OBS_TEMP' Column='2' />
		<TableLayoutControl Id='FLW_LIQ_DENS' Column='0' />
		<TableLayoutControl Id='IND_LIQ_VOL' Column='0' />
		<TableLayoutControl Id='LIQ_VOL' Column='0' />
		<TableLayoutControl Id='BSW_VOL_FRAC' Column='1' />
		<TableLayoutControl Id='WATER_VOL' Column='0' />
		<TableLayoutControl Id='OVRD_WATER_VOL' Column='1' />
		<TableLayoutControl Id='OIL_VOL' Column='0' />
		<TableLayoutControl Id='OVRD_OIL_VOL' Column='1' />
		<TableLayoutControl Id='COMMENT_1' Column='0' ColumnSpan='2' Dock='Fill' />
		<TableLayoutControl Id='LAST_UPDT_USER' Column='0' IsReadOnly='true' />
		<TableLayoutControl Id='LAST_UPDT_DATE' Column='1' IsReadOnly='true' />
	</TableLayoutMap>
</config>
			";
			}
		}

		public override string ScreenTitle
		{
			get
			{
				// The second argument is the title shown when the resource key has no entry.
				return ResMgr.GetString("Screen.LiquidMeterRead", "LIQUID METER READ");
			}
		}

		#endregion properties

		#region methods
		/// <summary>
		/// The registered list leaves out the start time, the three rate columns, CALC_OIL_VOL,
		/// CALC_WATER_VOL, GAS_VOL, the comment and the audit fields.
		/// </summary>
		protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
		{
			//Register input controls that will receive auto-inserted LAGGED value when INH_LAGGED_VALUE is OFF
			IInputControlManager inputCtrlMgr = Screen.InputControlManager;

			//need to pass the name of the Control in to be found (we will give the list)
			inputCtrlMgr.RegisterInput("PRESS");
			inputCtrlMgr.RegisterInput("TEMP");
			inputCtrlMgr.RegisterInput("OBS_TEMP");
			inputCtrlMgr.RegisterInput("DIFF_PRESS");
			inputCtrlMgr.RegisterInput("FLOW_TIME");
			inputCtrlMgr.RegisterInput("CUM_MASS");
			inputCtrlMgr.RegisterInput("CUM_LIQ_VOL");
			inputCtrlMgr.RegisterInput("RESET_LIQ_VOL");
			inputCtrlMgr.RegisterInput("PULSE_COUNT");
			inputCtrlMgr.RegisterInput("IND_LIQ_MASS");
			inputCtrlMgr.RegisterInput("LIQ_MASS");
			inputCtrlMgr.RegisterInput("OIL_MASS");
			inputCtrlMgr.RegisterInput("WATER_MASS");
			inputCtrlMgr.RegisterInput("IND_LIQ_VOL");
			inputCtrlMgr.RegisterInput("FLW_LIQ_VOL");
			inputCtrlMgr.RegisterInput("FLW_OIL_VOL");
			inputCtrlMgr.RegisterInput("LIQ_VOL");
			inputCtrlMgr.RegisterInput("OVRD_OIL_VOL");
			inputCtrlMgr.RegisterInput("OIL_VOL");
			inputCtrlMgr.RegisterInput("OVRD_WATER_VOL");
			inputCtrlMgr.RegisterInput("WATER_VOL");
			inputCtrlMgr.RegisterInput("BSW_MASS_FRAC");
			inputCtrlMgr.RegisterInput("BSW_VOL_FRAC");
			inputCtrlMgr.RegisterInput("LIQ_DENS");
			inputCtrlMgr.RegisterInput("FLW_LIQ_DENS");
			inputCtrlMgr.RegisterInput("FLW_OIL_DENS");
			inputCtrlMgr.RegisterInput("OIL_DENS");
			inputCtrlMgr.RegisterInput("WATER_DENS");
			inputCtrlMgr.RegisterInput("PLATE_SIZE");
			inputCtrlMgr.RegisterInput("PIPE_SIZE");
			inputCtrlMgr.RegisterInput("METER_FACTOR");

			string value;
			// Only the exact value "CreateOnly" makes every mapped control editable on new rows
			// only; any other value keeps the flags set in ScreenConfig.
			if (LastNavigationParams.TryGetConfigArgValue(ReservedScreenArgKey.CRUDPermissions, out value) && value == "CreateOnly")
				foreach (ControlMap map in ControlMapManager.ControlMaps)
					map.AllowChangeOnNewOnly = true;
		}
		#region GetFormData methods

		protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
		{
			LiquidMeterReadReturnInterpreter interpreter = new LiquidMeterReadReturnInterpreter();

			// The analysis rows come from the same entries as the screen data, so the lookup only
			// covers analyses returned with this fetch.
			DataTable analysisData = DataSetUtils.LoadDataTableFromResults(interpreter.GetAnalysisData(e.Entries));

			//collect linked completion info for the meter from the DB
			_linkedCompletionItems = interpreter.GetLinkedCompletionItems(e.Entries);

			//build analysis-column-reference-object from the data-table (manually created) member variable values will be initiated (ie, these names might have changed ? still be able to refer to names)
			_analysisColRef = new OilAnalysisColRef(true, string.Empty);
			// Column references are resolved against the columns of the loaded table, so they
			// follow whatever names that table has.
			_analysisColRef.SetColumnReferences(analysisData);

			//build analysis-lookup-dict from the data-table: a wrapper for a dict with a handful of dict with the key being the column value for the start_date_time-column in the data-table, and value being the dataRow it comes from
			_analysisLookup = new DatedRowDictionary();
			// The lookup is built from both the start and end columns of each analysis row.
			_analysisLookup.Initialize(analysisData, _analysisColRef.start_datetime, _analysisColRef.end_datetime);
		}

		protected override void AfterGetFormData(object sender, AfterGetFormDataArgs e)
		{
			// _readDef must already exist here; FLOW_TIME is stored in minutes but is shown in
			// hours.
			SetScreenUom(_readDef.FlowTime.Name, "h"); //overriding of the uoms of the flow time from "mins" to "hours"

			// Exclude columns from being copied from previous row's values
			AppendDuplicateExcludeColumnNames(new[]
			{
				"LIQ_VOL_RATE", "OIL_VOL_RATE", "WATER_VOL_RATE", "RESET_LIQ_VOL"
			});
		}

		protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
		{
			// Both column-reference objects must exist before the calculators below are built,
			// because the calculators keep them.
			_readColRef = new MtrReadColRef(ScreenTable, false, string.Empty, string.Empty);
			_readDef = new MtrReadDef(TransactionType);

			_calc = new LiquidCalc(TransactionType, _readColRef, _analysisColRef);

			// Each calculator gets the timestamp column, a volume column with its definition, and
			// the rate column with its definition.
			_liqVolRateCalc = new DailyRateMultiRowCalculator(_readColRef.start_datetime, _readColRef.liq_vol, _readDef.LiqVol, _readColRef.liq_vol_rate, _readDef.LiqVolRate, TransactionDef.ChangeInterval);
			_oilVolRateCalc = new DailyRateMultiRowCalculator(_readColRef.start_datetime, _readColRef.oil_vol, _readDef.OilVol, _readColRef.oil_vol_rate, _readDef.OilVolRate, TransactionDef.ChangeInterval);
			_watVolRateCalc = new DailyRateMultiRowCalculator(_readColRef.start_datetime, _readColRef.water_vol, _readDef.WaterVol, _readColRef.water_vol_rate, _readDef.WaterVolRate, TransactionDef.ChangeInterval);
		}

		#endregion GetFormData methods

		#region data-calculation and creation methods

		protected override void AfterNewData(object sender, AfterNewDataArgs e)
		{
			DataRow newRow = e.NewRow;

			//time of newRow
			DateTime? newRowDateTime = newRow?[DatetimeColumnName] as DateTime?;
			// A new row with no timestamp gets no defaults and no rates, because every lookup
			// below depends on the time.
			if (!newRowDateTime.HasValue)
				return;

			//get the nearest previous row ... if it exists
			DataRow prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, newRow, this.DatetimeColumnName);

			//need to do this to populate a few columns, even though we are not creating/recalculating a DataRow
			_CalculatePreviousVolumeRates(newRow, prevRow);

			// Item properties are read as of the row's time, so a row dated in the past picks up
			// the values that held then.
			DateTime currentTime = newRowDateTime.Value;

			// METER_FACTOR is set only when the item has an MTR_FACTOR value at that time;
			// otherwise the column keeps what the new row already holds.
			decimal? mtrFactor = Item.GetPropertyDecimal("MTR_FACTOR", currentTime);
			if (mtrFactor.HasValue)
				newRow["METER_FACTOR"] = mtrFactor.Value;

			decimal? bswFrac = Item.GetPropertyDecimal("BSW_VFRAC", currentTime);
			if (bswFrac.HasValue)
				newRow["BSW_VOL_FRAC"] = bswFrac.Value;

			LiquidMeterReadUtils.DefaultTransactionDataFromItem(Item, newRow, _readColRef, _meterDef, currentTime, _linkedCompletionItems);

			// Only duplicated rows are fully recalculated, because they carry copied values that
			// must be made consistent with their new neighbours.
			if (e.Duplicate)
				_calc.Recalculate(Item, newRow, prevRow, InputFormUtils.GetNextRow(this.ScreenView, newRow, this.DatetimeColumnName), _analysisLookup[currentTime]);
		}

		/// <summary>
		/// Merges the messages of all three rate calculators into one result. previousRow is null
		/// when the row is the first in the view. AfterNewData discards the result; the other
		/// callers append it to their status.
		/// </summary>
		private CalcResultInfo _CalculatePreviousVolumeRates(DataRow currentRow, DataRow previousRow)
		{
			CalcResultInfo overall = new CalcResultInfo();
			CalcResultInfo res = _liqVolRateCalc.Calculate(previousRow, currentRow);
			overall.Append(res);

			 res = _oilVolRateCalc.Calculate(previousRow, currentRow);
			overall.Append(res);

			res = _watVolRateCalc.Calculate(previousRow, currentRow);
			overall.Append(res);

			return overall;
		}

		#endregion data-calculation and creation methods

		#region event handlers

		protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
		{
			try
			{
				// With no timestamp, only the rate step for START_DATETIME runs; LiquidCalc is
				// skipped and the meter factor is not written back.
				DateTime? currDatetime = e.Row[DatetimeColumnName] as DateTime?;
				CalcResultInfo overall = new CalcResultInfo();
				CalcResultInfo res;

				DataRow prevRow = InputFormUtils.GetPreviousRow(this.ScreenView, e.Row, this.DatetimeColumnName);

				bool calcDone = false;

				// Columns not listed below, such as FLOW_TIME, PLATE_SIZE or DIFF_PRESS, trigger
				// no calculation and produce an empty status.
				switch (e.ColumnName)
				{
					case "START_DATETIME":
						// Changing the time can change which row counts as previous, so the rates
						// are recomputed before the full calculation.
						res = _CalculatePreviousVolumeRates(e.Row, prevRow);
						overall.Append(res);
						calcDone = true;
						break;
					case "IND_LIQ_VOL":
					case "IND_LIQ_MASS":
					case "FLW_LIQ_VOL":
					case "FLW_OIL_VOL":
					case "OVRD_OIL_VOL":
					case "OIL_VOL":
					case "OIL_MASS":
					case "LIQ_VOL":
					case "FLW_OIL_DENS":
					case "FLW_LIQ_DENS":
					case "LIQ_DENS":
					case "TEMP":
					case "OBS_TEMP":
					case "PRESS":
					case "OVRD_WATER_VOL":
					case "WATER_VOL":
					case "WATER_MASS":
					case "BSW_VOL_FRAC":
					case "BSW_MASS_FRAC":
					case "CUM_LIQ_VOL":
					case "RESET_LIQ_VOL":
						calcDone = true;
						break;
					// An edited meter factor is written back to the item's MTR_FACTOR property
					// from this row's time onward. CombineEqualValues then merges neighbouring
					// entries that hold the same value.
					case "METER_FACTOR":
						decimal? meterFactor = e.Row[e.ColumnName] as decimal?;
						if (currDatetime.HasValue)
						{
							ItemProperty prop = Item.GetProperty("MTR_FACTOR");
							prop.SetValueFrom(currDatetime.Value, meterFactor);
							prop.CombineEqualValues();
						}
						calcDone = true;
						break;
				}
				if (calcDone && currDatetime.HasValue)
				{
					DataRow nextRow = InputFormUtils.GetNextRow(ScreenView, e.Row, DatetimeColumnName);
					// The edited row is calculated with its own previous and next rows and with
					// the analysis row for its own time.
					res = _calc.Calculate(Item, e.ColumnName, e.Row, prevRow, nextRow, _analysisLookup[currDatetime.Value]);
					overall.Append(res);

					// The following row depends on this row's volumes. For example, editing
					// OIL_VOL on row 2 recalculates row 2, then row 3 with row 2 as its previous
					// row, then row 3's daily rates from row 2. Rows after row 3 are not touched.
					if (nextRow != null)
					{
						DateTime? nextRowDateTime = TypeConvertUtils.ToNullableDateTime(nextRow[_readColRef.start_datetime]);
						if (nextRowDateTime.HasValue)
						{
							res = _calc.Calculate(Item, e.ColumnName, nextRow, e.Row, InputFormUtils.GetNextRow(ScreenView, nextRow, DatetimeColumnName), _analysisLookup[nextRowDateTime.Value]);
							overall.Append(res);

							res = _CalculatePreviousVolumeRates(nextRow, e.Row);
							overall.Append(res);
						}
					}
				}

				// Calculation messages are shown as a status message, and any exception is also
				// reported as a status message instead of being thrown.
				RaiseStatusMessage(overall);
			}
			catch (Exception ex)
			{
				RaiseStatusMessage(ex);
			}
		}

		/// <summary>
		/// Handle OnRecalculateData event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">EventArgs arguments</param>
		protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
		{
			// Rows without a start time are skipped and e.CalcResultInfo is left unset.
			DateTime? currRecordTime = TypeConvertUtils.ToNullableDateTime(e.Row[_readColRef.start_datetime]);
			if (currRecordTime != null)
			{
				CalcResultInfo overall = new CalcResultInfo();
				CalcResultInfo res;

				// The steps run in the same order as in AfterNewData: rates from the previous row,
				// then item defaults, then the full recalculation. The combined messages are
				// returned through e.CalcResultInfo.
				res = _CalculatePreviousVolumeRates(e.Row, e.PreviousRow);
				overall.Append(res);

				LiquidMeterReadUtils.DefaultTransactionDataFromItem(Item, e.Row, _readColRef, _meterDef, currRecordTime.Value, _linkedCompletionItems);
				res = _calc.Recalculate(Item, e.Row, e.PreviousRow, InputFormUtils.GetNextRow(ScreenView, e.Row, DatetimeColumnName), _analysisLookup[currRecordTime.Value]);
				overall.Append(res);

				e.CalcResultInfo = overall;
			}
		}
		#endregion event handlers
		#endregion methods
	}
}
