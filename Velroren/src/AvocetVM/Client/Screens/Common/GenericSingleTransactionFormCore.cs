/*
 * Generates the screen layout for a form that edits a single transaction type. OnScreenInitialize
 * reads the required TransactionType argument and two optional flags from the navigation
 * parameters, then publishes the type and the name-removal flag on the event args. GetScreenConfig
 * builds one control group with a control for each visible property of the type, plus a default
 * table layout listing those controls. It serializes the result to XML and caches the string for
 * later calls. Both flags are read at initialization and change the output, so initialization must
 * precede the first GetScreenConfig call.
 */
#region Using Directives

using System;

using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.Framework;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

#endregion

namespace Velroren.AvocetVM.Client.Screens.Common
{
    internal class GenericSingleTransactionFormCore
    {
        /// <summary>
        /// Throws ConfigurationException when TransactionType is absent. Each flag keeps its
        /// previous value when its argument is missing, and becomes false when the argument is
        /// present but does not convert to a bool.
        /// </summary>
        public void OnScreenInitialize(OnTransInputFormInitializeArgs e)
        {
            string transType;
            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out transType))
            {
                throw new ConfigurationException(string.Format("{0} must be specified as a screen argument.", "TransactionType"));
            }
            e.TransactionType = transType;
            string isDefaultPropertyGenConfigValue;
            string isTransactionNameRemovedConfigValue;
            if (e.NavigationParams.TryGetConfigArgValue("IsDefaultPropertyGeneration", out isDefaultPropertyGenConfigValue))
            {
                _isDefaultPropertyGeneration = TypeConvertUtils.ToNullableBool(isDefaultPropertyGenConfigValue) ?? false;
            }
            if (e.NavigationParams.TryGetConfigArgValue("IsTransactionNameRemovedFromConfig", out isTransactionNameRemovedConfigValue))
            {
                _isTransactionNameRemovedFromConfig = TypeConvertUtils.ToNullableBool(isTransactionNameRemovedConfigValue) ?? false;
            }
            // The event args always receive the flag. It is false unless this call or an earlier
            // call set it from the argument.
            e.IsTransactionNameRemoved = _isTransactionNameRemovedFromConfig;
        }

        /// <summary>
        /// Returns the cached XML once it has been built. A null transactionDef leaves the cache
        /// empty, so the next call tries again.
        /// </summary>
        public string GetScreenConfig(ItemDef transactionDef)
        {
            if (!string.IsNullOrEmpty(_screenConfig))
            {
                return _screenConfig;
            }
            _ResolveScreenConfig(transactionDef);
            return _screenConfig;
        }

        private void _ResolveScreenConfig(ItemDef transactionDef)
        {
            var embeddedContainerDef = new EmbeddedContainerDef();
            if (transactionDef != null)
            {
                var controlMapGroupDef = new ControlMapGroupDef { TypeName = transactionDef.Type };
                embeddedContainerDef.AddControlMapGroup(controlMapGroupDef);
                // Properties come in the order the type cache gives. That order becomes the order
                // of both the controls and the layout cells.
                foreach (ItemPropertyDef pDef in ItemTypeDefCache.GetPropertyDefsOrdered(transactionDef.Type))
                {
                    if (pDef.Hidden) continue;
                    var controlMapDef = new ControlMapDef { Property = pDef.Name };
                    // An ITEM property X displays its companion property X_NAME.
                    if (pDef.Type == "ITEM")
                    {
                        controlMapDef.DisplayProperty = pDef.Name + "_NAME";
                    }
                    // Under default generation, START_DATETIME is editable only on new records.
                    // The last-update fields are read-only and use DelimitedProperty control ids.
                    // ITEM controls are 208 wide.
                    if (_isDefaultPropertyGeneration)
                    {
                        switch (pDef.Name)
                        {
                            case "START_DATETIME":
                                controlMapDef.AllowChangeOnNewOnly = true;
                                break;
                            case "LAST_UPDT_USER":
                            case "LAST_UPDT_DATE":
                                controlMapDef.AutoCreateControlIdBehavior = ControlMapAutoCreateControlIdBehavior.DelimitedProperty;
                                controlMapDef.IsReadOnly = true;
                                break;
                        }
                        if (pDef.Type == "ITEM")
                        {
                            controlMapDef.Width = 208;
                        }
                    }
                    controlMapGroupDef.AddControlMap(controlMapDef);
                }
                var tableLayoutMapDef = new TableLayoutMapDef { Id = "default" };
                // Layout cells are built afterwards from the group's control maps, one cell per
                // visible property in the same order.
                foreach (var controlMapDef in controlMapGroupDef.ControlMaps)
                {
                    var tableLayoutControlDef = new TableLayoutControlDef();
                    // With name removal, the cell id is the bare property name. Otherwise it is
                    // the extended name that ItemPropertyKey builds from the transaction type and
                    // the property.
                    if (_isTransactionNameRemovedFromConfig)
                    {
                        tableLayoutControlDef.Id = controlMapDef.Property;
                    }
                    else
                    {
                        tableLayoutControlDef.Id = ItemPropertyKey.GetExtendedName(controlMapGroupDef.TypeName, controlMapDef.Property);
                    }
                    tableLayoutMapDef.TableLayoutControls.Add(tableLayoutControlDef);
                }
                embeddedContainerDef.AddLayoutMap(tableLayoutMapDef);
                var attrOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
                TransactionFormUtils.PopulateDefaultScreenConfigXmlAttributeOverride(attrOverrides, true);
                string screenConfig = XUtils.SerializeToElement(embeddedContainerDef, attrOverrides).ToString(); 
                _screenConfig = screenConfig;
            }
        }

        #region Fields

        /// <summary>
        /// Null until a call with a non-null transactionDef. After that, GetScreenConfig returns it
        /// unchanged.
        /// </summary>
        private string _screenConfig;
        private bool _isDefaultPropertyGeneration;
        private bool _isTransactionNameRemovedFromConfig;

        #endregion
    }
}
