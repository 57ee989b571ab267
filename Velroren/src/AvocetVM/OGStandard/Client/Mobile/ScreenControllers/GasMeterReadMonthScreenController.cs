/*
 * Drives the monthly gas meter entry screen for MTR_READ_MTH rows. It supplies XML that maps each
 * MTR_READ_MTH property to an input control and lays those controls out in grouped columns, and it
 * gives the screen a localized title. It also reacts to one kind of edit: when the indicated gas
 * volume changes, the handler copies the new value into the GAS_VOL and FLW_GAS_VOL columns of the
 * same row. In the layout GAS_VOL is read-only and FLW_GAS_VOL is hidden, so they follow the
 * editable field. Any failure during that copy is reported as a status message instead of escaping
 * the event.
 */
using System;
using System.Data;
using System.Text;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.OGStandard.Client.Screens.Gas;
using TinyIoC;


namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    /// <summary>
    /// Keeps no fields of its own: row state lives in the base screen's table, and each event
    /// argument carries the row it acts on.
    /// </summary>
    public class GasMeterReadMonthScreenController : SingleTransInputScreenController
    {
        /// <summary>
        /// Passes the screen id straight to the base; nothing else needs to be set up for this
        /// screen.
        /// </summary>
        public GasMeterReadMonthScreenController(string screenId) : base(screenId)
        {
        }

        #region Overridden Properties

		public override string ScreenConfig
        {
            get
            {
                // Every layout Id matches a mapped property, but OIL_VOL and WATER_VOL are mapped
                // without a layout entry, and CALC_GAS_VOL has no Column attribute. IsNewGroup
                // starts a new group at PRESS, CUM_GAS_VOL, GAS_VOL, PLATE_SIZE and COMMENT_1, and
                // only the last has no border. START_DATETIME can be changed only on new rows, and
                // USE_OVERRIDE is hidden with a default of True.
                string result = @"
<config>
<!-- input contol mappings-->
	<ControlMapGroup TypeName='MTR_READ_MTH'>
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
        <TableLayoutControl Id='COMMENT_1' Column='0' ColumnSpan='2' IsVisible='true' IsReadOnly='false' IsNewGroup='true' GroupBorderStyle='None' />
        <TableLayoutControl Id='LAST_UPDT_USER' Column='0' IsVisible='true' IsReadOnly='true'/>
        <TableLayoutControl Id='LAST_UPDT_DATE' Column='1' IsVisible='true' IsReadOnly='true'/>
	</TableLayoutMap>
</config>";
                return result;
            }
        }
		
        public override string ScreenTitle
        {
            get
            {
                return ResMgr.GetString("Screen.GasMeterReadMonth", "Monthly Gas Meter Data");
            }
        }
			
        #endregion
		
		#region Event Handlers

        /// <summary>
        /// Perform post-event actions after one (or more) of the input controls have had after their value changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments date.</param>
        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {
            // The null-conditional covers both a null event argument and a null row, so nothing is
            // read from a missing row.
            if (e?.Row == null) return;
            try
            {
                // Only edits to IND_GAS_VOL are acted on; a change to any other column passes
                // through with no effect.
                if (e.ColumnName == "IND_GAS_VOL")
                {
                    // A cleared field yields null, and that null is passed on unchanged to both
                    // target columns.
                    decimal? indGasVol = e.Row.GetNullableDecimal(e.ColumnName);
                    // The property definition cache is resolved from the TinyIoC container on each
                    // change rather than held in a field. The registered ITypeDefCacheProvider is
                    // used through IItemPropertyDefCacheProvider to fetch definitions.
                    IItemPropertyDefCacheProvider propertyDefCache = TinyIoCContainer.Current.Resolve<ITypeDefCacheProvider>();
                    // Each target is written with its own MTR_READ_MTH property definition. For
                    // example, entering 1250 in IND_GAS_VOL sets both GAS_VOL and FLW_GAS_VOL to
                    // 1250 in the same row.
                    e.Row.TrySetValue("GAS_VOL", propertyDefCache.GetPropertyDef("MTR_READ_MTH", "GAS_VOL"), indGasVol);
                    e.Row.TrySetValue("FLW_GAS_VOL", propertyDefCache.GetPropertyDef("MTR_READ_MTH", "FLW_GAS_VOL"), indGasVol);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from resolving the container or fetching a
                // definition, becomes a status message, so the edit event itself does not fail.
                RaiseStatusMessage(ex);
            }
        }

		#endregion

    }
}
