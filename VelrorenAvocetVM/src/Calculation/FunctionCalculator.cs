/*
 * Binds a calculator template to coefficient and variable values for an item over a start-to-end
 * date range, then evaluates it. The constructor wraps the inputs in collections that check them
 * against the template, so a mismatch fails at construction. Calculate first checks that every
 * coefficient and variable has a value, and if not returns a message naming the missing ones.
 * Otherwise it delegates to the template and wraps the double result as a UnitValue in the output
 * unit. Failures during calculation come back as error-wrapped ReturnValues rather than
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class FunctionCalculator : ICalculatorInstance, IDateBoundedEntity
    {
        private string _id = null;
        private string _itemId = null;
        private string _propertyClass = null;
        private string _product = null;
        private ICalculatorTemplate _template = null;
        private DateTime _start = default(DateTime);
        private DateTime _end = default(DateTime);
        private CalculatorVariableCollection _variables = null;
        private CalculatorCoefficientCollection _coefficients = null;
        private string _outputUom = null;
        private CalculatorRatios _calRatios = null;

        private FunctionCalculator()
        {
        }

        /// <summary>
        /// Only the template is checked for null here; the id, item, dates, unit, product and class
        /// are stored as given, and start is not compared with end.
        /// </summary>
        public FunctionCalculator(ICalculatorTemplate template, string id, string itemId, DateTime start, DateTime end, string outputUom, string product, string propertyClass, IEnumerable<CalculatorCoefficient> coefficients, IEnumerable<CalculatorVariable> variables, CalculatorRatios calcRatios = null)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            _template = template;

            _id = id;
            _itemId = itemId;
            _start = start;
            _end = end;
            _outputUom = outputUom;
            _product = product;
            _propertyClass = propertyClass;
            // Throws ArgumentNullException for null coefficients, and ArgumentException when their
            // names do not match the template's CoefficientNames.
            _coefficients = new CalculatorCoefficientCollection(template, coefficients);
            _variables = new CalculatorVariableCollection(template, variables);
            _calRatios = calcRatios;
        }

        #region ICalculatorInstance

        public string Id
        {
            [DebuggerStepThrough]
            get { return _id; }
        }

        public string ItemId
        {
            [DebuggerStepThrough]
            get { return _itemId; }
        }

        public string PropertyClass
        {
            [DebuggerStepThrough]
            get { return _propertyClass; }
            [DebuggerStepThrough]
            set { _propertyClass = value; }
        }

        public string Product
        {
            [DebuggerStepThrough]
            get { return _product; }
            [DebuggerStepThrough]
            set { _product= value; }
        }

        public ICalculatorTemplate Template
        {
            [DebuggerStepThrough]
            get { return _template; }
        }

        public DateTime Start
        {
            [DebuggerStepThrough]
            get { return _start; }
        }

        public DateTime End
        {
            [DebuggerStepThrough]
            get { return _end; }
        }

        public string Description
        {
            get 
            {
                // Built by the template from the current coefficients, so the text changes when
                // coefficient values change.
                return _template.GetDescription(_coefficients);
            }
        }

        public CalculatorVariableCollection Variables
        {
            [DebuggerStepThrough]
            get { return _variables; }
        }

        public CalculatorCoefficientCollection Coefficients
        {
            [DebuggerStepThrough]
            get { return _coefficients; }
        }

        public string OutputUom
        {
            [DebuggerStepThrough]
            get { return _outputUom; }
            [DebuggerStepThrough]
            set { _outputUom = value; }
        }

        public CalculatorRatios CalRatios
        {
            [DebuggerStepThrough]
            get { return _calRatios; }
            [DebuggerStepThrough]
            set { _calRatios = value; }
        }

        public ReturnValue<UnitValue> Calculate()
        {
            ReturnValue<UnitValue> rtnValue = null;

            // Incomplete input is reported as an error listing the missing names, and the template
            // is never called with gaps.
            if (!HasValidInput())
            {
                rtnValue = ReturnValue.CreateEmptyErrorWrapper<Velroren.AvocetVM.ItemCore.UnitValue>(_GetMissingInputExpression());
            }
            else
            {
                double? solution = null;

                try
                {
                    solution = _template.Calculate(_coefficients, _variables);

                    if (solution.HasValue)
                    {
                        // UnitValue.FromDouble tags the solution with the output unit of measure
                        // held by this instance.
                        rtnValue = new ReturnValue<UnitValue>(UnitValue.FromDouble(solution, _outputUom));
                    }
                    else
                    {
                        // A null solution from the template is turned into an error result with a
                        // resource message.
                        rtnValue = ReturnValue.CreateEmptyErrorWrapper<UnitValue>(ResMgr.GetString("Component.ICalculatorInstance.NullResult", "The calculation resulted in a null value."));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the template is caught, and its full ToString text, stack
                    // trace included, becomes the error message.
                    rtnValue = ReturnValue.CreateEmptyErrorWrapper<Velroren.AvocetVM.ItemCore.UnitValue>(ex.ToString());
                }
            }

            return rtnValue;
        }

        public bool HasValidInput()
        {
            bool hasValidInput = true;

            // Uses the non-short-circuit &, so both IsPopulated calls always run; the result is
            // true only when both collections are fully populated.
            hasValidInput &= (_coefficients.IsPopulated() & _variables.IsPopulated());

            return hasValidInput;
        }

        /// <summary>
        /// For example, with coefficients a and b and variable x missing, and default resource
        /// texts, it returns "Missing coefficients: a,b.  Missing variables: x.", with two spaces
        /// between the parts and no space after each comma.
        /// </summary>
        private string _GetMissingInputExpression()
        {
            StringBuilder sb = new StringBuilder();

            List<string> missingCoefficientNameList = new List<string>();

            foreach (CalculatorCoefficient coeff in _coefficients)
            {
                if (!coeff.Value.HasValue)
                {
                    missingCoefficientNameList.Add(coeff.Name);
                }
            }

            List<string> missingVariableNameList = new List<string>();

            // Goes through the Variables property, which returns the same _variables collection.
            foreach (CalculatorVariable var in Variables)
            {
                if (!var.Value.HasValue)
                {
                    missingVariableNameList.Add(var.Name);
                }
            }

            if (missingCoefficientNameList.Count > 0)
            {
                sb.Append(string.Format(ResMgr.GetString("Component.ICalculatorInstance.MissingCoeff_1", "Missing coefficients: {0}."), string.Join(",", missingCoefficientNameList.ToArray())));

                if (missingVariableNameList.Count > 0)
                {
                    sb.Append("  ");
                }
            }

            if (missingVariableNameList.Count > 0)
            {
                sb.Append(string.Format(ResMgr.GetString("Component.ICalculatorInstance.MissingVars_1", "Missing variables: {0}."), string.Join(",", missingVariableNameList.ToArray())));
            }

            return sb.ToString();
        }
        #endregion
    }
}
