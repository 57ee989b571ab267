/*
 * Applies DensityCorrectionCalc to meter-read rows in three directions: standard to flowing,
 * flowing to standard, and standard to meter conditions. Each wrapper builds its calc, input and
 * output once in the constructor, taking units from MtrReadDef and GasMeterDef, and reuses that
 * mutable state on every Calculate call. Calculate reads density from the row or the analysis row.
 * It reads pressures and temperatures from the row or from item properties as of the date, and the
 * item's gas density method decides whether Z factors are used. The corrected density is written
 * into another row column.
 */
using System;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    #region MeterReadStdToFlowingDensityCorrectionCalcWrapper

    /// <summary>
    /// Corrects from the item's standard pressure and temperature to the row's pressure and
    /// temperature, reading gas_dens and writing flw_gas_dens.
    /// </summary>
    public class MeterReadStdToFlowingDensityCorrectionCalcWrapper : IAnalysisCalcWrapper
    {
        /// <summary>
        /// Field initializers run before this body, so _gasMeterDef already exists when its units
        /// are read here. The input units come in from/to order: standard pressure, row pressure,
        /// standard temperature, row temperature, then the source density unit.
        /// </summary>
        public MeterReadStdToFlowingDensityCorrectionCalcWrapper(UnitSystem unitSystem, string transactionType,
            MtrReadColRef colRef, GasAnalysisColRef analysisColRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);
            _calc = new DensityCorrectionCalc(unitSystem);
            _input = new DensityCorrectionCalcInput(_calc, 
                _gasMeterDef.StdPress.Uom, _mtrReadDef.Press.Uom, _gasMeterDef.StdTemp.Uom, _mtrReadDef.Temp.Uom, _mtrReadDef.GasDens.Uom);
            _output = new DensityCorrectionCalcOutput(_calc, _mtrReadDef.FlwGasDens.Uom);
            _colRef = colRef;
            _analysisColRef = analysisColRef;
        }

        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysisRow)
        {
            // The code-list value as of asOfDate, with "NONE" as the fallback. Only the five
            // listed codes select the overload with Z factors. Every other value, including the
            // fallback, uses the overload that sets both Z factors to 1.
            string gasDensM = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
            bool isGasMeterDef = (gasDensM == "AGA8-DT" || gasDensM == "AGA8-GRS-HV" || gasDensM == "AGA8-GRS-N2" || gasDensM == "GRAVITY" || gasDensM == "RK");
            // The row's own density takes precedence. The analysis row's density is used only when
            // the row value is null and an analysis row was supplied. Otherwise the null reaches
            // Validate as a missing-input warning.
            decimal? density = row.GetNullableDecimal(_colRef.gas_dens);
            if (density == null && analysisRow != null)
            {
                density = analysisRow.GetNullableDecimal(_analysisColRef.density);
            }

            if (isGasMeterDef)
            {
                // Pressure is read with an as-cast, which yields null for DBNull and for a boxed
                // value of any type other than decimal. Z runs from the row's zfactor, which is
                // paired with standard conditions, to flw_zfactor.
                _input.SetValues(asOfDate, item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate), row[_colRef.press] as decimal?,
                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate), row.GetNullableDecimal(_colRef.temp),
                row.GetNullableDecimal(_colRef.zfactor), row.GetNullableDecimal(_colRef.flw_zfactor), density);
            }
            else
            {
                _input.SetValues(asOfDate, item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate), row.GetNullableDecimal(_colRef.press),
                item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate), row.GetNullableDecimal(_colRef.temp), density);
            }
            
            // Every SetValues call overwrites all seven input values, so nothing from an earlier
            // row reaches this calculation.
            _calc.Calculate(_input, _output);

            // The flowing density column is written only when Info.IsValid. Otherwise this wrapper
            // leaves the row as it was, and the caller sees the problems in the returned info.
            if (_output.Info.IsValid)
            {
                CalcUtils.TrySetValue(row, _colRef.flw_gas_dens, _mtrReadDef.FlwGasDens, _output.Density);
            }
            return _output.Info;
        }

        #region Private Fields

        private MtrReadColRef _colRef;
        private GasAnalysisColRef _analysisColRef;
        private DensityCorrectionCalc _calc;
        private DensityCorrectionCalcInput _input;
        private DensityCorrectionCalcOutput _output;
        private MtrReadDef _mtrReadDef;
        /// <summary>
        /// The field initializer creates one GasMeterDef that the constructor and Calculate share.
        /// </summary>
        private GasMeterDef _gasMeterDef = new GasMeterDef();

        #endregion
    }
    #endregion

    #region MeterReadFlowingToStandardDensityCorrectionCalcWrapper

    /// <summary>
    /// Reverses the wrapper above: from the row's pressure and temperature to the item's standard
    /// values, reading flw_gas_dens and writing gas_dens.
    /// </summary>
    public class MeterReadFlowingToStandardDensityCorrectionCalcWrapper : IAnalysisCalcWrapper
    {
        #region Constructors
        public MeterReadFlowingToStandardDensityCorrectionCalcWrapper(UnitSystem unitSystem, string transactionType,
            MtrReadColRef colRef, GasAnalysisColRef analysisColRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);
            _calc = new DensityCorrectionCalc(unitSystem);
            _input = new DensityCorrectionCalcInput(_calc,
                _mtrReadDef.Press.Uom, _gasMeterDef.StdPress.Uom, _mtrReadDef.Temp.Uom, _gasMeterDef.StdTemp.Uom, _mtrReadDef.FlwGasDens.Uom);
            _output = new DensityCorrectionCalcOutput(_calc, _mtrReadDef.GasDens.Uom);
            _colRef = colRef;
            _analysisColRef = analysisColRef;
        }

        #endregion
        #region Public Methods
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysisRow)
        {
            string gasDensM = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
            bool isGasMeterDef = (gasDensM == "AGA8-DT" || gasDensM == "AGA8-GRS-HV" || gasDensM == "AGA8-GRS-N2" || gasDensM == "GRAVITY" || gasDensM == "RK");
            // Uses the same fallback as above: the analysis row's density applies only when
            // flw_gas_dens is null.
            decimal? flwGasDens = row.GetNullableDecimal(_colRef.flw_gas_dens);
            if (flwGasDens == null && analysisRow != null)
            {
                flwGasDens = analysisRow.GetNullableDecimal(_analysisColRef.density);
            }

            if (isGasMeterDef)
            {
                // Z runs from flw_zfactor to zfactor, the reverse of the standard-to-flowing
                // pairing.
                _input.SetValues(asOfDate, row.GetNullableDecimal(_colRef.press), item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                row.GetNullableDecimal(_colRef.temp), item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate),
                row.GetNullableDecimal(_colRef.flw_zfactor), row.GetNullableDecimal(_colRef.zfactor), flwGasDens);
            }
            else
            {
                _input.SetValues(asOfDate, row.GetNullableDecimal(_colRef.press), item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate),
                row.GetNullableDecimal(_colRef.temp), item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate), flwGasDens);
            }
            
            _calc.Calculate(_input, _output);
            // The store is not gated on Info.IsValid. An ArgumentOutOfRangeException raised while
            // storing is rethrown as VmLogicalException, with a message pointing at the inputs and
            // the original kept as the inner exception.
            try
            {
                CalcUtils.TrySetValue(row, _colRef.gas_dens, _mtrReadDef.GasDens, _output.Density);
            }
            catch (ArgumentOutOfRangeException aoorex)
            {
                throw new VmLogicalException(ResMgr.GetString("DensityCorrectionCalc.OutOfBounds",
                    "Calculated value is outside acceptable range. Check that the Pressure, Temperature, and Gas Flowing Density are correct"),
                    aoorex);

            }
            return _output.Info;
        }
        #endregion
        #region Private Fields

        private MtrReadColRef _colRef;
        private GasAnalysisColRef _analysisColRef;
        private DensityCorrectionCalc _calc;
        private DensityCorrectionCalcInput _input;
        private DensityCorrectionCalcOutput _output;
        private MtrReadDef _mtrReadDef;
        private GasMeterDef _gasMeterDef = new GasMeterDef();

        #endregion
    }
    #endregion

    #region MeterReadStandardToContractDensityCorrectionCalcWrapper

    /// <summary>
    /// Both the from and to pressures and temperatures come from item properties, standard to
    /// meter, so only density and the Z factors come from the row. The result goes to mtr_gas_dens.
    /// </summary>
    public class MeterReadStandardToContractDensityCorrectionCalcWrapper : IAnalysisCalcWrapper
    {
        #region Constructors
        public MeterReadStandardToContractDensityCorrectionCalcWrapper(UnitSystem unitSystem, string transactionType,
            MtrReadColRef colRef, GasAnalysisColRef analysisColRef)
        {
            _mtrReadDef = new MtrReadDef(transactionType);
            _calc = new DensityCorrectionCalc(unitSystem);
            _input = new DensityCorrectionCalcInput(_calc,
                _gasMeterDef.StdPress.Uom, _gasMeterDef.MtrPress.Uom, _gasMeterDef.StdTemp.Uom, _gasMeterDef.MtrTemp.Uom, _mtrReadDef.GasDens.Uom);
            _output = new DensityCorrectionCalcOutput(_calc, _mtrReadDef.MtrGasDens.Uom);
            _colRef = colRef;
            _analysisColRef = analysisColRef;
        }

        #endregion
        #region Public Methods
        public CalcResultInfo Calculate(Item item, DateTime asOfDate, DataRow row, DataRow analysisRow)
        {
            string gasDensM = item.GetPropertyCodeListValue(_gasMeterDef.GasDensM.Name, asOfDate, "NONE");
            bool isGasMeterDef = (gasDensM == "AGA8-DT" || gasDensM == "AGA8-GRS-HV" || gasDensM == "AGA8-GRS-N2" || gasDensM == "GRAVITY" || gasDensM == "RK");
            decimal? density = row.GetNullableDecimal(_colRef.gas_dens);
            if (density == null && analysisRow != null)
            {
                density = analysisRow.GetNullableDecimal(_analysisColRef.density);
            }

            if (isGasMeterDef)
            {
                // Z runs from the row's zfactor to mtr_zfactor, in the same standard-to-meter
                // direction as pressure and temperature.
                _input.SetValues(asOfDate, item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate), item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
                    item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate), item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate),
                row.GetNullableDecimal(_colRef.zfactor), row.GetNullableDecimal(_colRef.mtr_zfactor), density);
            }
            else
            {
                _input.SetValues(asOfDate, item.GetPropertyDecimal(_gasMeterDef.StdPress.Name, asOfDate), item.GetPropertyDecimal(_gasMeterDef.MtrPress.Name, asOfDate),
                    item.GetPropertyDecimal(_gasMeterDef.StdTemp.Name, asOfDate), item.GetPropertyDecimal(_gasMeterDef.MtrTemp.Name, asOfDate), density);
            }
            
            _calc.Calculate(_input, _output);
            // Written with no Info.IsValid check and without the exception translation that the
            // flowing-to-standard wrapper applies.
            CalcUtils.TrySetValue(row, _colRef.mtr_gas_dens, _mtrReadDef.MtrGasDens, _output.Density);

            return _output.Info;
        }
        #endregion
        #region Private Fields

        private MtrReadColRef _colRef;
        private GasAnalysisColRef _analysisColRef;
        private DensityCorrectionCalc _calc;
        private DensityCorrectionCalcInput _input;
        private DensityCorrectionCalcOutput _output;
        private MtrReadDef _mtrReadDef;
        private GasMeterDef _gasMeterDef = new GasMeterDef();

        #endregion
    }
    #endregion
}
