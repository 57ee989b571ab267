/*
 * Sets up a mobile screen for entering one transaction at a time. When the screen initializes, the
 * transaction type comes from the "TransactionType" config argument in the navigation parameters,
 * or "MTR_READ" when that argument is absent. Its item definition is fetched asynchronously, and
 * the result fills the initialize args with the resolved type, the config key and fixed column
 * names. The title is a resource lookup.
 */
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.ItemCore;
using System.Threading.Tasks;

namespace Velroren.AvocetVM.OGStandard.Client.Mobile.ScreenControllers
{
    public sealed class SingleTransactionScreenController : SingleTransInputScreenController
    {
        public SingleTransactionScreenController(string screenId) : base(screenId) { }

        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            string configTransactionType = string.Empty;

            // When the navigation parameters do not carry this config argument, the out value is
            // overwritten, so the default below is what gets used.
            if (!e.NavigationParams.TryGetConfigArgValue("TransactionType", out configTransactionType))
            {
                configTransactionType = "MTR_READ";
            }

            // The awaited definition supplies the transaction type, while the raw config key is
            // kept separately in ConfigTransactionType.
            var transDef = await ItemTypeDefCache.GetItemDefAsync(configTransactionType);

            e.TransactionType = transDef.Type;
            e.ConfigTransactionType = configTransactionType;
            e.IsTransactionNameRemoved = true;
            // Fixed column names tell the base form which fields hold the start time and the row
            // identifier.
            e.DatetimeColumnName = "START_DATETIME";
            e.RowIdColumnName = "ROW_ID";
        }


        #region Screen Level

        public override string ScreenConfig => @"<config>insert screen config here like with Desktop screens</config>";

        /// <summary>
        /// The title is looked up by the "Screen.LiquidMeterRead" resource key, with "LIQUID METER
        /// READ" passed as the second argument.
        /// </summary>
        public override string ScreenTitle => ResMgr.GetString("Screen.LiquidMeterRead", "LIQUID METER READ");
        #endregion Screen Level

        #region Control Level

        protected override void AfterApplyScreenConfig(object sender, AfterApplyScreenConfigArgs e)
        {
            var mgr = Screen.InputControlManager;
        }
        #endregion Control Level


        #region Control Actions/Events

        protected override void BeforeGetFormData(object sender, BeforeGetFormDataArgs e)
        {

        }

        protected override void AfterGetFormData(object sender, AfterGetFormDataArgs e)
        {

        }

        protected override void WhileGetFormDataAfterLocalSave(object sender, WhileGetFormDataAfterLocalSaveArgs e)
        {

        }

        protected override void AfterNewData(object sender, AfterNewDataArgs e)
        {

        }

        protected override void AfterInputControlValueChanged(object sender, InputControlValueChangedArgs e)
        {

        }

        protected override void OnRecalculateData(object sender, OnRecalculateDataArgs e)
        {

        }

        #endregion Control Actions/Events
    }

}
