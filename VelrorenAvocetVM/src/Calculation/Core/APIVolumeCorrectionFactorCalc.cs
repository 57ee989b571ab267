namespace Velroren.AvocetVM.Calculation.Core
{
    using System;
    using Velroren.AvocetVM.Resources;

    /// <summary>
    /// Encapuslates the Caculations from the Oil Measurement standards Table 5 - 24
    /// </summary>
    public class APIVolumeCorrectionFactorCalc
    {
        /// <summary>
        /// An error code when an error occurs in any of the correlation functions.
        /// </summary>
        private const int m_FailFlag = -1;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_TempFMin = 0.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_TempFMax = 300M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_TempCMin = -18.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_TempCMax = 150.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5aAPIMax = 100.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5aAPIMin = 0.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5bAPIMax = 85.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5bAPIMin = 0.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5dAPIMax = 45.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table5dAPIMin = -10.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6aAPIMax = 100.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6aAPIMin = 0.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6bAPIMax = 85.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6bAPIMin = 0.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6dAPIMax = 45.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table6dAPIMin = -10.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23aRDMax = 1.076M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23aRDMin = 0.611M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23bRDMax = 1.076M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23bRDMin = 0.6535M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23dRDMax = 1.164M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table23dRDMin = 0.800M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24aRDMax = 1.076M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24aRDMin = 0.611M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24bRDMax = 1.076M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24bRDMin = 0.6535M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24dRDMax = 1.164M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table24dRDMin = 0.800M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53aDenMax = 1075.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53aDenMin = 610.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53bDenMax = 1075.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53bDenMin = 653.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53dDenMax = 1164.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table53dDenMin = 800.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54aDenMax = 1075.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54aDenMin = 610.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54bDenMax = 1075.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54bDenMin = 653.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54dDenMax = 1164.0M;

        /// <summary>
        /// As per API
        /// </summary>
        private static readonly decimal m_Table54dDenMin = 800.0M;

        /// <summary>
        /// Delegate for tables 53 to 60
        /// </summary>
        /// <param name="dapi">decimal value</param>
        /// <param name="tempF">decimal value</param>
        /// <param name="hydro">hydrometer flag</param>
        /// <param name="resVal">decimal value out</param>
        /// <param name="iFlag">error code</param>
        private delegate void Table1(decimal dapi, decimal tempF, int hydro, out decimal resVal, out int iFlag);

        /// <summary>
        /// Delegate for tables 53 to 60
        /// </summary>
        /// <param name="dapi">decimal value</param>
        /// <param name="tempF">decimal value</param>
        /// <param name="resVal1">decimal value</param>
        /// <param name="resVal2">decimal value</param>
        /// <param name="iFlag">error code</param>
        private delegate void Table2(decimal dapi, decimal tempF, out decimal resVal1, out decimal resVal2, out int iFlag);

        /// <summary>
        /// API gravity obsolete calculation Table 5
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="obs_gravity">The Oil Gravity in API Units e.g. 27</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="use_hydrometer_correction">Whether to use the hydrometer correction factor. Not used</param>
        /// <param name="std_gravity">The Oil Temperature corrected Gravity e.g. 26</param>
        /// <returns>True when calculated correctly</returns>
        public bool APIGravityCorrectedto60F(
            ProductTypes PrType,
            decimal obs_gravity,
            decimal observed_temp,
            bool use_hydrometer_correction,
            out decimal std_gravity)
        {
            // This fixes the target at 60 F. All other arguments pass through unchanged.
            return this.APIGravityCorrectedtoTemp(PrType, obs_gravity, observed_temp, use_hydrometer_correction, out std_gravity, 60.0M);
        }

        /// <summary>
        /// API gravity obsolete calculation Tables 5A to 5D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="obs_gravity">The Oil Gravity in API Units e.g. 27</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="use_hydrometer_correction">Whether to use the hydrometer correction factor. Not used</param>
        /// <param name="std_gravity">The Oil Temperature corrected Gravity e.g. 26</param>
        /// <param name="toTemp">The temperature to correct to</param>
        /// <returns>True when calculated correctly</returns>
        public bool APIGravityCorrectedtoTemp(
                                              ProductTypes PrType,
                                              decimal obs_gravity,
                                              decimal observed_temp,
                                              bool use_hydrometer_correction,
                                              out decimal std_gravity,
                                              decimal toTemp)
        {
            // isSuccess turns true only when a table reports iflag 1. A value of -1 throws
            // below, and any other flag value returns false with std_gravity left as the tables set
            // it.
            bool isSuccess = false;
            int iFlag = m_FailFlag;
            // The flag is inverted relative to the argument: 1 is the default, and 0 asks the
            // table to apply the hydrometer correction.
            int hydroFlag = 1;

            // The out value must be assigned before the temperature check can throw, because C#
            // requires every out parameter to be set on all returning paths.
            std_gravity = 0;

            // Set hydrometer Flag to default value
            if (use_hydrometer_correction)
            {
                hydroFlag = 0;
            }

            // Check for Imperial Limits
            if (observed_temp < m_TempFMin || observed_temp > m_TempFMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempFMin,
                                                                   m_TempFMax,
                                                                   "F"));
            }

            // Only the three listed product types are handled. Any other value leaves iFlag at
            // m_FailFlag, so the check below throws the out-of-range message rather than returning
            // false.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    // Only this table receives toTemp, and it does not use it. All three give the
                    // gravity at 60 F, which is corrected to toTemp below.
                    this.Table5a(obs_gravity, observed_temp, hydroFlag, out std_gravity, out iFlag, toTemp);
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table5b(obs_gravity, observed_temp, hydroFlag, out std_gravity, out iFlag);
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    this.Table5d(obs_gravity, observed_temp, hydroFlag, out std_gravity, out iFlag);
                    break;
            }

            // A -1 from the table is turned into an exception rather than a false return, so
            // callers see correlation-limit failures as exceptions and false only for other flag
            // values.
            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.APIGravityOutOfRange",
                                                           "API volume correction error: Input or Calculated Gravity not within limits of correlation"));
            }

            // The tables give the gravity at 60 F. Any other target takes the product's Table 6
            // factor from 60 F to toTemp: the density there is the 60 F density times that factor,
            // so API + 131.5 is divided by it.
            if (toTemp != 60.0M)
            {
                decimal vcfc, vcfp;
                bool vcfFlagged = this.VolumeCorrectionFactorUsingAPIGravity(PrType, std_gravity, toTemp, out vcfc, out vcfp);
                std_gravity = this.Round((std_gravity + 131.5M) / vcfc - 131.5M, 1, 1);
                if (vcfFlagged)
                {
                    iFlag = 1;
                }
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// API gravity at 60 Deg F obsolete calculation Table 6
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="api_gravity">The Oil Gravity in API Units e.g. 27</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingAPIGravity(
            ProductTypes PrType,
            decimal api_gravity,
            decimal observed_temp,
            out decimal rounded_vcf,
            out decimal corrected_vcf)
        {
            // The same flag convention applies: -1 throws, 1 returns true, and anything else
            // returns false.
            bool isSuccess = false;
            int iFlag = m_FailFlag;

            // The outputs are zeroed first so they are defined if the temperature check throws or
            // the product type matches no case.
            corrected_vcf = 0;
            rounded_vcf = 0;

            // Check for Imperial Limits
            if (observed_temp < m_TempFMin || observed_temp > m_TempFMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempFMin,
                                                                   m_TempFMax,
                                                                   "F"));
            }

            // An unknown product type keeps iFlag at -1 and so ends in the VcfOutOfRange exception
            // below.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    // The rounded and unrounded factors come back in that order from Table6a,
                    // which names them vcfc and vcfp.
                    this.Table6a(api_gravity, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table6b(api_gravity, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    this.Table6d(api_gravity, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated Volume Correction Factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// VCF using a thermal expansion coefficient obsolete calculation Table 6
        /// </summary>
        /// <param name="CoefftOfThermalExp">calculated thermal expansion coefficient</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingCoefftOfThermalExpansion(
                                                         decimal CoefftOfThermalExp,
                                                         decimal observed_temp,
                                                         out decimal rounded_vcf,
                                                         out decimal corrected_vcf)
        {
            // rounded_vcf and corrected_vcf are not preset here. The Table6c call assigns both on
            // every path that returns, because Table6c zeroes its outs first.
            int iFlag = m_FailFlag;
            bool isSuccess = false;

            // Check for imperial Limits
            if (observed_temp < m_TempFMin || observed_temp > m_TempFMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempFMin,
                                                                   m_TempFMax,
                                                                   "F"));
            }

            // There is no product type switch here, so the thermal expansion route is the same for
            // every product.
            this.Table6c(CoefftOfThermalExp, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated Volume Correction Factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Rel density corrected to 60 Degrees F obsolete calculation tables 23A to 23D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="obs_density">The Oil Density in Relative Density Units e.g. 1.027</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="use_hydrometer_correction">Whether to use the hydrometer correction factor. Not used</param>
        /// <param name="std_density">The Oil Temperature corrected density e.g. 1.026</param>
        /// <returns>True when calculated correctly</returns>
        public bool RelativeDensityCorrectedto60F(
            ProductTypes PrType,
            decimal obs_density,
            decimal observed_temp,
            bool use_hydrometer_correction,
            out decimal std_density)
        {
            // The same pattern as the API gravity path applies, with relative density in place of
            // gravity and the Table 23 family in place of Table 5.
            bool isSuccess = false;
            int iFlag = m_FailFlag;
            int hydroFlag = 1;

            std_density = 0;

            // Set hydrometer Flag to default value
            if (use_hydrometer_correction)
            {
                hydroFlag = 0;
            }

            // Check for Imperial Limits
            if (observed_temp < m_TempFMin || observed_temp > m_TempFMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempFMin,
                                                                   m_TempFMax,
                                                                   "F"));
            }

            // Unknown product types fall through with iFlag -1 and raise the GravityOutOfRange
            // exception.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table23a(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table23b(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    this.Table23d(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.GravityOutOfRange",
                                                           "API volume correction error: Calculated Gravity not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// API VCF obsolete calculation tables 24A to 24D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="rel_density">The Oil Density in Relative Density Units e.g. 1.027</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingRelDensity(
            ProductTypes PrType,
            decimal rel_density,
            decimal observed_temp,
            out decimal rounded_vcf,
            out decimal corrected_vcf)
        {
            bool isSuccess = false;
            int iFlag = m_FailFlag;

            corrected_vcf = 0;
            rounded_vcf = 0;

            // Check for Imperial Limits
            if (observed_temp < m_TempFMin || observed_temp > m_TempFMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempFMin,
                                                                   m_TempFMax,
                                                                   "F"));
            }

            // An unknown product type leaves both outputs at 0 and throws below.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table24a(rel_density, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table24b(rel_density, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.LUBRICATING_OIL:
                    this.Table24d(rel_density, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated volume correction factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Density corrected to 15 Degrees C obsolete Calculation Tables 53A to 53D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="obs_density">The Oil Density in Kg/Cu M units e.g. 801.1</param>
        /// <param name="observed_temp">The Oil Temperature In Deg C e.g. 76</param>
        /// <param name="use_hydrometer_correction">Whether to use the hydrometer correction factor. Not used</param>
        /// <param name="std_density">The calculated oil density at 15 Deg C e.g. .801.2</param>
        /// <returns>True when calculated correctly</returns>
        public bool DensityAt15C(
            ProductTypes PrType,
            decimal obs_density,
            decimal observed_temp,
            bool use_hydrometer_correction,
            out decimal std_density)
        {
            // This is the metric path. Temperature limits are -18 to 150 C, and the Table 53
            // methods check density in kg/m3.
            bool isSuccess = false;
            int iFlag = m_FailFlag;
            int hydroFlag = 1;

            std_density = 0;

            // Set hydrometer Flag to default value
            if (use_hydrometer_correction)
            {
                hydroFlag = 0;
            }

            // Check for Metric Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // Only crude oil, generalized product and lubricating oil map to tables. Any other
            // type ends in the density exception below.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table53a(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table53b(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    this.Table53d(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.DenistyOutOfRange",
                                                           "API volume correction error: Calculated density not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Volume correction factor At 15 C obsolete Calculation Tables 54A to 54D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="densityat15">The Oil Density in Kg/Cu M units corrected to 15 campared with the table values e.g. 801.2</param>
        /// <param name="observed_temp">The Oil Temperature In Deg C e.g. 76</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingDensityAt15C(
            ProductTypes PrType,
            decimal densityat15,
            decimal observed_temp,
            out decimal rounded_vcf,
            out decimal corrected_vcf)
        {
            // The result convention matches the other wrappers: -1 throws, 1 is success, and other
            // flags return false.
            bool isSuccess = false;
            int iFlag = m_FailFlag;

            corrected_vcf = 0;
            rounded_vcf = 0;

            // Check for Metric Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // An unknown product type keeps iFlag at -1 and throws the VcfOutOfRange exception.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table54a(densityat15, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table54b(densityat15, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.LUBRICATING_OIL:
                    this.Table54d(densityat15, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated volume correction factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// VCF at 15 C using a thermal expansion coefficient obsolete calculation Table 54C
        /// </summary>
        /// <param name="CoefftOfThermalExp">calculated thermal expansion coefficient</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingCoefftOfThermalExpansionat15C(
                                                         decimal CoefftOfThermalExp,
                                                         decimal observed_temp,
                                                         out decimal rounded_vcf,
                                                         out decimal corrected_vcf)
        {
            // Outputs are assigned by Table54c, which zeroes them before anything can fail.
            int iFlag = m_FailFlag;
            bool isSuccess = false;

            // Check for Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // The product type is not involved, so one coefficient-based table serves every
            // product.
            this.Table54c(CoefftOfThermalExp, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated volume correction factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Density corrected to 20 Degrees C obsolete Calculation Tables 59A to 59D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="obs_density">The Oil Density in Kg/Cu M units e.g. 801.1</param>
        /// <param name="observed_temp">The Oil Temperature In Deg C e.g. 76</param>
        /// <param name="use_hydrometer_correction">Whether to use the hydrometer correction factor. Not Used</param>
        /// <param name="std_density">The calculated oil density at 15 Deg C e.g. .801.2</param>
        /// <returns>True when calculated correctly</returns>
        public bool DensityAt20C(
            ProductTypes PrType,
            decimal obs_density,
            decimal observed_temp,
            bool use_hydrometer_correction,
            out decimal std_density)
        {
            // The 20 C density methods check temperature here but apply no density limits before
            // the Table 59 calls.
            bool isSuccess = false;
            int iFlag = m_FailFlag;
            int hydroFlag = 1;

            std_density = 0;

            // Set hydrometer Flag to default value
            if (use_hydrometer_correction)
            {
                hydroFlag = 0;
            }

            // Check for Metric Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // An unknown product type raises the DensityOutOfRange exception via the -1 flag.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table59a(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table59b(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
                case ProductTypes.LUBRICATING_OIL:
                    this.Table59d(obs_density, observed_temp, hydroFlag, out std_density, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.DensityOutOfRange",
                                                           "API volume correction error: Calculated density not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Volume correction factor At 20 C obsolete Calculation Tables 60A to 60D
        /// </summary>
        /// <param name="PrType">The product Type e.g. Crude Oil 6</param>
        /// <param name="densityat20">The Oil Density in Kg/Cu M units corrected to 15 campared with the table values e.g. 801.2</param>
        /// <param name="observed_temp">The Oil Temperature In Deg C e.g. 76</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingDensityAt20C(
            ProductTypes PrType,
            decimal densityat20,
            decimal observed_temp,
            out decimal rounded_vcf,
            out decimal corrected_vcf)
        {
            // The same flag handling as the 15 C variant applies.
            bool isSuccess = false;
            int iFlag = m_FailFlag;

            corrected_vcf = 0;
            rounded_vcf = 0;

            // Check for Metric Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // An unknown product type keeps iFlag at -1 and so throws.
            switch (PrType)
            {
                case ProductTypes.CRUDE_OIL:
                    this.Table60a(densityat20, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.GENERALIZED_PRODUCT:
                    this.Table60b(densityat20, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;

                case ProductTypes.LUBRICATING_OIL:
                    this.Table60d(densityat20, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);
                    break;
            }

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated volume correction factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// VCF at 20 C using a thermal expansion coefficient obsolete calculation Table 60C
        /// </summary>
        /// <param name="CoefftOfThermalExp">calculated thermal expansion coefficient</param>
        /// <param name="observed_temp">The Oil Temperature In Deg f e.g. 100</param>
        /// <param name="rounded_vcf">The rounded volume Correction Factor</param>
        /// <param name="corrected_vcf">The unrounded correct Volume correction factor</param>
        /// <returns>True when calculated correctly</returns>
        public bool VolumeCorrectionFactorUsingCoefftOfThermalExpansionat20C(
                                                         decimal CoefftOfThermalExp,
                                                         decimal observed_temp,
                                                         out decimal rounded_vcf,
                                                         out decimal corrected_vcf)
        {
            // The temperature window is checked here, before Table60c rounds the temperature to
            // 0.1.
            int iFlag = m_FailFlag;
            bool isSuccess = false;

            // Check for Limits
            if (observed_temp < m_TempCMin || observed_temp > m_TempCMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadTemp",
                                                                   "API volume correction error: Observed temperature" +
                                                                   " must be in the range of {0} - {1} {2}",
                                                                   m_TempCMin,
                                                                   m_TempCMax,
                                                                   "C"));
            }

            // There is no switch on product type, so the same table is used for all products.
            this.Table60c(CoefftOfThermalExp, observed_temp, out rounded_vcf, out corrected_vcf, out iFlag);

            if (iFlag == m_FailFlag)
            {
                throw new Exception(ResMgr.GetStringFormat(
                                                           "Calc.API.VcfOutOfRange",
                                                           "API volume correction error: Calculated volume correction factor not within limits of correlation"));
            }

            // end if
            if (iFlag == 1)
            {
                isSuccess = true;
            }

            // end if
            return isSuccess;
        }

        /// <summary>
        /// Table 5A
        /// </summary>
        /// <param name="dapi">API gravity observed</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">controls the hydrometer condition, 0 for correction</param>
        /// <param name="dapi60">api gravity calculated at the default temperature</param>
        /// <param name="iflag">error checking will return in this value</param>
        /// <param name="toTemp">Temperature to correct to. Not used</param>
        public void Table5a(decimal dapi, decimal tF, int hydro, out decimal dapi60, out int iflag, decimal toTemp)
        {
            // The outs are preset to zero and -1 so that a throw from the range check or the table
            // still leaves them assigned.
            dapi60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi < m_Table5aAPIMin || dapi > m_Table5aAPIMax)
            {// Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table5aAPIMin,
                                                                   m_Table5aAPIMax));
            }

            try
            {
                // A new table instance is created per call, so nothing carries over between
                // calculations.
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                // An object created with new is never null in C#, so the body always runs.
                if (apiCalcTable != null)
                {
                    // The range check above sees the raw value, and only the value passed to the
                    // table is rounded to 0.1 API. Temperature is rounded to 0.1 F in the same
                    // way, so results are stepped at the same grid as the printed tables.
                    dapi = this.Round(dapi, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    // Both inputs are passed by ref, so the table may change them. They are local
                    // copies here, so the caller's arguments are unaffected. The result and iflag
                    // come back only through the ref parameters that were preset above.
                    apiCalcTable.Table5A(ref dapi, ref tF, hydro, ref dapi60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 5B
        /// </summary>
        /// <param name="dapi">API gravity observed</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">controls the hydrometer condition, 0 for correction</param>
        /// <param name="dapi60">api gravity calculated at the default temperature</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table5b(decimal dapi, decimal tF, int hydro, out decimal dapi60, out int iflag)
        {
            // The outs are preset so every exit path leaves them assigned.
            dapi60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi < m_Table5bAPIMin || dapi > m_Table5bAPIMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table5bAPIMin,
                                                                   m_Table5bAPIMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dapi = this.Round(dapi, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table5B(ref dapi, ref tF, hydro, ref dapi60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 5D
        /// </summary>
        /// <param name="dapi">API gravity observed</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">controls the hydrometer condition, 0 for correction</param>
        /// <param name="dapi60">api gravity calculated at the default temperature</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table5d(decimal dapi, decimal tF, int hydro, out decimal dapi60, out int iflag)
        {
            dapi60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi < m_Table5dAPIMin || dapi > m_Table5dAPIMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table5dAPIMin,
                                                                   m_Table5dAPIMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dapi = this.Round(dapi, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table5D(ref dapi, ref tF, hydro, ref dapi60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 6A
        /// </summary>
        /// <param name="dapi60">api gravity corrected to the correction temp which defaults to 60, Observed input</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table6a(decimal dapi60, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            // Both factors and the flag are preset before the standard-gravity range check.
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi60 < m_Table6aAPIMin || dapi60 > m_Table6aAPIMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table6aAPIMin,
                                                                   m_Table6aAPIMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dapi60 = this.Round(dapi60, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table6A(ref dapi60, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 6B
        /// </summary>
        /// <param name="dapi60">api gravity corrected to the correction temp which defaults to 60, Observed input</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table6b(decimal dapi60, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi60 < m_Table6bAPIMin || dapi60 > m_Table6bAPIMax)
            {
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table6bAPIMin,
                                                                   m_Table6bAPIMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dapi60 = this.Round(dapi60, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table6B(ref dapi60, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 6C
        /// </summary>
        /// <param name="alf60">Thermal expansion coefficient</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table6c(decimal alf60, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // The coefficient gets no range check or rounding here. The table's iflag is
                    // the only limit applied to it, and the caller turns a -1 result into an
                    // exception.
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table6C(ref alf60, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 6D
        /// </summary>
        /// <param name="dapi60">api gravity corrected to the correction temp which defaults to 60, Observed input</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table6d(decimal dapi60, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dapi60 < m_Table6dAPIMin || dapi60 > m_Table6dAPIMax)
            {
                // Out of Range
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table6dAPIMin,
                                                                   m_Table6dAPIMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dapi60 = this.Round(dapi60, 1, 1);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table6D(ref dapi60, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 23A
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">input flag for hydrometer 0 for adjust</param>
        /// <param name="dsg60">relative density passed out at the corrected temperature using default temperature if not overridden</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table23a(decimal dsg, decimal tF, int hydro, out decimal dsg60, out int iflag)
        {
            dsg60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table23aRDMin || dsg > m_Table23aRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table23aRDMin,
                                                                   m_Table23aRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // Relative density is rounded to the nearest 0.0005 (numDecimal 4, r 5). For
                    // example, 0.87676 becomes 0.8770. Temperature stays on the 0.1 F grid.
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table23A(ref dsg, ref tF, hydro, ref dsg60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 23B
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">input flag for hydrometer 0 for adjust</param>
        /// <param name="dsg60">relative density passed out at the corrected temperature using default temperature if not overridden</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table23b(decimal dsg, decimal tF, int hydro, out decimal dsg60, out int iflag)
        {
            dsg60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table23bRDMin || dsg > m_Table23bRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table23bRDMin,
                                                                   m_Table23bRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table23B(ref dsg, ref tF, hydro, ref dsg60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 23D
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="hydro">input flag for hydrometer 0 for adjust</param>
        /// <param name="dsg60">relative density passed out at the corrected temperature using default temperature if not overridden</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table23d(decimal dsg, decimal tF, int hydro, out decimal dsg60, out int iflag)
        {
            dsg60 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table23dRDMin || dsg > m_Table23dRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table23dRDMin,
                                                                   m_Table23dRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table23D(ref dsg, ref tF, hydro, ref dsg60, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 24A
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water, the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table24a(decimal dsg, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table24aRDMin || dsg > m_Table24aRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table24aRDMin,
                                                                   m_Table24aRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table24A(ref dsg, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 24B
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water, the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table24b(decimal dsg, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table24bRDMin || dsg > m_Table24bRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table24bRDMin,
                                                                   m_Table24bRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table24B(ref dsg, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 24C
        /// </summary>
        /// <param name="alf60">thermal expansion coefficient</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water, the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table24c(decimal alf60, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    tF = this.Round(tF, 1, 1);
                    // As with the other coefficient tables, only temperature is rounded. Limits on
                    // alf60 come only from the table's iflag.
                    apiCalcTable.Table24C(ref alf60, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 24D
        /// </summary>
        /// <param name="dsg">observed relative density</param>
        /// <param name="tF">the observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water, the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error checking will return in this value</param>
        public void Table24d(decimal dsg, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (dsg < m_Table24dRDMin || dsg > m_Table24dRDMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table24dRDMin,
                                                                   m_Table24dRDMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    dsg = this.Round(dsg, 4, 5);
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table24D(ref dsg, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 53A
        /// </summary>
        /// <param name="drho">density observed</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag in for accurcy because a hydrometer measures to higher degree of accuracy in results</param>
        /// <param name="drho15">density calculated at default conditions</param>
        /// <param name="iflag">error code return value</param>
        public void Table53a(decimal drho, decimal tC, int hydro, out decimal drho15, out int iflag)
        {
            drho15 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (drho < m_Table53aDenMin || drho > m_Table53aDenMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table53aDenMin,
                                                                   m_Table53aDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // Density is rounded to the nearest 0.5 kg/m3 (numDecimal 1, r 5), and Celsius
                    // temperature to the nearest 0.05 degree (numDecimal 2, r 5). This grid
                    // differs from the 0.1 step used by the Fahrenheit tables.
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table53A(ref drho, ref tC, hydro, ref drho15, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 53B
        /// </summary>
        /// <param name="drho">density observed</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag in for accurcy because a hydrometer measures to higher degree of accuracy in results</param>
        /// <param name="drho15">density calculated at default conditions</param>
        /// <param name="iflag">error code return value</param>
        public void Table53b(decimal drho, decimal tC, int hydro, out decimal drho15, out int iflag)
        {
            drho15 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (drho < m_Table53bDenMin || drho > m_Table53bDenMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table53bDenMin,
                                                                   m_Table53bDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table53B(ref drho, ref tC, hydro, ref drho15, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 53D
        /// </summary>
        /// <param name="drho">density observed</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag in for accurcy because a hydrometer measures to higher degree of accuracy in results</param>
        /// <param name="drho15">density calculated at default conditions</param>
        /// <param name="iflag">error code return value</param>
        public void Table53d(decimal drho, decimal tC, int hydro, out decimal drho15, out int iflag)
        {
            drho15 = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (drho < m_Table53dDenMin || drho > m_Table53dDenMax)
            {
                // Out of Limits
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadObsDens",
                                                                   "API volume correction error: Observed density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table53dDenMin,
                                                                   m_Table53dDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table53D(ref drho, ref tC, hydro, ref drho15, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 54A
        /// </summary>
        /// <param name="den15">density corrected from observed using a temp correction and hydrometer factor, represents calculated density 
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table54a(decimal den15, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (den15 < m_Table54aDenMin || den15 > m_Table54aDenMax)
            {
                // Out of Range
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table54aDenMin,
                                                                   m_Table54aDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // Density at 15 C is rounded to 0.5 kg/m3 and temperature to 0.05 C before the
                    // lookup.
                    den15 = this.Round(den15, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table54A(ref den15, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 54B
        /// </summary>
        /// <param name="den15">density corrected from observed using a temp correction and hydrometer factor, represents calculated density 
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table54b(decimal den15, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (den15 < m_Table54bDenMin || den15 > m_Table54bDenMax)
            {
                // Out of Range
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table54bDenMin,
                                                                   m_Table54bDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    den15 = this.Round(den15, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table54B(ref den15, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 54C
        /// </summary>
        /// <param name="alf15">alpha thermal expansion coefficient</param>
        /// <param name="tF">observed temperature</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table54c(decimal alf15, decimal tF, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // Only the temperature is rounded, on the 0.1 grid. The expansion coefficient
                    // goes to the table as given, and it has no range check in this class.
                    tF = this.Round(tF, 1, 1);
                    apiCalcTable.Table54C(ref alf15, ref tF, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 54D
        /// </summary>
        /// <param name="den15">density corrected from observed using a temp correction and hydrometer factor, represents calculated density
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table54d(decimal den15, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Check for Limits
            if (den15 < m_Table54dDenMin || den15 > m_Table54dDenMax)
            {
                // Out of Range
                throw new ArgumentException(ResMgr.GetStringFormat(
                                                                   "Calc.API.BadStdDens",
                                                                   "API volume correction error: Standard density" +
                                                                   " must be in the range of {0} - {1} API",
                                                                   m_Table54dDenMin,
                                                                   m_Table54dDenMax));
            }

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    den15 = this.Round(den15, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table54D(ref den15, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 59A - Density at 20 degrees from observed values
        /// </summary>
        /// <param name="drho">density observed in kg/m3</param>
        /// <param name="tC">observed temperature in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag for accurate readings from hydrometer meausrements</param>
        /// <param name="drho20">density pass value at default temperature of 20, in kg/m3</param>
        /// <param name="iflag">error checking value when output errors</param>
        public void Table59a(decimal drho, decimal tC, int hydro, out decimal drho20, out int iflag)
        {
            drho20 = 0;
            iflag = m_FailFlag;

            // There is no density range check before this table, unlike Tables 53 and 54.
            // Out-of-range input is caught only by the table's own iflag or by an exception from
            // it.
            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table59A(ref drho, ref tC, hydro, ref drho20, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 59B - Density at 20 degrees from observed values
        /// </summary>
        /// <param name="drho">density observed in kg/m3</param>
        /// <param name="tC">observed temperature in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag for accurate readings from hydrometer meausrements</param>
        /// <param name="drho20">density pass value at default temperature of 20, in kg/m3</param>
        /// <param name="iflag">error checking value when output errors</param>
        public void Table59b(decimal drho, decimal tC, int hydro, out decimal drho20, out int iflag)
        {
            drho20 = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table59B(ref drho, ref tC, hydro, ref drho20, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 59D - Density at 20 degrees from observed values
        /// </summary>
        /// <param name="drho">density observed in kg/m3</param>
        /// <param name="tC">observed temperature in degrees centigrade</param>
        /// <param name="hydro">hydrometer flag for accurate readings from hydrometer meausrements</param>
        /// <param name="drho20">density pass value at default temperature of 20, in kg/m3</param>
        /// <param name="iflag">error checking value when output errors</param>
        public void Table59d(decimal drho, decimal tC, int hydro, out decimal drho20, out int iflag)
        {
            drho20 = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    drho = this.Round(drho, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table59D(ref drho, ref tC, hydro, ref drho20, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 60A
        /// </summary>
        /// <param name="den20">density corrected from observed using a temp correction and hydrometer factor, represents calculated density
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table60a(decimal den20, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            // Like Table 59, this applies no density range check here, so validation relies on the
            // iflag the table returns.
            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    den20 = this.Round(den20, 1, 5);
                    // Temperature is rounded to 0.05 C here. Table60c uses 0.1.
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table60A(ref den20, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 60B
        /// </summary>
        /// <param name="den20">density corrected from observed using a temp correction and hydrometer factor, represents calculated density
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table60b(decimal den20, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    den20 = this.Round(den20, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table60B(ref den20, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 60C
        /// </summary>
        /// <param name="alf15">alpha thermal expansion coefficient</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table60c(decimal alf15, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    // This Celsius temperature is rounded on the 0.1 degree grid (1, 1), not on
                    // the 0.05 grid used by Table60a, 60b and 60d. The coefficient is passed
                    // unrounded.
                    tC = this.Round(tC, 1, 1);
                    apiCalcTable.Table60C(ref alf15, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Table 60D
        /// </summary>
        /// <param name="den20">density corrected from observed using a temp correction and hydrometer factor, represents calculated density
        /// in table to look up temp correction</param>
        /// <param name="tC">observed temp in degrees centigrade</param>
        /// <param name="vcfc">Volume correction factor index for temp output in decimal, represents refraction index of hydrcarbon to water and must be multiplied by water
        /// the one point is the base for hydrocarbon ~ constant X</param>
        /// <param name="vcfp">Volume correction factor final for temp in decimal which represents the correct refraction index of hydrocarbon and water, 
        /// the hydrocarbon is usually the pressure reading contnstant ~ constant Y</param>
        /// <param name="iflag">error code return value</param>
        public void Table60d(decimal den20, decimal tC, out decimal vcfc, out decimal vcfp, out int iflag)
        {
            vcfc = 0;
            vcfp = 0;
            iflag = m_FailFlag;

            try
            {
                APIVCFCalcTables apiCalcTable = new APIVCFCalcTables();
                if (apiCalcTable != null)
                {
                    den20 = this.Round(den20, 1, 5);
                    tC = this.Round(tC, 2, 5);
                    apiCalcTable.Table60D(ref den20, ref tC, ref vcfc, ref vcfp, ref iflag);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ResMgr.GetStringFormat("Calc.APIError", "API Error: {0} {1}", e.Source, e.Message));
            }
        }

        /// <summary>
        /// Aritmetic along table value, applies rounding to the value to the numDeicmal places along and r is the increment value of 5s to 0.1, 0.2 Bump function
        /// </summary>
        /// <param name="dValue">Value to recalculate from at the calling function - e.g. 10.3567</param>
        /// <param name="numDecimal">decimals to round to in this case either 1 or 4 or 5 depending on tables applied</param>
        /// <param name="r">Increment value for along the measurement line value e.g. 0.001 = 1</param>
        /// <returns>The rounded value e.g. 10.3567 = 10.4</returns>
        private decimal Round(decimal dValue, int numDecimal, int r)
        {
            // Rounds to the nearest multiple of r units in the last of numDecimal places, with
            // halves going away from zero. r = 1 gives steps of one unit in that place, and r = 5
            // gives steps of half a unit. The scale works one extra digit (numDecimal + 1), so the
            // midpoint lands on a whole number before Floor or Ceiling is taken. Example with numDecimal = 1
            // and r = 1: 10.3567 * 100 = 1035.67, plus 5 gives 1040.67, Floor gives 1040, dividing
            // by 10 gives 104, and the result is 10.4.
            long rVal;

            if (dValue < 0.0M)
            {
                // For negatives the half step is subtracted, and the long division by r * 10 then
                // truncates toward zero. Together these give symmetric rounding. Example with
                // numDecimal = 1 and r = 1: -2.35 becomes -235 - 5 = -240, then -24, which is
                // -2.4. For -2.34 it becomes -239, then -23 after truncation, which is -2.3.
                rVal = (long)Math.Ceiling(dValue * (decimal)Math.Pow(10.0, numDecimal + 1) - (r * 5)) / (r * 10);
            }
            else
            {
                // The cast applies to the Floor result, so the division by r * 10 is integer
                // division, which drops the remainder. Example with numDecimal = 4 and r = 5:
                // 0.87663 becomes 87663 + 25 = 87688, and 87688 / 50 = 1753. The return line then
                // gives 1753 * 5 / 10^4 = 0.8765, the nearest multiple of 0.0005.
                rVal = (long)Math.Floor(dValue * (decimal)Math.Pow(10.0, numDecimal + 1) + (r * 5)) / (r * 10);
            }

            // Multiplying back by r restores the step size. Example with numDecimal = 1 and r = 5:
            // 801.17 becomes 80117 + 25 = 80142, then 80142 / 50 = 1602, then 1602 * 5 / 10 =
            // 801.0. 801.3 would give 801.5 instead. With numDecimal = 2 and r = 5 the step is
            // 0.05, so 76.123 becomes 76.10.
            return (decimal)(rVal * r) / (decimal)Math.Pow(10.0, numDecimal);
        }
    }
}
