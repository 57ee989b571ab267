/*
 * Defines two event argument types used by the validation code. GetOrdinalArgs carries a
 * validation and a property definition, as CompareValidation passes to its host's GetOrdinal.
 * AfterBaseConfigurationArgs carries a host and a configuration row, which AfterBaseConfiguration
 * reads. Each has a private parameterless constructor and get-only properties, so its values are
 * fixed when it is created.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Validation
{
    // this class supports circular namespace references from a html processing instruction
    // add the class name into the html that is processed and CodeDoc and DocFx will know the context.
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "This class supports documentation processes and should never be instantated.")]
    internal class NamespaceDoc { }

    #region EventArgs classes

    public class GetOrdinalArgs : EventArgs
    {
        private IValidation _validation;
        private ItemPropertyDef _propDef;

        private GetOrdinalArgs()
        { }

        /// <summary>
        /// Pairs the asking validation with the property whose column reference the host should
        /// resolve.
        /// </summary>
        public GetOrdinalArgs(IValidation validation, ItemPropertyDef propDef)
        {
            _validation = validation;
            _propDef = propDef;
        }

        public IValidation Validation
        {
            [DebuggerStepThrough]
            get { return _validation; }
        }

        public ItemPropertyDef PropDef
        {
            [DebuggerStepThrough]
            get { return _propDef; }
        }
    }

    public class AfterBaseConfigurationArgs : EventArgs
    {
        private IValidationHost _host;
        private DataRow _configurationRow;

        private AfterBaseConfigurationArgs()
        { }

        /// <summary>
        /// The configuration row holds the validation's settings in columns named by property
        /// definitions; CompareValidation reads its compare property name and operator from it.
        /// </summary>
        public AfterBaseConfigurationArgs(IValidationHost host, DataRow configurationRow)
        {
            _host = host;
            _configurationRow = configurationRow;
        }

        public IValidationHost Host
        {
            [DebuggerStepThrough]
            get { return _host; }
        }

        public DataRow ConfigurationRow
        {
            [DebuggerStepThrough]
            get { return _configurationRow; }
        }
    }
    #endregion
}
