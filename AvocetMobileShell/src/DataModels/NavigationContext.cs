namespace AvocetMobile.Shell.DataModels
{
    using Android.OS;

    /// <summary>
    /// Data class for context aware navigation events
    /// </summary>
    /// <remarks>
    /// Should be used as <c>Navigate* @Redirect_method(str, context)</c>
    /// </remarks>
    public class NavigationContext
    {
        /// <summary>
        /// Gets default navigation data with no extra data to pass
        /// to target destination.
        /// </summary>
        public static NavigationContext Default()
        {
            // Uses the constructor defaults: the main activity's fragment container, added to the back stack,
            // replaces the current fragment.
            return new NavigationContext();
        }

        /// <summary>
        /// Gets default navigation data with no extra data to pass
        /// to target destination.
        /// </summary>
        /// <param name="addToBackStack">If `addToBackStack` is set, the set operation gets recorded on
        /// the back stack so the index entry gets reflected when it gets popped off later.</param>
        /// <param name="containerResourceId">If `containerResourceId` is set, that enables fragments to be placed in containers and are
        /// added to that container.</param>
        public static NavigationContext Default(bool addToBackStack, int containerResourceId = AvocetMobile.Resource.Id.main_activity_fragment)
            => new NavigationContext() { AddToBackStack = addToBackStack, ContainerResourceId = containerResourceId };

        /// <summary>
        /// Protected so instances come only from Default or subclasses; Data starts as an empty
        /// Bundle so callers can put values without a null check.
        /// </summary>
        protected NavigationContext()
        {
            this.Data = new Bundle();
            this.ContainerResourceId = AvocetMobile.Resource.Id.main_activity_fragment;
            this.AddToBackStack = true;
        }

        /// <summary>
        /// If navigation should be done across the container view and its fragments where it should
        /// be drawn.
        /// </summary>
        public int ContainerResourceId { get; set; }

        /// <summary>
        /// Extra data that's part of the navigation.
        /// </summary>
        public Bundle Data { get; set; }

        /// <summary>
        /// A value indicating whether a navigational revert point needs to be added.
        /// </summary>
        public bool AddToBackStack { get; set; }

        /// <summary>
        /// If true, fragment currently being shown will not be removed from the screen and
        /// now fragment will be added to it.
        /// </summary>
        public bool AddInsteadOfReplace { get; set; }
    }
}
