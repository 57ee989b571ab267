/*
 * Computes a tank shell temperature correction factor and writes it, rounded to five decimals,
 * into an APIShellTempCorrCalcOutput. Calculate clears the output and lets the input add warnings
 * to the output's info. It then derives a shell temperature from the correction method and squares
 * one plus the expansion factor times that temperature's difference from the strap temperature.
 * The input converts its values to the degF and 1/degF units exposed here as TempUom and
 * ExpFactorUom.
 */
using System;

using Velroren.AvocetVM.ItemCore;

using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class APIShellTempCorrCalc : ICalc<APIShellTempCorrCalcInput, APIShellTempCorrCalcOutput>
    {
        private UnitSystem _unitSystem = ConfigCache.GetUnitSystem(Data.DataConfig.AppId);
        private string _infoText = "";

        TankDef _tankDef = new TankDef();

        public readonly string TempUom = "degF";

        public readonly string ExpFactorUom = "1/degF";

        public APIShellTempCorrCalc(string infoText)
        {
            TempUom = "degF";
            ExpFactorUom = "1/degF";
            _infoText = infoText;
        }

        public UnitSystem UnitSystem { get { return _unitSystem; } }

        public string InfoText { get { return _infoText; } set { _infoText = value; } }

        public void Calculate(APIShellTempCorrCalcInput input, APIShellTempCorrCalcOutput output)
        {
            // NON_INSULATED weights the liquid temperature at 7/8 and the ambient at 1/8: liquid
            // 100 and ambient 64 give (700 + 64) / 8 = 95.5, which is rounded away from zero to
            // 96.
            const Int32 Coef_10 = 7;
            const Int32 Coef_20 = 8;
            const Int32 Coef_Temp = 1;
            const Int32 Coef_FactConst = 2;
            output.ClearValues();
            output.AsOfDate = input.AsOfDate;

            input.Validate(output.Info);

            if (output.Info.IsValid)
            {
                Decimal? Ctl = input.LiqTemp;
                Decimal? Cpl = input.ExpansionFactor;

                decimal? CorrF = null;

                switch (input.CorrectionMethod.ToString())
                {
                    case "NON_INSULATED":
                        CorrF = (((Coef_10 * Ctl) + input.AmbTemp) / Coef_20);
                        break;
                    case "INSULATED":
                        CorrF = Ctl;
                        break;
                    default:
                        output.Info.AddError(new CalcError(ResMgr.GetStringFormat("Calc.API.InvalidMethod", "Unsupported volume correction method: {0}", input.CorrectionMethod)));
                        break;
                }

                if (CorrF.HasValue)
                {
                    CorrF = MathUtils.Round(CorrF.Value, 0, MathUtils.MidpointRounding.AwayFromZero);
                }

                // Any null along the way, such as a missing liquid temperature or an unsupported
                // method, carries through the lifted arithmetic, so CorrectionFactor stays
                // cleared. The formula is the expansion of (1 + Cpl·ΔT)²: with shell 96, strap 60
                // and the default 0.0000062, ΔT = 36 and the result is 1.0004464..., stored as
                // 1.00045.
                Decimal? deltaT = CorrF - input.StrapTemp;
                CorrF = Coef_Temp + Coef_FactConst * (Cpl * deltaT) + (Cpl * Cpl) * (deltaT * deltaT);

                // Apply Round to 5 decimal places here.
                //
                if (CorrF.HasValue)
                {
                    output.CorrectionFactor = MathUtils.Round(CorrF.Value, 5, MathUtils.MidpointRounding.AwayFromZero);
                }
            }    
        }
    }
}
