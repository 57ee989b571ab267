/*
 * Event arguments that give a handler a fixed integer data context and a collection where it can
 * place extra IValidation objects. The collection can be swapped whole through the setter or grown
 * one item at a time through AppendAdditionalValidation. Either path leaves a non-null list.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Screens
{
    #region AfterValidationManagerLoadedArgs

    public class AfterValidationManagerLoadedArgs : EventArgs
    {
        private int _dataContext;
        private ICollection<IValidation> _additionalValidations;

        private AfterValidationManagerLoadedArgs()
        {
        }

        public AfterValidationManagerLoadedArgs(int dataContext)
        {
            _dataContext = dataContext;
            _additionalValidations = new List<IValidation>();
        }

        public int DataContext
        {
            get
            {
                return _dataContext;
            }
        }

        public ICollection<IValidation> AdditionalValidations
        {
            get
            {
                return _additionalValidations;
            }
            // The caller's collection is stored as it is, not copied, so later changes through
            // either reference are visible in both.
            set
            {
                if (value != null)
                {
                    _additionalValidations = value;
                }
                else
                {
                    _additionalValidations = new List<IValidation>();
                }
            }
        }

        public void AppendAdditionalValidation(IValidation validation)
        {
            if (validation != null)
            {
                // Only an instance built through the private parameterless constructor reaches
                // this point with a null list; creating the list here stops the Add from throwing.
                if (_additionalValidations == null)
                {
                    _additionalValidations = new List<IValidation>();
                }
                _additionalValidations.Add(validation);
            }
        }
    }

    #endregion AfterValidationManagerLoadedArgs
}
