/*
 * Base for calculator templates. A derived class calls Initialize to set its name, function text
 * and coefficient and variable names, and supplies Calculate. GetDescription turns the function
 * text into readable form using coefficient values. CoefficientScale comes from one static cache
 * shared by every subclass.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore.DomainDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Base calculator implementation, with implementation abstract to allow for different calculators
    /// </summary>
    public abstract class CalculatorTemplateBase : ICalculatorTemplate
    {
        /// <summary>
        /// Null until CoefficientScale is first read, then reused by all instances.
        /// </summary>
        private static int? _coefficientScaleInternal;

        private ReadOnlyList<string> _coefficientNames;
        private string _function;
        private string _name;
        private ReadOnlyList<string> _variableNames;

        public abstract double? Calculate(CalculatorCoefficientCollection coefficients, CalculatorVariableCollection variables);

        private static int _CoefficientScale
        {
            get
            {
                // The first read builds a CalculatorDef and takes Coeff1's Decimals; later reads
                // return the cached value.
                if (!_coefficientScaleInternal.HasValue)
                {
                    CalculatorDef calculatorDef = new CalculatorDef();
                    _coefficientScaleInternal = calculatorDef.Coeff1.Decimals;
                }
                return _coefficientScaleInternal.Value;
            }

        }

        public CalculatorTemplateBase() { }

        /// <summary>
        /// Derived classes must call this before the name, function or name-list properties are
        /// read, or those return null.
        /// </summary>
        protected void Initialize(string name, string function,
            IEnumerable<string> coefficientNames, IEnumerable<string> variableNames)
        {
            _name = name;
            _function = function;
            _coefficientNames = new ReadOnlyList<string>(coefficientNames);
            _variableNames = new ReadOnlyList<string>(variableNames);
        }

        public string GetDescription(CalculatorCoefficientCollection coefficients)
        {
            string description = _function;

            foreach (CalculatorCoefficient coefficient in coefficients)
            {
                // Coefficients with null or empty Text are skipped, so their names stay in the
                // text.
                if (!string.IsNullOrEmpty(coefficient.Text))
                {
                    // This replaces every substring match. For function "A*x+B" with A's Text
                    // "2.5", the result is "2.5*x+B". A name inside a longer name, such as "A" in
                    // "AB", is also replaced.
                    description = description.Replace(coefficient.Name, coefficient.Text);
                }
            }

            return description;
        }

        public ReadOnlyList<string> CoefficientNames
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _coefficientNames; }
        }

        public int CoefficientScale
        {
            get { return CalculatorTemplateBase._CoefficientScale; }
        }

        public string Function
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _function; }
        }

        public string Name
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _name; }
        }

        public ReadOnlyList<string> VariableNames
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _variableNames; }
        }
    }
}
