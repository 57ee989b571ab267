namespace Velroren.AvocetVM.Client.Mobile.ScreenUtils
{
    using System;

    using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
    using Velroren.AvocetVM.Client.Mobile.Screens;
    using Velroren.AvocetVM.Config.UiConfig;

    /// <summary>
    /// Provides the capability to create dynamic instances of screen controller implementations using
    /// the mobile screen definition object.
    /// </summary>
    public class ScreenControllerFactory
    {
        /// <summary>
        /// Create a ScreenController instance using the provided definotion information.
        /// </summary>
        /// <param name="mobileScreenDef">The definition for the screen controller to be created, uses the ControllerTypeName value to identify the class to use</param>
        /// <param name="screenId">The screen Id to be associated with the created controller</param>
        /// <param name="screen">The screen to be associated with the created controller</param>
        /// <returns>a screen controller for the given screen id if a matching type is found</returns>
        public static IScreenController CreateScreenController(MobileScreenDef mobileScreenDef, string screenId, IScreen screen = null)
        {
            IScreenController screenController = null;
            try
            {
                // ControllerTypeName must be resolvable by Type.GetType, normally an
                // assembly-qualified name.
                Type type = Type.GetType(mobileScreenDef.ControllerTypeName);
                if (type != null)
                {
                    // The controller type needs a public constructor taking one string, the
                    // screenId.
                    screenController = (IScreenController)Activator.CreateInstance(type,
                                                   new object[] { screenId});
                }
                else
                {
                    // Any failure, including this one, is swallowed by the catch below and the
                    // method returns null.
                    throw new ArgumentException(string.Format("{0} is not a valid screen controller type.", mobileScreenDef.ControllerTypeName));
                }
            } catch (Exception)
            { }
            
            return screenController;
        }
    }
}
