/*
 * Holds the coefficients of one calculator instance and checks them against a template's
 * coefficient names. Both public constructors end in _Initialize. It validates the template, fills
 * an ordered list used by the int indexer and by enumeration, and fills a name dictionary used by
 * the string indexer and lookups. It then requires the distinct names to equal the template's
 * CoefficientNames exactly. Names and Count are read from the template rather than from the stored
 * items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class CalculatorCoefficientCollection : IEnumerable<CalculatorCoefficient>
    {
        private ICalculatorTemplate _template = null;
        private List<CalculatorCoefficient> _values = new List<CalculatorCoefficient>();
        private Dictionary<string, CalculatorCoefficient> _valueLookup = new Dictionary<string, CalculatorCoefficient>();

        private CalculatorCoefficientCollection() { }

        /// <summary>
        /// Each decimal? is converted to double? and wrapped in a coefficient of the same name; the
        /// keys come from a dictionary, so the names are already unique here.
        /// </summary>
        public CalculatorCoefficientCollection(ICalculatorTemplate template, Dictionary<string, decimal?> valuesLookup)
        {
            Dictionary<string, CalculatorCoefficient> doubleLookup = new Dictionary<string, CalculatorCoefficient>();

            foreach (KeyValuePair<string, decimal?> kvp in valuesLookup)
            {
                double? variableValue = Utilities.TypeConvertUtils.ToNullableDouble(kvp.Value);

                doubleLookup[kvp.Key] = new CalculatorCoefficient(kvp.Key, variableValue);
            }

            _Initialize(template, doubleLookup.Values);
        }

        public CalculatorCoefficientCollection(ICalculatorTemplate template, IEnumerable<CalculatorCoefficient> coefficients)
        {
            _Initialize(template, coefficients);
        }

        private void _Initialize(ICalculatorTemplate template, IEnumerable<CalculatorCoefficient> coefficients)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            // The template must expose at least one variable name, even though this collection
            // stores coefficients.
            if (template.VariableNames == null || template.VariableNames.Count == 0)
            {
                throw new ArgumentException("ICalculatorTemplate.VariableNames should have at least one variable name.", "template");
            }
            if (coefficients == null)
            {
                throw new ArgumentNullException("coefficients");
            }

            _template = template;

            // The list keeps every item in input order, duplicates included, while the lookup
            // keeps only the last item for each name. For example, two items named "a" give
            // _values.Count 2 but _valueLookup.Count 1.
            _values.AddRange(coefficients);

            foreach (CalculatorCoefficient item in coefficients)
            {
                _valueLookup[item.Name] = item;
            }

            // The count check and the containment loop below work together: equal counts plus
            // every template name being present mean the lookup's keys are exactly the template's
            // names, with no extras.
            if (_valueLookup.Count != _template.CoefficientNames.Count)
            {
                throw new ArgumentException(
                    string.Format(
                    "The coefficients supplied did not match the template.  Template coefficient count: {0}.  coefficients parameter count: {1}."
                    , _template.CoefficientNames.Count, _valueLookup.Count)
                    , "coefficients");
            }

            foreach (string requiredVarName in _template.CoefficientNames)
            {
                if (!_valueLookup.ContainsKey(requiredVarName))
                {
                    throw new ArgumentException(
                        string.Format("The variables supplied did not match the template.  Missing variable: {0}."
                        , requiredVarName)
                        , "coefficients");
                }
            }
        }

        /// <summary>
        /// The index is checked against the stored list, which can be longer than Count when the
        /// input repeated a name.
        /// </summary>
        public CalculatorCoefficient this[int index]
        {
            get
            {
                _ValidateIndex(index);

                return _values[index];
            }
        }

        /// <summary>
        /// A null or unknown name raises ArgumentOutOfRangeException from _ValidateName before the
        /// dictionary is touched, rather than a KeyNotFoundException.
        /// </summary>
        public CalculatorCoefficient this[string name]
        {
            get
            {
                _ValidateName(name);

                return _valueLookup[name];
            }
        }

        /// <summary>
        /// Stops at the first coefficient without a value; returns true when every one has a value,
        /// and also when the lookup is empty.
        /// </summary>
        public bool IsPopulated()
        {
            bool isPopulated = true;

            foreach (CalculatorCoefficient coeff in _valueLookup.Values)
            {
                if (!coeff.Value.HasValue)
                {
                    isPopulated = false;
                    break;
                }
            }

            return isPopulated;
        }

        /// <summary>
        /// Returns false for a null name instead of throwing.
        /// </summary>
        public bool ContainsCoefficient(string name)
        {
            bool exists = false;

            if (name != null)
            {
                exists = _valueLookup.ContainsKey(name);
            }

            return exists;
        }

        public ReadOnlyList<string> Names
        {
            [DebuggerStepThrough]
            get { return _template.CoefficientNames; }
        }

        /// <summary>
        /// After validation this equals the number of distinct stored names.
        /// </summary>
        public int Count
        {
            [DebuggerStepThrough]
            get { return _template.CoefficientNames.Count; }
        }

        private void _ValidateIndex(int index)
        {
            if (index < 0 || index >= _values.Count)
            {
                throw new ArgumentOutOfRangeException("index", string.Format("Invalid index.  Index: {0}.  Coefficient count: {1}.", index, _values.Count));
            }
        }

        private void _ValidateName(string name)
        {
            if (name == null || !_valueLookup.ContainsKey(name))
            {
                throw new ArgumentOutOfRangeException("name", string.Format("Invalid name: {0}.", name));
            }
        }

        #region IEnumerable<Coefficient> Members

        /// <summary>
        /// Enumeration walks the list in input order, so repeated names are visited more than once.
        /// </summary>
        public IEnumerator<CalculatorCoefficient> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        #endregion
    }
}
