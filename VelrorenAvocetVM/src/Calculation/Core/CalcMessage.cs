/*
 * Message types a calculation reports: a shared base holds mutable text, and the subclass chosen
 * decides whether CalcResultInfo files the message as an info, a warning or an error. Two
 * ready-made subclasses build their text by passing a resource key, a default format and arguments
 * to ResMgr.GetStringFormat.
 */
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Calculation.Core
{
    public abstract class CalcMessageBase
    {
        #region Fields

        protected string TextInternal;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Text null until it is set.
        /// </summary>
        protected CalcMessageBase()
        {
            
        }

        protected CalcMessageBase(string text)
        {
            TextInternal = text;
        }
        #endregion

        #region Properties

        public string Text
        {
            get { return TextInternal; }
            set { TextInternal = value; }
        }
        #endregion
    }

    public class CalcInfo : CalcMessageBase
    {
        #region Constructors

        public CalcInfo(string text)
            : base(text)
        {
        }
        #endregion
    }

    public class CalcWarning : CalcMessageBase
    {
        #region Constructors

        public CalcWarning(string text)
            : base(text)
        {
        }
        #endregion
    }

    public class CalcError : CalcMessageBase
    {
        #region Constructors

        public CalcError(string text)
            : base(text)
        {
        }
        #endregion
    }

    /// <summary>
    /// Being a warning, a missing input still makes CalcResultInfo.IsValid false, which stops the
    /// calculation just as an error would.
    /// </summary>
    public class MissingInputCalcWarning : CalcWarning
    {
        #region Constructors

        public MissingInputCalcWarning(string inputName)
            : base(ResMgr.GetStringFormat("Calc.Generic.RequiredInputMissing", "The required input {0} was missing.", inputName))
        {
        }

        #endregion
    }
    public class PropertyMissingCalcError : CalcError
    {
        #region Constructors

        /// <summary>
        /// itemType and propName fill the {0} and {1} placeholders of the default format, in that
        /// order.
        /// </summary>
        public PropertyMissingCalcError(string itemType, string propName)
            : base(ResMgr.GetStringFormat("Calc.Generic.ItemPropertyMissingError", "Required {0} property {1} is missing.", itemType, propName))
        {
        }
        #endregion
    }
}
