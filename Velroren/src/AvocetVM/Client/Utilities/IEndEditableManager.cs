/*
 * Tracks input controls, the last focused item and a settable focus hint; it can end edits or
 * clear everything, and is IDisposable, so owners should dispose it.
 */
using Velroren.AvocetVM.UI;
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.Utilities
{
    public interface IEndEditableManager: IDisposable
    {
        IEndEditable LastFocusedItem { get;}
        List<IInputControl> Items { get; }
        IInputControl LastFocusedElement { get; }
        IInputControl LastFocusedElementHint { set; get; }
        void Add(IInputControl control);
        void EndEdit();
        void ClearAll();
    }
}
