namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// None is the zero value for results where no button was chosen.
    /// </summary>
    public enum DialogButtonAction { None, OK, Yes, No, Cancel}

    /// <summary>
    /// Contains conventional combinations of configurations have have been seen in application use.
    /// </summary>
    public enum DialogButtonActionList
    {
        OK,
        OKCancel,
        YesNoCancel = 3,
        YesNo = 4
    }
}
