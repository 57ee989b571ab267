/*
 * Validation result for any object: message, result type and date range go straight to the base
 * Initialize, and the object is kept for ValidatedObject.
 */
namespace Velroren.AvocetVM.Validation
{
    using System;

    public class SimpleValidationReturn : ValidationReturnBase
    {
        private object _validatedObject;

        public SimpleValidationReturn(string message, ValidationResultType resultType,
            DateTime start, DateTime end, IValidation validation, object validatedObject)
        {
            _validatedObject = validatedObject;
            
            Initialize(message, resultType, start, end, validation);
        }

        public override ValidationReturnType ReturnType
        {
            get { return ValidationReturnType.Simple; }
        }

        public override object ValidatedObject
        {
            get { return _validatedObject; }
        }
    }
}
