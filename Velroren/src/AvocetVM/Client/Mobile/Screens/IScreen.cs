/*
 * Defines the contract an Android screen fulfils on top of ILayoutForm and IInputControlContainer.
 * It holds its Context and id, exposes input control managers per data context, and applies layout
 * maps, label text, visibility and enabled state to its controls. It also handles initialization
 * and end-of-edit notifications through event-handler shaped methods. GetRecycleState and
 * RecycleLayout both work with lists of NameValuePair.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.UI.Layout;
using Velroren.AvocetVM.Utilities;
namespace Velroren.AvocetVM.Client.Mobile.Screens
{
    public interface IScreen : ILayoutForm, IInputControlContainer, IDisposable
    {
        Context Context {get;}

        void SetControlValue<T>(IInputControlValue<T> control, T value);

        string ScreenId {get;set;}

        string ScreenTypeName {get;}

        /// <summary>
        /// Both initialization hooks take the same OnScreenInitializeArgs and have the (sender,
        /// args) shape, so they can be attached directly as event handlers.
        /// </summary>
        void OnScreenInitialize(object sender, OnScreenInitializeArgs e);

        void AfterScreenInitialize(object sender, OnScreenInitializeArgs e);

        IMessageBoxWrapperAsync MessageBoxWrapper {get;}

        /// <summary>
        /// dataContext defaults to 0; other indices select the manager for another data context,
        /// the same index that CreateMissingControls and FormatControls take.
        /// </summary>
        IInputControlManager GetInputControlManager(int dataContext = 0);

        IInputControlManager InputControlManager {get;}

        Client.Utilities.IEndEditableManager EndEditableManager {get;set;}

        ControlFormatterBase<T> GetControlFormatter<T>();

        void OnEndEdit(object sender, OnEndEditArgs e);

        void OnEndEditInternal(object sender, OnEndEditArgs e);

        void CreateMissingControls(int dataContext);

        void ApplyLabelText(ILayoutMap layoutMap);

        /// <summary>
        /// Visibility can be applied either to a whole ControlMapManager or to a single ControlMap,
        /// through this overload or the next.
        /// </summary>
        void ApplyVisibility(ControlMapManager mapManager);

        void ApplyVisibility(ControlMap map);

        void LayoutScreen(ILayoutMap layoutMap, IControlMapManagerContainer cmmContainer);

        void ApplyEnabledInfo(ControlMap controlMap, EnabledInfo enabledInfo);

        void DisableInput();

        void EnableInput();

        /// <summary>
        /// Recycles the layout for a given item
        /// </summary>
        /// <param name="itemSelection">Item selection.</param>
        /// <param name="cacheData">Cache data.</param>
        void RecycleLayout(ItemSelection itemSelection, List<NameValuePair> cacheData);
        event EventHandler<EditEndedArgs> EditEnded;

        List<NameValuePair> GetRecycleState();

        /// <summary>
        /// Formats the controls in a datacontext.
        /// </summary>
        /// <param name="dataContext">Data context.</param>
        void FormatControls(int dataContext);
    }
}
