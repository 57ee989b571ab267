namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Carries the key, action and tag XML of a clicked toolbar button; all three are fixed at
    /// construction and exposed read-only.
    /// </summary>
    public class OnToolbarButtonClickArgs : Client.Utilities.BubbleArgs 
    {
        private string _key;			//string that contains the key for the toolbar button that was clicked
        private ToolbarAction _action;	//action that was performed
        private string _tagXml;	//retained for internal use
        public string Key
        {
            get { return _key; }
        }

        public ToolbarAction Action
        {
            get { return _action; }
        }

        public string TagXml
        {
            get { return _tagXml; }
        }

        /// <summary>
        /// Hidden so the args can only be built with a key, action and tag XML.
        /// </summary>
        private OnToolbarButtonClickArgs() { }

        public OnToolbarButtonClickArgs(string key, ToolbarAction action, string tagXml)
        {
            _key = key;
            _action = action;
            _tagXml = tagXml;
        }
    }

    /// <summary>
    /// Carries only the key of the clicked menu entry; it is fixed at construction.
    /// </summary>
    public class OnToolbarMenuClickArgs : Client.Utilities.BubbleArgs 
    {
        private string _key;			//string that contains the key for the toolbar button that was clicked

        public string Key
        {
            get { return _key; }
        }

        private OnToolbarMenuClickArgs() { }

        public OnToolbarMenuClickArgs(string key)
        {
            _key = key;
        }
    }

    /// <summary>
    /// Raised before a toolbar control changes value; a handler sets Cancel to veto the change.
    /// Cancel starts false in both constructors.
    /// </summary>
    public class BeforeToolbarControlChangeArgs : Client.Utilities.BubbleArgs 
    {
        private string _key;			//string that contains the key for the toolbar button that was clicked
        private bool _cancel;
        private object _oldValue;
        private object _newValue;

        public string Key
        {
            get { return _key; }
        }

        public object OldValue
        {
            get { return _oldValue; }
        }

        public object NewValue
        {
            get { return _newValue; }
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        private BeforeToolbarControlChangeArgs() { }

        /// <summary>
        /// OldValue stays null with this overload, so handlers cannot tell "no old value" from a
        /// null old value.
        /// </summary>
        public BeforeToolbarControlChangeArgs(string key, object newValue)
        {
            _key = key;
            _newValue = newValue;
            _cancel = false;
        }

        /// <summary>
        /// The new value comes before the old value in this signature, the reverse of their usual
        /// order.
        /// </summary>
        public BeforeToolbarControlChangeArgs(string key, object newValue, object oldValue)
        {
            _key = key;
            _oldValue = oldValue;
            _newValue = newValue;
            _cancel = false;
        }
    }

    /// <summary>
    /// Raised after a toolbar control has taken its new value; it carries only the key and that
    /// value.
    /// </summary>
    public class AfterToolbarControlChangeArgs : Client.Utilities.BubbleArgs 
    {
        private string _key;			//string that contains the key for the toolbar button that was clicked
        private object _value;

        public string Key
        {
            get { return _key; }
        }

        public object Value
        {
            get { return _value; }
        }

        private AfterToolbarControlChangeArgs() { }

        public AfterToolbarControlChangeArgs(string key, object value)
        {
            _key = key;
            _value = value;
        }
    }
}
