/*
 * Holds one decimal fraction for each ComponentMolecule value and copies those fractions between
 * the class and a DataRow, using either the mole-fraction or the mass-fraction columns named by a
 * CompAnalysisColRef. A static list of every enum value ensures that each instance, whether built
 * empty or loaded from a row, has a key for every component. Load fills the values, and also sets
 * the rounding precision that the parameterless Normalize uses. Save writes the values back to the
 * same column set. Between those two steps, callers can read the total, sum the hydrocarbons, set
 * single values or rescale all values through the indexer, SetFraction and Normalize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation.Core
{
    public class ComponentFractionDictionary
    {
        /// <summary>
        /// Every ComponentMolecule value in enum order, so every instance iterates and keys its
        /// fractions in the same order.
        /// </summary>
        private static List<ComponentMolecule> _componentMolecules;

        /// <summary>
        /// The components that GetHydrocarbonFraction adds up; H2, N2, CO2, H2S, H2O, He, Ar, O2
        /// and CO are left out of that sum.
        /// </summary>
        public static readonly ComponentMolecule[] HydrocarbonComponents = 
        {
            ComponentMolecule.C1,
            ComponentMolecule.C2,
            ComponentMolecule.C3,
            ComponentMolecule.IC4,
            ComponentMolecule.NC4,
            ComponentMolecule.IC5,
            ComponentMolecule.NC5,
            ComponentMolecule.C6,
            ComponentMolecule.C7,
            ComponentMolecule.C8,
            ComponentMolecule.C9,
            ComponentMolecule.C10,
            ComponentMolecule.CPlus
        };

        static ComponentFractionDictionary()
        {
            _componentMolecules = new List<ComponentMolecule>();

            foreach (var comp in Enum.GetValues(typeof(ComponentMolecule)))
            {
                _componentMolecules.Add((ComponentMolecule)comp);
            }
        }

        public enum FractionType
        {
            Mole,
            Mass
        }

        /// <summary>
        /// The _lookup field initializer runs before this body, so the dictionary already exists
        /// here and receives every component at 0.
        /// </summary>
        public ComponentFractionDictionary()
        {
            foreach (var comp in _componentMolecules)
            {
                _lookup.Add(comp, 0);
            }
        }

        public ComponentFractionDictionary(DataRow row, CompAnalysisColRef colRef, FractionType fractionType)
        {
            _Load(row, colRef, fractionType);
        }

        public void Load(DataRow row, CompAnalysisColRef colRef, FractionType fractionType)
        {
            _Load(row, colRef, fractionType);
        }

        /// <summary>
        /// Writes only the 22 components that have a column in colRef; any other enum member stays
        /// out of the row. A fractionType other than Mole or Mass writes nothing.
        /// </summary>
        public void Save(DataRow row, CompAnalysisColRef colRef, FractionType fractionType)
        {
            switch (fractionType)
            {
                case FractionType.Mole:
                    row[colRef.h2_mol_frac] = _lookup[ComponentMolecule.H2];
                    row[colRef.n2_mol_frac] = _lookup[ComponentMolecule.N2];
                    row[colRef.co2_mol_frac] = _lookup[ComponentMolecule.CO2];
                    row[colRef.h2s_mol_frac] = _lookup[ComponentMolecule.H2S];
                    row[colRef.h2o_mol_frac] = _lookup[ComponentMolecule.H2O];
                    row[colRef.he_mol_frac] = _lookup[ComponentMolecule.He];
                    row[colRef.ar_mol_frac] = _lookup[ComponentMolecule.Ar];
                    row[colRef.o2_mol_frac] = _lookup[ComponentMolecule.O2];
                    row[colRef.co_mol_frac] = _lookup[ComponentMolecule.CO];
                    row[colRef.c1_mol_frac] = _lookup[ComponentMolecule.C1];
                    row[colRef.c2_mol_frac] = _lookup[ComponentMolecule.C2];
                    row[colRef.c3_mol_frac] = _lookup[ComponentMolecule.C3];
                    row[colRef.ic4_mol_frac] = _lookup[ComponentMolecule.IC4];
                    row[colRef.nc4_mol_frac] = _lookup[ComponentMolecule.NC4];
                    row[colRef.ic5_mol_frac] = _lookup[ComponentMolecule.IC5];
                    row[colRef.nc5_mol_frac] = _lookup[ComponentMolecule.NC5];
                    row[colRef.c6_mol_frac] = _lookup[ComponentMolecule.C6];
                    row[colRef.c7_mol_frac] = _lookup[ComponentMolecule.C7];
                    row[colRef.c8_mol_frac] = _lookup[ComponentMolecule.C8];
                    row[colRef.c9_mol_frac] = _lookup[ComponentMolecule.C9];
                    row[colRef.c10_mol_frac] = _lookup[ComponentMolecule.C10];
                    row[colRef.cp_mol_frac] = _lookup[ComponentMolecule.CPlus];
                    break;
                case FractionType.Mass:
                    row[colRef.h2_mass_frac] = _lookup[ComponentMolecule.H2];
                    row[colRef.n2_mass_frac] = _lookup[ComponentMolecule.N2];
                    row[colRef.co2_mass_frac] = _lookup[ComponentMolecule.CO2];
                    row[colRef.h2s_mass_frac] = _lookup[ComponentMolecule.H2S];
                    row[colRef.h2o_mass_frac] = _lookup[ComponentMolecule.H2O];
                    row[colRef.he_mass_frac] = _lookup[ComponentMolecule.He];
                    row[colRef.ar_mass_frac] = _lookup[ComponentMolecule.Ar];
                    row[colRef.o2_mass_frac] = _lookup[ComponentMolecule.O2];
                    row[colRef.co_mass_frac] = _lookup[ComponentMolecule.CO];
                    row[colRef.c1_mass_frac] = _lookup[ComponentMolecule.C1];
                    row[colRef.c2_mass_frac] = _lookup[ComponentMolecule.C2];
                    row[colRef.c3_mass_frac] = _lookup[ComponentMolecule.C3];
                    row[colRef.ic4_mass_frac] = _lookup[ComponentMolecule.IC4];
                    row[colRef.nc4_mass_frac] = _lookup[ComponentMolecule.NC4];
                    row[colRef.ic5_mass_frac] = _lookup[ComponentMolecule.IC5];
                    row[colRef.nc5_mass_frac] = _lookup[ComponentMolecule.NC5];
                    row[colRef.c6_mass_frac] = _lookup[ComponentMolecule.C6];
                    row[colRef.c7_mass_frac] = _lookup[ComponentMolecule.C7];
                    row[colRef.c8_mass_frac] = _lookup[ComponentMolecule.C8];
                    row[colRef.c9_mass_frac] = _lookup[ComponentMolecule.C9];
                    row[colRef.c10_mass_frac] = _lookup[ComponentMolecule.C10];
                    row[colRef.cp_mass_frac] = _lookup[ComponentMolecule.CPlus];
                    break;
            }
        }

        /// <summary>
        /// Builds a component-to-column map for the chosen fraction type, then rebuilds _lookup
        /// from the row. A component with no mapped column, a null row, or a fractionType other
        /// than Mole or Mass gives 0 for that component.
        /// </summary>
        private void _Load(DataRow row, CompAnalysisColRef colRef, FractionType fractionType)
        {
            var colLU = new Dictionary<ComponentMolecule, int>();
            // A fresh definition object is created on each load; only the decimals of its C1 field
            // are read, and that value sets the precision for every component.
            var compAnalDef = new CompAnalysisDef();

            switch (fractionType)
            {
                case FractionType.Mole:
                    colLU.Add(ComponentMolecule.H2, colRef.h2_mol_frac);
                    colLU.Add(ComponentMolecule.N2, colRef.n2_mol_frac);
                    colLU.Add(ComponentMolecule.CO2, colRef.co2_mol_frac);
                    colLU.Add(ComponentMolecule.H2S, colRef.h2s_mol_frac);
                    colLU.Add(ComponentMolecule.H2O, colRef.h2o_mol_frac);
                    colLU.Add(ComponentMolecule.He, colRef.he_mol_frac);
                    colLU.Add(ComponentMolecule.Ar, colRef.ar_mol_frac);
                    colLU.Add(ComponentMolecule.O2, colRef.o2_mol_frac);
                    colLU.Add(ComponentMolecule.CO, colRef.co_mol_frac);
                    colLU.Add(ComponentMolecule.C1, colRef.c1_mol_frac);
                    colLU.Add(ComponentMolecule.C2, colRef.c2_mol_frac);
                    colLU.Add(ComponentMolecule.C3, colRef.c3_mol_frac);
                    colLU.Add(ComponentMolecule.IC4, colRef.ic4_mol_frac);
                    colLU.Add(ComponentMolecule.NC4, colRef.nc4_mol_frac);
                    colLU.Add(ComponentMolecule.IC5, colRef.ic5_mol_frac);
                    colLU.Add(ComponentMolecule.NC5, colRef.nc5_mol_frac);
                    colLU.Add(ComponentMolecule.C6, colRef.c6_mol_frac);
                    colLU.Add(ComponentMolecule.C7, colRef.c7_mol_frac);
                    colLU.Add(ComponentMolecule.C8, colRef.c8_mol_frac);
                    colLU.Add(ComponentMolecule.C9, colRef.c9_mol_frac);
                    colLU.Add(ComponentMolecule.C10, colRef.c10_mol_frac);
                    colLU.Add(ComponentMolecule.CPlus, colRef.cp_mol_frac);
                    // Sets the precision that Normalize() uses later; in the fallthrough case for
                    // an unknown type, the previous or default 8 is kept.
                    _fracDecimals = (compAnalDef as CompAnalysisDef).C1MolFrac.Decimals;
                    break;
                case FractionType.Mass:
                    colLU.Add(ComponentMolecule.H2, colRef.h2_mass_frac);
                    colLU.Add(ComponentMolecule.N2, colRef.n2_mass_frac);
                    colLU.Add(ComponentMolecule.CO2, colRef.co2_mass_frac);
                    colLU.Add(ComponentMolecule.H2S, colRef.h2s_mass_frac);
                    colLU.Add(ComponentMolecule.H2O, colRef.h2o_mass_frac);
                    colLU.Add(ComponentMolecule.He, colRef.he_mass_frac);
                    colLU.Add(ComponentMolecule.Ar, colRef.ar_mass_frac);
                    colLU.Add(ComponentMolecule.O2, colRef.o2_mass_frac);
                    colLU.Add(ComponentMolecule.CO, colRef.co_mass_frac);
                    colLU.Add(ComponentMolecule.C1, colRef.c1_mass_frac);
                    colLU.Add(ComponentMolecule.C2, colRef.c2_mass_frac);
                    colLU.Add(ComponentMolecule.C3, colRef.c3_mass_frac);
                    colLU.Add(ComponentMolecule.IC4, colRef.ic4_mass_frac);
                    colLU.Add(ComponentMolecule.NC4, colRef.nc4_mass_frac);
                    colLU.Add(ComponentMolecule.IC5, colRef.ic5_mass_frac);
                    colLU.Add(ComponentMolecule.NC5, colRef.nc5_mass_frac);
                    colLU.Add(ComponentMolecule.C6, colRef.c6_mass_frac);
                    colLU.Add(ComponentMolecule.C7, colRef.c7_mass_frac);
                    colLU.Add(ComponentMolecule.C8, colRef.c8_mass_frac);
                    colLU.Add(ComponentMolecule.C9, colRef.c9_mass_frac);
                    colLU.Add(ComponentMolecule.C10, colRef.c10_mass_frac);
                    colLU.Add(ComponentMolecule.CPlus, colRef.cp_mass_frac);
                    _fracDecimals = (compAnalDef as CompAnalysisDef).C1MassFrac.Decimals;
                    break;
            }

            // Clearing is needed because Dictionary.Add throws on a duplicate key, and the
            // constructors or earlier loads have already filled every component.
            _lookup.Clear();

            foreach (var comp in _componentMolecules)
            {
                decimal value;

                if (row != null && colLU.TryGetValue(comp, out var col))
                {
                    // A DBNull cell gives 0, because `as decimal?` returns null for any value that
                    // is not a boxed decimal. A boxed double or string also becomes 0 rather than
                    // being converted.
                    value = row[col] as decimal? ?? 0;
                }
                else
                {
                    value = 0;
                }

                _lookup.Add(comp, value);
            }
        }

        /// <summary>
        /// Adds the 13 hydrocarbon entries. For example, C1 = 0.8, C2 = 0.1 and N2 = 0.1 return
        /// 0.9, because N2 is not counted.
        /// </summary>
        public decimal GetHydrocarbonFraction()
        {
            decimal HCFrac = 0;

            foreach (var hc in HydrocarbonComponents)
            {
                HCFrac = HCFrac + _lookup[hc];
            }

            return HCFrac;
        }

        /// <summary>
        /// Adds every stored fraction and compares the total exactly with 1, with no tolerance.
        /// Because decimal arithmetic is exact, 0.3333 + 0.3333 + 0.3334 passes. Three values of
        /// 0.33333333 add up to 0.99999999 and fail until Normalize adjusts them.
        /// </summary>
        public bool IsValid
        {
            get
            {
                decimal total = 0;

                foreach (var value in _lookup.Values)
                {
                    total = total + value;
                }

                return total == 1;
            }
        }

        /// <summary>
        /// Uses the precision set by the last Load, or 8 for an instance built with the
        /// parameterless constructor.
        /// </summary>
        public void Normalize()
        {
            Normalize(_fracDecimals);
        }

        public void Normalize(int decimals)
        {
            // Copies the fractions into an X1ValueRange so that its Split routine can spread a
            // total of 1 across them at the requested number of decimals, in
            // SplitRoundMode.Largest.
            var lookup = new X1ValueRange<ComponentMolecule>();

            foreach (var comp in _lookup.Keys)
            {
                lookup[comp] = _lookup[comp];
            }

            // The cast throws InvalidCastException if Split returns any type other than
            // X1ValueRange<ComponentMolecule>.
            lookup = (X1ValueRange<ComponentMolecule>) lookup.Split(1, decimals, SplitRoundMode.Largest);

            // Only the indexes that the split range reports are written back, and a null entry
            // becomes 0. Any component that Indexes() leaves out keeps its value from before
            // normalization.
            foreach (var comp in lookup.Indexes())
            {
                _lookup[comp.X1] = lookup[comp.X1] ?? 0;
            }
        }

        /// <summary>
        /// Unlike the indexer, this accepts null and stores it as 0, for example when a nullable
        /// value comes from a form or a calculation.
        /// </summary>
        public void SetFraction(ComponentMolecule index, decimal? fraction)
        {
            _lookup[index] = fraction ?? 0;
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for a key that is not in _lookup. Every defined
        /// enum value is present after construction or Load, so only a value outside the enum can
        /// miss.
        /// </summary>
        public decimal this[ComponentMolecule index]
        {
            get { return _lookup[index]; }
            set { _lookup[index] = value; }
        }

        /// <summary>
        /// Returns the dictionary's live key collection rather than a copy. During enumeration, the
        /// indexer setter may change existing values, but adding a key invalidates the enumerator.
        /// </summary>
        public IEnumerable<ComponentMolecule> Keys
        {
            get { return _lookup.Keys; }
        }

        /// <summary>
        /// The number of decimals for Normalize(); Load replaces it with the decimals of the C1
        /// mole or mass fraction definition.
        /// </summary>
        private int _fracDecimals = 8;

        /// <summary>
        /// The current fraction for each component. This is the only per-instance data, and it is
        /// shared by every method above.
        /// </summary>
        private Dictionary<ComponentMolecule, decimal> _lookup = new Dictionary<ComponentMolecule, decimal>();
    }
}
