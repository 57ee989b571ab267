/*
 * Reports whether the device has a connected mobile or Wi-Fi network by asking the
 * ConnectivityManager about each type in turn.
 */
using Android.Content;
using Android.Net;
using System.Collections.Generic;

namespace ClientObjectsShared.Utilities
{
  public class MobileUtils
  {
    public static bool InternetConnectionAvailable(Context context)
    {
      bool internetAvailable = false;

      var cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

      List<ConnectivityType> successfulconnectionTypes = new List<ConnectivityType>();
      successfulconnectionTypes.Add(ConnectivityType.Mobile);
      successfulconnectionTypes.Add(ConnectivityType.Wifi);

      foreach (ConnectivityType connectionType in successfulconnectionTypes)
      {
        NetworkInfo network = cm.GetNetworkInfo(connectionType);

        // A type the device lacks yields null and is skipped; the first Connected network ends the
        // loop with true.
        if (network != null && network.GetState() == NetworkInfo.State.Connected)
        {
          internetAvailable = true;
          break;
        }
      }

      return internetAvailable;
    }
  }
}
