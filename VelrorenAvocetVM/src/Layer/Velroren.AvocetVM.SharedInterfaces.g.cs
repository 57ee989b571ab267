#pragma warning disable 1591
namespace Velroren.AvocetVM.Layer {
	public partial interface ILayeredValue : System.IEquatable<global::Velroren.AvocetVM.Layer.ILayeredValue>
	{
		System.Nullable<int> TopIndex { get; }
		System.Nullable<int> UnderIndex { get; }
		int EditIndex { get; }
		object EditValue { get; set; }
		object TopValue { get; }
		object GetValue(int index);
		global::Velroren.AvocetVM.Layer.ILayeredValue Clone();
		void ClearValues();
		bool IsTopEqualToUnder();
	}
}
namespace Velroren.AvocetVM.Navigation {
	public enum ApperanceTypes
	{
		LessThan,
		GreaterThan,
		LessThanOrEqual,
		GreaterThanOrEqual,
		Equal,
		NotEqual,
	}
}
namespace Velroren.AvocetVM.Navigation {
	public enum SummaryType
	{
		Average,
		Sum,
		Minimum,
		Maximum,
		Count,
		Custom,
		Formula,
	}
}
namespace Velroren.AvocetVM.Portable {
	public delegate TOutput Converter<in TInput, out TOutput>(TInput input);
}
namespace Velroren.AvocetVM.Portable.ComponentModel {
	public delegate void DoWorkEventHandler(object sender, DoWorkEventArgs e);
	public partial interface IDataErrorInfo
	{
		string Error { get; }
		string this[string columnName] { get; }
	}
}
namespace Velroren.AvocetVM.Portable.ComponentModel {
	public delegate void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);
}
namespace Velroren.AvocetVM.Portable.Windows {
	public enum Visibility
	{
		Visible,
		Collapsed,
	}
}
namespace Velroren.AvocetVM.ProcessCore {
	public partial interface IProcess : global::Velroren.AvocetVM.Utilities.IBackgroundWorker
	{
		global::Velroren.AvocetVM.ProcessCore.IProcessHost ProcessHost { get; set; }
		System.Collections.Generic.List<global::Velroren.AvocetVM.ProcessCore.TypeToProcess> GetTypesToProcess(string navigatorType);
		bool CheckCancelRun();
		bool HandleCancelled { get; set; }
	}
}
namespace Velroren.AvocetVM.ProcessCore {
	public partial interface IProcessHost
	{
		void TraceMessage(global::Velroren.AvocetVM.Utilities.LogMessage msg);
		void LogMessage(global::Velroren.AvocetVM.Utilities.LogMessage msg);
		void WriteTaskStatus(System.DateTime start, string processPeriod, string itemId, string taskType, string taskStatus, string message);
		void WriteTaskStatus(System.DateTime start, string processPeriod, string itemId, string taskType, string taskStatus, string message, string keyContext, string context1ItemId, string context2ItemId);
		void WriteTaskStatus(System.DateTime start, string processPeriod, string itemId, string taskType, string taskStatus, string message, bool doAppendTrace);
		void WriteTaskStatus(System.DateTime start, string processPeriod, string itemId, string taskType, string taskStatus, string message, string keyContext, string context1ItemId, string context2ItemId, bool doAppendTrace);
		void SetUpTrace();
		void ClearCurrentTrace();
	}
}
namespace Velroren.AvocetVM.ProcessCore {
	public static partial class ProcessConstants
	{
		public const string EmptyKeyContext = "00000000000000000000000000000000";
	}
}
namespace Velroren.AvocetVM.ProcessCore {
	public static partial class TypeToProcessContentsOrType
	{
		public const string ProcessType = "Type";
		public const string ProcessTypeContents = "Contents";
	}
}
namespace Velroren.AvocetVM.Scheduler {
	[System.FlagsAttribute]
	public enum RunProcessOptions
	{
    	None = 0,
    	RunInBackground = 1,
    }
}
namespace Velroren.AvocetVM.Screens {
	public enum AutoCreateDateType
	{
    	Unspecified,
    	Navigator,
    	Yesterday,
    	Today,
    	Now,
    }
}
namespace Velroren.AvocetVM.Screens {
	public enum AutoCreateSourceType
	{
    	None,
    	New,
    	DuplicatePrevious,
    }
}
namespace Velroren.AvocetVM.Screens {
	public enum DataCallContextEnum
	{
		SetNavigationParameter,
    	SaveData,
    	RunProcess,
    }
}
namespace Velroren.AvocetVM.Screens {
	public static partial class ExtraArguments
	{
		public const string ItemLinkChain = "ItemLinkChain";
		public const string ItemLinkChainTypes = "ItemLinkChainTypes";
	}
}
namespace Velroren.AvocetVM.Screens {
	public partial interface INavigationParams
	{
		bool TryGetConfigArgValue(string key, out string val);
		System.Collections.Generic.Dictionary<string, string> GetConfigArgs();
		System.DateTime SelectedDate { get; set; }
		System.Xml.Linq.XElement ConfigXml { get; set; }
		System.Collections.Generic.IEnumerable<global::Velroren.AvocetVM.Utilities.NameValuePair> PassThruOptions { get; set; }
		System.Collections.Generic.List<global::Velroren.AvocetVM.Data.FilterEntry> FilterEntries { get; set; }
	}
}
namespace Velroren.AvocetVM.Screens {
	public enum ParentChildFormStyle
	{
    	DualTransaction,
    	GroupedChild,
    }
}
namespace Velroren.AvocetVM.Screens {
	public static partial class ReservedExtraArgumentsKey
	{
		public const string ItemsToSave = "_RESV_ItemsToSave";
		public const string ReferenceTransactions = "ReferenceTransactions";
	}
}
namespace Velroren.AvocetVM.Screens {
	public static partial class ScreenDataContext
	{
		public const int Default = 0;
		public const int Parent = 0;
		public const int Child = 1;
		public const int CustomDataContextBase = 100;
	}
}
namespace Velroren.AvocetVM.Screens {
	public static partial class ScreenDataContextKey
	{
		public const string Default = "Default";
		public const string Parent = "Parent";
		public const string Child = "Child";
	}
}
namespace Velroren.AvocetVM.Screens.ReturnInterpreter {
	public partial interface IReturnInterpreter
	{
		int Length { get; }
	}
}
namespace Velroren.AvocetVM.Screens.ReturnInterpreter {
	public partial interface ISingleReturnInterpreter
	{
	}
}
namespace Velroren.AvocetVM.Security {
	public partial interface ISecurityCache
	{
		global::Velroren.AvocetVM.Security.Crud GetTypePermissionWrapper(string type, string rowStatus, System.Security.Principal.IPrincipal principal = null);
	}
}
namespace Velroren.AvocetVM.Security {
	public static partial class LoginAuthenticationType
	{
    	public const string Custom = "custom";
    	public const string PassThru = "passthru";
    	public const string Adal = "adal";
    	public const string Web = "web";
	}
}
namespace Velroren.AvocetVM.Security {
	public enum LoginResultStatus
	{
		LoginOK,
		ExitApplication,
		NewCultureRequested,
		UnknownUser,
		InactiveUser,
		BadPassword,
		UnknownError,
		UnknownDatabase,
	}
}
namespace Velroren.AvocetVM.Serialization {
	public partial interface IClientParameterEncoder
	{
		byte[] EncodeToBuffer(object args, global::Velroren.AvocetVM.Serialization.ISerializer serializer);
	}
}
namespace Velroren.AvocetVM.Serialization {
	public partial interface IClientResponseDecoder
	{
		object Decode(System.IO.Stream stream, System.Type type, global::Velroren.AvocetVM.Serialization.ISerializer serializer);
	}
}
namespace Velroren.AvocetVM.Serialization {
	public partial interface ISerializer
	{
		System.Net.Mime.ContentType ContentType { get; }
		object DeserializeFromStream(System.IO.Stream stream, System.Type type);
		void SerializeToStream(System.IO.Stream stream, object obj, System.Type type);
	}
}
namespace Velroren.AvocetVM.UI {
	public enum AutoBindType
	{
		True,
		False,
		BindTo,
		None,
	}
}
namespace Velroren.AvocetVM.UI {
	public enum ControlMapAutoCreateControlIdBehavior
	{
    	Default,
    	None,
    	LabelOnly,
    	InputOnly,
    	LabelInputDisplay,
    	DelimitedProperty,
    	LabelControl,
    }
}
namespace Velroren.AvocetVM.UI {
	public enum ControlMapLabelStyle
	{
    	AsIs,
    	TypeProperty,
    	LabelTypeProperty,
    	Resource,
    	[System.Obsolete("Behaves the same as Resource")]
    	ResourceTypeProperty,
    	CodeListTypeProperty,
    	ItemPropertyTypeProperty,
    	Default,
    }
}
namespace Velroren.AvocetVM.UI {
	public enum ControlMapSource
	{
    	Unknown,
    	Screen,
    	NavigationParameters,
    	Code,
    	AppScreenContext,
    	MainFile,
    	User,
    }
}
namespace Velroren.AvocetVM.UI {
	public static partial class ControlMapXPathAttributeExpression
	{
		public const string Id = "@Id|@id";
		public const string Prefix = "@Prefix|@prefix";
		public const string TypeName = "@TypeName|@typeName";
		public const string Property = "@Property|@property";
		public const string AutoCreateControlIdBehavior = "@AutoCreateControlIdBehavior|@autoCreateControlIdBehavior";
		public const string InputControl = "@InputControl|@inputControl";
		public const string LabelControl = "@LabelControl|@labelControl";
		public const string DisplayControl = "@DisplayControl|@displayControl";
		public const string DisplayProperty = "@DisplayProperty|@displayProperty";
		public const string IsReadOnly = "@IsReadOnly|@readOnly";
		public const string SortOrder = "@SortOrder|@sortOrder";
    	public const string PseudoPropertyType = "@PseudoPropertyType|@pseudoPropertyType";
    	public const string DefaultValue = "@DefaultValue|@defaultValue";
		public const string BindTo = "@BindTo|@bindTo";
		public const string DisplayBindTo = "@DisplayBindTo|@displayBindTo";
		public const string DisplayDataMember = "@DisplayDataMember|@displayDataMember";
		public const string RefTypeDataMember = "@DefTypeDataMember|@RefTypeDataMember|@refTypeDataMember";
		public const string ScreenUom = "@ScreenUom|@screenUom";
		public const string LabelStyle = "@LabelStyle|@labelStyle";
		public const string LabelFontWeight = "@LabelFontWeight|@labelFontWeight";
		public const string LabelFontForeground = "@LabelFontForeground|@labelFontForeground";
		public const string LabelConfig = "@LabelConfig|@labelConfig";
		public const string LabelType = "@LabelType|@labelType";
		public const string LabelProperty = "@LabelProperty|@labelProperty";
    	public const string FormatProperty = "@FormatProperty|@formatProperty";
    	public const string AltLabelText = "@AltLabelText|@altLabelText";
		public const string UIStyle = "@UIStyle|@uiStyle";
		public const string Height = "@Height|@height";
		public const string Width = "@Width|@width";
		public const string Length = "@Length|@length";
		public const string IsNotifyOnChange = "@IsNotifyOnChange";
		public const string IsMandatory = "@IsMandatory|@isMandatory";
    	public const string Visible = "@IsVisible|@visible";
    	public const string AutoBind = "@AutoBind|@autoBind";
    	public const string ApplyInputFormat = "@ApplyInputFormat|@applyInputFormat";
		public const string AllowChangeOnNewOnly = "@AllowChangeOnNewOnly|@changeOnNewOnly";
		public const string AllowUnitSelection = "@AllowUnitSelection|@allowUnitSelection";
		public const string ApplyGridStyle = "@ApplyGridStyle|@applyGridStyle";
		public const string GridStyle = "@GridStyle|@gridStyle";
		public const string MinValue = "@MinValue|@minValue";
		public const string MaxValue = "@MaxValue|@maxValue";
    	public const string ShowGridUomPicker = "@ShowGridUomPicker|@showGridUomPicker";
    	public const string CodeList = "@CodeList|@codeList";
    	public const string CodeListIndex = "@CodeListIndex|@codeListIndex|@codelistIndex|@codelistindex";
		public const string DataMap = "DataMap|dataMap";
		public const string ReferenceItemFilters = "ReferenceItemFilters/FilterEntryGroup|referenceItemFilters/filterEntryGroup";
		public const string ReferenceItemTypes = "ReferenceItemTypes/ItemType|referenceItemTypes/itemType";
	}
}
namespace Velroren.AvocetVM.UI {
	[System.SerializableAttribute]
	public enum ControlTypesEnum
	{
		Label,
		Input,
		Display,
		Grid,
		ControlType_Main,
		ControlType_ComboBox,
		ControlType_AutoCompleteBox,
		DataInputControl,
		ReferenceInputControl,
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IControlMapManagerContainer
	{
		System.Collections.Generic.IEnumerable<global::Velroren.AvocetVM.UI.ControlMapManager> ControlMapManagers { get; }
		global::Velroren.AvocetVM.UI.ControlMapManager GetControlMapManager(int dataContext);
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IControlMappable
	{
		global::Velroren.AvocetVM.UI.ControlMap Map { get; }
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IEventHandlerWrapper<TEventArgs> where TEventArgs : System.EventArgs
	{
		TEventArgs Args { get; set; }
		System.EventHandler<TEventArgs> Handler { get; }
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IInputControl
	{
		string Name { get; set; }
		global::Velroren.AvocetVM.UI.ControlMap CurrentControlMap { get; set; }
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IInputControlContainer
	{
		void AddControl(int dataContext, global::Velroren.AvocetVM.UI.IInputControl control);
		void AddGroupLabelControl(int dataContext, global::Velroren.AvocetVM.UI.ILabelControl control);
		global::Velroren.AvocetVM.UI.IInputControl GetControlByName(int dataContext, string controlName);
		global::Velroren.AvocetVM.UI.ILabelControl GetGroupLabelControlByName(int dataContext, string controlName);
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface IInputControlValue<T> : global::Velroren.AvocetVM.UI.IInputControl
	{
		T Value { get; set; }
	}
}
namespace Velroren.AvocetVM.UI {
	public partial interface ILabelControl
	{
		string Key { get; set; }
	}
}
namespace Velroren.AvocetVM.UI {
	public enum LayoutMapSource
	{
    	Unknown,
    	Screen,
    	NavigationParameters,
    	LocalFile,
    	MainFile,
    	Config,
    }
}
namespace Velroren.AvocetVM.UI {
	public enum StatusMessageEventTarget
	{
    	None,
    	MainMessage,
    	ValidationMessage,
    	ProgressMessage,
    	ParseMessage,
    	ClearAll,
		StatisticMessage,
    }
}
namespace Velroren.AvocetVM.UI {
	public enum UIStyle
	{
		Default,
		DurationAsNumeric,
		Duration2DigitHour,
		Duration3DigitHour,
		Duration2DigitHourMin,
		PercentageAsCheckbox,
		CalendarMonthAndYear,
		DateTimeAsLongDateTime,
		DateTimeAsLongDateTimeWithTZ,
		DateTimeAsLongTime,
		DateTimeAsLongTimeWithTZ,
		DateTimeAsShortTime,
		DateTimeAsShortTimeWithTZ,
		DateTimeAsTime24,
		DateTimeAsTime24WithTZ,
		MultiControlDateTime,
		MultiControlDateTimeWithTZ,
		MultiControlDateTime24Hour,
		MultiControlDateTime24HourWithTZ,
		TextMultiline,
		AsComboBox,
		AsCustomDropDown,
		Undefined,
		TextBox,
		MaskedDuration,
		HourMin,
		HourMinSec,
		DateTime,
		DateColonTime,
		DateForwardSlashTime,
		DateHyphenTime,
		DateDotTime,
		DateSpaceTime,
		TimeColonMinutesOnly,
		TimeColonMinutes,
		TimeColonSeconds,
		TimeColonSecondsFraction,
		TimeColonMinutesAM,
		TimeColonMinutesPM,
		// Names used by the client controls for the styles above: ControlMap resolves a numeric code-list property to AsComboBox,
		// which the client reads as Code/Combo, and a duration shown as a number (DurationAsNumeric) gets the client's Number editor.
		Code = AsComboBox,
		Combo = AsComboBox,
		CustomDropDown = AsCustomDropDown,
		MultilineText = TextMultiline,
		Number = DurationAsNumeric,
	}
}
namespace Velroren.AvocetVM.UI {
	public enum UiContext
	{
    	Xaml,
    	WinForms,
    	Android,
    	iOS,
    	WinPhone,
    	ScreenControlMapManager,
    }
}
namespace Velroren.AvocetVM.UI {
	public enum UserInterfaceFidelity
	{
		High,
		Low,
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public enum DockStyle
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		Fill,
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutControl : global::Velroren.AvocetVM.Utilities.IParentedDeepCloneable<global::Velroren.AvocetVM.UI.Layout.ILayoutMap, global::Velroren.AvocetVM.UI.Layout.ILayoutControl>
	{
		[System.Obsolete("Use IsVisible instead.")]
		System.Nullable<bool> Visible { get; set; } 
		System.Nullable<bool> IsVisible { get; set; }
		[System.Obsolete("Use IsReadOnly instead.")]
		System.Nullable<bool> ReadOnly { get; set; }
		System.Nullable<bool> IsReadOnly { get; set; }
		System.Nullable<bool> IsMandatory { get; set; }
		string Id { get; }
		global::Velroren.AvocetVM.UI.Layout.ILayoutMap Parent { get; }
		System.Nullable<global::Velroren.AvocetVM.UI.ControlMapLabelStyle> LabelStyle { get; }
    	string LabelConfig { get; }
    	string LabelTypeName { get; }
    	string LabelPropertyName { get; }
		object GetDefaultValue(global::Velroren.AvocetVM.UI.IControlMapManagerContainer cmmContainer, global::Velroren.AvocetVM.UI.Layout.ILayoutControlDefaultValueProvider provider);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutControlDefaultValueProvider
	{
		object GetDefaultValue(global::Velroren.AvocetVM.UI.Layout.LayoutControlDefaultValueEnumId defaultValueEnumId);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutForm : global::Velroren.AvocetVM.UI.IInputControlContainer
	{
		Java.Lang.Object GetForm();
		void ApplyVisibility(global::Velroren.AvocetVM.UI.ControlMap map);
		Java.Lang.Object GetLayoutContainer(int dataContext);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutMap : global::Velroren.AvocetVM.Utilities.IDeepCloneable<global::Velroren.AvocetVM.UI.Layout.ILayoutMap>
	{
		System.Collections.Generic.IEnumerable<global::Velroren.AvocetVM.UI.Layout.ILayoutControl> Controls { get; }
		int ControlCount { get; }
		int DataContext { get; }
		string Id { get; }
		global::Velroren.AvocetVM.UI.LayoutMapSource Source { get; }
		global::Velroren.AvocetVM.UI.Layout.ILayoutControl this [string id] { get; }
		bool ContainsLayoutControl(string id);
		void Layout(Android.Content.Context context, global::Velroren.AvocetVM.UI.Layout.ILayoutForm layoutForm, global::Velroren.AvocetVM.UI.IControlMapManagerContainer cmmContainer);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutMapFactory
	{
		global::Velroren.AvocetVM.UI.Layout.ILayoutMap CreateLayoutMap(System.Xml.Linq.XElement element, int dataContext, global::Velroren.AvocetVM.UI.LayoutMapSource source);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public partial interface ILayoutMapManagerContainer
	{
		System.Collections.Generic.IEnumerable<global::Velroren.AvocetVM.UI.Layout.LayoutMapManager> LayoutMapManagers { get; }
		global::Velroren.AvocetVM.UI.Layout.LayoutMapManager GetLayoutMapManager(int dataContext);
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public enum LayoutControlDefaultValueEnumId
	{
    	Unspecified,
    	NavigatorDay,
    	Navigator,
    	Today,
    	Now,
    	LastCommittedDate,
    	LastCommittedDateTime,
    	// Names used by the client layout controls and default value provider.
    	None = Unspecified,
    	Undefined = Unspecified,
    	NowDate = Today,
    	NowDateTime = Now,
    	ServiceDate = Navigator,
    	ServiceDateDayOnly = NavigatorDay,
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public enum LayoutControlDefaultValueType
	{
    	None,
    	Literal,
    	Identifier,
    	// Name used by the client layout controls.
    	StringLiteral = Literal,
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public enum TableLayoutControlDisplayStyle
	{
		/// <summary>
		/// Do not use InputSpan, even if it is specified.
		/// </summary>
		Default = 0,
		/// <summary>
		/// InputSpan should be used, if it is specified.
		/// </summary>
		InputSpan = 1,
	}
}
namespace Velroren.AvocetVM.UI.Layout {
	public enum TableLayoutGroupBorderStyle
	{
    	None,
    	FixedSingle,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum DateBoundRelativePosition : int
	{
    	/// <summary>
    	/// range a and b are equal
    	/// </summary>
    	Equal,
    	/// <summary>
    	/// The specified range is larger and completly encalps the current range
    	/// </summary>
    	StrictSuperset,
    	/// <summary>
    	/// The specified range is smaller and fully encalped with the current range
    	/// </summary>
    	StrictSubset,
    	/// <summary>
    	/// The specified range overlaps the start date of the current date
    	/// </summary>
    	OverlapStart,
    	/// <summary>
    	/// The specified range overlaps the end date of the current date
    	/// </summary>
    	OverlapEnd,
    	/// <summary>
    	/// The specified range comes before the current range
    	/// </summary>
    	BeforeStart,
    	/// <summary>
    	/// The specified range comes after the current range
    	/// </summary>
    	AfterEnd,
    	/// <summary>
    	/// Somehow the range compare failed(invalid use of code).
    	/// </summary>
    	Undetermined,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum GetAssemblyLocationEnum {
		Client, Server, Both
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum GetHistoryDataEnum
	{
		/// <summary>
		/// Get both previous and current.
		/// </summary>
    	All,
    	/// <summary>
    	/// Get neither previous nor current.
    	/// </summary>
    	None,
    	/// <summary>
    	/// Get previous but not current.
    	/// </summary>
    	Previous,
    	/// <summary>
    	/// This is like Previous in that it does not get current, but it returns an empty Item instead of null for previous when none exists.
    	/// </summary>
    	Empty,
    	/// <summary>
    	/// Gets the single current Item.
    	/// </summary>
    	Single,
    	// Name used by the client screens.
    	DoNotGetHistoryData = None,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IAfterDeserialize
	{
		void AfterDeserialize();
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IBackgroundWorker
	{
		System.ComponentModel.BackgroundWorker Worker { get; set; }
		bool Cancelled { get; set; }
		void SetMessageTargets(global::Velroren.AvocetVM.Utilities.MessageType messageType, global::Velroren.AvocetVM.Utilities.MessageTargets messageTargets);
		global::Velroren.AvocetVM.Utilities.MessageTargets GetMessageTargets(global::Velroren.AvocetVM.Utilities.MessageType messageType);
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IDateBoundedEntity
	{
		System.DateTime Start { get; }
		System.DateTime End { get; }
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IDeepCloneable<T>
	{
		T DeepClone();
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface INotifyPropertyChangedMobile
	{
		event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IParentedDeepCloneable<TParent, TSelf>
	{
		TSelf DeepClone(TParent newParent);
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IPeriodValueRange<T>
	{
		T AddTo(T other);
		void Clear();
		void CopyFrom(T other);
		bool Equals(T other);
		bool HasEqualValueRanges(T other);
		T PeriodValue(System.DateTime start, System.DateTime end);
		System.Nullable<decimal> Sum();
		T Abs();
		T Pow(decimal power);
		T Sqrt();
		bool IsNull();
		T Null();
		T Split(System.Nullable<decimal> splitVal, int decimals, global::Velroren.AvocetVM.Utilities.SplitRoundMode roundMode, bool allowNull);
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IStorageUtils
	{
		bool FileExists(string path);
		void DeleteFile(string path);
		long FileSize(string path);
		void LoadFile(string path, System.Action<System.IO.Stream> onLoad);
		void SaveFile(string path, System.Action<System.IO.Stream> onSave);
		string LoadString(string path);
		void SaveString(string path, string value);
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface ITypedCloneable<T>
	{
		T Clone(bool deepCopy);
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IVmCacheFactory
	{
		System.Collections.Generic.List<global::Velroren.AvocetVM.Utilities.NameValuePair> GetData();
		string GetVersion();
	}
}
namespace Velroren.AvocetVM.Utilities {
	public partial interface IXmlCloneable<T>
	{
		T XmlClone(bool deep);
	}
}
namespace Velroren.AvocetVM.Utilities {
	[System.SerializableAttribute]
	public enum LogicalDateFormat : int
	{
    	ShortDate,
    	ShortDateAndShortTime,
    	ShortTime,
    	LongTime,
		MonthAndYear,
		// Names used by the client charts.
		ShortDateTime = ShortDateAndShortTime,
		DateTime = ShortDateAndShortTime,
	}
}
namespace Velroren.AvocetVM.Utilities {
	[System.FlagsAttribute]
	public enum MessageTargets
	{
    	None = 0,
    	Screen = 1 << 0,
    	/// <summary>
    	/// Messages do not scroll and the text changes to be the current message.
    	/// </summary>
    	ScreenReplace = 1 << 12,
    	Database = 1 << 4,
    	Trace = 1 << 8,
    	ScreenAndDatabase = Screen | Database,
    	ScreenAndTrace = Screen | Trace,
    	DatabaseAndTrace = Database | Trace,
    	All = Screen | Database | Trace,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum MessageType : int
	{
    	Info,
    	Error,
    	Warning,
    	Detail,
    	Status,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum ReturnValueMessageType
	{
		/// <summary>
		/// Don't write a message.
		/// </summary>
		None = 0,
		/// <summary>
		/// Write an info message (this is a vacuous message).
		/// </summary>
		Info = 1,
		/// <summary>
		/// Write a warning message.
		/// </summary>
		Warning = 2,
		/// <summary>
		/// Write an error message.
		/// </summary>
		Error = 3,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum SplitRoundMode
	{
		Largest,
		Smallest,
		Descending,
	}
}
namespace Velroren.AvocetVM.Utilities {
	public enum XmlDocumentStringStyle
	{
    	Storage,
    	Viewing,
	}
}
namespace Velroren.AvocetVM.Utilities.Annotations {
	[System.FlagsAttribute]
	public enum ImplicitUseKindFlags
	{
    	Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    	Access = 1,
    	Assign = 2,
    	InstantiatedWithFixedConstructorSignature = 4,
    	InstantiatedNoFixedConstructorSignature = 8,
	}
}
namespace Velroren.AvocetVM.Utilities.Annotations {
	[System.FlagsAttribute]
	public enum ImplicitUseTargetFlags
	{
    	Default = Itself,
    	Itself = 1,
    	Members = 2,
    	WithMembers = Itself | Members,
	}
}
namespace Velroren.AvocetVM.Utilities.Cache {
	public enum CacheLevel
	{
    	None,
    	Primary,
    	Secondary,
    	All,
    	Static,
    	Storage,
    	MiddleLevelOnly,
    	AllStorages,
    	DataProvider,
	}
}
namespace Velroren.AvocetVM.Utilities.Cache {
	public partial interface ICacheCancellableDataProvider<TKey, TValue> : global::Velroren.AvocetVM.Utilities.Cache.ICacheDataProvider<TKey, TValue>, global::Velroren.AvocetVM.Utilities.Cache.ICacheDataProviderSlim<TKey, TValue>, System.IDisposable
	{
		System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<TValue>> GetValues(TKey key, System.Collections.Generic.IEqualityComparer<TKey> equalityComparer, System.Threading.CancellationTokenSource cts, bool forceRefresh = false);
	}
}
namespace Velroren.AvocetVM.Utilities.Cache {
	public partial interface ICacheDataKeyGenerator<TKey, TValue>
	{
		TKey CreateKey(TValue value);
	}
}
namespace Velroren.AvocetVM.Utilities.Cache {
	public partial interface ICacheDataMerger<TKey, TValue> : System.IDisposable
	{
		System.Threading.Tasks.Task<TValue> MergeValue(TKey key, TValue currentValue, bool forceRefresh);
	}
}
namespace Velroren.AvocetVM.Utilities.Cache {
	public partial interface ICacheDataProviderSlim<TKey, TValue> : System.IDisposable
	{
		System.Threading.Tasks.Task<TValue> GetValue(TKey key, bool forceRefresh = false);
	}
}
#pragma warning restore 1591
