/*
 * Holds a named coefficient as a nullable double together with a text form, and keeps the two in
 * step. Setting the value rewrites the text using invariant-culture formatting, and setting the
 * text parses it back with the invariant culture. Every constructor rejects a null or empty name.
 * Each then goes through the same private setters that the Value and Text properties use, so the
 * same checks apply at construction and on later assignment. An implicit conversion lets an
 * instance stand in wherever a double? is expected.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    public class CalculatorCoefficient
    {
        private string _name = null;
        private double? _value = null;
        private string _text = null;

        private CalculatorCoefficient()
        {
        }

        public CalculatorCoefficient(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            _name = name;

            _SetValue(null);
        }

        public CalculatorCoefficient(string name, double? value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            _name = name;

            _SetValue(value);
        }

        public CalculatorCoefficient(string name, string text)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            _name = name;

            _SetText(text);
        }

        /// <summary>
        /// Setting a value also refreshes Text, formatted with the invariant culture. Null gives null
        /// text.
        /// </summary>
        private void _SetValue(double? value)
        {
            _value = value;
            // IsOutOfRange guards against NaN and the infinities; a null value skips the check and
            // is accepted.
            if (value != null && value.Value.IsOutOfRange())
            {
                throw new ArgumentOutOfRangeException("value", "NaN, Infinity, PositiveInfinity, NegativeInfinity are not valid values for a coefficient.");
            }
            // For example, 2.5 becomes "2.5" whatever the current thread culture is, so the text
            // always round-trips through the invariant parse in _SetText.
            _text = (_value.HasValue ? (_value.Value).ToString(CultureInfo.InvariantCulture) : (string)null);
        }

        private void _SetText(string text)
        {
            // The text is stored exactly as given, not reformatted, so "2.50" stays "2.50" while
            // Value holds 2.5.
            _text = text;

            // Null or empty text clears the value instead of failing.
            if (string.IsNullOrEmpty(_text))
            {
                _value = null;
            }
            else
            {
                double? val = text.ToNullableDouble(CultureInfo.InvariantCulture);

                if (val == null)
                {
                    // Text that does not parse to a number throws instead of leaving the value
                    // null.
                    throw new ArgumentOutOfRangeException("text", "text could not be converted to a valid coefficient.");
                }
                else
                {
                    _value = val.Value;
                }
            }
        }

        /// <summary>
        /// A null instance converts to a null double? instead of throwing.
        /// </summary>
        public static implicit operator double?(CalculatorCoefficient item)
        {
            return item?.Value;
        }

        public string Name
        {
            [DebuggerStepThrough]
            get { return _name; }
        }

        public double? Value
        {
            [DebuggerStepThrough]
            get { return _value; }
            set { _SetValue(value); }
        }

        public string Text
        {
            [DebuggerStepThrough]
            get { return _text; }
            set { _SetText(value); }
        }
    }
}
