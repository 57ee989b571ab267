using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.Client.Mobile.BackgroundProcessManager
{
    public class AvocetBackgroundProcessManager
    {
        /// <summary>
        /// This is used to Cancel and retrieve all the background processes
        /// </summary>
        private IEnumerable<AvocetBackgroundProcess> _processes;

        /// <summary>
        /// Starts the background Avocet Data Processing without awaiting the Task.
        /// </summary>
        public static AvocetBackgroundProcessManager Start()
        {
            // The manager is returned before any process is loaded, so _processes stays null until
            // InitialiseAsync has run Load.
            var manager = new AvocetBackgroundProcessManager();

            // Start background task without awaiting this.
            Task.Run(() => manager.InitialiseAsync());

            return manager;
        }

        /// <summary>
        /// It initialises and runs all BackgroundProcesses in our Background Avocet Mobile processes
        /// </summary>
        /// <returns></returns>
        private async Task InitialiseAsync()
        {
            // Load never returns null, so an empty list simply starts no processes.
            var processes = this.Load();

            if (processes == null)
                return;

            // ToList keeps the runners that were started, so Stop later cancels those same
            // instances rather than new ones.
            _processes = processes.Select(AvocetBackgroundProcess.Create).ToList();

            // Each StartAsync runs until its process is stopped or fails, so WhenAll completes
            // only when every loop has ended.
            var tasks = _processes.Select(p => p.StartAsync());

            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// This stops all the background processes
        /// </summary>
        public void Stop()
        {
            // Calling this before initialisation has finished finds _processes still null.
            _processes?.ForEach(p => p.Stop());
        }

        /// <summary>
        /// This Loads all implementations of the IAvocetBackgroundProcess interface which
        /// have been injected by our Host element (Service or App). The appropriate instances
        /// are then Created and injected into the Manager as a collection of IAvocetBackgroundProcesses
        /// </summary>
        /// <returns>A collection of AvocetBackgroundProcesses which are immediately runnable</returns>
        IEnumerable<IAvocetBackgroundProcess> Load()
        {
            // Scans every loaded assembly, so a process type is picked up only if its assembly is
            // already loaded at this point.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            var instances = new List<IAvocetBackgroundProcess>();
            var type = typeof(IAvocetBackgroundProcess);

            try
            {
                // Abstract classes are not filtered out, and every match needs a public
                // parameterless constructor; a type that cannot be created is skipped and the
                // rest are still loaded.
                var appTypes = assemblies
                    .SelectMany(GetLoadableTypes)
                    .Where(t => type.IsAssignableFrom(t)
                                && !t.IsInterface)
                    .ToList();

                foreach (var assemblyType in appTypes)
                {
                    try
                    {
                        var processInstance = (IAvocetBackgroundProcess) Activator.CreateInstance(assemblyType);
                        instances.Add(processInstance);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }

            return instances;
        }

        /// <summary>
        /// An assembly that partly fails to load still gives up the types that did load; the failed
        /// entries come back null and are dropped.
        /// </summary>
        internal static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
