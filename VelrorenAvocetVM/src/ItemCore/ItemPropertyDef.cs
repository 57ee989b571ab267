/*
 * Describes one property of an item or transaction type and derives its display and formatting
 * details from a few stored fields. Type (NUMBER, INT, PERCENT and so on) drives the defaults:
 * Length and Decimals fall back to per-type values when unset. FormatString, EditMask and
 * FormatMask are derived from Type and those two values, then kept once built. Labels come from
 * resources, then from the base type's property, then from Name. ItemPropertyDefFactory.Copy
 * clones a definition through the full constructor.
 */
using Velroren.AvocetVM;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
    // ICMDB
    public class ItemPropertyDefFactory
    {
        /// <summary>
        /// Reads Length and Decimals through their getters, so the copy holds resolved numbers (for
        /// example 11 and 2 for an unset NUMBER) instead of unset values, and the read also fixes
        /// those defaults on other. Cached masks and format strings are not carried over; the copy
        /// builds its own when they are first read.
        /// </summary>
        public static ItemPropertyDef Copy(ItemPropertyDef other)
        {
            return new ItemPropertyDef(other.Datatype, other.Name, other.Group, other.GroupParent,
                                       other.Type, other.PropertyClass, other.Unicode, other.PropertyColumn,
                                       other.CodeList, other.CodeListFilter, other.CodeListLvl, other.AllowMultiEdit,
                                       other.ParentClProp, other.PropertyUnique, other.ValueFilter, other.UiEditClass,
                                       other.SortOrder, other.Mandatory, other.Hidden, other.IsKey, other.Uom, other.Length,
                                       other.Decimals, other.ChangeInterval, other.DefaultValue, other.DefAccumFunc, other.IsInUse);
        }
    }

    /// <summary>
    /// Details of a type property, meta-data in other words.
    ///
    /// Note that the "Datatype" object can be ItemDef (there may be no points associated with it) or it can be a TranType (cannot exist without a point)
    /// </summary>
    [Serializable]
    [DataContract]
    public class ItemPropertyDef
    {
        /// <summary>
        /// Mask used when the precision is zero and the scale is negative, or when either nullable
        /// argument of GetNumericEditMask is null.
        /// </summary>
        private const string _defaultEditMask = @"{LOC}-n,nnn,nnn,nnn.nn";
        private bool _isExtendedNameResolved;
        private string _ExtendedName = string.Empty;
        /// <summary>
        /// Null means not set; the Length getter then stores a default chosen by Type.
        /// </summary>
        private int? _length;
        /// <summary>
        /// Null means not set; the Decimals getter fills it from Type on first read.
        /// </summary>
        private int? _decimals;
        /// <summary>
        /// Null until FormatString is first read; after that it holds the result, which is empty
        /// for types with no format.
        /// </summary>
        private string _formatString;

        /// <summary>
        /// Empty means not built yet; EditMask rebuilds it on each read until a type case gives it
        /// a value.
        /// </summary>
        [XmlIgnore]
        private string editMask = "";

        /// <summary>
        /// Follows the same rule as editMask, for FormatMask.
        /// </summary>
        [XmlIgnore]
        private string formatMask = "";

        public ItemPropertyDef()
        {
        }

        /// <summary>
        /// Turns every null string into an empty string, null flags into false, a null SortOrder
        /// into 0 and a null code list level into -1. Length and decimals stay nullable so that
        /// their getters can later apply the type defaults.
        /// </summary>
        public ItemPropertyDef(string pdatatype, string pname, string pgroup, string pgroupParent,
                               string ptype, string pclass, bool? punicode, string ppropertyColumn,
                               string pcodeList, string pcodeListFilter, int? pcodeListLvl, string pAllowMultiEdit,
                               string pparentClProp, string ppropertyUnique, string pvalueFilter, string puiEditClass,
                               int? psortOrder, bool? pmandatory, bool? phidden, bool? pisKey, string puom, int? plength,
                               int? pdecimal, string pchangeInterval, object pdefaultValue, string pdefAccumFunct, bool inUse)
        {
            Datatype = pdatatype ?? string.Empty;
            Name = pname ?? string.Empty;
            Group = pgroup ?? string.Empty;
            GroupParent = pgroupParent ?? string.Empty;
            Type = ptype ?? string.Empty;
            PropertyClass = pclass ?? string.Empty;
            Unicode = punicode.GetValueOrDefault();
            PropertyColumn = ppropertyColumn ?? string.Empty;
            CodeList = pcodeList ?? string.Empty;
            CodeListFilter = pcodeListFilter ?? string.Empty;
            CodeListLvl = pcodeListLvl ?? -1;
            AllowMultiEdit = pAllowMultiEdit ?? string.Empty;
            ParentClProp = pparentClProp ?? string.Empty;
            PropertyUnique = ppropertyUnique ?? string.Empty;
            ValueFilter = pvalueFilter ?? string.Empty;
            UiEditClass = puiEditClass ?? string.Empty;
            SortOrder = psortOrder.GetValueOrDefault();
            Mandatory = pmandatory.GetValueOrDefault();
            Hidden = phidden.GetValueOrDefault();
            IsKey = pisKey.GetValueOrDefault();
            Uom = puom ?? string.Empty;
            _length = plength;
            _decimals = pdecimal;
            ChangeInterval = pchangeInterval ?? string.Empty;
            // The default value is stored as text through TypeConvertUtils, falling back to an
            // empty string if that conversion yields null.
            DefaultValue = TypeConvertUtils.ToString(pdefaultValue) ?? string.Empty;
            DefAccumFunc = pdefAccumFunct ?? string.Empty;
            IsInUse = inUse;
        }

        /// <summary>
        /// Delegates to PropertyTypes to map a property type name to a CLR type.
        /// </summary>
        public static System.Type GetDataType(string propertyType)
        {
            return PropertyTypes.GetDataType(propertyType);
        }

        // ICMDB
        [XmlAttribute, DataMember]
        public string Datatype { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string Name { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string Group { get; set; }

        // ICMDB
        [XmlAttribute, DataMember]
        public string GroupParent { get; set; }

        /// <summary>
        /// Comes from _ResolveExtendedName as Datatype and Name joined by an underscore; for
        /// example, Datatype WELL and Name DEPTH give WELL_DEPTH.
        /// </summary>
        [XmlIgnore]
        public string ExtendedName
        {
            get
            {
                if (!_isExtendedNameResolved)
                {
                    _ResolveExtendedName();
                }

                return _ExtendedName;
            }
        }

        /// <summary>
        /// Recomputes the stored extended name from the current Datatype and Name, for example
        /// after either one changes.
        /// </summary>
        public void ResolveExtendedName()
        {
            _ResolveExtendedName();
        }

        private void _ResolveExtendedName()
        {
            _ExtendedName = Datatype + "_" + Name;
        }

        /// <summary>
        /// Gives the label followed by the unit's display text in brackets when Uom is set, so a
        /// label Depth becomes Depth [unit text]; with no Uom the label is returned unchanged.
        /// </summary>
        [XmlIgnore]
        public string LabelWithUom
        {
            get
            {
                var lbl = _GetLabel();
                if (!string.IsNullOrEmpty(Uom))
                {
                    lbl += " [" + UnitConverterCache.GetDisplayText(Uom, Uom) + "]";
                }

                return lbl;
            }
        }

        /// <summary>
        /// Looks the label up in three steps: first the resource TYPE.Datatype.Name, then the
        /// same-named property on the item's base type, whose Label repeats this search, and
        /// finally Name itself. The result is therefore empty only when Name is empty.
        /// </summary>
        private string _GetLabel()
        {
            var lbl = ResMgr.GetString("TYPE." + Datatype + "." + Name);
            if (string.IsNullOrEmpty(lbl))
            {
                // if this is an extended type, there may be a base set of properties we can get the display
                // name from.
                ItemDef itemDef = ItemTypeDefCache.GetItemDef(Datatype);
                // Only an extended type, meaning one with a BaseType, gets the base lookup; for a
                // plain type an empty resource goes straight to Name.
                if (!string.IsNullOrEmpty(itemDef.BaseType))
                {
                    ItemPropertyDef baseTypePropertyDef = null;
                    // must saturate the cache in advance....
                    ItemTypeDefCache.TryGetPropertyDef(itemDef.BaseType, Name, out baseTypePropertyDef);
                    if (baseTypePropertyDef != null)
                    {
                        lbl = baseTypePropertyDef.Label;
                    }
                }
            }

            if (string.IsNullOrEmpty(lbl))
            {
                lbl = Name;
            }

            return lbl;
        }

        /// <summary>
        /// Not stored: each read runs the resource lookup again, so the result follows the current
        /// Datatype, Name and resources.
        /// </summary>
        [XmlIgnore]
        public string Label
        {
            get { return _GetLabel(); }
        }

        [XmlAttribute, DataMember]
        public string Type { get; set; }

        [XmlAttribute, DataMember]
        public string PropertyClass { get; set; }

        [XmlAttribute, DataMember]
        public bool Unicode { get; set; }

        [XmlAttribute, DataMember]
        public string PropertyColumn { get; set; }

        [XmlAttribute, DataMember]
        public string CodeList { get; set; }

        [XmlAttribute, DataMember]
        public string CodeListFilter { get; set; }

        [XmlAttribute, DataMember]
        public int CodeListLvl { get; set; }

        [XmlAttribute, DataMember]
        public string AllowMultiEdit { get; set; }

        [XmlAttribute, DataMember]
        public string ParentClProp { get; set; }

        [XmlAttribute, DataMember]
        public string PropertyUnique { get; set; }

        [XmlAttribute, DataMember]
        public string ValueFilter { get; set; }

        [XmlAttribute, DataMember]
        public string UiEditClass { get; set; }

        [XmlAttribute, DataMember]
        public int SortOrder { get; set; }

        [XmlAttribute, DataMember]
        public bool Mandatory { get; set; }

        [XmlAttribute, DataMember]
        public bool Hidden { get; set; }


        [XmlAttribute, DataMember]
        public bool IsKey { get; set; }

        [XmlAttribute, DataMember]
        public string Uom { get; set; }

        /// <summary>
        /// Passes Uom as both arguments to the unit cache's display lookup, the same way
        /// LabelWithUom does.
        /// </summary>
        [XmlIgnore]
        public string UomDisplayText
        {
            get { return UnitConverterCache.GetDisplayText(Uom, Uom); }
        }

        [XmlAttribute, DataMember]
        public string DefAccumFunc { get; set; }


        /// <summary>
        /// Returns the set length, or a per-type default when none is set. The default is stored on
        /// first read, so a later change to Type keeps the old value. A stored 0 on a TEXT property
        /// reads as 1000 and is replaced; types with no case default to 0.
        /// </summary>
        [XmlIgnore]
        public int Length
        {
            get
            {
                var len = 0;

                if (!_length.HasValue)
                {
                    switch (Type)
                    {
                            // type references
                        case "TYPE_REF":
                            len = 14;
                            break;
                        case "PROP_REF":
                            len = 15;
                            break;
                        case "TEXT":
                            // 1000 is for text property which allows up to 1000 chars
                            len = 1000;
                            break;
                        case "NUMBER":
                            len = 11;
                            break;
                        case "CURRENCY":
                            len = 11;
                            break;
                        case "PERCENT":
                            len = 7;
                            break;
                        case "INT":
                            len = 11;
                            break;
                        case "DURATION":
                            len = 13;
                            break;
                        default:
                            len = 0; // hmm..in the case of DATETIME, BOOLEAN, etc., the lenth does not have to be set.
                            break;
                    }

                    _length = len;
                }
                else if (_length == 0 && Type == "TEXT")
                {
                    len = 1000;
                    _length = len;
                }
                else
                {
                    len = _length.Value;
                }

                return len;
            }
            // Stores the value through TypeConvertUtils.ToNullableInt; LengthString uses the same
            // path for the XML text.
            set { _length = TypeConvertUtils.ToNullableInt(value); }
        }

        /// <summary>
        /// XML form of Length under the attribute name Length. The getter writes the resolved
        /// value, so an unset length is written out as its type default.
        /// </summary>
        [XmlAttribute("Length"), DataMember]
        public string LengthString
        {
            get { return Length.ToString(); }
            set { _length = TypeConvertUtils.ToNullableInt(value); }
        }

        /// <summary>
        /// Returns the stored decimals, or on first read a Type default cached in _decimals: 2 for
        /// NUMBER and CURRENCY, 4 for PERCENT, and 0 for all other types.
        /// </summary>
        [XmlIgnore]
        public int Decimals
        {
            get
            {
                var decimals = 0;
                if (!_decimals.HasValue)
                {
                    switch (Type)
                    {
                        case "NUMBER":
                        case "CURRENCY":
                            decimals = 2;
                            break;
                        case "PERCENT":
                            decimals = 4;
                            break;
                        default:
                            decimals = 0;
                            break;
                    }
                    _decimals = decimals;
                }
                else
                {
                    decimals = _decimals.Value;
                }
                return decimals;
            }
            set { _decimals = TypeConvertUtils.ToNullableInt(value); }
        }

        /// <summary>
        /// XML attribute named Decimals; as with LengthString, an unset value is written as its
        /// type default.
        /// </summary>
        [XmlAttribute("Decimals"), DataMember]
        public string DecimalsString
        {
            get { return Decimals.ToString(); }
            set { _decimals = TypeConvertUtils.ToNullableInt(value); }
        }

        [XmlAttribute, DataMember]
        public string ChangeInterval { get; set; }

        [XmlIgnore]
        private bool? _isInUse;

        /// <summary>
        /// A missing value reads as true; this property is left out of XML but kept in the data
        /// contract.
        /// </summary>
        [XmlIgnore, DataMember]
        public bool IsInUse
        {
            get { return _isInUse == null || _isInUse.Value; }
            set { _isInUse = value; }
        }

        /// <summary>
        /// Typed as object, although the constructor stores text here.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Whether masking is needed for editing/formatting.
        /// </summary>
        [XmlIgnore]
        public bool IsMaskNeeded
        {
            // For DATETIME the mask depends on Decimals, which defaults to 0 for that type, so
            // only an explicit positive value turns masking on.
            get
            {
                // the Decimals is for DATETIME to show Date and Time
                if (Type == "NUMBER" || Type == "PERCENT"
                    || Type == "CURRENCY" || Type == "INT"
                    || Type == "DURATION" || (Type == "DATETIME" && Decimals > 0)
                   )
                {
                    return true;
                }

                return false;
            }
        }


        /// <summary>
        /// A .NET custom numeric format built once from Length and Decimals and then cached; it is
        /// empty for types without a case. INT and DURATION use scale 2, PERCENT uses Decimals
        /// minus 2, and NUMBER and CURRENCY use Decimals. For example, a default NUMBER (11, 2)
        /// gives ###,###,##0.## and a default PERCENT (7, 4, so scale 2) gives ##,##0.##.
        /// </summary>
        [XmlIgnore]
        public string FormatString
        {
            get
            {
                if (_formatString == null)
                {
                    string formatString = null;

                    switch (Type)
                    {
                        case "INT":
                        case "DURATION":
                            formatString = _GetFormatString(Length, 2);
                            break;
                        case "PERCENT":
                            // Zero length with negative decimals gets a fixed two-place pattern
                            // instead of the helper.
                            if (Length == 0 && Decimals < 0)
                            {
                                formatString = "##0.00";
                            }
                            else
                            {
                                formatString = _GetFormatString(Length, Decimals - 2);
                            }
                            break;
                        case "NUMBER":
                        case "CURRENCY":
                            formatString = _GetFormatString(Length, Decimals);
                            break;
                    }

                    // A null from the helper, or an unmatched type, is stored as an empty string
                    // so the switch does not run again.
                    _formatString = formatString ?? string.Empty;
                }

                return _formatString;
            }
        }

        /// <summary>
        /// Built from Length and Decimals on read and kept once non-empty; for types with no case
        /// it stays empty, and the switch runs again on each read.
        /// </summary>
        [XmlIgnore]
        public string EditMask
        {
            get
            {
                if (editMask == null || editMask == "")
                {
                    switch (Type)
                    {
                        case "INT":
                        case "DURATION":
                            {
                                // Adds Length 'n' slots with a comma before every third one, then
                                // reverses the list so the groups count from the right. For
                                // example, a default INT (11) gives {LOC}-nn,nnn,nnn,nnn. The list
                                // is sized at Length * 2 to leave room for the commas.
                                var digits = new List<char>(Length * 2);
                                for (var iDigit = 0; iDigit < Length; iDigit++)
                                {
                                    if (iDigit % 3 == 0 && iDigit != 0)
                                    {
                                        digits.Add(',');
                                    }

                                    digits.Add('n');
                                }

                                digits.Reverse();
                                var sb = new StringBuilder();
                                sb.Append("{LOC}-");
                                foreach (var digit in digits)
                                {
                                    sb.Append(digit);
                                }

                                editMask = sb.ToString();
                                break;
                            }

                        case "PERCENT":
                            if (Length == 0 && Decimals < 0)
                            {
                                editMask = _defaultEditMask;
                            }
                            else
                            {
                                // Percent masks show two fewer decimals than Decimals; for
                                // example, a default PERCENT (7, 4) becomes _GetNumericEditMask(7,
                                // 2), giving {LOC}-nn,nnn.nn.
                                editMask = _GetNumericEditMask(Length, Decimals - 2);
                            }

                            break;
                        case "NUMBER":
                        case "CURRENCY":
                            editMask = _GetNumericEditMask(Length, Decimals);
                            break;
                        case "DATETIME":
                            editMask = "{date} {time}";
                            // More than four decimals switch the time part to the long time token;
                            // a DATETIME left at its default of 0 decimals gets {date} {time}.
                            if (Decimals > 4) // DateTime includes Date, Time, and Seconds
                            {
                                editMask = "{date} {longtime}";
                            }
                            break;
                    }
                }

                return editMask;
            }
        }

        /// <summary>
        /// Produces a custom numeric format string for a total digit count (precision) and a number
        /// of decimal places (scale), or null when precision is 0 or scale is negative. Whole
        /// digits are grouped in threes with '#' placeholders, and a '0' sits just before the point
        /// so that zero prints as 0.
        /// </summary>
        private static string _GetFormatString(int precision, int scale)
        {
            string formatString = null;
            if (precision != 0 && scale >= 0)
            {
                if (scale >= 0) // after decimal point there is something to show
                {
                    // Digits left of the point are split into full groups of three plus a leftover
                    // count; for example, (11, 2) gives 9 whole digits, three groups and none left
                    // over.
                    var wholeDigits = precision - scale;
                    var numberOfThrees = wholeDigits / 3;
                    var numberOfOnes = wholeDigits % 3;

                    var sb = new StringBuilder();

                    // With no leftover digits the first group is written whole, as ##0 when it is
                    // also the last group; for example, (5, 2) gives 3 whole digits and the format
                    // ##0.##.
                    if (numberOfOnes == 0 && numberOfThrees >= 1) // need to remove 1, and add it to #,### portion
                    {
                        numberOfThrees--;
                        if (numberOfThrees == 0)
                        {
                            sb.Append("##0");
                        }
                        else
                        {
                            sb.Append("###");
                        }
                    }

                    for (var i = 0; i < numberOfOnes; i++)
                    {
                        sb.Append("#");
                    }
                    for (var i = 0; i < numberOfThrees - 1; i++)
                    {
                        sb.Append(",###");
                    }
                    // The last group ends in 0, so at least one whole digit is always printed.
                    if (numberOfThrees > 0)
                    {
                        sb.Append(",##0");
                    }

                    // Fraction places use '#', so trailing zeros are dropped from the output.
                    if (scale > 0)
                    {
                        sb.Append(".");
                        sb.Append(new String('#', scale));
                    }

                    formatString = sb.ToString();
                }
                else // for rounding properties
                {
                    var sb = new StringBuilder();

                    var roundToPlace = 0;
                    precision -= scale;

                    for (var i = precision; i > 0; i--)
                    {
                        if (i % 3 == 0 && i != precision)
                        {
                            sb.Append(",");
                        }

                        if (i > roundToPlace)
                        {
                            sb.Append("#");
                        }
                        else
                        {
                            sb.Append("0");
                        }
                    }

                    formatString = sb.ToString();
                }
            }
            return formatString;
        }

        /// <summary>
        /// Returns the default mask unless both values are given; for example, (null, 2) gives
        /// {LOC}-n,nnn,nnn,nnn.nn.
        /// </summary>
        public static string GetNumericEditMask(int? precision, int? scale)
        {
            var editMask = _defaultEditMask;
            if (precision != null && scale != null)
            {
                editMask = _GetNumericEditMask((int)precision, (int)scale);
            }

            return editMask;
        }

        public static string GetNumericEditMask(int precision, int scale)
        {
            return _GetNumericEditMask(precision, scale);
        }

        /// <summary>
        /// Builds an edit mask of {LOC}- followed by 'n' digit slots grouped by commas, a point,
        /// and one 'n' per decimal place. A zero precision with a negative scale gets the default
        /// mask; any other negative scale takes the rounding branch.
        /// </summary>
        private static string _GetNumericEditMask(int precision, int scale)
        {
            string editMask = null;
            if (precision == 0 && scale < 0)
            {
                editMask = _defaultEditMask;
            }
            else
            {
                if (scale >= 0)
                {
                    // A zero scale leaves all digits whole, yet the point is still appended, so
                    // (6, 0) gives {LOC}-nnn,nnn followed by a bare point.
                    var wholeDigits = precision;
                    if (scale > 0)
                    {
                        wholeDigits -= scale;
                    }
                    var numberOfThrees = wholeDigits / 3;
                    var numberOfOnes = wholeDigits % 3;

                    editMask = "{LOC}-";

                    // For example, (11, 2) has 9 whole digits, three groups and no leftover, so
                    // one group is written first as nnn and two more follow, giving
                    // {LOC}-nnn,nnn,nnn.nn.
                    if (numberOfOnes == 0) // need to remove 1, and add it to nnn portion
                    {
                        numberOfThrees--;
                        editMask += "nnn";
                    }

                    for (var i = 0; i < numberOfOnes; i++)
                    {
                        editMask += "n";
                    }
                    for (var i = 0; i < numberOfThrees; i++)
                    {
                        editMask += ",nnn";
                    }
                    editMask += ".";
                    for (var i = 0; i < scale; i++)
                    {
                        editMask += "n";
                    }
                }
                else // for rounding properties
                {
                    var sb = new StringBuilder();
                    sb.Append("{LOC}-");

                    var roundToPlace = 0;
                    // Subtracting a negative scale widens the digit count: (5, -2) gives 7 places
                    // and the mask {LOC}-n,nnn,nnn, with a comma wherever the remaining place
                    // count is a multiple of three.
                    precision -= scale;

                    for (var i = precision; i > 0; i--)
                    {
                        if (i % 3 == 0 && i != precision)
                        {
                            sb.Append(",");
                        }

                        if (i > roundToPlace)
                        {
                            sb.Append("n");
                        }
                        else
                        {
                            sb.Append("0");
                        }
                    }

                    editMask = sb.ToString();
                }

            }
            return editMask;
        }

        /// <summary>
        /// A standard .NET numeric format built from Type and cached once non-empty. INT gets N0,
        /// DURATION gets G29, NUMBER and CURRENCY get N with Decimals places, and PERCENT gets two
        /// fewer places than Decimals, so the default 4 gives N2. Other types give an empty string.
        /// </summary>
        [XmlIgnore]
        public string FormatMask
        {
            get
            {
                if (formatMask == null || formatMask == "")
                {
                    switch (Type)
                    {
                        case "INT":
                            formatMask = "N0";
                            break;
                        case "DURATION":
                            formatMask = "G29";
                            break;
                        case "PERCENT":
                            // Below two decimals, PERCENT falls back to plain N, which uses the
                            // culture's default number of decimal places.
                            if (Decimals >= 2)
                            {
                                formatMask = "N" + (Decimals - 2).ToString();
                            }
                            else
                            {
                                formatMask = "N";
                            }
                            break;
                        case "NUMBER":
                        case "CURRENCY":
                            if (Decimals >= 0)
                            {
                                formatMask = "N" + Decimals.ToString();
                            }
                            else
                            {
                                formatMask = "N";
                            }
                            break;
                    }
                }

                return formatMask;
            }
        }

        /// <summary>
        /// Gives Datatype.Name, for example WELL.DEPTH.
        /// </summary>
        public override string ToString()
        {
            return Datatype + "." + Name;
        }

        /// <summary>
        /// Comparison for sorting by Datatype, then by Name. The same reference, or two nulls,
        /// gives 0, and a null sorts after any definition; string.Compare here follows the current
        /// culture.
        /// </summary>
        public static int CompareAlpha(ItemPropertyDef x, ItemPropertyDef y)
        {
            var compareResult = 0;
            if (x != y)
            {
                if (x == null)
                {
                    compareResult = 1;
                }
                else if (y == null)
                {
                    compareResult = -1;
                }
                else
                {
                    compareResult = string.Compare(x.Datatype, y.Datatype);
                    if (compareResult == 0)
                    {
                        compareResult = string.Compare(x.Name, y.Name);
                    }
                }
            }

            return compareResult;
        }
    }
}
