/*
 * Keeps a serializable snapshot of one application's security data. AddByAppId copies, from five
 * live lookups keyed by application id, the entries whose key equals the given id into private
 * dictionaries. RestoreByAppId writes every held entry back into the supplied lookups under a
 * given id. Each private dictionary mirrors one argument of both methods, so the argument order
 * must match between the two calls. RestoreByAppId needs the fields already filled, either by
 * AddByAppId or by deserialization.
 */
namespace Velroren.AvocetVM.Security
{
    using System.Collections.Generic;
    using System;
    using Velroren.AvocetVM.Utilities;

    [Serializable]
    public class SecurityCacheSerContainer
    {
        // dont initialize where null 
        private SerializableDictionary<string, RoleLookup> _securityLookup;        
        private SerializableDictionary<string, string> _versionLookup;
        private SerializableDictionary<string, bool> _defaultLookup;
        private SerializableDictionary<string, SerializableDictionary<string, bool>> _designMode;
        private SerializableDictionary<string, SerializableDictionary<string, bool>> _configTools;

        /// <summary>
        /// Only _securityLookup is tested, so all five dictionaries are created together.
        /// Dictionaries that already exist keep their entries, which lets repeated AddByAppId calls
        /// add to them.
        /// </summary>
        private void EnsureNew()
        {
            if (_securityLookup == null)
            {
                _securityLookup = new SerializableDictionary<string, RoleLookup>();
                _versionLookup = new SerializableDictionary<string, string>();
                _defaultLookup = new SerializableDictionary<string, bool>();
                _designMode = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
                _configTools = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
            }
        }
        
        /// <summary>
        /// The source lookups are only read. The values added are references, so the nested
        /// design-mode and config-tools dictionaries stay shared with the source.
        /// </summary>
        internal void AddByAppId(SerializableDictionary<string, RoleLookup> securityLookup, 
            SerializableDictionary<string, string> versionLookup, 
            SerializableDictionary<string, bool> defaultLookup, 
            SerializableDictionary<string, SerializableDictionary<string, bool>> designMode,
            SerializableDictionary<string, SerializableDictionary<string, bool>> configTools,
            string appId)
        {
            EnsureNew();
            // The == comparison is ordinal string equality, so an id that differs only in case is
            // not copied. The same filter is repeated for each of the five lookups below.
            foreach (KeyValuePair<string, RoleLookup> p in securityLookup)
            {
                if (p.Key == appId)
                {
                    _securityLookup.Add(p.Key, p.Value);
                }
            }

            foreach (KeyValuePair<string, string> p in versionLookup)
            {
                if (p.Key == appId)
                {
                    _versionLookup.Add(p.Key, p.Value);
                }
            }

            foreach (KeyValuePair<string, bool> p in defaultLookup)
            {
                if (p.Key == appId)
                {
                    _defaultLookup.Add(p.Key, p.Value);
                }
            }

            foreach (KeyValuePair<string, SerializableDictionary<string, bool>> p in designMode)
            {
                if (p.Key == appId)
                {
                    _designMode.Add(p.Key, p.Value);
                }
            }

            foreach (KeyValuePair<string, SerializableDictionary<string, bool>> p in configTools)
            {
                if (p.Key == appId)
                {
                    _configTools.Add(p.Key, p.Value);
                }
            }
        }

        internal void RestoreByAppId(SerializableDictionary<string, RoleLookup> securityLookup,
            SerializableDictionary<string, string> versionLookup,
            SerializableDictionary<string, bool> defaultLookup,
            SerializableDictionary<string, SerializableDictionary<string, bool>> designMode,
            SerializableDictionary<string, SerializableDictionary<string, bool>> configTools,
            string appId)
        {
            // Entries are re-keyed under the appId argument rather than their stored key, so data
            // captured for "A" and restored with "B" appears under "B". The fields are enumerated
            // directly, so calling this before AddByAppId or deserialization leaves them null and
            // the first foreach throws NullReferenceException.
            foreach (KeyValuePair<string, RoleLookup> p in _securityLookup)
            {                
                securityLookup.Add(appId, p.Value);                
            }

            foreach (KeyValuePair<string, string> p in _versionLookup)
            {
                versionLookup.Add(appId, p.Value);
            }

            foreach (KeyValuePair<string, bool> p in _defaultLookup)
            {
                defaultLookup.Add(appId, p.Value);
            }

            foreach (KeyValuePair<string, SerializableDictionary<string, bool>> p in _designMode)
            {
                designMode.Add(appId, p.Value);
            }

            foreach (KeyValuePair<string, SerializableDictionary<string, bool>> p in _configTools)
            {
                configTools.Add(appId, p.Value);
            }
        }
    }
}
