using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.ScreenDesigner
{
	#region Object Model

	/// <summary>
	/// A screen holds named layouts, each with ordered field placements, plus any custom group
	/// boxes, and takes extra settings through the variable-args members.
	/// </summary>
	public interface IScreenDefinition : IVariableArgsContainer
	{
		string Identifier { get; set; }
		string TitleResourceName { get; set; }
		string ToolbarSet { get; set; }
		string AssemblyName { get; set; }
		string ScreenClassName { get; set; }

		string TransactionType { get; set; }

		XElement GraphDefinition { get; set; }

		IEnumerable<IScreenLayout> GetLayouts();
		/// <summary>
		/// The second name gives an existing layout whose placements seed the new one.
		/// </summary>
		IScreenLayout CreateNewLayout(string layoutName, string copyFromSourceLayoutName);
		IScreenLayout CreateNewLayout(string layoutName);
		void DeleteLayout(string layoutName);

		void Delete();

		IEnumerable<IScreenFieldDefinition> GetCustomGroupBoxes();
		void DefineCustomGroupBox(string identifier, string labelText);
		void UndefineCustomGroupBox(string identifier);
	}

	public interface IScreenLayout
	{
		string Identifier { get; set; }

		/// <summary>
		/// A list, so placement order is kept, and MoveToBefore can change it.
		/// </summary>
		IList<IScreenFieldPlacement> Placements { get; }
		IList<string> SubTypes { get; }

		void Delete();
		IScreenFieldPlacement CreateNewPlacement(string identifier);
	}

	public interface IScreenFieldPlacement
	{
		IScreenFieldDefinition FieldDefinition { get; set; }

		/// <summary>
		/// Get-only because it records how FieldDefinition was resolved, not a setting.
		/// </summary>
		ResolutionType FieldFoundBy { get; }
		
		bool IsNewGroup { get; set; }
		TableLayoutGroupBorderStyle GroupBorderStyle { get; set; }

		bool IsReadOnly { get; set; }
		bool IsMandatory { get; set; }
		bool IsVisible { get; set; }

		int Column { get; set; }
		int ColumnSpan { get; set; }

		//activex controls do not support autosizing
		int Width { get; set; }
		int Height { get; set; }

		string DefaultValue { get; set; }
		string DefaultValueEnumId { get; set; }

		DockStyle Dock { get; set; }

		ControlMapLabelStyle LabelStyle { get; set; }

		string LabelProperty { get; set; }
		string LabelConfig { get; set; }
		string LabelControl { get; set; }

		LabelFontWeight LabelFontWeight { get; set; }

		string DisplayProperty { get; set; }

		string PseudoPropertyType { get; set; }

		ControlMapAutoCreateControlIdBehavior AutoCreateControlIdBehavior { get; set; }

		bool AllowChangeOnNewOnly { get; set; }
		bool AllowUnitSelection { get; set; }

		UIStyle UiStyle { get; set; }

		string AltLabelText { get; set; }
		bool ApplyGridStyle { get; set; }
		bool ApplyInputFormat { get; set; }
		AutoBindType AutoBind { get; set; }
		string InputControl { get; set; }

		void Delete();

		/// <summary>
		/// Moves this placement so it sits ahead of the target in the layout's placement list.
		/// </summary>
		void MoveToBefore(IScreenFieldPlacement targetPlacement);
	}

	public interface IScreenFieldDefinition
	{
		string Name { get; }
		string DeclaringTypeName { get; }

		ScreenFieldControlType ControlType { get; }
		string LabelText { get; }
		string Uom { get; }
	}

	/// <summary>
	/// Underlying values follow member order, so new members belong at the end.
	/// </summary>
	public enum ScreenFieldControlType
	{
		Boolean,
		Text,
		Date,
		Duration,
		Numerical,
		/// <summary>
		/// a Numerical and non uom, used for selection filter definitions
		/// </summary>
		Integer,
		CodeList,
		GroupBox,
		Guid,
		Percent,
        Blob,
        Currency,

        ///<summary>A reference to another item. Example: on a load screen, select on which well the job was performed</summary>
        ItemReference,
        ///<summary>A reference to an item type. Example: on a detect anomaly screen, select which commodity type the anormalies are searched on</summary>
        TypeReference,
        ///<summary>A reference to an item property. Example: on a sorting report, draggable source and grouping parameters</summary>
        PropertyReference,
	}

	#endregion

	#region Services

	public interface IInputControlMapSource
	{
		IEnumerable<IControlMapping> GetScreenControlMappings(ControlMapSource source);
		/// <summary>
		/// Takes the same verbose property identifier form that IMemberResolutionScope resolves.
		/// </summary>
		IControlMapping FindMapForScreenControl(string verbosePropertyIdentifier);
	}

	public interface IControlMapping
	{
		ControlMapSource Source { get; }
		string LabelTextFull { get; }
		string Id { get; }
		string Type { get; }
	}

	/// <summary>
	/// Several members are alternative names for the same weight, kept apart here as distinct
	/// values.
	/// </summary>
	public enum LabelFontWeight
	{
        Thin,
        ExtraLight,
        UltraLight,
        Light,
        Normal,
        Regular,
        Medium,
        DemiBold,
        SemiBold,
        Bold,
        ExtraBold,
        UltraBold,
        Black,
        Heavy,
        ExtraBlack,
        UltraBlack
	}

	#endregion

	public interface IMemberResolutionScope
	{
		/// <summary>
		/// The result reports how the definition was found; with NotFound, fieldDefinition may hold
		/// no usable definition.
		/// </summary>
		ResolutionType InferPropertyDefinition(string verbosePropertyIdentifier,
			out IScreenFieldDefinition fieldDefinition);
	}

	/// <summary>
	/// Specifies how the control or field definition was resolved
	/// </summary>
	public enum ResolutionType
	{
		/// <summary>
		/// Definition resolved using screen configuration root type, using "ioc" and "dsc" controls
		/// as sources
		/// </summary>
		FoundOnDefaultType,
		
		/// <summary>
		/// Definition resolved through property definition cache, using "psd" controls as sources
		/// </summary>
		InferredFromGlobalTypeList,
		
		/// <summary>
		/// No definition resolved. This is a problem
		/// </summary>
		NotFound
	}

	public interface IVariableArgsContainer
	{
		string[] GetArgKeys();
		/// <summary>
		/// Lets callers ask whether an arg key's value type is handled before they get or set it.
		/// </summary>
		bool IsArgValueTypeSupported(string argKey);
		string GetArgValue(string argKey);
		void SetArgValue(string argKey, string value);
		void ClearArgValue(string argKey);
	}
}
