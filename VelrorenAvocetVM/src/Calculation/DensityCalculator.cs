using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;
using System.Data;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Derives one of mass, volume or density from the other two in a DataRow, choosing the pair of
    /// inputs from an ordered list of sources and one of two selection methods.
    /// </summary>
    public class DensityCalculator
    {
        string _massColumn;
        string _volumeColumn;
        string _densityColumn;
        ItemPropertyDef _massProp;
        ItemPropertyDef _volumeProp;
        ItemPropertyDef _densityProp;
        List<CalcSource> _sourcePriorities;
        CalcSourceMethod _calcSourceMethod;

        /// <summary>
        /// Flags so that the chosen pair can be combined into one value, e.g. Mass | Volume =
        /// 0x0003, and tested bit by bit in _CalcSourcesContained.
        /// </summary>
        [System.Flags]
        public enum CalcSource
        {
            /// <summary>
            /// None - used to check for no options remaining (i.e. not possible to calculate)
            /// </summary>
            None = 0x0000,
            /// <summary>
            /// Mass is a source
            /// </summary>
            Mass = 0x0001,
            /// <summary>
            /// Volume is a source
            /// </summary>
            Volume = 0x0002,
            /// <summary>
            /// Density is a source
            /// </summary>
            Density = 0x0004,
        }

        public enum CalcSourceMethod
        {
            /// <summary>
            /// Calculations use the first configured source that differs from the given source
            /// </summary>
            FixedCalcSource,
            /// <summary>
            /// Calculations use the first available non-null source in the pairs
            /// </summary>
            AvailableNonNull,
        }

        public DensityCalculator(string massColumn, string volumeColumn, string densityColumn,
            ItemPropertyDef massProp, ItemPropertyDef volumeProp, ItemPropertyDef densityProp,
            CalcSource[] sourcePriorities, CalcSourceMethod calcSourceMethod)
            : this(massColumn, volumeColumn, densityColumn, 
                massProp, volumeProp, densityProp, 
                sourcePriorities, calcSourceMethod, false)
        {
        }

        private DensityCalculator()
        {
            // disable default constructor
        }

        /// <summary>
        /// The priorities are copied into a new list, so later changes to the caller's array do not
        /// change this calculator.
        /// </summary>
        private DensityCalculator(string massColumn, string volumeColumn, string densityColumn,
            ItemPropertyDef massProp, ItemPropertyDef volumeProp, ItemPropertyDef densityProp,
            ICollection<CalcSource> sourcePriorities,
            CalcSourceMethod calcSourceMethod,
            bool isPrivate)
        {
            _massColumn = massColumn;
            _volumeColumn = volumeColumn;
            _densityColumn = densityColumn;
            _massProp = massProp;
            _volumeProp = volumeProp;
            _densityProp = densityProp;
            _sourcePriorities = new List<CalcSource>();
            foreach (CalcSource cs in sourcePriorities)
            {
                _sourcePriorities.Add(cs);
            }
            _calcSourceMethod = calcSourceMethod;
        }

        /// <summary>
        /// Perform the calculation of two fields from the third.
        /// </summary>
        /// <param name="row">Input-Output parameter - the DataRow to be examined and values potentially changed</param>
        /// <param name="calcSource">If not None, ensures that at least two of the values are not calculated from this value</param>
        public void Calculate(DataRow row, CalcSource calcSource)
        {
            // AvailableNonNull:
            //   Get three values, and see which are not null.
            //   Combine the given source with the highest priority other non-null source.
            int nonNullCount = 1;
            // The given source counts as the first input, so nonNullCount starts at 1 even when
            // calcSource is None.
            CalcSource flags = calcSource;
            switch (_calcSourceMethod)
            {
                case CalcSourceMethod.FixedCalcSource:
                    foreach (CalcSource cs in _sourcePriorities)
                    {
                        // Takes only the first priority that differs from calcSource; with
                        // calcSource None, the first configured entry is used.
                        if (cs != calcSource)
                        {
                            // new available source is not None
                            ++nonNullCount;
                            flags |= cs;
                            break;
                        }
                    }
                    break;
                case CalcSourceMethod.AvailableNonNull: // automatic
                    // A DBNull or non-decimal cell reads as null here, so it is never picked as a
                    // source.
                    decimal? mass = row[_massColumn] as decimal?;
                    decimal? volume = row[_volumeColumn] as decimal?;
                    decimal? density = row[_densityColumn] as decimal?;
                    // The dictionary is indexed with the configured priorities, so any priority
                    // other than Mass, Volume or Density, including None or combined flags, throws
                    // KeyNotFoundException.
                    Dictionary<CalcSource, decimal?> nonNullSources = new Dictionary<CalcSource, decimal?>(_sourcePriorities.Count);
                    nonNullSources.Add(CalcSource.Mass, mass);
                    nonNullSources.Add(CalcSource.Volume, volume);
                    nonNullSources.Add(CalcSource.Density, density);
                    foreach (CalcSource cs in _sourcePriorities)
                    {
                        if (cs != calcSource)
                        {
                            // only looking for candidates which are not the calcSource
                            if(nonNullSources[cs] != null)
                            {
                                // found one
                                flags |= cs;
                                ++nonNullCount;
                                break;
                            }
                        }
                    }
                    break;
            }

            // Nothing is written unless a second source was found; when none is, the row is left
            // untouched.
            int reqNonNullCount = 2;
            if (nonNullCount >= reqNonNullCount)
            {
                // With calcSource None, flags holds a single source, no branch in _CalculateCore
                // matches, and the current values are written back unchanged.
                _CalculateCore(row, flags);
            }
        }

        private void _CalculateCore(System.Data.DataRow row, CalcSource calcSources)
        {
            decimal? mass = row[_massColumn] as decimal?;
            decimal? volume = row[_volumeColumn] as decimal?;
            decimal? density = row[_densityColumn] as decimal?;
            // The branches are checked in this order, so if flags held all three sources, density
            // would be recomputed from mass and volume.
            if (_CalcSourcesContained(calcSources, CalcSource.Mass, CalcSource.Volume))
            {
                // A zero or null divisor clears the derived value instead of throwing; e.g. mass
                // 850 and volume 0 gives a null density.
                if (volume != null && volume != 0)
                {
                    density = mass / volume;
                }
                else
                {
                    density = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Mass, CalcSource.Density))
            {
                if (density != null && density != 0)
                {
                    volume = mass / density;
                }
                else
                {
                    volume = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Volume, CalcSource.Density))
            {
                // Lifted decimal multiplication gives null when either input is null.
                mass = density * volume;
            }
            // ignore "All" input - impossible calculation
            // gets called with None when non-triggering columns are updated, or when trigger columns become null and can't be calculated

            CalcUtils.TrySetValue(row, _massColumn, _massProp, mass);
            CalcUtils.TrySetValue(row, _volumeColumn, _volumeProp, volume);
            CalcUtils.TrySetValue(row, _densityColumn, _densityProp, density);
        }

        // Determines if the items in 'flags' match the items in 'calcSources'
        // Use to determine when a combination of sources is available for calculation
        private bool _CalcSourcesContained(CalcSource flags, params CalcSource[] calcSources)
        {
            bool ret = true;
            foreach (CalcSource cs in calcSources)
            {
                // True only when every requested bit is set in flags; extra bits in flags do not
                // matter.
                if ((cs & flags) != cs)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }
    }
}
