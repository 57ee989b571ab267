/*
 * Resolves assemblies by name and creates instances of types found in them. GetAssembly checks a
 * lock-guarded cache, keyed by location and then by name. On a miss it tries Assembly.Load with
 * exceptions swallowed, then plug-in loading for the requested location, and caches the outcome,
 * including null when nothing loaded. CreateInstance resolves through GetAssembly with location
 * Both, or uses a supplied object's assembly, then calls Activator with or without constructor
 * arguments, turning each failed step into a ConfigurationException.
 */
namespace Velroren.AvocetVM.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Diagnostics;

    using Velroren.AvocetVM.Resources;

    public static class AssemblyUtils
    {
        /// <summary>
        /// Two-level cache, by location and then by assembly name. A null value marks a name that
        /// failed to load at that location, so later lookups throw at once instead of retrying.
        /// Every shown access happens inside lock on this dictionary.
        /// </summary>
        private static readonly Dictionary<GetAssemblyLocationEnum, Dictionary<string, Assembly>> CachedAssemblies =
            new Dictionary<GetAssemblyLocationEnum, Dictionary<string, Assembly>>();

        public static object CreateInstance(string assemblyName, GetAssemblyLocationEnum assemblyLocation, string className)
        {
            return null;
        }

        /// <summary>
        /// Create an instance of the indicated type.
        /// </summary>
        /// <param name="className">Full name of the type (example: MyNamespace.Calc)</param>
        /// <param name="assemblyName">Name of the assembly containing the indicated type. If null, the class is expected to be in
        /// the same assembly as the currentObj</param>
        /// <param name="currentObject">Current object used to locate type in currentObject's assembly</param>
        /// <param name="instanceParams">Parameters for the constructor, if any.</param>
        /// <returns>An instance of the indicated class</returns>
        public static object CreateInstance(string className, string assemblyName, object currentObject = null, params object[] instanceParams)
        {
            Assembly assemblyToUse = null;
            Type type = null;

            // An assembly name takes priority: it is resolved across Both locations, and any
            // failure there, including not found, becomes a ConfigurationException naming the
            // assembly.
            if (false == string.IsNullOrEmpty(assemblyName))
            {
                try
                {
                    assemblyToUse = GetAssembly(assemblyName, GetAssemblyLocationEnum.Both);
                }
                catch (Exception ex)
                {
                    throw new ConfigurationException(ResMgr.GetStringFormat("Assembly.AssemblyLoadError", "Cannot load assembly {0}", assemblyName), ex);
                }
            }

            try
            {
                // currentObject's assembly is used only when no assembly name was given. If
                // neither is given, assemblyToUse is null, the call below fails inside this try,
                // and the caller gets the type-load ConfigurationException.
                if (null == assemblyToUse && null != currentObject)
                {
                    type = currentObject.GetType().GetTypeInfo().Assembly.GetType(className);
                }
                else
                {
                    type = assemblyToUse.GetType(className);
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Assembly.TypeLoadError", "Cannot load type {0}", className), ex);
            }

            // Assembly.GetType returns null for a name the assembly does not contain, so a missing
            // class ends here as a not-found error.
            if (null == type)
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Assembly.TypeCreateError", "Type not found {0}", className));
            }

            object result = null;
            try
            {
                // Passing no constructor arguments gives an empty params array and selects the
                // parameterless constructor; otherwise Activator picks a constructor matching the
                // argument values.
                if (instanceParams.Any())
                {
                    result = Activator.CreateInstance(type, instanceParams);
                }
                else
                {
                    result = Activator.CreateInstance(type);
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Assembly.InstanceCreationError",
                                        "Could not create an instance of type {0}", className), ex);
            }

            if (null == type)
            {
                throw new ConfigurationException(ResMgr.GetStringFormat("Assembly.InstanceCreationError", "Could not create an instance of type {0}", className));
            }

            return result;
        }

        /// <summary>
        /// Creates the inner dictionary for a location on first use. It takes no lock itself and is
        /// called only from inside lock (CachedAssemblies).
        /// </summary>
        private static void EnsureCache(GetAssemblyLocationEnum assemblyLocation)
        {
            if (false == CachedAssemblies.ContainsKey(assemblyLocation))
            {
                CachedAssemblies.Add(assemblyLocation, new Dictionary<string, Assembly>());
            }
        }

        /// <summary>
        /// Returns the cached assembly, or null on a cache miss. Throws when the name is cached as
        /// null, meaning an earlier load at this location failed.
        /// </summary>
        private static Assembly LookupCachedAssembly(string assemblyName, GetAssemblyLocationEnum assemblyLocation)
        {
            Assembly result;
            lock (CachedAssemblies)
            {
                EnsureCache(assemblyLocation);
                if (CachedAssemblies[assemblyLocation].ContainsKey(assemblyName))
                {
                    result = CachedAssemblies[assemblyLocation][assemblyName];
                    if (null == result) { throw new ConfigurationException(string.Format("Assembly not found {0}", assemblyName)); }
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// An existing entry for the name wins and is returned, so two concurrent loaders never
        /// overwrite each other's entry.
        /// </summary>
        private static Assembly CacheAssembly(string assemblyName, GetAssemblyLocationEnum assemblyLocation, Assembly assembly)
        {
            lock (CachedAssemblies)
            {
                EnsureCache(assemblyLocation);
                if (CachedAssemblies[assemblyLocation].ContainsKey(assemblyName))
                {
                    return CachedAssemblies[assemblyLocation][assemblyName];
                }

                CachedAssemblies[assemblyLocation].Add(assemblyName, assembly);
            }

            return assembly;
        }

        /// <summary>
        /// Example: GetAssembly("Foo", Client) on a cold cache tries Assembly.Load("Foo"), then
        /// plug-in loading for Client. If both give null, null is cached under Client/"Foo", and
        /// this call and every later one for that pair throw ConfigurationException.
        /// </summary>
        public static Assembly GetAssembly(string assemblyName, GetAssemblyLocationEnum assemblyLocation)
        {
            Assembly result = LookupCachedAssembly(assemblyName, assemblyLocation);

            if (null != result)
            {
                return result;
            }

            // attempt 1 - load the assembly into the current AppDomain.
            // attempt 2 - look for the assembly as a plug-in.
            result = 
                QuietlyLoadAssembly(assemblyName, true) ?? 
                LoadPlugInAssembly(assemblyLocation, assemblyName);

            // Caching before the null check means a failed name is remembered as well as a found
            // one.
            CacheAssembly(assemblyName, assemblyLocation, result);

            if (null == result)
            {
                throw new ConfigurationException(string.Format("Assembly not found {0}", assemblyName));
            }
            
            return result;
        }

        /// <summary>
        /// For Both, Client is tried first and Server only when Client yields null; a location the
        /// switch does not list leaves the result null.
        /// </summary>
        public static Assembly LoadPlugInAssembly(GetAssemblyLocationEnum assemblyLocation, string assemblyName)
        {
            Assembly result = null;

            switch (assemblyLocation)
            {
                case GetAssemblyLocationEnum.Client:
                case GetAssemblyLocationEnum.Server:
                    result = LoadPlugInAssemblyInternal(assemblyLocation, assemblyName);
                    break;

                case GetAssemblyLocationEnum.Both:
                    result = LoadPlugInAssemblyInternal(GetAssemblyLocationEnum.Client, assemblyName);
                    if (null == result)
                    {
                        result = LoadPlugInAssemblyInternal(GetAssemblyLocationEnum.Server, assemblyName);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Treats location as an assembly display name and turns any exception into null;
        /// DebuggerHidden keeps the debugger from stepping into it.
        /// </summary>
        [DebuggerHidden]
        private static Assembly TryLoadAssembly(string location, bool useLoadFrom)
        {
            try
            {
                var assemblyName = new AssemblyName(location);
                return Assembly.Load(assemblyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Assembly LoadPlugInAssemblyInternal(GetAssemblyLocationEnum assemblyLocation, string assemblyName)
        {
            return null;
        }

        public static string ApplicationPath
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// With returnNullOnFnf true, any exception from parsing or loading, not only
        /// file-not-found, yields null; with false, exceptions reach the caller. GetAssembly uses
        /// the true form.
        /// </summary>
        public static Assembly QuietlyLoadAssembly(string assemblyName, bool returnNullOnFnf)
        {
            Assembly result;

            if (returnNullOnFnf)
            {
                try
                {
                    result = QuietlyLoadAssemblyInternal(assemblyName);
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            else
            {
                result = QuietlyLoadAssemblyInternal(assemblyName);
            }

            return result;
        }

        private static Assembly QuietlyLoadAssemblyInternal(string assemblyName)
        {
            // AssemblyName's constructor throws on a null or malformed name, and Assembly.Load
            // throws when the assembly cannot be found or loaded.
            var assemblyNameObj = new AssemblyName(assemblyName); 
            return Assembly.Load(assemblyNameObj);
        }
    }
}
