/*
 * Drives the gas meter read entry screen for MTR_READ rows and recalculates dependent values
 * whenever a row is added or edited. Before form data is fetched, it loads gas analysis and
 * completion analysis tables for the screen's entries into date-range lookups, along with the
 * linked completion items by date. After the local save step, it binds column references to the
 * screen table and builds the GasCalc from those and the analysis references, so the calculator
 * depends on the earlier handler having run. Each new or edited row gets gas ratios from its
 * linked completion and is run through GasCalc with its neighbouring rows and the analysis rows
 * for its start time. The previous row is recalculated too whenever its next neighbour can have
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.OGStandard.Screens.Gas;
using Velroren.AvocetVM.OGStandard.Client.Screens.Gas;
using Velroren.AvocetVM.Screens;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// The working state is held in protected fields that start null and are filled by the
    /// form-data handlers below; every row handler reads them.
    /// </summary>
    public class GasMeterReadScreenController: SingleTransInputScreenController
    {
        #region Private Properties
        /// <summary>
        /// Points into the screen table's meter read columns. It is rebuilt in
        /// WhileGetFormDataAfterLocalSave and used for start time, ratio, size and flow time
        /// columns.
        /// </summary>
        protected MtrReadColRef _readColRef;
        protected GasAnalysisColRef _analysisColRef;
        /// <summary>
        /// Holds gas analysis rows indexed by their start and end datetimes; each calculation
        /// indexes it with a row's start time.
        /// </summary>
        protected DatedRowDictionary _analysisLookup;
        protected CompAnalysisColRef _compColRef;
        /// <summary>
        /// Holds completion analysis rows, whose columns carry the GAS_COMP_ANLYS_ prefix; it is
        /// indexed by start time like the gas analysis lookup.
        /// </summary>
        protected DatedRowDictionary _compLookup;
        /// <summary>
        /// Maps datetimes to completion items; it is used to pick the completion linked to a row's
        /// start for defaults and gas ratios.
        /// </summary>
        protected SerializableDictionary<DateTime, Item> _linkedCompletionItems;
        /// <summary>
        /// Calculator built from the read, analysis and completion column references; it is
        /// replaced on each form-data load.
        /// </summary>
        protected GasCalc _calc;
        #endregion

        public GasMeterReadScreenController(string screenId) : base(screenId)
        {
        }

        #region Overridden Properties

		public override string ScreenConfig
        {
            get
            {
                // START_DATETIME is mapped, but its layout entry is commented out, as are the
                // entries for OIL_VOL and WATER_VOL, so none of these three has a place in the
                // default layout.
                string result = @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='MTR_READ'>
		<ControlMap Property='START_DATETIME' AllowChangeOnNewOnly='True' />
		<ControlMap Property='PRESS' />
		<ControlMap Property='STAT_ROOT' />
		<ControlMap Property='STAT_PCT' />
		<ControlMap Property='TEMP' />
		<ControlMap Property='DIFF_PRESS' />
		<ControlMap Property='DIFF_ROOT' />
		<ControlMap Property='DIFF_PCT' />
		<ControlMap Property='FLOW_TIME' UIStyle='Duration2DigitHour' />
		<ControlMap Property='CUM_MASS' />
		<ControlMap Property='CUM_GAS_VOL' />
		<ControlMap Property='CUM_GAS_EGY' />
		<ControlMap Property='PULSE_COUNT' />
		<ControlMap Property='IND_GAS_MASS' />
		<ControlMap Property='IND_GAS_VOL' />
		<ControlMap Property='IND_GAS_EGY' />
		<ControlMap Property='GAS_MASS' />
		<ControlMap Property='FLW_GAS_VOL' />
		<ControlMap Property='GAS_VOL' />
		<ControlMap Property='OVRD_GAS_VOL' />
		<ControlMap Property='CALC_GAS_VOL' />
		<ControlMap Property='GAS_ENERGY' />
		<ControlMap Property='GAS_DENS' />
		<ControlMap Property='FLW_GAS_DENS' />
		<ControlMap Property='PLATE_SIZE' />
		<ControlMap Property='PIPE_SIZE' />
		<ControlMap Property='COEFFICIENT' />
		<ControlMap Property='METER_FACTOR' />
		<ControlMap Property='KFACTOR' />
		<ControlMap Property='USE_OVERRIDE' />
		<ControlMap Property='OIL_VOL' />
		<ControlMap Property='WATER_VOL' />
		<ControlMap Property='COMMENT_1' UIStyle='TextMultiline' width='300' height='112' />
		<ControlMap Property='LAST_UPDT_USER' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
		<ControlMap Property='LAST_UPDT_DATE' AutoCreateControlIdBehavior='None' IsReadOnly='true' />
	</ControlMapGroup>
	<TableLayoutMap Id='default'>
        <!--<TableLayoutControl Id='START_DATETIME' Column='0' ColumnSpan='2' IsVisible='true' IsReadOnly='false'/>-->
        <TableLayoutControl Id='FLOW_TIME' Column='0' IsVisible='true' IsReadOnly='false' />
        <TableLayoutControl Id='PRESS' Column='0' IsVisible='true' IsReadOnly='false' IsNewGroup='true' GroupBorderStyle='FixedSingle'/>
        <TableLayoutControl Id='STAT_ROOT' Column='1' IsVisible='false' IsReadOnly='false' />
        <TableLayoutControl Id='STAT_PCT' Column='1' IsVisible='false' IsReadOnly='false' />
        <TableLayoutControl Id='DIFF_PRESS' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='DIFF_ROOT' Column='1' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='DIFF_PCT' Column='1' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='TEMP' Column='0' IsVisible='true' IsReadOnly='false'/>
        <TableLayoutControl Id='METER_FACTOR' Column='0' IsVisible='true' IsReadOnly='true'/>
        <TableLayoutControl Id='COEFFICIENT' Column='0' IsVisible='false' IsReadOnly='true'/>
        <TableLayoutControl Id='CUM_GAS_VOL' Column='0' IsVisible='false' IsReadOnly='false' IsNewGroup='true' GroupBorderStyle='FixedSingle'/>
        <TableLayoutControl Id='CUM_MASS' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='CUM_GAS_EGY' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='PULSE_COUNT' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='IND_GAS_VOL' Column='0' IsVisible='true' IsReadOnly='false'/>
        <TableLayoutControl Id='FLW_GAS_VOL' Column='1' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='FLW_GAS_DENS' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='IND_GAS_EGY' Column='0' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='IND_GAS_MASS' Column='1' IsVisible='false' IsReadOnly='false'/>
        <TableLayoutControl Id='CALC_GAS_VOL' IsVisible='true' IsReadOnly='true'/>
        <TableLayoutControl Id='GAS_VOL' Column='0' IsVisible='true' IsReadOnly='true' IsNewGroup='true' GroupBorderStyle='FixedSingle' />
        <TableLayoutControl Id='OVRD_GAS_VOL' Column='1' IsVisible='true' IsReadOnly='false'/>
        <TableLayoutControl Id='USE_OVERRIDE' Column='2' DefaultValue='True' IsVisible='false' IsReadOnly='false' />
        <TableLayoutControl Id='GAS_DENS' Column='0' IsVisible='false' IsReadOnly='false' />
        <TableLayoutControl Id='GAS_MASS' Column='0' IsVisible='false' IsReadOnly='true'/>
        <TableLayoutControl Id='GAS_ENERGY' Column='0' IsVisible='false' IsReadOnly='true'/>
        <TableLayoutControl Id='PLATE_SIZE' Column='0' IsVisible='false' IsReadOnly='true' IsNewGroup='true' GroupBorderStyle='FixedSingle'/>
        <TableLayoutControl Id='PIPE_SIZE' Column='0' IsVisible='false' IsReadOnly='true'/>
        <TableLayoutControl Id='KFACTOR' Column='0' IsVisible='false' IsReadOnly='true'/>
        <!--<TableLayoutControl Id='OIL_VOL' IsVisible='true' IsReadOnly='true'/>
		<TableLayoutControl Id='WATER_VOL' Column='1' IsVisible='true' IsReadOnly='true'/>-->
        <TableLayoutControl Id='COMMENT_1' Column='0' ColumnSpan='2' IsVisible='true' IsReadOnly='false' IsNewGroup='true' GroupBorderStyle='None' />
        <TableLayoutControl Id='LAST_UPDT_USER' Column='0' IsVisible='true' IsReadOnly='true'/>
        <TableLayoutControl Id='LAST_UPDT_DATE' Column='1' IsVisible='true' IsReadOnly='true'/>
        </TableLayoutMap>
</config>
			";
                return result;
            }
        }

        public override string ScreenTitle
        {
            get
            {
                return ResMgr.GetString("Screen.GasMeterRead", "GAS METER READ");
            }
        }
			
        #endregion

        #region Event Handlers
        /// <summary>
        /// Rebuilds both analysis lookups and the completion map from the same entries before each
        /// fetch, so every load works from reference data read for those entries.
        /// </summary>
        protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {
            GasMeterReadReturnInterpreter interpreter = new GasMeterReadReturnInterpreter();

            // The completion references and lookup are created first but stay empty until the
            // completion table is loaded further down.
            _compColRef = new CompAnalysisColRef(false, "GAS_COMP_ANLYS_");
            _compLookup = new DatedRowDictionary();

            //b. Loading gas analysis data
            DataTable tblGasAnalysisData = DataSetUtils.LoadDataTableFromResults(interpreter.GetGasAnalysisData(e.Entries));
            // Column references must be set from the loaded table before the lookup is
            // initialized, because Initialize is handed the start and end datetime columns those
            // references name.
            _analysisColRef = new GasAnalysisColRef(true);
            _analysisColRef.SetColumnReferences(tblGasAnalysisData);
            _analysisLookup = new DatedRowDictionary();
            // Because each analysis row is registered with a start and an end column, a later
            // lookup by a single datetime can resolve to the row covering that time.
            _analysisLookup.Initialize(tblGasAnalysisData, _analysisColRef.start_datetime, _analysisColRef.end_datetime);

            //c. Loading well completion analysis data
            DataTable tblCompAnalysisData = DataSetUtils.LoadDataTableFromResults(interpreter.GetGasCompData(e.Entries));
            // The completion analysis table goes through the same order as the gas analysis table:
            // references are taken from the loaded table, then the lookup is built over its start
            // and end columns.
            _compColRef.SetColumnReferences(tblCompAnalysisData);
            _compLookup.Initialize(tblCompAnalysisData, _compColRef.start_datetime,_compColRef.end_datetime);

            // Linked completion items are read for the same entries and later feed both default
            // values and gas ratios.
            _linkedCompletionItems = interpreter.GetLinkedCompletionItems(e.Entries);
        }
        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {
            //Ensure that current form datatable has been properly initialized
            // Unqualified, as the screen config's control ids and the edited column names are
            // (FLOW_TIME, PLATE_SIZE), so the references bind to the screen table's columns.
            _readColRef = new MtrReadColRef(ScreenTable, false, string.Empty, string.Empty);

            // GasCalc receives the read references just built together with the analysis and
            // completion references from BeforeGetFormData. It reaches the screen table and both
            // analysis tables only through them.
            _calc = new GasCalc(TransactionType, _readColRef, _analysisColRef, _compColRef);
        }

        /// <summary>
        /// Fills a newly added row: it applies defaults from the item and its linked completion,
        /// then gas ratios, and a full calculation for a duplicate. It then recalculates the row
        /// before it.
        /// </summary>
        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {
            DataRow newRow = e.NewRow;
            // A row without a start datetime is left as added, because every later step keys on
            // that date.
            DateTime? currentDatetime = newRow?.GetNullableDateTime(_readColRef.start_datetime);
            if (!currentDatetime.HasValue)
                return;
            GasMeterDef transactionData = new GasMeterDef();
            // Defaults the new row from Item at its start time, taking the linked completion items
            // into account.
            GasMeterReadUtils.DefaultTransactionDataFromItem(Item, newRow, _readColRef, transactionData, currentDatetime.Value,_linkedCompletionItems, true);
            _SetGasRatiosUsingCompletion(currentDatetime, newRow);
            // Only a duplicated row is calculated at once. The calculation uses an empty column
            // name, the row's neighbours in the screen view, and the analysis and completion rows
            // for its date.
            if (e.Duplicate)
            {
                CalcResultInfo calcResultInfo = _calc.Calculate(Item, string.Empty, newRow,
                    InputFormUtils.GetPreviousRow(ScreenView, newRow, DatetimeColumnName),
                    InputFormUtils.GetNextRow(ScreenView, newRow, DatetimeColumnName),
                    _analysisLookup[currentDatetime.Value],
                    _compLookup[currentDatetime.Value]);
                RaiseStatusMessage(calcResultInfo);
            }
            // The new row is now the previous row's next neighbour, and Calculate takes the next
            // row as input, so the previous row is recalculated as well.
            DataRow previousRow = InputFormUtils.GetPreviousRow(ScreenView, newRow, DatetimeColumnName);//previous rows were edited in calculation process
            _CalculatePreviousVolumeRates(previousRow);
        }

        /// <summary>
        /// Writes the gor, wgr and cgr columns from the completion linked at the given time; it
        /// does nothing without a time or a row.
        /// </summary>
        private void _SetGasRatiosUsingCompletion(DateTime? start, DataRow row)
        {
            if (!start.HasValue || row == null)
                return;
            Item linkedCompletionItem = GasMeterReadUtils.GetLinkedCompletionItem(_linkedCompletionItems, start);
            GasMeterReadUtils.UpdateGasRatios(start, row, _readColRef.gor.ColumnName, _readColRef.wgr.ColumnName, _readColRef.cgr.ColumnName, linkedCompletionItem, TransactionType);            
        }

        /// <summary>
        /// Perform post-event actions after one (or more) of the input controls have had after their value changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments date.</param>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            try
            {
                // An edit to a row without a start datetime triggers no calculation.
                DateTime? start = e.Row.GetNullableDateTime(_readColRef.start_datetime);
                if (!start.HasValue)
                    return;
                // Both neighbours come from the screen view ordered by the datetime column and are
                // fetched before any recalculation.
                DataRow previousRow = InputFormUtils.GetPreviousRow(ScreenView, e.Row, DatetimeColumnName);
                DataRow nextRow = InputFormUtils.GetNextRow(ScreenView, e.Row, DatetimeColumnName);
                // Plate size, pipe size and coefficient edits are also written back to Item at the
                // row's start. A cleared field becomes 0 through GetValueOrDefault, so clearing
                // PIPE_SIZE writes 0 for that date.
                switch (e.ColumnName)
                {
                    case "PLATE_SIZE":
                        decimal? plateSize = e.Row.GetNullableDecimal(_readColRef.plate_size);
                        _SetPropertyValue(_readColRef.plate_size.ColumnName, start.Value, plateSize.GetValueOrDefault());
                        break;
                    case "PIPE_SIZE":
                        decimal? pipeSize = e.Row.GetNullableDecimal(_readColRef.pipe_size);
                        _SetPropertyValue(_readColRef.pipe_size.ColumnName, start.Value, pipeSize.GetValueOrDefault());
                        break;
                    case "COEFFICIENT":
                        decimal? mtrFactor = e.Row.GetNullableDecimal(_readColRef.coefficient);
                        _SetPropertyValue(_readColRef.coefficient.ColumnName, start.Value, mtrFactor.GetValueOrDefault());
                        break;
                }
                // Ratios are refreshed first. The edited row is then recalculated with the edited
                // column's name, its neighbours, and the analysis and completion rows for its
                // start.
                _SetGasRatiosUsingCompletion(start, e.Row);
                CalcResultInfo rsltInfo1 = _calc.Calculate(Item, e.ColumnName, e.Row, previousRow, nextRow, _analysisLookup[start.Value], _compLookup[start.Value]);
                // rsltInfo2 collects the output of every calculation in this edit, so one combined
                // status message is raised at the end.
                CalcResultInfo rsltInfo2 = new CalcResultInfo();
                rsltInfo2.Append(rsltInfo1);
                // When the start datetime itself was edited, the row held as previousRow is
                // recalculated too, because its next neighbour may now be a different row.
                if (e.ColumnName == DatetimeColumnName)
                {
                    rsltInfo1 = _CalculatePreviousVolumeRates(previousRow);
                    rsltInfo2.Append(rsltInfo1);
                }
                RaiseStatusMessage(rsltInfo2);
            }
            catch (Exception ex)
            {
                // Any failure, including one from a lookup or the calculator, is shown as a status
                // message, and the edit event does not throw.
                RaiseStatusMessage(ex);
            }
        }
        /// <summary>
        /// Stores a meter property on Item at the given start, then calls CombineEqualValues for
        /// that property so that it runs after every write; used for plate size, pipe size and
        /// coefficient edits.
        /// </summary>
        protected void _SetPropertyValue(string propertyName, DateTime start, decimal value)
        {
            Item.SetValueFrom(propertyName, start, value);
            Item.CombineEqualValues(propertyName);
        }
        /// <summary>
        /// Recalculates the given row with its own neighbours and the analysis and completion rows
        /// for its own start time, refreshing its gas ratios first. It returns an empty result for
        /// a null row or for a row with no start time.
        /// </summary>
        protected CalcResultInfo _CalculatePreviousVolumeRates(DataRow previousRow)
        {
            CalcResultInfo result = new CalcResultInfo();
            if (previousRow != null)
            {
                DateTime? editedRowStart = previousRow.GetNullableDateTime(DatetimeColumnName);
                _SetGasRatiosUsingCompletion(editedRowStart, previousRow);
                if (editedRowStart.HasValue == true)
                {
                    result.Append(_calc.Calculate(Item, string.Empty, previousRow,
                    InputFormUtils.GetPreviousRow(ScreenView, previousRow, DatetimeColumnName),
                    InputFormUtils.GetNextRow(ScreenView, previousRow, DatetimeColumnName),
                    _analysisLookup[editedRowStart.Value],
                    _compLookup[editedRowStart.Value]));
                }
            }
            return result;
        }
        /// <summary>
        /// After data is loaded, flow time is shown in hours ("h"), and the gas_vol_rate and
        /// reset_gas_vol columns are appended to the base's duplicate-exclusion names.
        /// </summary>
        protected override void AfterGetFormData(object sender, AfterGetFormDataArgs e)
        {
            SetScreenUom(_readColRef.flow_time.ColumnName, "h");
            AppendDuplicateExcludeColumnNames(new string[] { _readColRef.gas_vol_rate.ColumnName, _readColRef.reset_gas_vol.ColumnName });
        }
        #endregion
    }
}
