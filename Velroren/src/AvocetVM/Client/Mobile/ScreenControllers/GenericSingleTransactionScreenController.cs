/*
 * Drives the generic single-transaction screen by passing initialization and screen configuration
 * to its own GenericSingleTransactionFormCore and by working out the title itself. The title comes
 * from the configuration XML of the last navigation parameters when they exist. It is kept in a
 * field between reads and replaced by a fixed fallback when it is null or empty.
 */
namespace Velroren.AvocetVM.Client.Mobile.ScreenControllers
{
    using System.Threading.Tasks;

    using Velroren.AvocetVM.Client.Screens;
    using Velroren.AvocetVM.Client.Screens.Common;

    /// <summary>
    /// Controller for priamry screen type
    /// </summary>
    public class GenericSingleTransactionScreenController : SingleTransInputScreenController
    {
        #region Fields
        private string _screenTitle;

        private GenericSingleTransactionFormCore _formCore = new GenericSingleTransactionFormCore();
        #endregion

        #region Constuctors
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericSingleTransactionScreenController"/> class.
        /// </summary>
        /// <param name="screenId">screen ide generated from route information</param>
        public GenericSingleTransactionScreenController(string screenId) : base(screenId)
        { }

        #endregion

        protected override async Task OnScreenInitialize(object sender, OnTransInputFormInitializeArgs e)
        {
            _formCore.OnScreenInitialize(e);
        }

        public override string ScreenConfig
        {
            get
            {
                // Configuration is built from the base controller's transaction definition on
                // every read of this property, and nothing is cached here.
                return _formCore.GetScreenConfig(this.TransactionDef);
            }
        }

        public override string ScreenTitle
        {
            get
            {
                // This is here for supporting deeplink
                if (this.LastNavigationParams != null)
                {
                    // This is refreshed on every read while navigation parameters exist. When they
                    // are null, the title stored earlier is returned unchanged.
                    _screenTitle = Client.Utilities.InputFormUtils.GetTitle(this.LastNavigationParams.ConfigXml, "Generic Transaction Screen");
                }

                if (string.IsNullOrEmpty(_screenTitle))
                {
                    return "Generic Transaction screen";
                }

                return _screenTitle;
            }
        }
    }
}
