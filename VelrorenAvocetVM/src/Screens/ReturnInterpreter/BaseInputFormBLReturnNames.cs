using System.Linq;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
    /// <summary>
    /// <para>
    /// The BaseForm is generic; used by all data entry screens. It uses BusinessLogic to produce several \n
    /// outputs; which are returned in a BLReturn object. The BLReturn object stores objects usign the keys \n 
    /// 'transaction' and 'validationErrors'. These keys are strings and I don't want to manually code strings because  \n
    /// its very easy to end up with a coding error that gives a weird bug later on ( you don't get a compile error  \n
    /// if you misspell a string ). \n
    /// <br/>\n
    /// The BLReturnName class in combination with its derived classes help me ensure that all strings used in keys \n
    /// are formatted correctly. Because this is a base class it cannot be instantiated outside the class or its derivations.  \n
    /// <br/>\n
    /// The base class BLReturnName provides the non-specific names that will unlikely to change, across different instances of BusinessLogic.  \n
    /// </para>
    /// </summary>
    public class BaseInputFormBLReturnNames
    {
        /// <summary>
        /// <para>
        /// Provides a way for the BaseForm to get the transaction. BaseForm calls ConvertManualData to pass data entry data \n
        /// to BusinessLogic and BusinessLogic uses the BLReturnNames to return the transaction as a key value pair.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TRANSACTION = new BaseInputFormBLReturnNames("transaction");

        /// <summary>
        /// <para>
        /// Provides a way for the BaseForm to get the validation errors. BaseForm calls ConvertManualData to pass data entry data \n
        /// to BusinessLogic and BusinessLogic uses the BLReturnNames to return the transaction as a key value pair.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames VALIDATIONERRORS = new BaseInputFormBLReturnNames("ValidationErrors");

        /// <summary>
        /// <para>
        /// Provides a way for the BaseForm to get the validationConfig. BaseForm calls ConvertManualData to pass data entry data \n
        /// to BusinessLogic and BusinessLogic uses the BLReturnNames to return the validation config in question.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames VALIDATIONCONFIG = new BaseInputFormBLReturnNames("validationConfig");

        /// <summary>
        /// <para>
        /// Provides a way for the ProdTagMapChartForm to get the tagmap. ProdTagMapChartForm calls ConvertManualData to pass tagmap screen data \n
        /// to ProdTagMapChartBL and the business logic uses the BLReturnNames to return the tagmap config in question.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TAGMAPCOLUMNS = new BaseInputFormBLReturnNames("tagMapColumns");

        /// <summary>
        /// <para>
        /// Provides a way for the ProdTagMapScriptsForm to get the tagmap. ProdTagMapScriptsForm calls ConvertManualData to pass tagmap screen data \n
        /// to ProdTagMapScriptableBL and the business logic uses the BLReturnNames to return the tagmap config in question.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames SCRIPTS = new BaseInputFormBLReturnNames("scripts");

        /// <summary>
        /// <para>
        /// Provides a way for the ProdTagMapScriptsForm to get the tagmap. ProdTagMapScriptsForm calls ConvertManualData to pass tagmap screen data \n
        /// to ProdTagMapScriptableBL and the business logic uses the BLReturnNames to return the tagmap config in question.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TAGMAPCOLORS = new BaseInputFormBLReturnNames("tagMapColors");

        /// <summary>
        /// <para>
        /// Provides a way for the ProdTagMapScriptsForm to get the tagmap. ProdTagMapScriptsForm calls ConvertManualData to pass tagmap screen data \n
        /// to ProdTagMapScriptableBL and the business logic uses the BLReturnNames to return the tagmap config in question.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TAGMAPTAGNAMES = new BaseInputFormBLReturnNames("tagMapTagName");

        /// <summary>
        /// <para>
        /// Provides a way for the ContextEditor to get the item selection. ContextEditor calls ConvertManualData to pass data selected by the user \n
        /// to ItemSelectionBL and BusinessLogic uses the BLReturnNames to return the item selection as a key value pair.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames ITEMSELECTION = new BaseInputFormBLReturnNames("itemSelection");

        /// <summary>
        /// Key text is "screenId" even though the field is named SCREENDEFID; any lookup must use
        /// the string "screenId".
        /// </summary>
        public static readonly BaseInputFormBLReturnNames SCREENDEFID = new BaseInputFormBLReturnNames("screenId");

        /// <summary>
        /// Key for raw item data in the BLReturn object.
        /// </summary>
        public static readonly BaseInputFormBLReturnNames RAWITEMDATA = new BaseInputFormBLReturnNames("rawItemData");

        /// <summary>
        /// <para>
        /// Provides a way for the RawDataForm to get the transaction type. RawDataForm calls ConvertManualData to pass In Sub Sea data \n
        /// to BusinessLogic and BusinessLogic uses the BLReturnNames to return the transaction as a key value pair.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TRANSACTIONTYPE = new BaseInputFormBLReturnNames("transactionType");

        /// <summary>
        /// <para>
        /// Provides a way for the RawDataForm to get the subtype name produced from the RawDataBl.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames SUBTYPENAME = new BaseInputFormBLReturnNames("subtypeName");

        /// <summary>
        /// <para>
        /// Provides a way for the RawDataForm to get the screen type produced from the RawDataBl.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames SCREENTYPE = new BaseInputFormBLReturnNames("screenType");

        /// <summary>
        /// <para>
        /// Provides a way for the RawDataForm to get the title column produced from the RawDataBl.
        /// </para>
        /// </summary>
        public static readonly BaseInputFormBLReturnNames TITLECOLUMN = new BaseInputFormBLReturnNames("titleColumn");


        /// <summary>
        /// <para>
        /// Protected constructor to stop someone from making a BLReturnNames instance outside this class or its derivations. This is basically an enum.
        /// The constructor is protected instead on private because we need to create instances in the derived classes.
        /// </para>
        /// </summary>
        /// <param name="name">Text identifying the returned object</param>
        protected BaseInputFormBLReturnNames(string name)
        {
            // Name is set only here, so each instance's key text is fixed once created.
            this.Name = name;
        }

        /// <summary>
        /// Instances are not compared by value: two objects with the same name are different
        /// references, so lookups should go through Name or ToString.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// <para>
        /// Force ToString to return the name instead of the class type.
        /// </para>
        /// </summary>
        /// <returns>The name</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
