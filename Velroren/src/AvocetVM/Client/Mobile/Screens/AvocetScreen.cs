namespace Velroren.AvocetVM.Client.Mobile.Screens
{
    using System;

    /// <summary>
    /// Represent the Screen Attribute. To be used on every class implementing the IScreen interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AvocetScreen : Attribute
    {
        /// <summary>
        /// Gets or sets the screen Type 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvocetScreen"/> class.
        /// </summary>
        /// <param name="name">Screen type e.g ns_primitive</param>
        public AvocetScreen(string name)
        {
            // Stored as given; ScreenFactory uses it as the lookup key and rejects duplicates.
            this.Name = name;
        }
    }
}
