namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Velroren.AvocetVM.Client.Mobile.Screens;
    using Velroren.AvocetVM.Config.UiConfig;
    using Velroren.AvocetVM.Utilities;

    /// <summary>
    /// Provides the ability to create actual screen controller instances using a definition. Note this uses reflection to 
    /// load the objects on a per instance basis.
    /// </summary>
    public class ScreenFactory
    {
        /// <summary>
        /// screen dictionary key = screenname, ControllerType
        /// </summary>
        private static Dictionary<string, Type> _screens;

        /// <summary>
        /// Create a Screen instance using the provided definotion information.
        /// </summary>
        /// <param name="screenDef">The definition for the screen controller to be created, uses the ControllerTypeName value to identify the class to use</param>
        /// <param name="parameters">screen parameters</param>
        /// <returns>A screen instance if a matching type is found</returns>
        public static IScreen CreateScreen(MobileScreenDef screenDef, params object[] parameters)
        {
            // Returns null on any failure because the catch below swallows every exception.
            IScreen screen = null;

            try
            {
                // The type map is built lazily on first use and never rebuilt afterwards.
                if (_screens == null)
                {
                    Load();
                }

                if (_screens == null)
                {
                    throw new NullReferenceException("Screens definitions are not loaded!");
                }

                // ScreenTypeName must equal the Name of an AvocetScreen attribute, for example
                // ns_primitive.
                if (!_screens.ContainsKey(screenDef.ScreenTypeName))
                {
                    throw new InvalidDataException(string.Format("Screen type name {0} not found in screen definitions.", screenDef.ScreenTypeName));
                }

                Type type = _screens[screenDef.ScreenTypeName];
                if (type != null)
                {
                    // The parameters must match a constructor of the screen type;
                    // ScreenCoordinator passes context, screenId and controller.
                    screen = (IScreen)Activator.CreateInstance(type, parameters);
                }
                else
                {
                    throw new ArgumentException(string.Format("{0} is not a valid screen type.", screenDef.ScreenTypeName));
                }
            }
            catch (Exception)
            { }

            return screen;

        }

        /// <summary>
        /// Load the screens definition that map to the implementation classes, need to implement the IScreen interface
        /// in order for this to work.
        /// </summary>
        private static void Load()
        {
            // Every loaded assembly is scanned once; a type may carry several AvocetScreen names
            // since AllowMultiple is true.
            _screens = _screens ?? new Dictionary<string, Type>();

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            try
            {
                // Types that fail to load are skipped, so one such assembly does not abort the
                // scan and leave the map partly filled.
                foreach (var type in assemblies.SelectMany(BackgroundProcessManager.AvocetBackgroundProcessManager.GetLoadableTypes).Where(t => Attribute.IsDefined(t, typeof(AvocetScreen))))
                {
                    foreach (var attrib in type.GetCustomAttributes(typeof(AvocetScreen), true))
                    {
                        var atr = attrib as AvocetScreen;
                        if (atr != null)
                        {
                            // Each screen name must map to exactly one type across all assemblies;
                            // a duplicate stops loading with a ConfigurationException.
                            if (_screens.ContainsKey(atr.Name))
                            {
                                // Cannot have duplicate screen names, should not have duplicate names...
                                throw new ConfigurationException(string.Format("Duplicate screen name found {0}", atr.Name));
                            }

                            _screens.Add(atr.Name, type);
                        }
                    }
                }
            }
            finally
            {
                assemblies = null;
            }
        }
    }
}
