/*
 * Holds five separate ratio readings, each a unit-of-measure string paired with a nullable
 * decimal, stored and returned exactly as given with no conversion or checks.
 */
namespace Velroren.AvocetVM.Calculation
{
  public class CalculatorRatios
  {
    /// <summary>
    /// Leaves every unit and value null, so callers fill the pairs through the properties
    /// afterwards.
    /// </summary>
    public CalculatorRatios()
    { }

    /// <summary>
    /// Arguments come as unit-then-value pairs in the order GOR, BSW, WGR, CGR, OIW; because the
    /// types repeat, swapping two pairs still compiles.
    /// </summary>
    public CalculatorRatios(string gorUom, decimal? gorVal, string bswUom, decimal? bswVal,
      string wgrUom, decimal? wgrVal, string cgrUom, decimal? cgrVal, string oiwUom, decimal? oiwVal)
    {
      this._gorUOM = gorUom;
      this._gorValue = gorVal;
      this._bswUOM = bswUom;
      this._bswValue = bswVal;
      this._wgrUOM = wgrUom;
      this._wgrValue = wgrVal;
      this._cgrUOM = cgrUom;
      this._cgrValue = cgrVal;
      this._oiwUOM = oiwUom;
      this._oiwValue = oiwVal;
    }
    public string GORUOM
    {
      get { return this._gorUOM; }
      set { this._gorUOM = value; }
    }
    /// <summary>
    /// Stays null until set, and a zero reading remains distinct from null.
    /// </summary>
    public decimal? GORValue
    {
      get { return this._gorValue; }
      set { this._gorValue = value; }
    }

    public string BSWUOM
    {
      get { return this._bswUOM; }
      set { this._bswUOM = value; }
    }
    public decimal? BSWValue
    {
      get { return this._bswValue; }
      set { this._bswValue = value; }
    }
    public string WGRUOM
    {
      get { return this._wgrUOM; }
      set { this._wgrUOM = value; }
    }
    public decimal? WGRValue
    {
      get { return this._wgrValue; }
      set { this._wgrValue = value; }
    }

    public string CGRUOM
    {
      get { return this._cgrUOM; }
      set { this._cgrUOM = value; }
    }
    public decimal? CGRValue
    {
      get { return this._cgrValue; }
      set { this._cgrValue = value; }
    }
    public string OIWUOM
    {
      get { return this._oiwUOM; }
      set { this._oiwUOM = value; }
    }
    public decimal? OIWValue
    {
      get { return this._oiwValue; }
      set { this._oiwValue = value; }
    }

    /// <summary>
    /// Each unit field pairs only with the value field below it; nothing requires a value to have a
    /// unit.
    /// </summary>
    private string _gorUOM;
    private decimal? _gorValue;
    private string _bswUOM;
    private decimal? _bswValue;
    private string _wgrUOM;
    private decimal? _wgrValue;
    private string _cgrUOM;
    private decimal? _cgrValue;
    private string _oiwUOM;
    private decimal? _oiwValue;
  }
}
