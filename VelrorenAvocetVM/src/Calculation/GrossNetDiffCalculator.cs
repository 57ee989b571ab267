/*
 * Keeps four numeric columns of a DataRow consistent with each other: gross, net, diff (gross
 * minus net) and fraction (diff divided by gross). The caller names the edited column, or passes a
 * source flag. The calculator pairs that source with the first other source in the priority list
 * that holds a value, and derives the remaining two values from the pair. All four values are then
 * written back through CalcUtils.TrySetValue, using the quantity scale or the fraction scale.
 * IsNetDiffClipped decides which side is adjusted when a derived value would turn negative.
 */
using Velroren.AvocetVM.ItemCore;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// 毛净差重量计算器
    /// </summary>
    public class GrossNetDiffCalculator
    {
        /// <summary>
        /// Flags, so that the input source and its partner can be combined into one value that
        /// _CalculateCore tests with _CalcSourcesContained.
        /// </summary>
        [Flags]
        public enum CalcSource
        {
            None = 0,
            Gross = 0x01,
            Net = 0x02,
            Diff = 0x04,
            Fraction = 0x08,

        } // CalcSource

        private string _grossColumn;
        private string _netColumn;
        private string _diffColumn;
        private string _fractionColumn;
        /// <summary>
        /// Scale used when writing gross, net and diff; _fractionScale is used only for the
        /// fraction column.
        /// </summary>
        private ItemPropertyDef _quantityScale;
        private ItemPropertyDef _fractionScale;
        /// <summary>
        /// Ordered list; index 0 is the default input source for Recalculate and for column names
        /// that are not recognised.
        /// </summary>
        private List<CalcSource> _sourcePriorities;
        /// <summary>
        /// Maps a column name to its source; if two column names are equal, the later assignment in
        /// _Initialize wins.
        /// </summary>
        private Dictionary<string, CalcSource> _sourceLookup;
        private bool _isNetDiffClipped;

        /// <summary>
        /// The public constructors both require the column names and scales.
        /// </summary>
        private GrossNetDiffCalculator() { }

        public GrossNetDiffCalculator(string grossColumn, string netColumn, string diffColumn, string fractionColumn, ItemPropertyDef quantityScale, ItemPropertyDef fractionScale,
            params CalcSource[] sourcePriorities)
        {
            _Initialize(grossColumn, netColumn, diffColumn, fractionColumn, quantityScale, fractionScale, sourcePriorities);

        } // GrossNetDiffCalculator

        public GrossNetDiffCalculator(string grossColumn, string netColumn, string diffColumn, string fractionColumn, ItemPropertyDef quantityScale, ItemPropertyDef fractionScale,
            List<CalcSource> sourcePriorities)
        {
            _Initialize(grossColumn, netColumn, diffColumn, fractionColumn, quantityScale, fractionScale, sourcePriorities);

        } // GrossNetDiffCalculator

        private void _Initialize(string grossColumn, string netColumn, string diffColumn, string fractionColumn, ItemPropertyDef quantityScale, ItemPropertyDef fractionScale,
            ICollection<CalcSource> sourcePriorities)
        {
            _grossColumn = grossColumn;
            _netColumn = netColumn;
            _diffColumn = diffColumn;
            _fractionColumn = fractionColumn;
            _quantityScale = quantityScale;
            _fractionScale = fractionScale;
            // The setter copies the items, so later changes to the caller's collection do not
            // reach this calculator.
            SourcePriorities = sourcePriorities;
            _sourceLookup = new Dictionary<string, CalcSource>();
            _sourceLookup[_grossColumn] = CalcSource.Gross;
            _sourceLookup[_netColumn] = CalcSource.Net;
            _sourceLookup[_diffColumn] = CalcSource.Diff;
            _sourceLookup[_fractionColumn] = CalcSource.Fraction;

            // Clipping is off by default, so a conflicting edit to net or diff raises gross
            // instead.
            _isNetDiffClipped = false;

        } // _Initialize

        public ICollection<CalcSource> SourcePriorities
        {
            get
            {
                return _sourcePriorities;
            }
            set
            {
                // Reuses the existing list; a null value leaves it empty, and then
                // _sourcePriorities[0] in Recalculate and in the Calculate fallback throws
                // ArgumentOutOfRangeException.
                if (null == _sourcePriorities)
                {
                    _sourcePriorities = new List<CalcSource>();
                }
                else
                {
                    _sourcePriorities.Clear();
                }

                if (null != value)
                {
                    foreach (var item in value)
                    {
                        _sourcePriorities.Add(item);

                    } // foreach

                } // if

            }

        } // SourcePriorities 

        /// <summary>
        /// Consulted only when the edited source is net or diff and the derived diff or net would
        /// be negative.
        /// </summary>
        public bool IsNetDiffClipped
        {
            get { return _isNetDiffClipped; }
            set { _isNetDiffClipped = value; }
        }

        #region Calc Interfaces

        /// <summary>
        /// Treats the top-priority source as the edited one and rebuilds the other columns from it.
        /// </summary>
        public bool Recalculate(DataRow row)
        {
            CalcSource topPriority = _sourcePriorities[0];
            return _Calculate(row, topPriority);
            
        } // Recalculate

        /// <summary>
        /// Column names that are not in _sourceLookup fall back to the top priority, so any column
        /// edit still triggers a recalculation.
        /// </summary>
        public bool Calculate(DataRow row, string columnName)
        {
            CalcSource calcSource;
            bool found = _sourceLookup.TryGetValue(columnName, out calcSource);
            if (!found)
            {
                calcSource = _sourcePriorities[0];
            }
            return _Calculate(row, calcSource);
        }

        public bool Calculate(DataRow row, CalcSource calcSource)
        {
            return _Calculate(row, calcSource);

        } // Calculate

        #endregion // Calc Interfaces

        #region Calc Implementations

        /// <summary>
        /// Returns false without writing anything when the input source is null or no other
        /// prioritised source has a value. With priorities [Gross, Net, Diff, Fraction], input Net
        /// and a row of gross=null, net=80, diff=20, Gross is skipped and Diff becomes the partner,
        /// giving Net|Diff.
        /// </summary>
        private bool _Calculate(DataRow row, CalcSource calcSource)
        {
            bool success = false;

            CalcSource calcSources = CalcSource.None;


            CalcSource inputCalcSource = calcSource;


            // `as decimal?` gives null for DBNull and for any boxed non-decimal type, so such
            // cells count as missing.
            decimal? grossQ = row[_grossColumn] as decimal?;
            decimal? netQ = row[_netColumn] as decimal?;
            decimal? diffQ = row[_diffColumn] as decimal?;
            decimal? fractionQ = row[_fractionColumn] as decimal?;

            Dictionary<CalcSource, decimal?> sourceLookup = new Dictionary<CalcSource, decimal?>(_sourcePriorities.Count);
            sourceLookup.Add(CalcSource.Gross, grossQ);
            sourceLookup.Add(CalcSource.Net, netQ);
            sourceLookup.Add(CalcSource.Diff, diffQ);
            sourceLookup.Add(CalcSource.Fraction, fractionQ);

            // Looking up a combined flag or None here would throw KeyNotFoundException, because
            // only the four single flags are keys.
            if (sourceLookup[calcSource] == null)
            {
                // the input source must have a value, otherwise there is nothing to calculate
                return false;
            }

            // topCount already counts the input source, so the first non-null partner brings it to
            // 2 and ends the loop.
            int topCount = 1;
            calcSources |= calcSource;
            foreach (var priority in _sourcePriorities)
            {
                if (calcSource != priority)
                {
                    if (sourceLookup[priority] != null)
                    {
                        calcSources |= priority;
                        topCount++;
                        if (topCount >= 2)
                        {
                            break;
                        }
                    }
                }
            }

            // Below 2 means no partner was found and the row is left untouched.
            if (topCount >= 2)
            {
                success = _CalculateCore(row, calcSources, inputCalcSource);
            }

            return success;

        } // _Calculate

        /// <summary>
        /// Returns the caller's sources first, in order and without duplicates, then appends any of
        /// the four sources that are still missing. GetAutoSources(Diff, Net, Diff) gives [Diff,
        /// Net, Gross, Fraction].
        /// </summary>
        public static List<CalcSource> GetAutoSources(params CalcSource[] sources)
        {
            List<CalcSource> autoSources = new List<CalcSource>();

            if (null != sources && sources.Length > 0)
            {
                foreach (var source in sources)
                {
                    if (!autoSources.Contains(source))
                    {
                        autoSources.Add(source);
                    }
                } // foreach
            }

            CalcSource[] calcSources = new CalcSource[] { CalcSource.Gross, CalcSource.Net, CalcSource.Diff, CalcSource.Fraction };
            foreach (var calcSource in calcSources)
            {
                if (!autoSources.Contains(calcSource))
                {
                    autoSources.Add(calcSource);
                }
            }

            return autoSources;

        } // GetAutoSources

        /// <summary>
        /// Pairs are checked in a fixed order, Gross+Net, Gross+Diff, Gross+Fraction, Net+Diff,
        /// Net+Fraction, Diff+Fraction, and the first pair fully contained in calcSources decides
        /// the formulas.
        /// </summary>
        private bool _CalculateCore(DataRow row, CalcSource calcSources, CalcSource inputCalcSource)
        {
            decimal decimalOne = 1M;
            bool success = false;
            // Re-reads the row rather than receiving values from _Calculate, so the same
            // DBNull-to-null rule applies.
            decimal? grossQ = row[_grossColumn] as decimal?;
            decimal? netQ = row[_netColumn] as decimal?;
            decimal? diffQ = row[_diffColumn] as decimal?;
            decimal? fractionQ = row[_fractionColumn] as decimal?;

            if (_CalcSourcesContained(calcSources, CalcSource.Gross, CalcSource.Net))
            {
                if (grossQ != null && netQ != null)
                {
                    // gross 100 and net 80 give diff 20 and fraction 0.2.
                    diffQ = grossQ - netQ;

                    // With gross 100, net 120 and net as the input, clipping gives net 100 and
                    // diff 0, while no clipping gives gross 120 and diff 0. When gross is the
                    // input, net is always pulled down to gross.
                    if (diffQ < 0M)
                    {
                        if (CalcSource.Net == inputCalcSource)
                        {
                            if (_isNetDiffClipped)
                            {
                                netQ = grossQ;
                                diffQ = 0M;
                            }
                            else
                            {
                                grossQ = netQ;
                                diffQ = 0M;
                            }
                        }
                        else
                        {
                            netQ = grossQ;
                            diffQ = 0M;
                        }
                    }

                    // A zero gross leaves the fraction null instead of dividing by zero.
                    if (grossQ == 0)
                    {
                        fractionQ = null;
                    }
                    else
                    {
                        fractionQ = diffQ / grossQ;
                    }
                }
                else
                {
                    diffQ = null;
                    fractionQ = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Gross, CalcSource.Diff))
            {
                if (grossQ != null && diffQ != null)
                {
                    // With gross 100, diff 130 and diff as the input, clipping gives diff 100 and
                    // net 0, while no clipping gives gross 130 and net 0.
                    netQ = grossQ - diffQ;

                    if (netQ < 0M)
                    {
                        if (CalcSource.Diff == inputCalcSource)
                        {
                            if (_isNetDiffClipped)
                            {
                                diffQ = grossQ;
                                netQ = 0M;
                            }
                            else
                            {
                                grossQ = diffQ;
                                netQ = 0M;
                            }
                        }
                        else
                        {
                            diffQ = grossQ;
                            netQ = 0M;
                        }
                    }

                    if (grossQ == 0)
                    {
                        fractionQ = null;
                    }
                    else
                    {
                        fractionQ = diffQ / grossQ;
                    }
                }
                else
                {
                    netQ = null;
                    fractionQ = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Gross, CalcSource.Fraction))
            {
                if (grossQ != null && fractionQ != null)
                {
                    // The two shares from SplitEquals are taken as diff then net, matching the
                    // order fraction, then 1 - fraction. The fraction column itself is written
                    // back unchanged.
                    var fractions = CalcUtils.SplitEquals(grossQ, new List<decimal?> { fractionQ, decimalOne - fractionQ }, _quantityScale);

                    diffQ = fractions[0];
                    netQ = fractions[1];
                }
                else
                {
                    netQ = null;
                    diffQ = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Net, CalcSource.Diff))
            {
                if (netQ != null && diffQ != null)
                {
                    // This branch does no clipping, so negative inputs can yield a negative or
                    // zero gross; a zero gross leaves the fraction null.
                    grossQ = netQ + diffQ;

                    if (grossQ == 0)
                    {
                        fractionQ = null;
                    }
                    else
                    {
                        fractionQ = diffQ / grossQ;
                    }
                }
                else
                {
                    grossQ = null;
                    fractionQ = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Net, CalcSource.Fraction))
            {
                if (netQ != null && fractionQ != null)
                {
                    // A fraction of exactly 1 would divide by zero. With gross null, the lifted
                    // subtraction makes diff null too. net 80 and fraction 0.2 give gross 100 and
                    // diff 20.
                    if (fractionQ != decimal.One)
                    {
                        grossQ = netQ / (decimalOne - fractionQ);
                    }
                    else
                    {
                        grossQ = null;
                    }
                    diffQ = grossQ - netQ;
                }
                else
                {
                    grossQ = null;
                    diffQ = null;
                }
            }
            else if (_CalcSourcesContained(calcSources, CalcSource.Diff, CalcSource.Fraction))
            {
                if (diffQ != null && fractionQ != null)
                {
                    // diff 20 and fraction 0.2 give gross 100 and net 80; a zero fraction leaves
                    // both gross and net null.
                    if (fractionQ != 0M)
                    {
                        grossQ = diffQ / fractionQ;
                    }
                    else
                    {
                        grossQ = null;
                    }
                    netQ = grossQ - diffQ;
                }
                else
                {
                    grossQ = null;
                    netQ = null;
                }
            }

            // set value
            if (CalcUtils.TrySetValue(row, _grossColumn, _quantityScale, grossQ))
            {
                success = true;
            }
            // All four writes run even after an earlier one reports true; the result is true if
            // any TrySetValue returned true.
            if (CalcUtils.TrySetValue(row, _netColumn, _quantityScale, netQ))
            {
                success = true;
            }
            if (CalcUtils.TrySetValue(row, _diffColumn, _quantityScale, diffQ))
            {
                success = true;
            }
            if (CalcUtils.TrySetValue(row, _fractionColumn, _fractionScale, fractionQ))
            {
                success = true;
            }

            return success;

        } // _CalculateCore

        /// <summary>
        /// True only when every listed flag is set in flags; an empty list yields true.
        /// </summary>
        private bool _CalcSourcesContained(CalcSource flags, params CalcSource[] calcSources)
        {
            bool contained = true;
            foreach (var source in calcSources)
            {
                // For flags Gross|Diff (0x05) and source Net (0x02), 0x02 & 0x05 is 0, which
                // differs from 0x02, so the result is false.
                if ((source & flags) != source)
                {
                    contained = false;
                    break;
                }
            }

            return contained;

        } // _CalcSourcesContained

        #endregion // Calc Implementations
    }
    // GrossNetDiffCalculator    

} // Velroren.AvocetVM.Calculation
