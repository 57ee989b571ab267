using System;

namespace Velroren.AvocetVM.Calculation
{

    /// <summary>
    /// Exception thrown by calculator when it coefficients are missing or otherwise invalid.
    /// </summary>
    public class CalculationException : Exception
    {

        /// <summary>
        /// Constructor
        /// </summary>
        private CalculationException(): base() { }

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">Explanation of calculation exception</param>
        public CalculationException(string message) : base(message) { }
    }
}
