namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// None is the zero value for results where no button was chosen. Custom1/Custom2 are the Save
    /// and Discard buttons of CancelSaveDiscard; UpdateNow/NowAction the Update now and Later
    /// buttons of UpdateOrLater.
    /// </summary>
    public enum DialogButtonAction { None, OK, Yes, No, Cancel, Custom1, Custom2, UpdateNow, NowAction}

    /// <summary>
    /// Contains conventional combinations of configurations have have been seen in application use.
    /// </summary>
    public enum DialogButtonActionList
    {
        OK,
        OKCancel,
        YesNoCancel = 3,
        YesNo = 4,
        CancelSaveDiscard,
        UpdateOrLater
    }
}
