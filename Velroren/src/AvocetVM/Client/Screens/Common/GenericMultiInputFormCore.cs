/*
 * Builds a generated screen layout for a form that edits several joined transaction types at once.
 * OnScreenInitialize reads the JoinDefs XML and the optional IsDefaultPropertyGeneration flag from
 * the navigation arguments and publishes the deserialized joins on the event args. GetScreenConfig
 * later turns those joins into an EmbeddedContainerDef, serializes it to XML and caches the
 * string. The flag read at initialization shapes the generated controls, and the first successful
 * result is cached, so initialization must run before the first GetScreenConfig call.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

#endregion

namespace Velroren.AvocetVM.Client.Screens.Common
{
    public class GenericMultiInputFormCore
    {
        /// <summary>
        /// Throws ConfigurationException when the JoinDefs argument is absent. XElement.Parse
        /// throws on malformed XML, and that exception reaches the caller.
        /// </summary>
        public void OnScreenInitialize(OnMultiInputFormInitializeArgs e)
        {
            string joinDefsStr;
            if (!e.NavigationParams.TryGetConfigArgValue("JoinDefs", out joinDefsStr))
            {
                throw new ConfigurationException(string.Format("{0} must be specified as a screen argument.", "JoinDefs"));
            }
            var joinDefsXElement = System.Xml.Linq.XElement.Parse(joinDefsStr);
            string isDefaultPropertyGenConfigValue;
            var attrOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
            // Registers an override that names JoinDefs as the root element for JoinDefContainer,
            // matching the root of the screen argument.
            XUtils.AppendRootAttributeOverride(attrOverrides, typeof(JoinDefContainer), "JoinDefs");
            var joinDefContainer = XUtils.Deserialize<JoinDefContainer>(joinDefsXElement, attrOverrides, _serializerCache);
            // Copies the deserialized joins into a new list that the screen receives through the
            // event args.
            var joinDefsList = new List<TransactionJoinDefBase>();
            foreach (var joinDef in joinDefContainer.JoinDefs)
            {
                joinDefsList.Add(joinDef);
            }
            e.JoinDefs = joinDefsList;
            // Without the argument the flag keeps its current value, false on a new instance. A
            // value that does not convert to a bool sets it to false.
            if (e.NavigationParams.TryGetConfigArgValue("IsDefaultPropertyGeneration", out isDefaultPropertyGenConfigValue))
            {
                _isDefaultPropertyGeneration = TypeConvertUtils.ToNullableBool(isDefaultPropertyGenConfigValue) ?? false;
            }
        }

        /// <summary>
        /// After the first successful build, later calls return the cached XML and ignore their
        /// arguments. While the cache is empty, for example after a call with null joinDefs, each
        /// call tries to build again.
        /// </summary>
        public string GetScreenConfig(TransactionJoinDefBase primaryJoinDef, TransactionJoinDefBase[] joinDefs)
        {
            if (!string.IsNullOrEmpty(_screenConfig))
            {
                return _screenConfig;
            }
            _ResolveScreenConfig(primaryJoinDef, joinDefs);
            return _screenConfig;
        }

        /// <summary>
        /// Adds one shared START_DATETIME control bound to the primary join's type. It then adds
        /// one control group per join, with a control for each visible property, and collects every
        /// layout cell in a single table layout with id default. When joinDefs is null nothing is
        /// built and _screenConfig stays unset. When joinDefs is non-null, primaryJoinDef must be
        /// non-null because its TransactionType is read.
        /// </summary>
        void _ResolveScreenConfig(TransactionJoinDefBase primaryJoinDef, TransactionJoinDefBase[] joinDefs)
        {
            var embeddedContainerDef = new EmbeddedContainerDef();
            if (joinDefs != null)
            {
                var tableLayoutMapDef = new TableLayoutMapDef { Id = "default" };
                var startDateControlMapDef = new ControlMapDef
                {
                    TypeName = primaryJoinDef.TransactionType,
                    Property = "START_DATETIME",
                    Id = "START_DATETIME"
                };
                if(_isDefaultPropertyGeneration)
                {
                    startDateControlMapDef.AllowChangeOnNewOnly = true;
                }
                embeddedContainerDef.AddControlMap(startDateControlMapDef);
                // The shared start date is the first layout cell, ahead of every join's
                // properties.
                var tableLayoutControlDefStartDate = new TableLayoutControlDef
                {
                    Id = "START_DATETIME"
                };
                tableLayoutMapDef.TableLayoutControls.Add(tableLayoutControlDefStartDate);
                // Joins are processed in array order, and that order fixes the order of the
                // control groups and the layout cells.
                foreach (var joinDef in joinDefs)
                {
                    var controlMapGroupDef = new ControlMapGroupDef
                    {
                        Prefix = joinDef.Prefix,
                        TypeName = joinDef.TransactionType
                    };
                    embeddedContainerDef.AddControlMapGroup(controlMapGroupDef);
                    foreach (ItemPropertyDef pDef in ItemTypeDefCache.GetPropertyDefsOrdered(joinDef.TransactionType))
                    {
                        bool add = true;
                        // Hidden properties are skipped for every join. The primary join's own
                        // START_DATETIME is also skipped because the shared control already covers
                        // it. A non-primary join keeps its START_DATETIME.
                        if (pDef.Hidden || (joinDef is PrimaryJoinDef && pDef.Name == "START_DATETIME"))
                        {
                            add = false;
                        }
                        if (add)
                        {
                            var controlMapDef = new ControlMapDef { Property = pDef.Name };
                            // An ITEM property displays its companion property with the same name
                            // plus a _NAME suffix. For example, a property X displays X_NAME.
                            if (pDef.Type == "ITEM")
                            {
                                controlMapDef.DisplayProperty = pDef.Name + "_NAME";
                            }
                            // Under default generation, START_DATETIME is editable only on new
                            // records. The two last-update fields are read-only and use the
                            // DelimitedProperty control id behavior. ITEM controls get a width of
                            // 208.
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
                            bool addTableLayoutControl = true;
                            // Under default generation, a non-primary join's START_DATETIME still
                            // gets a control map but no layout cell.
                            if (_isDefaultPropertyGeneration && pDef.Name == "START_DATETIME")
                            {
                                addTableLayoutControl = false;
                            }

                            if (addTableLayoutControl)
                            {
                                var tableLayoutControlDef = new TableLayoutControlDef();
                                if (joinDef is PrimaryJoinDef && controlMapDef.Property == "START_DATETIME")
                                {
                                    tableLayoutControlDef.Id = "START_DATETIME";
                                }
                                else
                                {
                                    // The cell id is the column name that the join's GetColumnName
                                    // derives for the property.
                                    tableLayoutControlDef.Id = joinDef.GetColumnName(controlMapDef.Property);
                                }
                                tableLayoutMapDef.TableLayoutControls.Add(tableLayoutControlDef);
                            }
                        }
                    }
                }
                embeddedContainerDef.AddLayoutMap(tableLayoutMapDef);
                var attrOverrides = new System.Xml.Serialization.XmlAttributeOverrides();
                // Applies the shared screen-config serialization overrides before the container is
                // written as XML.
                TransactionFormUtils.PopulateDefaultScreenConfigXmlAttributeOverride(attrOverrides, true);
                // Reuses the instance serializer cache that OnScreenInitialize also used for
                // deserializing the joins.
                string screenConfig = XUtils.SerializeToElement(embeddedContainerDef, attrOverrides, _serializerCache, null).ToString();
                _screenConfig = screenConfig;
            }
        }
        
        #region Fields

        /// <summary>
        /// Shared by the deserialization in OnScreenInitialize and the serialization in
        /// _ResolveScreenConfig.
        /// </summary>
        private XmlSerializerCache _serializerCache = new XmlSerializerCache();
        /// <summary>
        /// Null until a build succeeds. After that, GetScreenConfig returns it unchanged.
        /// </summary>
        private string _screenConfig;
        private bool _isDefaultPropertyGeneration;

        #endregion
    }
}
