using System;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Calculation.Core {
	/// <summary>
	/// Gas mass flow through a choked orifice. The setters must be called in order:
	/// IsentropicExpansionFactor before UpstreamPressure, because the pressure check reads m_k.
	/// </summary>
	public class ChokedFlowCalc {
        /*
         * The Universal Gas Constant - A constant term in the process of calculation
         */
        private decimal m_R;

		private decimal? m_row; // Real Gas Density

		private decimal m_k; // Isentropic Expansion Factor

		private decimal? m_P; //Upstream flowing Pressure

        /*
         * The coefficient of flow to account for energy losses between the
         * pipe & the lid through which giass is flowing through. This is
         * atleast 80% for a convergent nozzle
         */
		private decimal m_C;

		/// <summary>
		/// The constructor sets this to 101325, in Pa, matching the upstream pressure unit. It is
		/// used in the choked check and in the exception text.
		/// </summary>
		private decimal m_AbsoluteDownstreamPressure = new decimal (1013250) / 10;

		private decimal? m_A; // Area of the cross-section of discharge hole. m^2

		private decimal m_Z; // Compressibility Factor

		private decimal? m_T; // Gas Temperature in Kelvin

		private decimal? m_M; // Molar mass (molecular weight) of gas

        #region Setters And Getters

		public decimal? RealGasDensity {
			set { m_row = value; }
		}

		public UnitValue RealGasDensityWithUnit {
			set {
				m_row = UnitConverterCache.Convert (value.Uom, "kg/m3", value.Value);
			}
		}

		public decimal IsentropicExpansionFactor {
			set { m_k = value; }
		}

		public decimal? UpstreamPressure {
			set {
				// Critical ratio ((k+1)/2)^(k/(k-1)). With the default k of 1.307 it is about
				// 1.84. The incoming value is compared against this ratio multiplied by the
				// downstream pressure.
				decimal a = (decimal)Math.Pow((double)((m_k +1)/2), (double)(m_k/ (m_k -1)));

				if (value < a * m_AbsoluteDownstreamPressure) {
					throw new Exception(@"Choked flow usually occurs when the Upstream " +
						@"Pressure is at least " + a.ToString()+ " times as high as " 
						+ m_AbsoluteDownstreamPressure.ToString());
				}
				m_P = value;
			}
		}

		public UnitValue UpstreamPressureWithUnit {
			set {
				UpstreamPressure = UnitConverterCache.Convert (
                    value.Uom, "Pa", value.Value);
			}
		}

		public decimal CoefficientOfDischarge {
			set { m_C = value; }
		}

		/*  
         * Calculates / Assigns the area of cross-section of the discharge
         * hole. The D value is assumed to be in - Metres
         */ 
		public decimal?  DischargeHoleDiameter {
			set {
				// A = pi * D^2 / 4. For example, D 0.01 m gives 7.854e-5 m^2. A null diameter
				// leaves the area null, so the mass flow comes out null.
				decimal? temp_term = 3.14159265358979m * value;
				decimal? temp_term_2 = temp_term * value;
                decimal divisor = 4;
				m_A = temp_term_2 / (divisor);
			}
		}

		public UnitValue DischargeHoleDiameterWithUnit {
			set {
				DischargeHoleDiameter = UnitConverterCache.Convert (
                    value.Uom, "m", value.Value);
			}
		}

		public decimal CompressibilityFactor {
			set { m_Z = value; }
		}

		public decimal GasTemperature {
			set { m_T = value; }
		}

		public UnitValue GasTemperatureWithUnit {
			set {
				m_T = UnitConverterCache.Convert (value.Uom, "K", value.Value);
			}
		}

		public decimal? GasMolecularMass {
			set { m_M = value; }
		}

        public UnitValue GasMolecularMassWithUnit
        {
			set {
				GasMolecularMass = UnitConverterCache.Convert (value.Uom, "kg/mol", 
                    value.Value);
			}
		}

        #endregion

		public decimal? MassFlowRate {
			get {
				// Guage Pressure, associated with Upstream Density, is assumed
                // to be Zero

                decimal? massFlowRate = 0;
				// sqrt((2/(k+1))^((k+1)/(k-1))). With k at exactly 1 the exponent divides by zero
				// and throws DivideByZeroException.
				decimal term1 = (decimal) Math.Sqrt(Math.Pow(
                                 (double)(2 / (m_k + 1)), (double)((m_k + 1) / (m_k - 1))));

                // The branch uses the density form when a nonzero density has been set. When it is
                // still 0 or null, the ideal-gas form with M, Z, R and T is used.
                if (m_row != null && m_row != 0)
                {
                    decimal? term2 =  m_C * m_A;
                    decimal? term3 = m_k * m_row;
                    decimal? term4 = term3 * m_P;
                    decimal term5 = (decimal)Math.Sqrt((double) term4);
					
                    decimal? term6 = term2 * term5;
					massFlowRate = term6 * term1;
				}
                else
                {
					decimal? term2 = m_C * m_A;

					decimal? term3 = term2 * m_P;

					decimal? term4 = m_k * m_M;

					// A compressibility factor left at 0 throws DivideByZeroException here.
					decimal? term5 = term4 / m_Z;

					decimal? term6 = term5 / m_R;

					decimal? term7 = term6 / m_T;

					decimal term8 = (decimal)Math.Sqrt((double) term7);

					decimal? term9 = term3 * term8;

					massFlowRate = term9 * term1;
				}
				return massFlowRate;
			}
		}

		public ChokedFlowCalc ()
		{
			// The universal gas constant is in J/(mol K), so molar mass must be in kg/mol, which
			// matches the unit conversion in GasMolecularMassWithUnit.
			m_R = 8.31450m;

			m_row = 0;

			m_k = 1.3070m;

			m_AbsoluteDownstreamPressure = 101325m; // In Pa

		}
	}	
}
