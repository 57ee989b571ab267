using System;
using System.Diagnostics;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// A common way for the Avocet Application to behave and do certain things.
	/// </summary>
    public static class UIUtils
    {
        #region Methods (14) 

        // Public Methods (13) 

        public static SolidColorBrush GetColorFromString(string argb)
        {
            return new SolidColorBrush(Color.FromArgb(
                   System.Convert.ToByte(argb.Substring(1, 2), 16),
                   System.Convert.ToByte(argb.Substring(3, 2), 16),
                   System.Convert.ToByte(argb.Substring(5, 2), 16),
                   System.Convert.ToByte(argb.Substring(7, 2), 16)));
        }

		/// <summary>
		/// Gets a value indicating whether this instance is in diagnostic mode.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is in diagnostic mode; otherwise, <c>false</c>.
		/// </value>
		private const string _IsInDiagnosticModeUiSettingCacheKey = "SYS_IsInDiagnosticMode";
		public static bool IsInDiagnosticMode
		{
			[DebuggerStepThrough]
			get
			{
				return _GetIsInDiagnosticMode();
			}
			set
			{
				UISettingCache.SetData(_IsInDiagnosticModeUiSettingCacheKey, value);
			}
		}
		private static bool _GetIsInDiagnosticMode()
		{
			return TypeConvertUtils.ToNullableBool(UISettingCache.GetData(_IsInDiagnosticModeUiSettingCacheKey)) ?? false;
		}
		
		private const string _IsInDesignModeUiSettingCacheKey = "SYS_IsInDesignMode";
		public static bool IsInDesignMode
		{
			[DebuggerStepThrough]
			get
			{
				return _GetIsInDesignMode();
			}
			set
			{
				UISettingCache.SetData(_IsInDesignModeUiSettingCacheKey, value);
			}
		}
		private static bool _GetIsInDesignMode()
		{
			return TypeConvertUtils.ToNullableBool(UISettingCache.GetData(_IsInDesignModeUiSettingCacheKey)) ?? false;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is in debug.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is in debug; otherwise, <c>false</c>.
		/// </value>
		public static bool IsInDebug
		{
			[DebuggerStepThrough]
			get
			{
				return _GetIsInDebug();
			}
		}
		private static bool _GetIsInDebug()
		{
# if DEBUG
            return true;
# else
			return false;
# endif
		}
        
		public static bool IsInDiagnosticModeOrDebug
		{
			get
			{
				return _GetIsInDebug() || _GetIsInDiagnosticMode();
			}
		}
        
		public static bool IsInDiagnosticOrDesignOrDebugMode
		{
			get
			{
				return _GetIsInDebug() || _GetIsInDiagnosticMode() || _GetIsInDesignMode();
			}
		}

        public static bool? GetNextCheckBoxState(bool? current, bool trueComesAfterNull, bool isThreeState)
        {
            bool? bRet = null;
			if (trueComesAfterNull)
			{
				if (current == null)
				{
					bRet = true;
				}
				else if (current == true)
				{
					bRet = false;
				}
				else if (current == false)
				{
					if (isThreeState)
					{
						bRet = null;
					}
    					else
					{
						bRet = true;
					}
				}
			}
			else
			{
				if (current == null)
				{
					bRet = false;
				}
				else if (current == false)
				{
					bRet = true;
				}
				else if (current == true)
				{
					if (isThreeState)
					{
						bRet = null;
					}
    					else
					{
						bRet = false;
					}
				}
			}
			return bRet;
        }
        #endregion Methods 
    }
}
