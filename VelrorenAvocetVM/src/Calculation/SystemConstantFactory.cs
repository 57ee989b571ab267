/*
 * Builds one typed constant from an XML row; SystemConstantCache._InternalLoad calls Create for
 * each element it reads and adds the result to the app's dictionary. The type code picks the
 * generic argument: SCALAR gives decimal?, TEXT gives string and UNIT_VALUE gives UnitValue. These
 * match what GetScalar, GetText and GetUnitValue request, which matters because the dictionary
 * throws when the stored and requested types differ.
 */
using System;
using System.Xml.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
  public static class SystemConstantFactory
  {
    /// <summary>
    /// Any code other than the three listed, including the empty string, throws
    /// UnhandledCaseException instead of returning Undefined.
    /// </summary>
    private static SystemConstantType _GetSystemConstantType(string codeValue)
    {
      SystemConstantType retVal = SystemConstantType.Undefined;
      switch (codeValue)
      {
        case "SCALAR":
          retVal = SystemConstantType.Scalar;
          break;
        case "TEXT":
          retVal = SystemConstantType.Text;
          break;
        case "UNIT_VALUE":
          retVal = SystemConstantType.UnitValue;
          break;
        default:
          throw new UnhandledCaseException(codeValue);
      }
      return retVal;
    }

    public static ISystemConstant Create(XElement row)
    {
      ISystemConstant retVal = null;

      // Common

      SystemConstantType typeEnum = _GetSystemConstantType(row.SafeAttr("SYSTEM_CONST_CONST_TYPE", ""));
      string name = row.SafeAttr("SYSTEM_CONST_NAME", "");
      string context = row.SafeAttr("SYSTEM_CONST_CONTEXT", "");
      // Calling Value on a null conversion result throws InvalidOperationException, so a row whose
      // date does not convert fails the whole load.
      DateTime start = TypeConvertUtils.ToNullableDateTime(row.SafeAttr("SYSTEM_CONST_START_DATETIME", "")).Value;
      DateTime end = TypeConvertUtils.ToNullableDateTime(row.SafeAttr("SYSTEM_CONST_END_DATETIME", "")).Value;

      // Item-specific
      switch(typeEnum)
      {
        case SystemConstantType.Scalar:
          retVal = new SystemConstant<decimal?>(name, context, TypeConvertUtils.ToNullableDecimal(row.SafeAttr("SYSTEM_CONST_CONST_VALUE", "")), start, end);
          break;
        case SystemConstantType.Text:
          retVal = new SystemConstant<string>(name, context, row.SafeAttr("SYSTEM_CONST_CONST_STRING", ""), start, end);
          break;
        case SystemConstantType.UnitValue:
          retVal = new SystemConstant<UnitValue>(name, context, new UnitValue(TypeConvertUtils.ToNullableDecimal(row.SafeAttr("SYSTEM_CONST_CONST_VALUE", "")), row.SafeAttr("SYSTEM_CONST_UOM", "")), start, end);
          break;
        default:
          throw new VmLogicalException(string.Format("Unhandled SystemConstantType: {0}", typeEnum.ToString()));
      }

      return retVal;
    }
  }
}
