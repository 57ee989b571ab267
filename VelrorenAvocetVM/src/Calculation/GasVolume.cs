/// <summary>
 /// Defines classes needed to do Cordero calculations and energy calcualations for gas
 /// </summary>
using System; 
using Velroren.AvocetVM.ItemCore;
using System.Data;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Static members derive energy from volume and heat value, or volume from energy, on a
    /// DataRow. Instance members compute Cordero flow rates from a coefficient table indexed by
    /// plate and pipe size, and a weighted BOE rate.
    /// </summary>
    public class GasVolume
    {

        /// <summary>
        /// These are the default rounding digits for the overloads that take no decimals argument;
        /// they stay 0 until Initialize reads them from the GAS_READING property definitions.
        /// </summary>
        static int volDecimals = 0;
        static int energyDecimals = 0;
        static int heatValDecimals = 0;
        static bool initDone = false;

        /// <summary>
        /// Rows step plate size by 0.125 starting at 0.25, and FindCoefficient picks the column
        /// from the pipe size. Cells holding 0.0 are returned like any other coefficient and give a
        /// zero flow rate.
        /// </summary>
        double[,] corderoCoeff = new double[,] {
                                                   {0.0116,     0.01164,    0.0116,     0.0,    0.0,},
                                                   {0.026,      0.0265,     0.026,      0.0,    0.0,},
                                                   {0.0462,     0.047,      0.0459,     0.0459, 0.0,},
                                                   {0.0727,     0.0735,     0.0718,     0.0717, 0.0,},
                                                   {0.1055,     0.1061,     0.1034,     0.1031, 0.0,},
                                                   {0.1455,     0.1449,     0.1411,     0.1405, 0.1403,},
                                                   {0.1932,     0.1901,     0.1847,     0.1837, 0.1833,},
                                                   {0.2505,     0.24200,    0.2345,     0.2329, 0.2323,},
                                                   {0.3194,     0.3007,     0.2903,     0.2878, 0.2869,},
                                                   {0.432,      0.3672,     0.3527,     0.3489, 0.3476,},
                                                   {0.5132,     0.4417,     0.4214,     0.4157, 0.4140,},
                                                   {0.0,        0.53,       0.4974,     0.4888, 0.4865,},
                                                   {0.0,        0.6195,     0.5804,     0.5678, 0.5647,},
                                                   {0.0,        0.7260,     0.6715,     0.6533, 0.6490,},
                                                   {0.0,        0.8461,     0.7707,     0.7448, 0.7391,},
                                                   {0.0,        0.9831,     0.8795,     0.8432, 0.0,},
                                                   {0.0,        1.1423,     0.9984,     0.9479, 0.0,},
                                                   {0.0,        0.0,        1.1286,     1.0599, 0.0,},
                                                   {0.0,        0.0,        1.2714,     1.1786, 0.0,},
                                                   {0.0,        0.0,        1.4291,     1.3052, 0.0,},
                                                   {0.0,        0.0,        1.6025,     1.4391, 0.0,},
                                                   {0.00,       0.0,        1.7959,     1.5817, 0.0,},
                                                   {0.0,        0.0,        2.0187,     1.7324, 0.0,},
                                                   {0.0,        0.0,        0.0,        1.8927, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.0624, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.2431, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.4345, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.6387, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.8554, 0.0,},
                                                   {0.0,        0.0,        0.0,        2.9723, 0.0,},
                                                   {0.0,        0.0,        0.0,        3.3334, 0.0,},
                                                 };

        /// <summary>
        /// The initDone flag makes the three property-definition lookups run only on the first
        /// call.
        /// </summary>
        static void Initialize()
        {
            if( !initDone )
            {
                volDecimals = ItemTypeDefCache.GetPropertyDef("GAS_READING", "VOLUME").Decimals;
                energyDecimals = ItemTypeDefCache.GetPropertyDef("GAS_READING", "ENERGY").Decimals;
                heatValDecimals = ItemTypeDefCache.GetPropertyDef("GAS_READING", "HEAT_VALUE").Decimals;
                initDone = true;
            }
        }
        /// <summary>
        /// The name-based overloads resolve names with Columns.IndexOf, which yields -1 for an
        /// unknown name; the core overload returns early when the volume or energy index is -1.
        /// </summary>
        public static void Energy(Item item, DataRow row, string volCol, string heatValCol, string energyCol, string timeCol, int decimals)
        {
            Energy(item, row, row.Table.Columns.IndexOf(volCol), row.Table.Columns.IndexOf(heatValCol), row.Table.Columns.IndexOf(energyCol), row.Table.Columns.IndexOf(timeCol), decimals);
        }

        public static void Energy(Item item, DataRow row, string volCol, string heatValCol, string energyCol, string timeCol)
        {
            Energy(item, row, row.Table.Columns.IndexOf(volCol), row.Table.Columns.IndexOf(heatValCol), row.Table.Columns.IndexOf(energyCol), row.Table.Columns.IndexOf(timeCol), energyDecimals);
        }
        public static void Energy(Item item, DataRow row, int volCol, int heatValCol, int energyCol, int timeCol)
        {
            Energy(item, row, volCol, heatValCol, energyCol, timeCol, energyDecimals);
        }

        /// <summary>
        /// Energy is heat value times volume, rounded through double to the given digits and
        /// written multiplied by 1000. Example: heat value 38.5 and volume 2 round to 77 and store
        /// 77000. Nothing is written when no heat value is found or the volume cell is null.
        /// </summary>
        public static void Energy(Item item, DataRow row, int volCol, int heatValCol, int energyCol, int timeCol, int decimals)
        {
            decimal energy = 0;
            decimal heatVal = -1;
            if (volCol < 0 || energyCol < 0)
                return;

            // When the row has no heat value, the item's DEF_HEAT_VAL at the row time is used, and
            // -1 means none was found. A found value is also written back into the row when a heat
            // value column exists.
            if (heatValCol < 0 || row.IsNull(heatValCol))
            {
                if (!row.IsNull(timeCol))
                {
                    DateTime atTime = (DateTime)row[timeCol];
                    heatVal = item.GetPropertyDec("DEF_HEAT_VAL", atTime, -1);
                    if (heatValCol >= 0 && heatVal >= 0)
                        row[heatValCol] = heatVal;
                }
            }
            else
            {
                // The cell must hold a boxed decimal, because the unboxing cast throws otherwise.
                heatVal = (decimal)row[heatValCol];
            }
            // A heat value of 0 is accepted here and gives zero energy.
            if (heatVal >= 0 && !row.IsNull(volCol))
            { 
                energy = (decimal)Math.Round ((double)(heatVal * (decimal)row[volCol]), decimals);
                if (row.IsNull(energyCol) || energy != (decimal)row[energyCol])
                    row[energyCol] = energy*1000;
            }
        }

        public static void Volume(Item item, DataRow row, string energyCol, string heatValCol, string volCol, string timeCol, int decimals)
        {
            Volume(item, row, row.Table.Columns.IndexOf(energyCol), row.Table.Columns.IndexOf(heatValCol), row.Table.Columns.IndexOf(volCol), row.Table.Columns.IndexOf(timeCol), decimals);
        }

        public static void Volume(Item item, DataRow row, string energyCol, string heatValCol, string volCol, string timeCol)
        {
            Volume(item, row, row.Table.Columns.IndexOf(energyCol), row.Table.Columns.IndexOf(heatValCol), row.Table.Columns.IndexOf(volCol), row.Table.Columns.IndexOf(timeCol), volDecimals);
        }
        public static void Volume(Item item, DataRow row, int energyCol, int heatValCol, int volCol, int timeCol)
        {
            Volume(item, row, energyCol, heatValCol, volCol, timeCol, volDecimals);
        }
        /// <summary>
        /// Mirrors Energy: volume is energy divided by heat value, rounded, then written divided by
        /// 1000. Example: energy 77 and heat value 38.5 give 2, stored as 0.002.
        /// </summary>
        public static void Volume(Item item, DataRow row, int energyCol, int heatValCol, int volCol, int timeCol, int decimals)
        {
            decimal volume = 0;
            decimal heatVal = -1;
            if (energyCol < 0 || volCol < 0)
                return;

            if (heatValCol < 0 || row.IsNull(heatValCol))
            {
                if (!row.IsNull(timeCol))
                {
                    DateTime atTime = (DateTime)row[timeCol];
                    heatVal = item.GetPropertyDec("DEF_HEAT_VAL", atTime, -1);
                    if (heatValCol >= 0 && heatVal >= 0)
                        row[heatValCol] = heatVal;
                }
            }
            else
            {
                heatVal = (decimal)row[heatValCol];
            }
            // A strictly positive heat value is required, since it is the divisor.
            if (heatVal > 0 && !row.IsNull(energyCol))
            {
                volume = (decimal)Math.Round((double)((decimal)row[energyCol] / heatVal), decimals);
                if (row.IsNull(volCol) || volume != (decimal)row[volCol])
                    row[volCol] = volume/1000;
            }
        }

        /// <summary>
        /// Pipe and plate sizes are read from the item at atTime, then passed to the size-based
        /// overload.
        /// </summary>
        public decimal CorderoFlowRate(Item item, decimal staticPress, decimal diffPress, DateTime atTime)
        {
            decimal pipeSize = item.GetPropertyDec("PIPE_SIZE", atTime);
            decimal plateSize = item.GetPropertyDec("PLATE_SIZE", atTime);
            return CorderoFlowRate(staticPress, diffPress, pipeSize, plateSize);
        }

        /// <summary>
        /// The rate is Kf times the square root of (static pressure + 15) times differential
        /// pressure. Example: Kf 0.1, static 85 and differential 100 give 0.1 × √10000 = 10. A
        /// negative product makes Math.Sqrt return NaN, and the decimal cast then throws
        /// OverflowException.
        /// </summary>
        public decimal CorderoFlowRate(decimal staticPress, decimal diffPress, decimal pipeSize, decimal plateSize)
        {
            decimal Kf = FindCoefficient(pipeSize, plateSize);
            return Kf * (decimal)Math.Sqrt((Convert.ToDouble(staticPress) + 15.0) * Convert.ToDouble(diffPress));
        }

        public decimal CorderoBOERate(decimal gasRate, decimal oilRate, decimal nglRate, decimal condRate)
        {
            // The gas rate is weighted by one fixed factor, and the sum of the other three rates
            // is weighted by another.
            return (decimal)(gasRate * 5.9156216666666666666666666667m + (oilRate + nglRate + condRate) * 6.29287m);
        }

        public decimal FindCoefficient(Item item, DateTime atTime)
        {
            decimal pipeSize = item.GetPropertyDec("PIPE_SIZE", atTime);
            decimal plateSize = item.GetPropertyDec("PLATE_SIZE", atTime);
            return FindCoefficient(pipeSize, plateSize);
        }

        decimal FindCoefficient(decimal pipeSize, decimal plateSize)
        {
            // Plate size in steps of 0.125, less 2, gives the row: 0.75 → 6 → row 4. Math.Round on
            // a decimal rounds halves to even, so 0.3125 → 2.5 → 2 → row 0. Only rows 0 to 30
            // exist.
            int row = (int)Math.Round(plateSize / 0.125m, 0) - 2;
            if (row < 0 || row > 30)
                throw new Exception("Coefficients not defined for plateSize " + plateSize.ToString());
            int col = (int)Math.Round(pipeSize, 0);
            // The pipe size must be a whole number.
            if ((pipeSize - col) != 0)
                throw new Exception("Coefficients not defined for pipeSize " + pipeSize.ToString());
            // Sizes 6 and above are halved with integer division, and smaller ones are shifted
            // down by 2: 2→0, 3→1, 4→2, 5→3, 6→3, 7→3, 8→4, 10→5.
            if (col >= 6)
                col = col / 2;
            else
                col = col - 2;
            // Only columns 0 to 4 exist, so pipe sizes below 2 or of 10 and above throw here.
            if (col < 0 || col >= 5)
                throw new Exception("No coefficients defined for pipe size " + pipeSize.ToString());
            return (decimal)corderoCoeff[row, col];
        }
    }
}
