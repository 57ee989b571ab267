using System;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Copies the converter lookups for one application into its own dictionaries so they can be
    /// serialized, and later adds them back under another application id.
    /// </summary>
    [Serializable]
    public class UnitConverterCacheSerContainer
    {
        private SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>> _uomLookup;
        private SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>> _relatedLookup;
        private SerializableDictionary<UnitConverterCultureKey, string> _textLookup;
        private SerializableDictionary<string, PropertyClassUomMapContainer> _propertyClassUomMapLookup;
        private SerializableDictionary<UnitConverterSetKey, UomSet> _uomSetLookup;
        private SerializableDictionary<UnitConverterVersionKey, string> _versionCache; // The versions of the content
        private SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass> _propertyClassLookup;
        private SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>> _itemUomMapLookup;

        public UnitConverterCacheSerContainer()
        {
        }

        /// <summary>
        /// All eight dictionaries are created together, so a null _uomLookup alone shows whether
        /// the container is still empty.
        /// </summary>
        private void EnsureNew()
        {
            if (_uomLookup == null)
            {
                _uomLookup = new SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>>();
                _relatedLookup = new SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>>();
                _textLookup = new SerializableDictionary<UnitConverterCultureKey, string>();
                _propertyClassUomMapLookup = new SerializableDictionary<string, PropertyClassUomMapContainer>();
                _uomSetLookup = new SerializableDictionary<UnitConverterSetKey, UomSet>();
                _versionCache = new SerializableDictionary<UnitConverterVersionKey, string>();
                _propertyClassLookup = new SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass>();
                _itemUomMapLookup = new SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>>();
            }
        }

        /// <summary>
        /// Parameters shadow the fields, so plain names read the source and this. names the
        /// container. Text and property class entries are copied only for the given culture; the
        /// rest ignore culture. Dictionary.Add throws on a key already copied, so calling twice for
        /// the same application fails.
        /// </summary>
        internal void AddByAppIdAndCulture(
            SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>> _uomLookup,
            SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>> _relatedLookup,
            SerializableDictionary<UnitConverterCultureKey, string> _textLookup,
            SerializableDictionary<string, PropertyClassUomMapContainer> _propertyClassUomMapLookup,
            SerializableDictionary<UnitConverterSetKey, UomSet> _uomSetLookup,
            SerializableDictionary<UnitConverterVersionKey, string> _versionCache,
            SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass> _propertyClassLookup,
            SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>> _itemUomMapLookup,
            string appId,
            string culture)
        {
            // A container built by the default constructor has null dictionaries until this runs.
            EnsureNew();
            foreach (KeyValuePair<UnitConverterKey, List<UnitOfMeasure>> kvp in _uomLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._uomLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterBaseUomKey, List<UnitConverterKey>> kvp in _relatedLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._relatedLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterCultureKey, string> kvp in _textLookup)
            {
                if (kvp.Key.AppId == appId && kvp.Key.Culture == culture)
                {
                    this._textLookup.Add(kvp.Key, kvp.Value);
                }
            }

            // This lookup is keyed by the bare application id string, not by a key object.
            foreach (KeyValuePair<string, PropertyClassUomMapContainer> kvp in _propertyClassUomMapLookup)
            {
                if (kvp.Key == appId)
                {
                    this._propertyClassUomMapLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterSetKey, UomSet> kvp in _uomSetLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._uomSetLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterVersionKey, string> kvp in _versionCache)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._versionCache.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterPropertyClassKey, PropertyClass> kvp in _propertyClassLookup)
            {
                if (kvp.Key.AppId == appId && kvp.Key.Culture == culture)
                {
                    this._propertyClassLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterItemKey, List<ItemUomMap>> kvp in _itemUomMapLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._itemUomMapLookup.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Same as AddByAppIdAndCulture, except text and property class entries are copied for
        /// every culture.
        /// </summary>
        internal void AddByAppId(
            SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>> _uomLookup,
            SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>> _relatedLookup,
            SerializableDictionary<UnitConverterCultureKey, string> _textLookup,
            SerializableDictionary<string, PropertyClassUomMapContainer> _propertyClassUomMapLookup,
            SerializableDictionary<UnitConverterSetKey, UomSet> _uomSetLookup,
            SerializableDictionary<UnitConverterVersionKey, string> _versionCache,
            SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass> _propertyClassLookup,
            SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>> _itemUomMapLookup,
            string appId)
        {
            EnsureNew();
            foreach (KeyValuePair<UnitConverterKey, List<UnitOfMeasure>> kvp in _uomLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._uomLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterBaseUomKey, List<UnitConverterKey>> kvp in _relatedLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._relatedLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterCultureKey, string> kvp in _textLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._textLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, PropertyClassUomMapContainer> kvp in _propertyClassUomMapLookup)
            {
                if (kvp.Key == appId)
                {
                    this._propertyClassUomMapLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterSetKey, UomSet> kvp in _uomSetLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._uomSetLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterVersionKey, string> kvp in _versionCache)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._versionCache.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterPropertyClassKey, PropertyClass> kvp in _propertyClassLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._propertyClassLookup.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<UnitConverterItemKey, List<ItemUomMap>> kvp in _itemUomMapLookup)
            {
                if (kvp.Key.AppId == appId)
                {
                    this._itemUomMapLookup.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Adds the stored entries to the given dictionaries under new keys that carry the given
        /// AppId; the container's own keys and any earlier target's keys stay as they were. Add
        /// throws if the target already holds an equal key.
        /// </summary>
        internal void RestoreByAppId(
            SerializableDictionary<UnitConverterKey, List<UnitOfMeasure>> _uomLookup,
            SerializableDictionary<UnitConverterBaseUomKey, List<UnitConverterKey>> _relatedLookup,
            SerializableDictionary<UnitConverterCultureKey, string> _textLookup,
            SerializableDictionary<string, PropertyClassUomMapContainer> _propertyClassUomMapLookup,
            SerializableDictionary<UnitConverterSetKey, UomSet> _uomSetLookup,
            SerializableDictionary<UnitConverterVersionKey, string> _versionCache,
            SerializableDictionary<UnitConverterPropertyClassKey, PropertyClass> _propertyClassLookup,
            SerializableDictionary<UnitConverterItemKey, List<ItemUomMap>> _itemUomMapLookup,
            string appId)
        {
            foreach (KeyValuePair<UnitConverterKey, List<UnitOfMeasure>> kvp in this._uomLookup)
            {
                _uomLookup.Add(new UnitConverterKey(appId, kvp.Key.UomId), kvp.Value);
            }

            foreach (KeyValuePair<UnitConverterBaseUomKey, List<UnitConverterKey>> kvp in this._relatedLookup)
            {
                _relatedLookup.Add(new UnitConverterBaseUomKey(appId, kvp.Key.BaseUomId), kvp.Value.ConvertAll(key => new UnitConverterKey(appId, key.UomId)));
            }

            foreach (KeyValuePair<UnitConverterCultureKey, string> kvp in this._textLookup)
            {
                _textLookup.Add(new UnitConverterCultureKey(appId, kvp.Key.UomId, kvp.Key.Culture), kvp.Value);
            }

            // The application id is the whole key here, so it is replaced outright; more than one
            // stored entry would make the second Add throw.
            foreach (KeyValuePair<string, PropertyClassUomMapContainer> kvp in this._propertyClassUomMapLookup)
            {
                _propertyClassUomMapLookup.Add(appId, kvp.Value);
            }

            foreach (KeyValuePair<UnitConverterSetKey, UomSet> kvp in this._uomSetLookup)
            {
                _uomSetLookup.Add(new UnitConverterSetKey(appId, kvp.Key.Name), kvp.Value);
            }

            foreach (KeyValuePair<UnitConverterVersionKey, string> kvp in this._versionCache)
            {
                _versionCache.Add(new UnitConverterVersionKey(appId, kvp.Key.VersionContext), kvp.Value);
            }

            foreach (KeyValuePair<UnitConverterPropertyClassKey, PropertyClass> kvp in this._propertyClassLookup)
            {
                _propertyClassLookup.Add(new UnitConverterPropertyClassKey(appId, kvp.Key.PropertyClass, kvp.Key.Culture), kvp.Value);
            }

            foreach (KeyValuePair<UnitConverterItemKey, List<ItemUomMap>> kvp in this._itemUomMapLookup)
            {
                _itemUomMapLookup.Add(new UnitConverterItemKey(appId, kvp.Key.ItemId, kvp.Key.TypeName, kvp.Key.PropertyName), kvp.Value);
            }
        }
    }
}
