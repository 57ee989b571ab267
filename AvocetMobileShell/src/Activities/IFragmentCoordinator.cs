/*
 * Declares the callbacks that fragments use to tell a coordinator about changed selections (route,
 * stop, date, equipment) and finished loads (equipment list, stops, controller, record host). It
 * also covers save and clear requests and gives read-only access to shared application data.
 */
using AvocetMobile.Shell.DataModels;
using Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Client.Mobile.ScreenHosts;
using Velroren.AvocetVM.Client.Mobile.ScreenUtils;
using System;
using System.Collections.Generic;

namespace AvocetMobile.Shell.Activities
{
    public interface IFragmentCoordinator
    {
        IApplicationData AppData { get; }

        void OnSelectedRouteChanged(Route newRoute);

        void OnSelectedStopChanged(Stop newStop);

        void OnNavgationDateChanged(DateTime newDateTime);
        void OnSelectedEquipmentChanged(ScreenModel screenModel);

        void OnEquipmentListLoaded(List<ScreenParams> screenParamsList);

        void OnStopsListLoaded(List<Stop> stops);

        void OnSelectedEquipmentLoaded(IScreenController controller);

        void OnSelectedRecordLoaded(IScreenHost screenHost);

        void OnSaveRecord();

        void OnClearApplicationData();
    }
}
