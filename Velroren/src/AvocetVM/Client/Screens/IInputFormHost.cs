/*
 * Declares what an input form asks of its host: the IHost, a chart control typed as object, the
 * screen title, navigator movement and refresh, and an Android context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Velroren.AvocetVM.Client.Controls;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
    public interface IInputFormHost
    {
        IHost GetHost();
        Object GetChartControl();
        void SetScreenTitle (string title);
        void MoveToNextNavigatorItem();
        void MoveToPreviousNavigatorItem();
        void MoveToClosestNavigatorItem();
        void RefreshNavigator(List<List<string>> itemsIds);
        Android.Content.Context context { get; }
    }
}
