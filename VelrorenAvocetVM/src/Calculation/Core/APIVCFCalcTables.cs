/*
 * Converts petroleum densities, API gravities and thermal expansion coefficients between observed
 * and base temperatures, and returns volume correction factors, all in scaled integer arithmetic.
 * Each public Table method rounds its decimal inputs and writes the rounded values back through
 * its ref parameters. It then turns them into scaled ints and takes alpha either straight from the
 * input or from density through CalculateAlpha-based helpers for the Crudeoil, Refinedoil and
 * luboil families. VolumeCorrectionfactor, its metric twin and AltVolumeCorrectionfactor evaluate
 * a truncated exponential series at 1e8 scale, and APIMultiplication and APIDivision keep
 * intermediate products inside int. Tables that start from an observed reading iterate a
 * base-density estimate until it settles. Results come back through ref parameters, with iflag -1
 * plus a sentinel output for out-of-range, 1 for a warning, and no fields, so calls share no
 * state.
 */
using System;

namespace Velroren.AvocetVM.Calculation.Core
{
	/// <summary>
	/// API volume correction factor and base density tables.
	/// </summary>
	public class APIVCFCalcTables
	{
		/// <summary>
		/// Returns 60F-based correction factors using the Crudeoil alpha. Because sg60 and degf are
		/// ref, the caller gets back the rounded values the factors were computed from.
		/// Out-of-range input still runs the full calculation before both outputs are overwritten
		/// with -1.
		/// </summary>
		public void Table24A (ref decimal sg60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			// *********************************************************
			// compute volume correction factors (vcfs) for table 24A
			// *********************************************************
			// ** Input
			// sg60    : relative density at 60F
			// degf    : temperature in DegreeF 

			// ** Output
			// vcfc    : volume correction factor - calculated method
			// vcfp    : volume correction factor - printed method
			// iflag   : flag to indicate out of range (-1) or warning (1)

			int ix1 = (int)(sg60 * 2000.0M + 0.5M);
			// ix1 becomes sg60 × 10000 rounded to a multiple of 5 (steps of 0.0005): 0.8573 gives
			// 1714.6 + 0.5 → 1715, then 8575, and sg60 is written back as 0.8575. The +0.5
			// rounding assumes a positive density.
			ix1 = ix1 * 5;
			sg60 = ix1 / 10000.0M;
			// Temperature is rounded to tenths of a degree, half away from zero: 77.46 gives (7746
			// + 5) / 10 = 775, and -3.46 gives (-346 - 5) / 10 = -35 because integer division
			// truncates toward zero.
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			// indx is the offset from 60.0F in tenths of a degree (77.5F → 175). With alpha held
			// as alpha × 1e7, ialf × indx lands at the 1e8 scale that VolumeCorrectionfactor
			// treats as 1.0.
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 2. out of range conditions
			// *******************************
			iflag = 0;
			// Each test can only set -1, so a failure in any one sticks. Limits are in the units
			// of ix1 (sg × 10000) and ix2 (tenths of F), and the temperature ceiling depends on
			// the density band ix1 falls in.
			if (ix1 < 6110)
				iflag = -1;
			if (ix1 > 10760)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (ix1 <= 7795 && ix2 > 2000)
				iflag = -1;
			if ((ix1 > 7795) && (ix1 <= 8250) && ix2 > 2500)
				iflag = -1;
			if ((ix1 > 8250) && ix2 > 3000)
				iflag = -1;

			// Warnings are raised only when no range test failed, so a -1 is never downgraded to
			// 1.
			if (iflag == 0)
			{
				if (ix1 < 7585)
					iflag = 1;
				if (ix1 <= 7795 && ix2 > 1500)
					iflag = 1;
				if ((ix1 > 7795) && (ix1 <= 8250) && ix2 > 2000)
					iflag = 1;
				if (ix1 > 8250 && ix2 > 2500)
					iflag = 1;
			}

			// ***********************************
			// Step 3. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			// ix3 holds the density at 1e7 scale, and APIMultiplication returns ix3 × iy3 / 1e8
			// without forming the full product, which would not fit in an int. For ix1 = 8575:
			// 8575000 × 9990120 / 1e8 ≈ 856653, and the rounding below gives isg = 85665, the
			// five-digit density the alpha helpers expect.
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;

			// *****************************
			// Step 5. compute alpha for sg60
			// *****************************
			int ialf = CrudeoilCoefftOfThermalExpansion(isg);

			// **********************
			// Step 6. compute CTL
			// **********************
			int ivcfxx = 0;
			// ivcfxx comes back as the factor × 1e8; for isg 85665 the Crudeoil alpha is 4648, and
			// at 77.5F (indx 175) the result is about 99184650.
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			// vcfp rounds to four decimals: 99184650 / 1000 = 99184, + 5 = 99189, / 10 = 9918,
			// giving 0.9918.
			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;
			// Below 1.0 the calculated factor keeps five decimals (991846 + 5 → 99185 → 0.99185);
			// at 1.0 or above it is set equal to the four-decimal printed value.
			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
			
			// The factor is still computed for out-of-range input; only here does the -1 sentinel
			// replace both outputs.
			if (iflag == -1)
			{
				vcfc = -1.0000M;
				vcfp = -1.0000M;
			}
		}

		/// <summary>
		/// Same flow as Table24A, but alpha comes from RefinedoilCoefftOfThermalExpansion and the
		/// density limits differ. There is no low-density warning, only per-band temperature
		/// warnings.
		/// </summary>
		public void Table24B (ref decimal sg60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{

			// *********************************************************
			// compute volume correction factors (vcfs) for table 24B
			// *********************************************************
			// ** Input
			// sg60    : relative density at 60F
			// degf    : temperature in DegreeF 

			// ** Output
			// vcfc    : volume correction factor - calculated method
			// vcfp    : volume correction factor - printed method
			// iflag   : flag to indicate out of range (-1) or warning (1)

			int ix1 = (int)(sg60 * 2000.0M + 0.5M);
			ix1 = ix1 * 5;
			sg60 = ix1 / 10000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 2. out of range conditions
			// *******************************
			iflag = 0;
			// Density must lie within 6535–10760 (0.6535–1.0760). The band edges at 7790 and 8250
			// set how high the temperature may go.
			if (ix1 < 6535 || ix1 > 10760)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (ix1 <= 7790 && ix2 > 2000)
				iflag = -1;
			if ((ix1 > 7790) && (ix1 <= 8250) && ix2 > 2500)
				iflag = -1;
			if ((ix1 > 8250) && ix2 > 3000)
				iflag = -1;

			if (iflag == 0)
			{
				// The first band is strict (< 7790) and the second starts at >= 7790, so every
				// density that passed the range tests falls in exactly one warning band.
				if (ix1 < 7790 && ix2 > 1500)
					iflag = 1;
				if ((ix1 >= 7790) && (ix1 <= 8250) && ix2 > 2000)
					iflag = 1;
				if (ix1 > 8250 && ix2 > 2500)
					iflag = 1;
			}

			// ***********************************
			// Step 3. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;

			// *****************************
			// Step 5. compute alpha for sg60
			// *****************************
			int ialf = RefinedoilCoefftOfThermalExpansion(isg);

			// **********************
			// Step 6. compute CTL
			// **********************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;
			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
			
			if (iflag == -1)
			{
				vcfc = -1.0000M;
				vcfp = -1.0000M;
			}
		}

		/// <summary>
		/// Takes the expansion coefficient itself instead of a density, so no alpha helper is
		/// called. Both outputs and iflag are preset to -1, so every early return below reports
		/// out-of-range without further work.
		/// </summary>
		public void Table24C (ref decimal alf60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			// *********************************************************
			// compute volume correction factors (vcfs) for table 24C
			// *********************************************************
			// ** Input
			// alf60    : thermal expansion coefficient at 60F
			// degf     : temperature in DegreeF 

			// ** Output
			// vcfc    : volume correction factor - calculated method
			// vcfp    : volume correction factor - printed method
			// iflag   : flag to indicate out of range (-1) or warning (1)
						
			vcfc = -1.0000M;
			vcfp = -1.0000M;
			iflag = -1;

			// alf60 is rounded to alpha × 1e7 in steps of 5: 0.0004648 gives (46480 + 25) / 50 =
			// 930, then 4650, and alf60 is written back as 0.000465.
			int ix1 = (int)(alf60 * 100000000M + 25M) / 50;
			ix1 = ix1 * 5;
			alf60 = ix1 / 10000000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 2. out of range conditions
			// *******************************
			if (ix1 < 2700 || ix1 > 9300)
				return;
			if (ix2 < 0)
				return;
			// Here the allowed temperature shrinks as alpha rises: up to 300.0F for alpha ≤
			// 0.00051, 250.0F up to 0.00053, and 200.0F above.
			if (ix1 <= 5100 && ix2 > 3000)
				return;
			if ((ix1 > 5100) && (ix1 <= 5300) && ix2 > 2500)
				return;
			if ((ix1 > 5300) && ix2 > 2000)
				return;

			// The rounded input alpha is used as-is, since it is already at the 1e7 scale
			// VolumeCorrectionfactor expects.
			int ialf = ix1;
			int indx = ix2 - 600;

			// ********************
			// Step 3. compute CTL
			// ********************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
			// iflag goes to 0 only after every range test has passed; the warning tests below can
			// then raise it to 1.
			iflag = 0;
			if (ix1 <= 5100 && ix2 > 2500)
				iflag = 1;
			if (ix1 > 5100 && ix1 <= 5300 && ix2 > 2000)
				iflag = 1;
			if (ix1 > 5300 && ix2 > 1500)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Lube variant with a single rectangular range (density 0.8000–1.1640, 0–300.0F) and no
		/// warning level, so iflag ends as 0 or -1.
		/// </summary>
		public void Table24D (ref decimal sg60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{

			// *********************************************************
			// compute volume correction factors (vcfs) for table 24D
			// *********************************************************
			// ** Input
			// sg60    : relative density at 60F
			// degf    : temperature in DegreeF 

			// ** Output
			// vcfc    : volume correction factor - calculated method
			// vcfp    : volume correction factor - printed method
			// iflag   : flag to indicate out of range

			int ix1 = (int)(sg60 * 2000.0M + 0.5M);
			ix1 = ix1 * 5;
			sg60 = ix1 / 10000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 2. out of range conditions
			// *******************************
			iflag = 0;
			
			if (ix1 < 8000 || ix1 > 11640)
				iflag = -1;
			if (ix2 < 0 || ix2 > 3000)
				iflag = -1;

			// ***********************************
			// Step 3. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;

			// *****************************
			// Step 5. compute alpha for sg60
			// *****************************
			int ialf = luboilCoefftOfThermalExpansion(isg);

			// ******************
			// Step 6. compute CTL
			// ******************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}

			if (iflag == -1)
			{
				vcfc = -1.0000M;
				vcfp = -1.0000M;
			}
		}

		/// <summary>
		/// Inverse of Table24A: from a density read at degf, finds the 60F density whose expanded
		/// value matches it. The reading may first get a hydrometer correction. A damped
		/// fixed-point iteration over alpha and the factor then converges on the 60F density, which
		/// is range-checked only at the end because the limits apply to the result.
		/// </summary>
		public void Table23A (ref decimal sg, ref decimal degf, int ihydro, ref decimal sg60, ref int iflag)
		{

			// ********************************************************************
			// compute the equivalent relative density at 60f from table 23a input
			//
			// ** Input
			// sg       : relative density at t deg.F
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer correction (0 : active, else inactive)
			//
			// ** Output
			// sg60     : relative density at 60f
			// iflag    : -1 - out-of-range, 1 - warning
			// ********************************************************************
			int ix1 = (int)(sg * 2000.0M + 0.5M);
			ix1 = ix1 * 5;
			sg = ix1 / 10000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;
			iflag = 0;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;
			// ihydro == 0 applies hydrometerconstant at the same tenths-of-F offset; any other
			// value leaves the reading untouched.
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// *************************************
			// step 3. compute sg60 out of original sg at relavant temp
			// *************************************
			int ix4 = isg * 10000;
			// ix4 keeps the observed density at 1e9 scale for the divisions, while xn is the 60F
			// estimate at 1e6 scale, seeded with the observed value.
			int xn = isg * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				// itemp counts passes; it caps the loop at 20 and decides the non-convergence flag
				// below.
				itemp++;
				k1 = xn;
				// The estimate is rounded back to five digits before alpha is taken, matching the
				// isg scale the alpha helpers use.
				xn = (xn + 5) / 10;
				ialf = CrudeoilCoefftOfThermalExpansion(xn);
				ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				// The factor is cut from 1e8 to 1e6 scale so that the division below gives xn back
				// at 1e6.
				ivcfxx = (ivcfxx + 50) / 100;
				// xn = observed / factor at 1e6 scale. With ix4 = 856460000 and ivcfxx = 991846,
				// the quotient is 863 remainder 496902, the scaled remainder adds 500, and xn
				// becomes 863500 (0.8635).
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				// Damps the step: the change since the last pass is cut by about (1 − factor) × 2,
				// with the factor read at 1e3 scale. With factor 991846 the bracket is 8, so a
				// rise of 1000 from k1 is trimmed by 1000 × 8 × 2 / 1000 = 16.
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 2 / 1000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);
			// itemp reaches 20 only when the loop used its last allowed pass, and that alone marks
			// the result out of range.
			if (itemp >= 20)
				iflag = -1;

			// ********************************************
			// step 4. verify out-of-range for the final sg
			// ********************************************
			ix4 = xn * 1000;
			int isg60 = 0;
			// Converts the 1e6 estimate as xn × 1000 / 999012 at scale 1000. An xn of 863500 gives
			// 864353, and the rounding below leaves isg60 = 8644, so sg60 = 0.8644.
			APIDivision(ix4, 999012, ref isg60, 1000);
			isg60 = (isg60 + 50) / 100;
			sg60 = isg60 / 10000.0M;

			// The range tests use the converted 60F density, not the reading, and the temperature
			// ceiling again depends on its band.
			if (isg60 < 6110 || isg60 > 10760)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (isg60 <= 7790 && ix2 > 2000)
				iflag = -1;
			if ((isg60 > 7790) && (isg60 <= 8250) && ix2 > 2500)
				iflag = -1;
			if ((isg60 > 8250) && ix2 > 3000)
				iflag = -1;

			if (iflag == 0)
			{
				if (isg60 < 7790 && ix2 > 1500)
					iflag = 1;
				if ((isg60 >= 7790) && (isg60 <= 8250) && ix2 > 2000)
					iflag = 1;
				if ((isg60 > 8250) && ix2 > 2500)
					iflag = 1;
			}

			// Any -1 from the iteration or the range tests replaces sg60 with -9.9999.
			if (iflag == -1)
				sg60 = -9.9999M;
		}

		/// <summary>
		/// Refined counterpart of Table23A with the same steps. Alpha comes from
		/// RefinedoilCoefftOfThermalExpansion, the loop may run 30 passes, and damping depends on
		/// where the estimate sits.
		/// </summary>
		public void Table23B (ref decimal sg, ref decimal degf, int ihydro, ref decimal sg60, ref int iflag)
		{
			// ********************************************************************
			// compute the equivalent relative density at 60f from table 23b input
			//
			// ** Input
			// sg       : relative density at t deg.F
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer correction (0 : active, else inactive)
			//
			// ** Output
			// sg60     : relative density at 60f
			// iflag    : -1 - out-of-range, 1 - warning
			// ********************************************************************
			int ix1 = (int)(sg * 2000.0M + 0.5M);
			ix1 = ix1 * 5;
			sg = ix1 / 10000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;
			iflag = 0;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// *************************************
			// step 3. compute sg60 out of original sg at relavant temp
			// *************************************
			int ix4 = isg * 10000;
			int xn = isg * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = RefinedoilCoefftOfThermalExpansion(xn);
				ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				// Inside 770400–787500, close to the 77036–78753 band where
				// RefinedoilCoefftOfThermalExpansion uses its separate formula, damping uses (1 −
				// factor) × 6. Elsewhere it uses (1 − factor) × 1.5.
				if (770400 < xn && xn < 787500)
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 6 / 1000;
				else
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 3 / 2000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 30);
			// 30 is the pass cap here; hitting it sets -1.
			if (itemp >= 30)
				iflag = -1;

			// ********************************************
			// step 4. verify out-of-range for the final sg
			// ********************************************
			ix4 = xn * 1000;
			int isg60 = 0;
			APIDivision(ix4, 999012, ref isg60, 1000);
			isg60 = (isg60 + 50) / 100;
			sg60 = isg60 / 10000.0M;

			if (isg60 < 6535 || isg60 > 10760)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (isg60 <= 7795 && ix2 > 2000)
				iflag = -1;
			if ((isg60 > 7795) && (isg60 <= 8250) && ix2 > 2500)
				iflag = -1;
			if ((isg60 > 8250) && ix2 > 3000)
				iflag = -1;

			if (iflag == 0)
			{
				if (ix1 < 7795 && ix2 > 1500)
					iflag = 1;
				if ((ix1 >= 7795) && (ix1 <= 8250) && ix2 > 2000)
					iflag = 1;
				if ((ix1 > 8250) && ix2 > 2500)
					iflag = 1;
			}

			if (iflag == -1)
				sg60 = -9.9999M;
		}

		/// <summary>
		/// Lube counterpart of Table23A, where damping uses (1 − factor) × 1. Besides the final
		/// range test, the 1e6 estimate itself is checked against 0.8000–1.1640 before conversion.
		/// </summary>
		public void Table23D (ref decimal sg, ref decimal degf, int ihydro, ref decimal sg60, ref int iflag)
		{

			// ********************************************************************
			// compute the equivalent relative density at 60f from table 23d input
			//
			// ** Input
			// sg       : relative density at t deg.F
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer correction (0 : active, else inactive)
			//
			// ** Output
			// sg60     : relative density at 60f
			// iflag    : -1 - out-of-range
			// ********************************************************************
			int ix1 = (int)(sg * 2000.0M + 0.5M);
			ix1 = ix1 * 5;
			sg = ix1 / 10000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;
			iflag = 0;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int ix3 = ix1 * 1000;
			int iy3 = 9990120;
			int isg = 0;
			APIMultiplication(ix3, iy3, ref isg, 10000);
			isg = (isg + 5) / 10;
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// *************************************
			// step 3. compute sg60 out of original sg at relavant temp
			// *************************************
			int ix4 = isg * 10000;
			int xn = isg * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = luboilCoefftOfThermalExpansion(xn);
				ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) / 1000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);
			if (itemp >= 20)
				iflag = -1;
			// Checked on the estimate before the base conversion below; the same bounds are tested
			// again on isg60.
			if (xn < 800000 || xn > 1164000)
				iflag = -1;

			// ********************************************
			// step 4. verify out-of-range for the final sg
			// ********************************************
			ix4 = xn * 1000;
			int isg60 = 0;
			APIDivision(ix4, 999012, ref isg60, 1000);
			isg60 = (isg60 + 50) / 100;
			sg60 = isg60 / 10000.0M;

			if (isg60 < 8000 || isg60 > 11640)
				iflag = -1;
			if (ix2 < 0 || ix2 > 3000)
				iflag = -1;

			if (iflag == -1)
				sg60 = -9.9999M;
		}

		/// <summary>
		/// Metric inverse: from a density in kg/m3 read at degc, finds the density at 15C by the
		/// same damped iteration as Table23A, using the metric hydrometer, alpha and factor
		/// helpers. It returns as soon as -1 is set, so the warning tests run only on in-range
		/// results.
		/// </summary>
		public void Table53A (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho15, ref int iflag)
		{

			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// rho15    : density at 15c
			// iflag    : -1 - out-of-range, 1 - warning
			// ***********************************************************************

			int ix1 = (int)(rho * 100M + 25M) / 50;
			// ix1 is rho × 100 rounded to a multiple of 50 (0.5 kg/m3): 856.37 gives (85637 + 25)
			// / 50 = 1713, then 85650, and rho is written back as 856.5.
			ix1 *= 50;
			rho = ix1 / 100M;
			// The half step follows the sign so rounding is symmetric about zero.
			int ihalf = degc < 0.0M ? -25 : 25;
			// ix2 is degc × 100 in steps of 5 (0.05C): 20.13 gives (20130 + 25) / 50 = 403, then
			// 2015, so degc becomes 20.15.
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100M;
			iflag = 0;
			// indx is the offset from 15.00C in hundredths (20.15C → 515).
			// VolumeCorrectionfactorinMetric divides ialf × indx by 10 to reach the 1e8 scale.
			int indx = ix2 - 1500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho = ix1;
			// irho is the reading at 1e2 scale (85650); ihydro == 0 applies the metric hydrometer
			// factor in place.
			if (ihydro == 0)
				hydrometerconstantinMetric(indx, ref irho);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho * 10000;
			// ix3 holds the reading at 1e6 scale and xn the 15C estimate at 1e3 scale. Each pass
			// rounds xn to 1e2 for the alpha helper, then divides ix3 by the 1e6-scale factor to
			// get back to 1e3.
			int xn = irho * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = CrudeoilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
				// Same damping as Table23A. Convergence needs a change under 50 at 1e3 scale, that
				// is 0.05 kg/m3.
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 2 / 1000;
			}
			while (Math.Abs(xn - k1) - 50 >= 0 && itemp < 20);

			// rho15 is rounded to one decimal: xn 863512 → (863512 + 50) / 100 = 8635 → 863.5.
			ix3 = (xn + 50) / 100;
			rho15 = ix3 / 10M;
			// xn is cut to 1e2 scale so the limits below read as kg/m3 × 100 (61050 = 610.50).
			xn = (xn + 5) / 10;

			// *****************************
			// Step 5. verify out-of-range for the final density
			// *****************************
			if (itemp >= 20)
				iflag = -1;
			// The density and temperature limits mirror the Fahrenheit ones in metric units. The
			// upper temperature (95.00, 125.00 or 150.00C) is set by the density band.
			if (xn < 61050)
				iflag = -1;
			if (xn > 107500)
				iflag = -1;
			if (ix2 < -1800)
				iflag = -1;
			if (xn <= 77850 && ix2 > 9500)
				iflag = -1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 12500)
				iflag = -1;
			if ((xn > 82400) && ix2 > 15000)
				iflag = -1;

			// Returning here keeps the warning tests from overwriting -1.
			if (iflag == -1)
			{
				rho15 = -999.9M;
				return;
			}

			// Each test can only raise iflag to 1; the ≤ 758.00 density test warns at any
			// temperature.
			if (xn <= 75800)
				iflag = 1;
			if ((xn <= 77850) && (ix2 > 6000))
				iflag = 1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 9000)
				iflag = 1;
			if ((xn > 82400) && ix2 > 12000)
				iflag = 1;
		}

		/// <summary>
		/// Refined metric version, with the 30-pass cap and banded damping of Table23B and range
		/// tests shaped as in Table53A.
		/// </summary>
		public void Table53B (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho15, ref int iflag)
		{

			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// rho15    : density at 15c
			// iflag    : -1 - out-of-range, 1 - warning
			// ***********************************************************************
			int ix1 = (int)(rho * 2.0M + 0.5M);
			// (int)(rho × 2 + 0.5) × 50 gives the same multiple of 50 as Table53A for positive
			// rho: 856.37 → 1713 → 85650.
			ix1 *= 50;
			rho = ix1 / 100.0M;
			// For degc exactly 0 the negative half step is taken; (0 − 25) / 50 truncates to 0, so
			// the result is unchanged.
			int ihalf = degc > 0.0M ? 25 : -25;
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100.0M;
			iflag = 0;
			int indx = ix2 - 1500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho = ix1;
			if (ihydro == 0)
				hydrometerconstantinMetric(indx, ref irho);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho * 10000;
			int xn = irho * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = RefinedoilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
				if (770400 < xn && xn < 787500)
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 6 / 1000;
				else
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 3 / 2000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 30);

			ix3 = (xn + 50) / 100;
			rho15 = ix3 / 10.0M;
			xn = (xn + 5) / 10;

			// *****************************
			// Step 5. verify out-of-range for the final density
			// *****************************
			if (itemp >= 30)
				iflag = -1;
			if (ix1 < 65300 || ix1 > 107500)
				iflag = -1;
			if (ix2 < -1800)
				iflag = -1;
			if (xn <= 77850 && ix2 > 9500)
				iflag = -1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 12500)
				iflag = -1;
			if ((xn > 82400) && ix2 > 15000)
				iflag = -1;

			if (iflag == -1)
			{
				rho15 = -999.9M;
				return;
			}

			if (xn <= 77850 && ix2 > 6000)
				iflag = 1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 9000)
				iflag = 1;
			if ((xn > 82400) && ix2 > 12000)
				iflag = 1;
		}

		/// <summary>
		/// Lube metric version. Damping is (1 − factor) alone, the range is rectangular at
		/// 800.0–1164.0 kg/m3 and -20.00–150.00C, and there is no warning level.
		/// </summary>
		public void Table53D (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho15, ref int iflag)
		{

			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// rho15    : density at 15c
			// iflag    : -1 - out-of-range
			// ***********************************************************************
			int ix1 = (int)(rho * 2.0M + 0.5M);
			ix1 *= 50;
			rho = ix1 / 100.0M;
			int ihalf = degc > 0.0M ? 25 : -25;
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100.0M;
			iflag = 0;
			int indx = ix2 - 1500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho = ix1;
			if (ihydro == 0)
				hydrometerconstantinMetric(indx, ref irho);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho * 10000;
			int xn = irho * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = luboilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) / 1000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);

			// *****************************
			// Step 5. verify out-of-range for the final density
			// *****************************
			if (itemp >= 20)
				iflag = -1;
			// Temperature limits are in hundredths of a degree: -20.00 to 150.00C.
			if (ix2 > 15000 || ix2 < -2000)
				iflag = -1;
			// xn is still at 1e3 scale here, so 800000 and 1164000 read as 800.000 and 1164.000
			// kg/m3.
			if (xn > 1164000 || xn < 800000)
				iflag = -1;

			if (iflag == -1)
			{
				rho15 = -999.9M;
				return;
			}

			// rho15 is produced only after the range tests pass.
			ix3 = (xn + 50) / 100;
			rho15 = ix3 / 10.0M;
		}

		/// <summary>
		/// Forward metric factors from a 15C density. Outputs are preset to -1 so every early
		/// return reports out of range, and the factor is computed only once all tests pass.
		/// </summary>
		public void Table54A (ref decimal den15, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = -1;
			vcfp = -1.00M;
			vcfc = -1.00M;

			// den15 is rounded to 0.5 kg/m3 and held × 10: 856.37 → (int)(1713.24) = 1713 → 8565,
			// written back as 856.5.
			int ix1 = (int)(den15 * 2.0M + 0.5M);
			ix1 *= 5;
			den15 = ix1 / 10.0M;
			// Temperature becomes hundredths in steps of 5, with a half step that follows the
			// sign: 20.13 → 5 × (int)(403.1) = 2015.
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			degc = ix2 / 100M;

			// *******************************
			// Step 2 Out-of-Range Conditions
			// *******************************
			if (ix1 < 6105)
				return;
			if (ix1 > 10750)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 7785 && ix2 > 9500)
				return;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 12500)
				return;
			if ((ix1 > 8240) && ix2 > 15000)
				return;

			// ****************************
			// Step 3. alpha value for CTL
			// ****************************
			int ialf = CrudeoilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 4. compute CTL
			// ********************
			int ivcfxx = 0;
			// ialf was taken from ix1 × 10 so the density reaches the 1e2 scale the metric helpers
			// use (8565 → 85650); the factor comes back at 1e8 scale.
			VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
			// iflag is cleared only on this path; the warning tests can then set it to 1.
			iflag = 0;
			if (ix1 < 7580)
				iflag = 1;
			if (ix1 <= 7785 && ix2 > 6000)
				iflag = 1;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 8240) && ix2 > 12000)
				iflag = 1;

			// Rounding to the printed and calculated factors works as in Table24A.
			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Refined counterpart of Table54A, with a lower density limit of 653.0 and no low-density
		/// warning.
		/// </summary>
		public void Table54B (ref decimal den15, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			vcfp = -1.00M;
			vcfc = -1.00M;
			iflag = -1;

			int ix1 = (int)(den15 * 2.0M + 0.5M);
			ix1 *= 5;
			den15 = ix1 / 10.0M;
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			degc = ix2 / 100M;

			// *******************************
			// Step 2 Out-of-Range Conditions
			// *******************************
			if (ix1 < 6530)
				return;
			if (ix1 > 10750)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 7785 && ix2 > 9500)
				return;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 12500)
				return;
			if ((ix1 > 8240) && ix2 > 15000)
				return;

			// ****************************
			// Step 3. alpha value for CTL
			// ****************************
			int ialf = RefinedoilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 4. compute CTL
			// ********************
			int ivcfxx = 0;
			VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
			iflag = 0;
			if (ix1 <= 7785 && ix2 > 6000)
				iflag = 1;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 8240) && ix2 > 12000)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Takes alpha at 15C directly. It is rounded to alpha × 1e7 in steps of 10, and the
		/// allowed temperature falls as alpha rises (150, 125, then 95C).
		/// </summary>
		public void Table54C (ref decimal alf15, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			vcfc = -1.0M;
			vcfp = -1.0M;
			iflag = -1;

			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			degc = ix2 / 100M;
			// 0.000972 gives (9720 + 5) / 10 = 972, then 9720, so alf15 is written back unchanged.
			int ix1 = (int)(alf15 * 10000000M + 5M) / 10;
			ix1 *= 10;
			alf15 = ix1 / 10000000.0M;

			// *******************************
			// Step 2 Out-of-Range Conditions
			// *******************************
			if (ix1 < 4860 || ix1 > 16740)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 9180 && ix2 > 15000)
				return;
			if ((ix1 > 9180) && (ix1 <= 9540) && ix2 > 12500)
				return;
			if ((ix1 > 9540) && ix2 > 9500)
				return;

			// ******************
			// Step 3. compute CTL
			// ******************
			int ialf = ix1;
			// The rounded alpha goes straight into the metric factor; no density is involved.
			int ivcfxx = 0;
			VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);

			// *******************************
			// Step 4. Salient Out-of-Range Conditions
			// *******************************
			iflag = 0;
			// Warnings start at 120, 90 and 60C for the three alpha bands.
			if (ix1 <= 9180 && ix2 > 12000)
				iflag = 1;
			if ((ix1 > 9180) && (ix1 <= 9540) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 9540) && ix2 > 6000)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Lube metric forward factors with rectangular limits of 800.0–1164.0 kg/m3 and
		/// -20.00–150.00C, and no warnings.
		/// </summary>
		public void Table54D (ref decimal den15, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = -1;
			vcfp = -1.00M;
			vcfc = -1.00M;

			int ix1 = (int)(den15 * 2.0M + 0.5M);
			ix1 *= 5;
			den15 = ix1 / 10.0M;
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			degc = ix2 / 100M;

			// *******************************
			// Step 2 Out-of-Range Conditions
			// *******************************
			if ((ix1 < 8000) || (ix1 > 11640))
				return;
			if ((ix2 < -2000) || (ix2 > 15000))
				return;

			// ****************************
			// Step 3. alpha value for CTL
			// ****************************
			int ialf = luboilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 4. compute CTL
			// ********************
			int ivcfxx = 0;
			VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
			iflag = 0;
			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;
			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Like Table53A, but the result is at 20C. The loop still solves for the 15C density, then
		/// AltVolumeCorrectionfactor moves the reading from degc to 20C directly, using the alpha
		/// from the last pass.
		/// </summary>
		public void Table59A (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho20, ref int iflag)
		{

			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer correction active (0 : active, else non-active)
			// ** Output
			// rho20    : density at 20c
			// iflag    : -1 - out-of-range
			// 1 - warning
			// ***********************************************************************

			int ix1 = (int)(rho * 100M + 25M) / 50;
			ix1 *= 50;
			rho = ix1 / 100M;
			int ihalf = degc < 0.0M ? -25 : 25;
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100M;
			iflag = 0;
			int indx = ix2 - 1500;
			// 500 hundredths above the 15.00C reference is 20.00C, the base used for both the
			// hydrometer correction and the final factor.
			int rectemp = 500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho15 = ix1;
			// hydrometercorrection also takes the base offset, so the correction is measured from
			// rectemp instead of from a zero offset.
			if (ihydro == 0)
				hydrometercorrection(indx, rectemp, ref irho15);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho15 * 10000;
			int xn = irho15 * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				// No damping step here; each pass is a plain fixed-point update of the 15C
				// estimate.
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = CrudeoilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
			}
			while (Math.Abs(xn - k1) - 50 >= 0 && itemp < 20);

			// ivcfxx becomes the ratio of the factors at degc and at 20C, at 1e8 scale.
			AltVolumeCorrectionfactor(ialf, indx, rectemp, ref ivcfxx);
			ivcfxx = (ivcfxx + 50) / 100;
			int ix = 0;
			// ix is reading / ratio at 1e3 scale, the density at 20C; ix3 still holds the reading
			// at 1e6 scale here.
			APIDivision(ix3, ivcfxx, ref ix, 1000);

			// rho20 is rounded to one decimal. xn, the converged 15C density, is then cut to 1e2
			// scale, because the limits are judged on the 15C value.
			ix3 = (ix + 50) / 100;
			rho20 = ix3 / 10M;
			xn = (xn + 5) / 10;

			// test for out-of-range
			if (itemp >= 20)
				iflag = -1;
			if (xn < 61050)
				iflag = -1;
			if (xn > 107500)
				iflag = -1;
			if (ix2 < -1800)
				iflag = -1;
			if (xn <= 77850 && ix2 > 9500)
				iflag = -1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 12500)
				iflag = -1;
			if ((xn > 82400) && ix2 > 15000)
				iflag = -1;

			if (iflag == -1)
			{
				rho20 = -999.9M;
				return;
			}

			if (xn <= 75800)
				iflag = 1;
			if ((xn <= 77850) && (ix2 > 6000))
				iflag = 1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 9000)
				iflag = 1;
			if ((xn > 82400) && ix2 > 12000)
				iflag = 1;
		}

		/// <summary>
		/// Refined version of Table59A with a different convergence scheme. The loop breaks as soon
		/// as a pass changes the estimate by under 50, and after eight passes every third pass
		/// averages the new and previous estimates.
		/// </summary>
		public void Table59B (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho20, ref int iflag)
		{

			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer correction active (0 : active, else non-active)
			// ** Output
			// rho20    : density at 20c
			// iflag    : -1 - out-of-range, 1 - warning
			// ***********************************************************************

			int ix1 = (int)(rho * 2.0M + 0.5M);
			ix1 *= 50;
			rho = ix1 / 100.0M;
			int ihalf = degc > 0.0M ? 25 : -25;
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100.0M;
			iflag = 0;
			int indx = ix2 - 1500;
			int rectemp = 500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho15 = ix1;
			if (ihydro == 0)
				hydrometercorrection(indx, rectemp, ref irho15);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho15 * 10000;
			int xn = irho15 * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = RefinedoilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
				// Convergence is tested on the raw quotient, before any averaging.
				if (Math.Abs(xn - k1) < 50)
					break;
				// On passes 9, 12, 15 and 18 the estimate is pulled halfway back toward k1: a new
				// value of 864000 with k1 863800 gives 863900.
				if (itemp > 8 && itemp % 3 == 0)
					xn = (xn + k1) / 2;
			}
			while (itemp < 20);

			AltVolumeCorrectionfactor(ialf, indx, rectemp, ref ivcfxx);
			ivcfxx = (ivcfxx + 50) / 100;
			int ix = 0;
			APIDivision(ix3, ivcfxx, ref ix, 1000);
			ix3 = (ix + 50) / 100;
			rho20 = ix3 / 10.0M;
			xn = (xn + 5) / 10;

			// test for out-of-range
			if (itemp >= 20)
				iflag = -1;
			if (ix1 < 65300 || ix1 > 107500)
				iflag = -1;
			if (ix2 < -1800)
				iflag = -1;
			if (xn <= 77850 && ix2 > 9500)
				iflag = -1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 12500)
				iflag = -1;
			if ((xn > 82400) && ix2 > 15000)
				iflag = -1;

			if (iflag == -1)
			{
				rho20 = -999.9M;
				return;
			}

			if (xn <= 77850 && ix2 > 6000)
				iflag = 1;
			if ((xn > 77850) && (xn <= 82400) && ix2 > 9000)
				iflag = 1;
			if ((xn > 82400) && ix2 > 12000)
				iflag = 1;
		}

		/// <summary>
		/// Lube version of Table59A with the same undamped loop and rectangular limits. The 20C
		/// density is computed only after the range tests pass.
		/// </summary>
		public void Table59D (ref decimal rho, ref decimal degc, int ihydro, ref decimal rho20, ref int iflag)
		{
			// **********************************************************************
			// compute the density at base temperature from metric input
			//
			// ** Input
			// rho		  : density in kg/m3
			// degc     : temperature in celcius 
			// ihydro   : switch for hydrometer correction active (0 : active, else non-active)
			// ** Output
			// rho20    : density at 20c
			// iflag    : -1 - out-of-range
			// ***********************************************************************

			int ix1 = (int)(rho * 2.0M + 0.5M);
			ix1 *= 50;
			rho = ix1 / 100.0M;
			int ihalf = degc > 0.0M ? 25 : -25;
			int ix2 = (int)(degc * 1000M + ihalf) / 50;
			ix2 *= 5;
			degc = ix2 / 100.0M;
			iflag = 0;
			int indx = ix2 - 1500;
			int rectemp = 500;

			// ***********************************
			// Step 3. hydrometer correction
			// ***********************************
			int irho15 = ix1;
			if (ihydro == 0)
				hydrometercorrection(indx, rectemp, ref irho15);

			// ***********************************
			// Step 4. compute CTL
			// ***********************************
			int ix3 = irho15 * 10000;
			int xn = irho15 * 10;
			int ialf;
			int ivcfxx;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				ialf = luboilCoefftOfThermalExpansioninMetric(xn);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix3, ivcfxx, ref xn, 1000);
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);

			// test for out-of-range
			if (itemp >= 20)
				iflag = -1;
			if (ix2 > 15000 || ix2 < -2000)
				iflag = -1;
			if (xn > 1164000 || xn < 800000)
				iflag = -1;

			if (iflag == -1)
			{
				rho20 = -999.9M;
				return;
			}

			// Reached only for in-range input; the last alpha and rectemp give the degc-to-20C
			// ratio.
			AltVolumeCorrectionfactor(ialf, indx, rectemp, ref ivcfxx);
			ivcfxx = (ivcfxx + 50) / 100;
			int ix = 0;
			APIDivision(ix3, ivcfxx, ref ix, 1000);
			ix3 = (ix + 50) / 100;
			rho20 = ix3 / 10.0M;
		}

		/// <summary>
		/// Forward factors from a 20C density. The method first solves for the 15C density, checks
		/// the limits on it, then returns the factor that takes volume from 20C to degc.
		/// </summary>
		public void Table60A (ref decimal den20, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = -1;
			vcfp = -1.00M;
			vcfc = -1.00M;

			int ix1 = (int)(den20 * 2.0M + 0.5M);
			ix1 *= 5;
			den20 = ix1 / 10.0M;
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			degc = ix2 / 100M;
			// ntemp 500 is 20.00C as an offset from 15.00C in hundredths.
			int ntemp = 500;

			// *******************************************
			// Step 2. compute density at base temperature
			// *******************************************
			int ialf;
			int ivcfxx;
			// ix4 is the 20C density at 1e6 scale (ix1 × 1e5, since ix1 is density × 10). ix3 is
			// the 15C estimate at 1e3, seeded with the 20C value.
			int ix4 = ix1 * 100000;
			int ix3 = ix1 * 100;
			int ix5;
			int itemp = 0;

			do
			{
				// Each pass sets the estimate to the 20C density divided by the 15-to-20C factor
				// for the current alpha.
				itemp++;
				ix5 = ix3;
				ix3 = (ix3 + 5) / 10;
				ialf = CrudeoilCoefftOfThermalExpansioninMetric(ix3);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, ntemp, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref ix3, 1000);
			}
			while (Math.Abs(ix3 - ix5) - 50 >= 0 && itemp < 20);

			// *******************************
			// Step 3. Out-of-Range Conditions
			// *******************************
			ix1 = (ix3 + 50) / 100;
			// ix1 now holds the 15C density × 10, rounded, and all limits and warnings below are
			// judged on it.
			if (ix1 < 6105)
				return;
			if (ix1 > 10750)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 7785 && ix2 > 9500)
				return;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 12500)
				return;
			if ((ix1 > 8240) && ix2 > 15000)
				return;

			// ****************************
			// Step 4. alpha value for CTL
			// ****************************
			ialf = CrudeoilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 5. compute CTL
			// ********************
			AltVolumeCorrectionfactor(ialf, indx, ntemp, ref ivcfxx);
			// ivcfxx now holds the factor from the 20C base to degc at 1e8 scale, computed with
			// the alpha refreshed from the rounded 15C density.
			iflag = 0;
			if (ix1 < 7580)
				iflag = 1;
			if (ix1 <= 7785 && ix2 > 6000)
				iflag = 1;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 8240) && ix2 > 12000)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Refined version of Table60A. It uses the break-and-average loop of Table59B and the
		/// refined limits (lower density 653.0, no low-density warning).
		/// </summary>
		public void Table60B (ref decimal den20, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			vcfp = -1.00M;
			vcfc = -1.00M;
			iflag = -1;

			int ix1 = (int)(den20 * 2.0M + 0.5M);
			ix1 *= 5;
			den20 = ix1 / 10.0M;
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			int ntemp = 500;
			degc = ix2 / 100M;

			// *******************************************
			// Step 2. compute density at base temperature
			// *******************************************
			int ialf;
			int ivcfxx;
			int ix4 = ix1 * 100000;
			int ix3 = ix1 * 100;
			int ix5;
			int itemp = 0;

			do
			{
				itemp++;
				ix5 = ix3;
				ix3 = (ix3 + 5) / 10;
				ialf = RefinedoilCoefftOfThermalExpansioninMetric(ix3);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, ntemp, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref ix3, 1000);
				if (Math.Abs(ix3 - ix5) < 50)
					break;
				if (itemp > 8 && itemp % 3 == 0)
					ix3 = (ix3 + ix5) / 2;
			}
			while (itemp < 20);

			// *******************************
			// Step 3. Out-of-Range Conditions
			// *******************************
			ix1 = (ix3 + 50) / 100;
			if (ix1 < 6530)
				return;
			if (ix1 > 10750)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 7785 && ix2 > 9500)
				return;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 12500)
				return;
			if ((ix1 > 8240) && ix2 > 15000)
				return;

			// ****************************
			// Step 4. alpha value for CTL
			// ****************************
			ialf = RefinedoilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 5. compute CTL
			// ********************
			AltVolumeCorrectionfactor(ialf, indx, ntemp, ref ivcfxx);
			iflag = 0;
			if (ix1 <= 7785 && ix2 > 6000)
				iflag = 1;
			if ((ix1 > 7785) && (ix1 <= 8240) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 8240) && ix2 > 12000)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Alpha-input version of Table60A; no density is solved, and the rounded alpha at 15C goes
		/// straight into the 20C-to-degc factor.
		/// </summary>
		public void Table60C (ref decimal alf15, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			vcfc = -1.0M;
			vcfp = -1.0M;
			iflag = -1;

			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			int ntemp = 500;
			degc = ix2 / 100M;

			int ix1 = (int)(alf15 * 10000000M + 5M) / 10;
			ix1 *= 10;
			alf15 = ix1 / 10000000.0M;

			// *******************************
			// Step 2 Out-of-Range Conditions
			// *******************************
			if (ix1 < 4860 || ix1 > 16740)
				return;
			if (ix2 < -1800)
				return;
			if (ix1 <= 9180 && ix2 > 15000)
				return;
			if ((ix1 > 9180) && (ix1 <= 9540) && ix2 > 12500)
				return;
			if ((ix1 > 9540) && ix2 > 9500)
				return;

			// ******************
			// Step 3. compute CTL
			// ******************
			int ialf = ix1;
			int ivcfxx = 0;
			AltVolumeCorrectionfactor(ialf, indx, ntemp, ref ivcfxx);

			// *******************************
			// Step 4. Salient Out of Range Conditions
			// *******************************
			iflag = 0;
			if (ix1 <= 9180 && ix2 > 12000)
				iflag = 1;
			if ((ix1 > 9180) && (ix1 <= 9540) && ix2 > 9000)
				iflag = 1;
			if ((ix1 > 9540) && ix2 > 6000)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Lube version of Table60A. The 15C density is solved with the plain loop and checked
		/// against rectangular limits, with no warning level.
		/// </summary>
		public void Table60D (ref decimal den20, ref decimal degc, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = -1;
			vcfp = -1.00M;
			vcfc = -1.00M;

			int ix1 = (int)(den20 * 2.0M + 0.5M);
			ix1 *= 5;
			den20 = ix1 / 10.0M;
			int ix2 = degc > 0.0M ? 5 * (int)(degc * 20.0M + 0.5M) : 5 * (int)(degc * 20.0M - 0.5M);
			int indx = ix2 - 1500;
			int ntemp = 500;
			degc = ix2 / 100M;

			// *******************************************
			// Step 2. compute density at base temperature
			// *******************************************
			int ialf;
			int ivcfxx;
			int ix4 = ix1 * 100000;
			int ix3 = ix1 * 100;
			int ix5;
			int itemp = 0;

			do
			{
				itemp++;
				ix5 = ix3;
				ix3 = (ix3 + 5) / 10;
				ialf = luboilCoefftOfThermalExpansioninMetric(ix3);
				ivcfxx = 0;
				VolumeCorrectionfactorinMetric(ialf, ntemp, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref ix3, 1000);
			}
			while (Math.Abs(ix3 - ix5) >= 50 && itemp < 20);

			// *******************************
			// Step 3. Out-of-Range Conditions
			// *******************************
			ix1 = (ix3 + 50) / 100;
			if (ix1 < 8000 || ix1 > 11640)
				return;
			if (ix2 < -2000 || ix2 > 15000)
				return;

			// ****************************
			// Step 4. alpha value for CTL
			// ****************************
			ialf = luboilCoefftOfThermalExpansioninMetric(ix1 * 10);

			// ********************
			// Step 5. compute CTL
			// ********************
			AltVolumeCorrectionfactor(ialf, indx, ntemp, ref ivcfxx);
			iflag = 0;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Fahrenheit inverse in API gravity: the reading becomes a density, is solved to 60F as in
		/// Table23A, and is converted back to API. The range limits apply to the result, with the
		/// temperature ceiling set by the API band.
		/// </summary>
		public void Table5A (ref decimal api, ref decimal degf, int ihydro, ref decimal api60, ref int iflag)
		{
			// **********************************************************************
			// compute the API gravity at base temperature from Imperial input
			//
			// ** Input
			// api      : API
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// api60    : API at 60f
			// iflag    : -1 - out-of-range, 1 - warning
			//
			// ***********************************************************************
			const int indx0 = 600;
			int ix1;
			// ix1 is API in tenths, rounded half away from zero: 33.04 → (3304 + 5) / 10 = 330.
			ix1 = api >= 0.0M ? (int)(api * 100M + 5M) / 10 : (int)(api * 100M - 5M) / 10;
			api = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 1. compute deg.f offset (indx)
			// *******************************
			iflag = 0;
			int indx = ix2 - indx0;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int isg = 0;
			// api2Density gives the five-digit density; for API 33.0 that is 85933.
			api2Density(ix1, ref isg);
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// ***************
			// steps 4, 5, 6.
			// ***************
			int ix4 = isg * 10000;
			int xn = isg * 10;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				// ***************
				// Step 4. alpha value.
				int ialf = CrudeoilCoefftOfThermalExpansion(xn);
				// ***************
				// 5. ctl
				int ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				// ***************
				// 6
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 2 / 1000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);
			if (itemp >= 20)
				iflag = -1;
			// Bounds are tested on the 1e6-scale estimate before it is converted to API.
			if (xn > 1074982 || xn < 610627)
				iflag = -1;

			// ***************
			// 7
			xn = (xn + 5) / 10;
			// Back to API in hundredths: for xn 85933, 1413601980 / 85933 = 16450, minus 13150
			// gives 3300, and the rounding below gives 330, that is API 33.0.
			int iapi = 1413601980 / xn - 13150;
			iapi = iapi >= 0 ? (iapi + 5) / 10 : (iapi - 5) / 10;
			api60 = iapi * 0.1M;

			// ********************************************
			// Step 9. Out of Range Conditions
			// ********************************************
			if (ix2 < 0)
				iflag = -1;
			if (iapi < 0 || iapi > 1000)
				iflag = -1;
			if (iapi <= 400 && ix2 > 3000)
				iflag = -1;
			if (iapi > 400 && iapi <= 500 && ix2 > 2500)
				iflag = -1;
			if (iapi > 500 && ix2 > 2000)
				iflag = -1;

			// Warnings are raised only when nothing failed; API above 55.0 warns at any
			// temperature.
			if (iflag == 0)
			{
				if (iapi > 550)
					iflag = 1;
				if (iapi <= 400 && ix2 > 2500)
					iflag = 1;
				if (iapi > 400 && iapi <= 500 && ix2 > 2000)
					iflag = 1;
				if (iapi > 500 && ix2 > 1500)
					iflag = 1;
			}

			if (iflag == -1)
				api60 = -99.9M;
		}

		/// <summary>
		/// Refined version of Table5A, with the banded damping and 30-pass cap of Table23B.
		/// </summary>
		public void Table5B (ref decimal api, ref decimal degf, int ihydro, ref decimal api60, ref int iflag)
		{
			// **********************************************************************
			// compute the API gravity at base temperature from Imperial input
			//
			// ** Input
			// api      : API
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// api60    : API at 60f
			// iflag    : -1 - out-of-range, 1 - warning
			//
			// ***********************************************************************
			iflag = 0;

			int ix1 = api >= 0.0M ? (int)(api * 100M + 5M) / 10 : (int)(api * 100M - 5M) / 10;
			api = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 1. compute deg.f offset (indx)
			// *******************************
			const int indx0 = 600;
			int indx = ix2 - indx0;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int isg = 0;
			api2Density(ix1, ref isg);
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// ***************
			// steps 4, 5, 6.
			// ***************
			int ix4 = isg * 10000;
			int xn = isg * 10;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				// ***************
				// Step 4. alpha value.
				int ialf = RefinedoilCoefftOfThermalExpansion(xn);
				// ***************
				// 5. ctl
				int ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				// ***************
				// 6
				if (770400 < xn && xn < 787500)
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 6 / 1000;
				else
					xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) * 3 / 2000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 30);
			if (itemp >= 30)
				iflag = -1;
			if (xn > 1074982)
				iflag = -1;
			// The lower bound on the refined estimate is higher than the 610627 used in Table5A.
			if (xn < 652934)
				iflag = -1;

			// ***************
			// 7
			xn = (xn + 5) / 10;
			int iapi = 1413601980 / xn - 13150;
			iapi = iapi >= 0 ? (iapi + 5) / 10 : (iapi - 5) / 10;
			api60 = iapi / 10.0M;

			// ********************************************
			// Step 9. Out of Range Conditions
			// ********************************************
			if (ix2 < 0)
				iflag = -1;
			if (iapi < 0 || ix1 > 850)
				iflag = -1;
			if (iapi <= 400 && ix2 > 3000)
				iflag = -1;
			if (iapi > 400 && iapi <= 500 && ix2 > 2500)
				iflag = -1;
			if (iapi > 500 && ix2 > 2000)
				iflag = -1;

			if (iflag == 0)
			{
				if (iapi <= 400 && ix2 > 2500)
					iflag = 1;
				if (iapi > 400 && iapi <= 500 && ix2 > 2000)
					iflag = 1;
				if (iapi > 500 && ix2 > 1500)
					iflag = 1;
			}

			if (iflag == -1)
				api60 = -99.9M;
		}

		/// <summary>
		/// Lube version of Table5A, with plain damping, density bounds of 0.8–1.164 on the
		/// estimate, and only -1 or 0 as flags.
		/// </summary>
		public void Table5D (ref decimal api, ref decimal degf, int ihydro, ref decimal api60, ref int iflag)
		{
			// **********************************************************************
			// compute the API gravity at base temperature from Imperial input
			//
			// ** Input
			// api      : API
			// degf     : temperature in DegreeF 
			// ihydro   : switch for hydrometer (0 : on, else off)
			// ** Output
			// api60    : API at 60f
			// iflag    : -1 - out-of-range
			//
			// ***********************************************************************
			iflag = 0;

			// ihalf carries the sign so API is rounded half away from zero.
			int ihalf = api >= 0.0M ? 5 : -5;
			int ix1 = (int)(api * 100M + ihalf) / 10;
			api = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// ***********************************
			// Step 2. compute adjusted & rounded sg
			// ***********************************
			int isg = 0;
			api2Density(ix1, ref isg);
			if (ihydro == 0)
				hydrometerconstant(indx, ref isg);

			// ***************
			// steps 4, 5, 6.
			// ***************
			int ix4 = isg * 10000;
			int xn = isg * 10;
			int k1;
			int itemp = 0;
			do
			{
				itemp++;
				k1 = xn;
				xn = (xn + 5) / 10;
				// ***************
				// Step 4. alpha value.
				int ialf = luboilCoefftOfThermalExpansion(xn);
				// ***************
				// 5. ctl
				int ivcfxx = 0;
				VolumeCorrectionfactor(ialf, indx, ref ivcfxx);
				ivcfxx = (ivcfxx + 50) / 100;
				APIDivision(ix4, ivcfxx, ref xn, 1000);
				// ***************
				// 6
				xn = xn - (xn - k1) * ((1000000 - ivcfxx) / 1000) / 1000;
			}
			while (Math.Abs(xn - k1) >= 50 && itemp < 20);
			if (itemp >= 20)
				iflag = -1;
			if (xn > 1164000)
				iflag = -1;
			if (xn < 800000)
				iflag = -1;

			// ***************
			// 7
			xn = (xn + 5) / 10;
			int iapi = 1413601980 / xn - 13150;
			ihalf = iapi >= 0 ? 5 : -5;
			iapi = (iapi + ihalf) / 10;
			api60 = iapi * 0.1M;

			// ********************************************
			// Step 9. Out of Range Conditions
			// ********************************************
			if (iapi < -100 || ix1 > 450)
				iflag = -1;
			if (ix2 < 0 || ix2 > 3000)
				iflag = -1;

			if (iflag == -1)
				api60 = -99.9M;
		}

		/// <summary>
		/// Forward factors from API at 60F with the Crudeoil alpha. The range tests run first but
		/// do not stop the calculation; a -1 replaces both outputs only at the end.
		/// </summary>
		public void Table6A (ref decimal api60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = 0;

			int ix1 = api60 >= 0.0M ? (int)(api60 * 100M + 5M) / 10 : (int)(api60 * 100M - 5M) / 10;
			api60 = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 1. out of range conditions
			// *******************************
			if (ix1 < 0 || ix1 > 1000)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (ix1 <= 400 && ix2 > 3000)
				iflag = -1;
			if (ix1 > 400 && ix1 <= 500 && ix2 > 2500)
				iflag = -1;
			if (ix1 > 500 && ix2 > 2000)
				iflag = -1;

			// ************************************************
			// Step 2. compute adjusted & rounded sg/alpha values
			// ************************************************
			int isg = 0;
			// API in tenths becomes the five-digit density the alpha helper takes (330 → 85933).
			api2Density(ix1, ref isg);
			int ialf = CrudeoilCoefftOfThermalExpansion(isg);

			// *************************************************
			// Step 3. compute volumetric correction factor (vcf)
			// ***************************************************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			// Warning tests run only when no range test failed; API above 55.0 warns at any
			// temperature.
			if (iflag == 0)
			{
				if (ix1 > 550)
					iflag = 1;
				if (ix1 <= 400 && ix2 > 2500)
					iflag = 1;
				if (ix1 > 400 && ix1 <= 500 && ix2 > 2000)
					iflag = 1;
				if (ix1 > 500 && ix2 > 1500)
					iflag = 1;
			}

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}

			if (iflag == -1)
			{
				vcfp = -1.0000M;
				vcfc = -1.0000M;
			}
		}

		/// <summary>
		/// Refined version of Table6A, with an upper API limit of 85.0 and no high-API-only
		/// warning.
		/// </summary>
		public void Table6B (ref decimal api60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			int ix1 = api60 >= 0.0M ? (int)(api60 * 100M + 5M) / 10 : (int)(api60 * 100M - 5M) / 10;
			api60 = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			degf = ix2 / 10.0M;
			int indx = ix2 - 600;
			iflag = 0;

			// *******************************
			// Step 1. out of range conditions
			// *******************************
			if (ix1 < 0 || ix1 > 850)
				iflag = -1;
			if (ix2 < 0)
				iflag = -1;
			if (ix1 <= 400 && ix2 > 3000)
				iflag = -1;
			if (ix1 > 400 && ix1 <= 500 && ix2 > 2500)
				iflag = -1;
			if (ix1 > 500 && ix2 > 2000)
				iflag = -1;

			// ************************************************
			// Step 2. compute adjusted & rounded sg/alpha values
			// ************************************************
			int isg = 0;
			api2Density(ix1, ref isg);
			int ialf = RefinedoilCoefftOfThermalExpansion(isg);

			// *************************************************
			// Step 3. compute volumetric correction factor (vcf)
			// ***************************************************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			if (iflag == 0)
			{
				if (ix1 <= 400 && ix2 > 2500)
					iflag = 1;
				if (ix1 > 400 && ix1 <= 500 && ix2 > 2000)
					iflag = 1;
				if (ix1 > 500 && ix2 > 1500)
					iflag = 1;
			}

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		
			if (iflag == -1)
			{
				vcfp = -1.0000M;
				vcfc = -1.0000M;
			}
		}

		/// <summary>
		/// Alpha-input Fahrenheit factors, with the same flow, limits and warnings as Table24C.
		/// </summary>
		public void Table6C (ref decimal alf60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			vcfc = -1.0000M;
			vcfp = -1.0000M;
			iflag = -1;

			int ix1 = (int)(alf60 * 100000000M + 25M) / 50;
			ix1 = ix1 * 5;
			alf60 = ix1 / 10000000.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 2. out of range conditions
			// *******************************
			if (ix1 < 2700 || ix1 > 9300)
				return;
			if (ix2 < 0)
				return;
			if (ix1 <= 5100 && ix2 > 3000)
				return;
			if ((ix1 > 5100) && (ix1 <= 5300) && ix2 > 2500)
				return;
			if ((ix1 > 5300) && ix2 > 2000)
				return;

			int ialf = ix1;
			int indx = ix2 - 600;
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			iflag = 0;
			if (ix1 <= 5100 && ix2 > 2500)
				iflag = 1;
			if ((ix1 > 5100) && (ix1 <= 5300) && ix2 > 2000)
				iflag = 1;
			if ((ix1 > 5300) && ix2 > 1500)
				iflag = 1;

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}
		}

		/// <summary>
		/// Lube version of Table6A, with rectangular limits of -10.0 to 45.0 API and 0–300.0F and
		/// no warning level.
		/// </summary>
		public void Table6D (ref decimal api60, ref decimal degf, ref decimal vcfc, ref decimal vcfp, ref int iflag)
		{
			iflag = 0;
			decimal aaa = api60 >= 0.0M ? 0.5M : -0.5M;
			// api60 × 10 is rounded directly to tenths with a sign-following half step: 25.36 →
			// (int)(254.1) = 254.
			int ix1 = (int)(api60 * 10.0M + aaa);
			api60 = ix1 / 10.0M;
			int ix2 = degf >= 0.0M ? (int)(degf * 100M + 5M) / 10 : (int)(degf * 100M - 5M) / 10;
			int indx = ix2 - 600;
			degf = ix2 / 10.0M;

			// *******************************
			// Step 1. out of range conditions
			// *******************************
			if (ix1 < -100 || ix1 > 450)
				iflag = -1;
			if (ix2 < 0 || ix2 > 3000)
				iflag = -1;

			// ************************************************
			// Step 2. compute adjusted & rounded sg/alpha values
			// ************************************************
			int isg = 0;
			api2Density(ix1, ref isg);
			int ialf = luboilCoefftOfThermalExpansion(isg);

			// *************************************************
			// Step 3. compute volumetric correction factor (vcf)
			// ***************************************************
			int ivcfxx = 0;
			VolumeCorrectionfactor(ialf, indx, ref ivcfxx);

			vcfp = (decimal)((ivcfxx / 1000 + 5) / 10) / 10000.0M;

			if (ivcfxx < 100000000)
			{
				vcfc = (decimal)((ivcfxx / 100 + 5) / 10) / 100000.0M;
			}
			else
			{
				vcfc = vcfp;
			}

			if (iflag == -1)
			{
				vcfp = -1.0000M;
				vcfc = -1.0000M;
			}
		}
		
		/********************************************/
		
		private void APIMultiplication(int ix, int iy, ref int iz, int iscale)
		{
			// Multiplication: iz = ix * iy at the given scale
			int xhi = ix / iscale;
			// Returns ix × iy / iscale², rounded, without forming the full product, by splitting
			// each operand into a high part and a low part below iscale. With iscale 10000,
			// 8575000 × 9990120 splits into 857/5000 and 999/120. The cross terms give 102840 +
			// 4995000 + 60 = 5097900, which rounds to 510, and 857 × 999 = 856143 brings iz to
			// 856653.
			int xlo = ix - (iscale * xhi);
			int yhi = iy / iscale;
			int ylo = iy - (iscale * yhi);

			// The low-by-low product is reduced by iscale before adding, so its fraction is
			// truncated. Every partial product must itself fit in an int, which bounds the
			// operands callers may pass.
			int iz2 = (xhi * ylo) + (yhi * xlo) + ((xlo * ylo) / iscale);
			// Adding iscale / 2 rounds half up for positive sums; for negative sums integer
			// division truncates toward zero instead.
			iz = ((iz2 + (iscale / 2)) / iscale) + (xhi * yhi);
		}

		private void APIDivision(int inum, int idenom, ref int ires, int iscale)
		{
			// Division: ires = inum / idenom at the given scale
			int ires1 = inum / idenom;
			// Long division at scale iscale: the integer quotient comes first, then the remainder
			// is scaled up and divided again, so ires = inum × iscale / idenom, truncated. For
			// 856460000 / 991846 the quotient is 863 with remainder 496902, and 496902 × 1000 /
			// 991846 = 500, so ires = 863500. The remainder times iscale must fit in an int.
			int irem = ((inum - (ires1 * idenom)) * iscale) / idenom;
			ires = (ires1 * iscale) + irem;
		}

		private void VolumeCorrectionfactor(int ialf, int idt, ref int ivcf)
		{
			// *******************************
			// compute vcf based on alpha/temp
			// *******************************
			int a;
			int b;
			int c;
			int d;
			int e;
			int f;

			// iaa is alpha × dt at 1e8 scale, from alpha held × 1e7 times tenths of a degree. For
			// example, ialf 4648 and idt 175 give 813400, that is 0.008134.
			int iaa = ialf * idt;

			// ibb is 0.8 × iaa; dividing by 5 before multiplying by 4 drops up to 4 units: 813400
			// → 650720.
			int ibb = iaa / 5 * 4;

			// ibb becomes iaa × 0.8 × iaa at 1e8 scale (813400 × 650720 / 1e8 ≈ 5293). Reusing ibb
			// as the output works because iy is passed by value.
			APIMultiplication(iaa, ibb, ref ibb, 10000);

			// icc = −alpha·dt·(1 + 0.8·alpha·dt) at 1e8 scale; in the example −813400 − 5293 =
			// −818693.
			int icc = -iaa - ibb;

			// The factor is exp(icc) by its Taylor series at 1e8 scale. a = 1 + x, and each later
			// term is the previous one times x divided by the next integer, so b = x²/2, c = x³/6
			// and so on up to f = x⁶/720.
			a = (100000000 + icc);
			f = 0;
			e = f;
			d = f;
			c = f;
			b = f;

			APIMultiplication(icc, icc, ref b, 10000);
			b = b / 2;
			APIMultiplication(icc, b, ref c, 10000);
			c = c / 3;
			APIMultiplication(icc, c, ref d, 10000);
			d = d / 4;
			APIMultiplication(icc, d, ref e, 10000);
			e = e / 5;
			APIMultiplication(icc, e, ref f, 10000);
			f = f / 6;

			// In the example a = 99181307, b ≈ 3351 and c ≈ −9, and the rest round to 0, so ivcf ≈
			// 99184650, a factor of about 0.99185.
			ivcf = a + b + c + d + e + f;
		}
		
		private void VolumeCorrectionfactorinMetric(int ialf, int idt, ref int ivcf)
		{
			// *******************************
			// compute vcf based on alpha/temp
			// *******************************
			int a, b, c, d, e, f;

			// Metric offsets are in hundredths of a degree, so dividing by 10 brings alpha × dt
			// back to 1e8 scale; the rest matches VolumeCorrectionfactor.
			int iaa = ialf * idt / 10;

			int ibb = iaa / 5 * 4;

			APIMultiplication(iaa, ibb, ref ibb, 10000);

			int icc = -iaa - ibb;
			a = (100000000 + icc);
			f = 0;
			e = f;
			d = f;
			c = f;
			b = f;

			APIMultiplication(icc, icc, ref b, 10000);
			b = b / 2;
			APIMultiplication(icc, b, ref c, 10000);
			c = c / 3;
			APIMultiplication(icc, c, ref d, 10000);
			d = d / 4;
			APIMultiplication(icc, d, ref e, 10000);
			e = e / 5;
			APIMultiplication(icc, e, ref f, 10000);
			f = f / 6;

			ivcf = a + b + c + d + e + f;
		}
	
		private void CalculateAlpha(int irho, int k0, int k1, ref int ialf)
		{
			// Computes alpha × 1e7 as k1 × 1e4 / irho + k0 × 1e7 / irho², with irho a five-digit
			// density. yint is k1 × 1000 / irho at scale 10000, slope is k0 × 100 / irho at scale
			// 10000, and lint divides slope by irho once more.
			int ivcfxx = k1 * 1000;
			int yint = 0;
			APIDivision(ivcfxx, irho, ref yint, 10000);
			ivcfxx = k0 * 100;
			int slope = 0;
			APIDivision(ivcfxx, irho, ref slope, 10000);
			int lint = 0;
			APIDivision(slope, irho, ref lint, 10000);
			// The sum is rounded to whole units. For irho 85665 with the Crudeoil constant, yint
			// is 0, slope is 39817393 and lint is 4648035, so ialf = (4648035 + 500) / 1000 =
			// 4648.
			ialf = (yint + lint + 500) / 1000;
		}

		#region Method - api2Density
		// return density as 'int' for a given api value 'iapi'
		private void api2Density(int iapi, ref int irho)
		{
			// irho is a constant divided by (iapi + 1315), rounded to five digits: iapi 330 gives
			// 1413601980 / 1645 = 859332, then (859332 + 5) / 10 = 85933.
			int ia = iapi + 1315; // API value rounded at 1 decimal
			irho = (1413601980 / ia + 5) / 10;
		}
		#endregion

		#region Method - hydrometerconstantinMetric
		/**********************************************/
		private void hydrometerconstantinMetric(int idt, ref int irhot)
		{
			// compute corrected density from measured density
			int aaa = idt > 0 ? 5 : -5;

			// *******************************
			// compute hydrometer terms based on temp
			int fhydro1 = (2300 * idt + aaa) / 10;
			int fhydro2 = (2 * idt * idt + 500) / 1000;
			int fhydro = 1000000000 - fhydro1 - fhydro2;

			aaa = irhot * 10;

			APIMultiplication(aaa, fhydro, ref irhot, 10000);
			irhot = (irhot + 50) / 100;
		}
		#endregion
		
		#region Method - hydrometerconstant
		/***********************************************/
		private void hydrometerconstant(int idt, ref int irhot)
		{
			// compute corrected density from measured density
			int aaa = idt >= 0 ? 50 : -50;

			// For idt 175: (127800 × 175 + 50) / 100 = 223650 and (62 × 30625 + 500) / 1000 =
			// 1899, so fhydro = 999774451. A reading of 85665 becomes 856650 × 999774451 / 1e8 ≈
			// 8564568, rounded to 85646.
			int fhydro1 = (127800 * idt + aaa) / 100;
			int fhydro2 = (62 * idt * idt + 500) / 1000;
			int fhydro = 1000000000 - fhydro1 - fhydro2;

			aaa = irhot * 10;
			APIMultiplication(aaa, fhydro, ref irhot, 10000);
			irhot = (irhot + 50) / 100;
		}
		#endregion
		
		/**********************************************/
		private int CrudeoilCoefftOfThermalExpansioninMetric(int irho15)
		{
			int ialf = 0;
			// The Crudeoil metric alpha uses only the 1/irho² term.
			CalculateAlpha(irho15, 6139723, 0, ref ialf);
			return ialf;
		}

		private int RefinedoilCoefftOfThermalExpansioninMetric(int irho15)
		{
			int ialf = 0;
			// Four density bands at 1e2 scale cover every value exactly once: up to 77036,
			// strictly between 77036 and 78753, 78753 to 83830, and above 83830. The middle band
			// uses its own formula below.
			if (irho15 <= 77036)
			{
				CalculateAlpha(irho15, 3464228, 43880, ref ialf);
			}
			if ((78753 <= irho15) && (irho15 <= 83830))
			{
				CalculateAlpha(irho15, 5945418, 0, ref ialf);
			}
			if ((83830 < irho15))
			{
				CalculateAlpha(irho15, 1869696, 48620, ref ialf);
			}
			if ((77036 < irho15) && (irho15 < 78753))
			{
				int c, b;
				c = b = 0;
				// b = 26803206 × 1e4 / irho, then scaled by 10, and c = b × 1e4 / irho rounded by
				// 10, about 26803206 × 1e8 / irho². Alpha is then (c − 336312) / 10, rounded.
				APIDivision(26803206, irho15, ref b, 10000);
				b *= 10;

				APIDivision(b, irho15, ref c, 10000);
				c = (c + 5) / 10;

				ialf = (-336312 + c + 5) / 10;
			}
			return ialf;
		}

		private int luboilCoefftOfThermalExpansioninMetric(int irho15)
		{
			int ialf = 0;

			// With k0 zero, only the 1/irho term is used.
			CalculateAlpha(irho15, 0, 62780, ref ialf);

			return ialf;
		}

		/******************************************/
		private int CrudeoilCoefftOfThermalExpansion(int irho60)
		{
			int ialf = 0;
			// Fahrenheit crude alpha, with the same shape as the metric one but its own constant.
			CalculateAlpha(irho60, 3410957, 0, ref ialf);
			return ialf;
		}

		/******************************************/
		private int RefinedoilCoefftOfThermalExpansion(int irho60)
		{
			int ialf = 0;
			// Same four bands and middle-band formula as the metric refined helper, with
			// Fahrenheit constants.
			if (irho60 <= 77036)
			{
				CalculateAlpha(irho60, 1924571, 24380, ref ialf);
			}
			if ((78753 <= irho60) && (irho60 <= 83830))
			{
				CalculateAlpha(irho60, 3303010, 0, ref ialf);
			}
			if ((83830 < irho60))
			{
				CalculateAlpha(irho60, 1038720, 27010, ref ialf);
			}
			if ((77036 < irho60) && (irho60 < 78753))
			{
				int c, b;
				c = b = 0;
				APIDivision(14890670, irho60, ref b, 10000);
				b *= 10;

				APIDivision(b, irho60, ref c, 10000);
				c = (c + 5) / 10;

				ialf = (-186840 + c + 5) / 10;
			}
			return ialf;
		}

		/******************************************/
		private int luboilCoefftOfThermalExpansion(int irho60)
		{
			int ialf = 0;

			CalculateAlpha(irho60, 0, 34878, ref ialf);

			return ialf;
		}

		#region Method - AltVolumeCorrectionfactor
		/********* vcf at base and temp t *dt ******/

		private void AltVolumeCorrectionfactor(int ialf, int idt, int idtb, ref int ivcf)
		{
			int a, b, c, d, e, f;

			// Builds the exponent for the offset idt as VolumeCorrectionfactorinMetric does and
			// keeps it negated in idd. It then adds the same term for the base offset idtb, so the
			// series below gives factor(idt) / factor(idtb).
			int iaa = ialf * idt / 10;
			int ibb = iaa / 5 * 4;
			int icc = 0;
			APIMultiplication(iaa, ibb, ref icc, 10000);

			int idd = -iaa - icc;

			// icc is reused as the output for the base term.
			iaa = ialf * idtb / 10;
			ibb = iaa / 5 * 4;
			APIMultiplication(iaa, ibb, ref icc, 10000);

			// idd is −A(idt) + A(idtb); when idt equals idtb it is 0 and the factor is exactly
			// 1e8.
			idd = idd + iaa + icc;
			a = (100000000 + idd);

			f = 0;
			e = f;
			d = f;
			c = f;
			b = f;
			
			// Same sixth-order exponential series as VolumeCorrectionfactor.
			APIMultiplication(idd, idd, ref b, 10000);
			b /= 2;
			APIMultiplication(idd, b, ref c, 10000);
			c /= 3;
			APIMultiplication(idd, c, ref d, 10000);
			d /= 4;
			APIMultiplication(idd, d, ref e, 10000);
			e /= 5;
			APIMultiplication(idd, e, ref f, 10000);
			f /= 6;

			ivcf = a + b + c + d + e + f;
		}
		#endregion

		#region Method - hydrometercorrection
		/*  ****  density correction due to hydrometer effect. ***** */
		/* hydrometers are calibrated at different base temp. */
		/* return corrected density */

		private void hydrometercorrection(int idt, int idtb, ref int irhot)
		{
			// hydroi and hydrob are the metric linear-plus-quadratic hydrometer terms for the
			// reading offset and the base offset, each built as in hydrometerconstantinMetric.
			int aaa = (idt > 0) ? 5 : -5;
			int hydroi = (2300 * idt + aaa) / 10 + (2 * idt * idt + 500) / 1000;

			aaa = (idtb > 0) ? 5 : -5;
			int hydrob = (2300 * idtb + aaa) / 10 + (2 * idtb * idtb + 500) / 1000;

			// Only the difference from the base term enters the factor, so a reading taken at the
			// base offset is left unchanged.
			hydroi = hydroi - hydrob;

			// The last term is a small product of the difference and the base term, each reduced
			// by 1000 before multiplying so the product stays inside int.
			int fhydro = 1000000000 - hydroi - (hydroi / 1000) * (hydrob / 1000) / 1000;

			aaa = irhot * 10;
			
			APIMultiplication(aaa, fhydro, ref irhot, 10000);
			
			// Applied as in hydrometerconstantinMetric: density × fhydro / 1e9 at the input scale.
			irhot = (irhot + 50) / 100;
		}
		#endregion
	}
}
