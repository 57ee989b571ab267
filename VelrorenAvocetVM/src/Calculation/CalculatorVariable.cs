namespace Velroren.AvocetVM.Calculation
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  using Velroren.AvocetVM.ItemCore;
  using Velroren.AvocetVM.Serialization;
  using Velroren.AvocetVM.Utilities;

  /// <summary>
  /// An instance of a calculation variable.
  /// </summary>
  public class CalculatorVariable
  {
    #region Constructors

    private CalculatorVariable()
    {
    }
    public CalculatorVariable(string name, string uom, ItemPropertyDef propDef)
    {
      this._name = name;
      this._uom = uom;
      this._propDef = propDef;
    }

    public CalculatorVariable(string name, string uom, ItemPropertyDef propDef, double? minVal, double? maxVal)
    {
      this._name = name;
      this._uom = uom;
      this._propDef = propDef;
      this._minValue = minVal;
      this._maxValue = maxVal;
    }

    /// <summary>
    /// Only the date limits are set here; MinValue and MaxValue stay null.
    /// </summary>
    public CalculatorVariable(string name, string uom, ItemPropertyDef propDef, DateTime? minVal, DateTime? maxVal)
    {
      this._name = name;
      this._uom = uom;
      this._propDef = propDef;
      this._minDateValue = minVal;
      this._maxDateValue = maxVal;
    }

    /// <summary>
    /// Variables built this way have no unit, so SetValue(UnitDouble) stores the incoming value
    /// without converting it.
    /// </summary>
    public CalculatorVariable(string name, double? value)
    {
      this._name = name;
      this._value = value;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The variable name.
    /// </summary>
    public string Name
    {
      get { return this._name; }
    }
    private string _name;

    /// <summary>
    /// The variable unit of measure.
    /// </summary>
    public string Uom
    {
      get { return this._uom; }
    }
    private string _uom;

    public ItemPropertyDef PropDef
    {
      get { return this._propDef; }
    }
    private ItemPropertyDef _propDef;

    /// <summary>
    /// The variable value.
    /// </summary>
    public double? Value
    {
      get { return this._value; }
    }
    private double? _value;

    /// <summary>
    /// The minimum allowed value.
    /// </summary>
    public double? MinValue
    {
      get { return this._minValue; }
    }
    private double? _minValue;

    /// <summary>
    /// The maximum allowed value.
    /// </summary>
    public double? MaxValue
    {
      get { return this._maxValue; }
    }
    private double? _maxValue;

    /// <summary>
    /// The minimum allowed date value.
    /// </summary>
    public DateTime? MinDateValue
    {
      get { return this._minDateValue; }
    }
    private DateTime? _minDateValue;

    /// <summary>
    /// The maximum allowed date value.
    /// </summary>
    public DateTime? MaxDateValue
    {
      get { return this._maxDateValue; }
    }
    private DateTime? _maxDateValue;

    #endregion Properties

    #region Operators

    /// <summary>
    /// Gives null when the variable itself is null.
    /// </summary>
    public static implicit operator double?(CalculatorVariable item)
    {
      return item?.Value;
    }

    #endregion Operators

    #region Methods

    /// <summary>
    /// Sets the display value using the specified UnitDouble value.
    /// </summary>
    /// <param name="value">
    /// The value to use.
    /// </param>
    public void SetValue(UnitDouble value)
    {
      double? val;
      if (!string.IsNullOrEmpty(this._uom))
      {
        // convert value
        val = null;
        // A null input or an input with no value leaves this variable with no value rather than
        // throwing.
        if (value != null 
          && value.Value.HasValue)
        {
          // The incoming value is converted from its own unit to this variable's unit through the
          // unit converter cache, going through decimal and back to double, so a double outside
          // the decimal range will throw here.
          val = Convert.ToDouble(UnitConverterCache.Convert(value.Uom, this._uom, Convert.ToDecimal(value.Value.Value), null));
        }
      }
      else
      {
        // Without a unit on this variable the input value is taken as it stands and its own unit
        // is ignored.
        val = value == null
                ? null
                : (double?)value.Value;
      }
      this._value = val;
    }

    /// <summary>
    /// Sets the display value using the specified double value.
    /// </summary>
    /// <param name="value">
    /// The value to use.
    /// </param>
    public void SetValue(double? value)
    {
      this._value = value;
    }

    #endregion Methods
  }

  /// <summary>
  /// Maintains a collection of named variables, along with their user specified and calcualted values.
  /// </summary>
  public class CalculatorVariableCollection
    : IEnumerable<CalculatorVariable>
  {
    #region Constructors
    private CalculatorVariableCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public CalculatorVariableCollection(ICalculatorTemplate template, CalculatorVariable variable)
    {
      this._Initialize(template, new CalculatorVariable[] { variable });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CalculatorVariableCollection"/> class.
    /// </summary>
    /// <param name="template">
    /// The template.
    /// </param>
    /// <param name="variables">
    /// The variables.
    /// </param>
    public CalculatorVariableCollection(ICalculatorTemplate template, IEnumerable<CalculatorVariable> variables)
    {
      this._Initialize(template, variables);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CalculatorVariableCollection"/> class.
    /// </summary>
    /// <param name="template">
    /// The template.
    /// </param>
    private void _Initialize(ICalculatorTemplate template, IEnumerable<CalculatorVariable> variables)
    {
      if (null == template)
      {
        throw new ArgumentNullException("template");
      }
      if (null == template.VariableNames
          || 0 == template.VariableNames.Count)
      {
        throw new ArgumentException("ICalculatorTemplate.VariableNames should have at least one variable name.", "template");
      }
      if (null == variables)
      {
        throw new ArgumentNullException("variables");
      }

      // sync all the data structures
      this._values = new List<CalculatorVariable>(variables);
      // Later items with a repeated name replace earlier ones in the lookup, while the list keeps
      // every item; the count check below then fails when the template has one name per item.
      foreach (CalculatorVariable item in variables)
      {
        this._valueLookup[item.Name] = item;
      }

      this._template = template;
      // Counting distinct names first and then checking each template name ensures the lookup
      // holds exactly the template's names, e.g. template {A, B} with variables {A, C} passes the
      // count check and fails on B.
      if (this._valueLookup.Count != this._template.VariableNames.Count)
      {
        throw new ArgumentException(string.Format("The variables supplied did not match the template.  Template variable count: {0}.  variables parameter count: {1}.", this._template.VariableNames.Count, this._valueLookup.Count), "variables");
      }
      foreach (string name in this._template.VariableNames)
      {
        if (!this._valueLookup.ContainsKey(name))
        {
          throw new ArgumentException(string.Format("The variables supplied did not match the template.  Missing variable: {0}.", name), "variables");
        }
      }
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the variable names.
    /// </summary>
    public ReadOnlyList<string> Names
    {
      get
      {
        return this._template.VariableNames;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Clears all variable values.
    /// </summary>
    public void ClearValues()
    {
      foreach (CalculatorVariable variable in this._valueLookup.Values)
      {
        // The cast picks the UnitDouble overload, which sets the value to null whatever the unit.
        variable.SetValue((UnitDouble)null);
      }
    }

    /// <summary>
    /// Validate a variable name.
    /// </summary>
    /// <param name="name">
    /// The variable name.
    /// </param>
    private void _ValidateName(string name)
    {
      // A null name is checked first because the dictionary lookup throws on a null key.
      if (null == name
          || false == this._valueLookup.ContainsKey(name))
      {
        throw new ArgumentOutOfRangeException("name", string.Format("Invalid name: {0}.", name));
      }
    }

    /// <summary>
    /// Gets the value for the supplied name.
    /// </summary>
    /// <param name="name">
    /// The name of the variable to retrieve the value for.
    /// </param>
    /// <returns>
    /// The corresponding variable value.
    /// </returns>
    public CalculatorVariable this[string name]
    {
      get 
      { 
        this._ValidateName(name);
        return this._valueLookup[name]; 
      }
    }

    /// <summary>
    /// True only when every variable has a value; an empty lookup cannot occur because construction
    /// requires at least one template name.
    /// </summary>
    public bool IsPopulated()
    {
      bool rslt = true;
      foreach (CalculatorVariable variable in this._valueLookup.Values)
      {
        if (null == variable.Value)
        {
          rslt = false;
          break;
        }
      }
      return rslt;
    }

    /// <summary>
    /// Unlike the indexer, this returns false for a null or unknown name instead of throwing.
    /// </summary>
    public bool ContainsVariable(string name)
    {
      bool rval = false;
      if (null != name)
      {
        rval = this._valueLookup.ContainsKey(name);
      }
      return rval;
    }
    #endregion Methods

    #region IEnumerable<CalculatorVariable> Members

    /// <summary>
    /// Enumerates in the order the variables were supplied, including any repeated names kept in
    /// the list.
    /// </summary>
    public IEnumerator<CalculatorVariable> GetEnumerator()
    {
      return this._values.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return this._values.GetEnumerator();
    }

    #endregion

    #region Fields
    private ICalculatorTemplate _template;
    private List<CalculatorVariable> _values = new List<CalculatorVariable>();
    private Dictionary<string, CalculatorVariable> _valueLookup = new Dictionary<string, CalculatorVariable>();
    #endregion Fields
  }
}
