using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Layout;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
using Android.App;
using Velroren.Avocet.Android.ClientObjects.UI;
using Velroren.Avocet.Android.ClientObjects.Utilities;
using Xamarin.Essentials;

namespace Velroren.Avocet.Android.ClientObjects.Screens
{
    /// <summary>
    /// This class provides Android Prototype implementation of ScreenBase class.
    /// </summary>
    public abstract class ScreenBaseAndroid : LinearLayout, IEndEditableContainer, ILayoutControlDefaultValueProvider, IDisposable
    {
        #region Members
        protected Context _context;
        protected string _screenID;
        protected IScreenController _controller;
        private IEndEditableManager _endEditableManager;
        private IMessageBoxWrapperAsync _messageBoxWrapper;
        private DataCallContextEnum _dataCallContext;
        private UserScreenContextInfo _userScreenContextInfo;
        private DataRow _currentRecord;
        private bool _isFormUnloaded;
        /// <summary>
        /// The core holds navigation parameters and default values. LastNavigationParams and
        /// GetDefaultValue delegate to it.
        /// </summary>
        private FormBaseCore _core = new FormBaseCore();
        private bool _isAutoFormLoadedNotification = true;
        /// <summary>
        /// This is taken when the screen is built and does not follow the clock, so a screen left
        /// open past midnight keeps the earlier day until the value is set.
        /// </summary>
        private DateTime _navigationDate = DateTime.Today;
        protected ItemTemplateDataManager _itemTemplateDataManager; // not private as it's accessed by subclasses
        private bool _isDisposed = false;

        /// <summary>
        /// This is a public readonly field. The dictionary reference cannot be replaced, but its
        /// entries can be changed by any caller.
        /// </summary>
        public readonly Dictionary<string, IInputControl> ControlsByName = new Dictionary<string, IInputControl>();

        #endregion Members

        public ScreenBaseAndroid(Context context, string screenId, IScreenController controller) : base(context)
        {
            _context = context;
            _screenID = screenId;
            _controller = controller;
            _isFormUnloaded = false;
            // Every screen starts in StartInit. InitStatus has a private setter, so only this
            // class can advance it.
            InitStatus = ScreenControllerInitStates.StartInit;

            // Child views stack top to bottom.
            Orientation = global::Android.Widget.Orientation.Vertical;

            // Initialize MessageBoxWrapper
            _messageBoxWrapper = new MessageBoxWrapperAndroid(_context);
            // The edit manager is created eagerly and receives this screen. EndEdit therefore
            // works without any setup by a subclass, unless a subclass replaces the manager
            // through the property.
            _endEditableManager = new EndEditableManagerAndroid(_context, this);
        }
        #region Public Assessors
        public IScreenController Controller
        {
            get { return _controller; }
        }

        public virtual string ScreenName
        {
            get
            {
                // The full type name means two instances of one class report the same name. Use
                // ScreenId to tell them apart.
                return this.GetType().FullName;
            }
        }
        #endregion Public Assessors
        #region Protected Assessors
        protected NavigationParams LastNavigationParams
        {
            // This is read from the core, so it reflects whatever the core last stored.
            get { return _core.LastNavigationParams; }
        }

        /// <summary>
        /// Forms may keep their own date to override that of ComponentManager
        /// This is mainly for bulk entry screens so they can use the currently selected date in UI (not what other screens may treat as "Today".
        /// </summary>
        protected DateTime NavigationDate
        {
            get { return _navigationDate; }
            set { _navigationDate = value; }
        }

        protected UserScreenContextInfo UserScreenContextInfo
        {
            get { return _userScreenContextInfo; }
        }
        #endregion Protected Assessors

        #region UI staff
        public DataCallContextEnum DataCallContext
        {
            get { return _dataCallContext; }
            set { _dataCallContext = value; }
        }
        /// <summary>
        /// Public method which is used to forcibly persit data from display to cache
        /// </summary>
        public void EndEdit()
        {
            // The edit manager flushes pending edits first, so both hooks see the committed
            // values. The internal hook runs before the public one and shares the same args
            // instance.
            EndEditableManager.EndEdit();
            var e = new OnEndEditArgs();
            // This order is the reverse of EnableInput and DisableInput, where the public hook
            // runs before the internal one.
            OnEndEditInternal(this, e);
            OnEndEdit(this, e);
            EditEnded?.Invoke(this, new EditEndedArgs());
        }

        /// <summary>
        /// Each derived class must implement their EndEdit to suit layout style
        /// </summary>
        public virtual void OnEndEdit(object sender, OnEndEditArgs e)            
        {

        }
        /// <summary>
        /// Each derived class must implement their EndEdit to suit layout style
        /// </summary>
        public virtual void OnEndEditInternal(object sender, OnEndEditArgs e)
        {

        }

        /// <summary>
        /// Core of ScreenLayout ApplyScreenLayout which will be override by individual screen class
        /// </summary>
        public virtual void ApplyScreenConfig(int dataContext, XElement screenConfig, XElement overrideConfigNode = null, IEnumerable<CodeListRestriction> codeListRestrictions = null)
        {
            // Screens that support configuration must override this. Calling the base version
            // always throws.
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// This class is to allow the screen to enable all its controls when there is an item loaded (typically done after new data is fetched from Proxy)
        /// </summary>
        /// <returns></returns>
        public void EnableInput()
        {
            // The screen's own OnEnableInput runs before the internal hook, and both receive the
            // same args object.
            OnEnableInputArgs e = new OnEnableInputArgs();
            OnEnableInput(this, e);
            OnEnableInputInternal(this, e);
        }
        /// <summary>
        /// Each derived classes executes their specific code in this virtual function
        /// </summary>
        /// <returns></returns>
        protected virtual void OnEnableInput(object sender, OnEnableInputArgs e)
        {
        }
        /// <summary>
        /// Each derived classes executes their specific code in this virtual function
        /// </summary>
        /// <returns></returns>
        protected virtual void OnEnableInputInternal(object sender, OnEnableInputArgs e)
        {
        }
        /// <summary>
        /// This class is to allow this screen to disable all its controls. This is to protect screen that have no item/activitiy to work on.
        /// </summary>
        public void DisableInput()
        {
            // The ordering matches EnableInput, with the public hook first and the internal hook
            // second on one shared args object.
            OnDisableInputArgs e = new OnDisableInputArgs();
            OnDisableInput(this, e);
            OnDisableInputInternal(this, e);
        }
        /// <summary>
        /// Each derived classes executes their specific code in this virtual function
        /// </summary>
        /// <returns></returns>
        protected virtual void OnDisableInput(object sender, OnDisableInputArgs e)
        {

        }
        /// <summary>
        /// Each derived classes executes their specific code in this virtual function
        /// </summary>
        /// <returns></returns>
        protected virtual void OnDisableInputInternal(object sender, OnDisableInputArgs e)
        {
        }


        protected ItemTemplateDataManager ItemTemplateDM
        {
            get { return _itemTemplateDataManager; }
            set { _itemTemplateDataManager = value; }
        }

        /// <summary>
        /// Retrieves the Default Value for the Supplied DefaultValueProvider
        /// </summary>
        /// <param name="defaultValueEnumId"></param>
        /// <returns></returns>
        public object GetDefaultValue(LayoutControlDefaultValueEnumId defaultValueEnumId)
        {
            // Delegates to the shared core, so each screen answers this the same way unless a
            // subclass adds its own lookup.
            return _core.GetDefaultValue(defaultValueEnumId);
        }

        /// <summary> 
        /// Handler for EndEdit action. It triggers EditEnded event. 
        /// </summary>
        public event EventHandler<EditEndedArgs> EditEnded;

        /// <summary>
        /// Property representing Context in Android. <see cref="Context"/>
        /// </summary>
        public Context Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Database row (<see cref="System.Data.DataRow"/>) to be displayed on the page.
        /// </summary>
        public DataRow CurrentRecord
        {
            get { return _currentRecord; }
            // This is assigned only within this class. Subclasses and callers can only read it.
            private set { _currentRecord = value; }
        }

        /// <summary>
        ///  Identification property is used by Container to identify child screens. 
        /// Typically this is same as the XML Screen Name, however it can be extended at run time to allow multiple screens based on same XML node and code. 
        /// For example an iOS navigation screen which hosts any screen can identify itself by this and it can host any other screen by the SYN_ID provided.
        /// </summary>
        public string ScreenId
        {
            get { return _screenID; }
            set { _screenID = value; }
        }

        /// <summary>
        /// This property returns Type of the screen. Type of a screen is same as its name (For example buttonMenu is name of class is in file ScreenButtonMenu_iOS.cs. For such screens name and type are same) 
        /// </summary>
        public virtual string ScreenTypeName
        {
            get
            {
                // This currently matches ScreenName, but both are virtual and may be overridden
                // separately.
                return this.GetType().FullName;
            }
        }
        #endregion

        #region ScreenInitialize
        /// <summary>
        /// Completing the pre form activites before layer the screens in context
        /// This class is needed to ensure compatibility between native/SfDataGrid layout code that setup data cache and also subclasses during initialismlisation
        /// </summary>
        public void OnScreenInitialize(object sender, OnScreenInitializeArgs e)
        {
            // This is a public hook that only forwards to the protected virtual. Subclasses
            // override the internal method, not this one.
            OnScreenInitializeInternal(sender, e);
        }

        protected virtual void OnScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Executes immediately after OnScreenInitialize is completed. This assists in establishing form state.
        /// </summary>
        public void AfterScreenInitialize(object sender, OnScreenInitializeArgs e)
        {
            // Subclasses that override the internal method should call base, or the form-loaded
            // flag from the args is lost.
            AfterScreenInitializeInternal(sender, e);
        }

        /// <summary>
        /// This is the only place the auto form-loaded flag changes. It keeps its default of true
        /// until initialization completes.
        /// </summary>
        protected virtual void AfterScreenInitializeInternal(object sender, OnScreenInitializeArgs e)
        {
            _isAutoFormLoadedNotification = e.IsAutoFormLoadedNotification;
        }

        #region Public Accessors
        /// <summary>
        /// Property used to access IMessageBoxWrapper object
        /// </summary>
        public IMessageBoxWrapperAsync MessageBoxWrapper
        {
            get { return _messageBoxWrapper; }
        }
        /// <summary>
        /// An instance of IInputControlManager related to this screen. When this property is NULL, font, size and text style of its child elements located anywhere
        /// in this screen can not be managed. 
        /// When there are more than one such manager are provided at any point of time, that takes precedents.
        /// <see cref="Velroren.AvocetVM.Client.UI.IInputControlManager"/>
        /// </summary>
        public virtual IInputControlManager InputControlManager
        {
            // Null means font, size and style are not managed for this screen. Subclasses return a
            // manager to opt in.
            get { return null; }
        }
        /// <summary>
        /// Gets and sets endEditableManager.
        /// </summary>
        public virtual IEndEditableManager EndEditableManager
        {
            // This is virtual and settable. A replacement manager is disposed by Dispose(true) in
            // place of the one the constructor created.
            get { return _endEditableManager; }
            set { _endEditableManager = value; }
        }

        public virtual ScreenControllerInitStates InitStatus { get; private set; }
        public virtual string InitErrorMessage { get; private set; }
        #endregion Public Accessors
        #region Screen Layout
        /// <summary>
        /// Base implementation of LayoutScreen to save from having to implement it on MenuScreens and other who don't need it
        /// </summary>
        public virtual void LayoutScreen()
        {
            // Every screen that is laid out must override this, because the base version always
            // throws.
            throw new System.NotImplementedException();
        }

        #endregion Screen Layout

        #region Utilization Fragment Passing
        /// <summary>
        /// Ensure the screen fragment is recyled in a manner that can completes within this ClientObject.
        /// CacheUtil.CacheStringValue  is no longer applicable in Xamarin to allow faster transition fragment.
        /// </summary>
        public void RecycleLayout(ItemSelection itemSelection, List<NameValuePair> cacheData)
        {
            // This is a non-virtual entry point, so the recycle behaviour lives entirely in the
            // overridable internal method.
            RecycleLayoutInternal(itemSelection, cacheData);
        }

        protected virtual void RecycleLayoutInternal(ItemSelection itemSelection, List<NameValuePair> cacheData)
        {
            // A screen that can be recycled must override this. RecycleLayout calls it
            // unconditionally.
            throw new System.NotImplementedException();
        }

        public List<NameValuePair> GetRecycleState()
        {
            // This is a public wrapper over the internal method, which subclasses must supply.
            return GetRecycleStateInternal();
        }


        /// <summary>
        /// This allows input forms to arbitrarily provide current values so that they are bound to ContentPage at LayoutScreen instead of ScreenController.
        /// </summary>
        /// <returns></returns>
        protected virtual List<NameValuePair> GetRecycleStateInternal()
        {
            // This must be overridden along with RecycleLayoutInternal, because GetRecycleState
            // always reaches it.
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The finalizer passes false, so managed members such as the edit manager are left alone.
        /// Any exception is swallowed because an exception escaping a finalizer would end the
        /// process.
        /// </summary>
        ~ScreenBaseAndroid()
        {
            try
            {
                this.Dispose(false);
            }
            catch (Exception)
            { } // Throwing an exception in destructor violets CA rule  
        }

        /// <summary>
        /// This will be called only when clientObject call its Dispose.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed only after a successful dispose, so if Dispose(true)
            // throws, the finalizer still runs later.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guard makes repeat calls harmless. The edit manager is released only on an explicit
        /// Dispose, never from the finalizer, and is nulled so it is not disposed twice. The flag
        /// is set before the base call, so a later call returns early even if the base throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (_endEditableManager != null)
                {
                    _endEditableManager.Dispose();
                    _endEditableManager = null;
                }
            }

            _isDisposed = true;
            base.Dispose(disposing);
        }

        #endregion Utilization Fragment Passing
    }
}
