using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AvocetMobile.Shell.Utilities;

namespace AvocetMobile.Shell.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutActivity : AppCompatActivity
    {
        private Android.Support.V7.Widget.Toolbar _toolbar;
        private Android.Widget.TextView _title1;
        private Android.Widget.TextView _title2;
        private Android.Widget.TextView _title3;
        private Android.Webkit.WebView _aboutWebView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.About);

            ThemeUtils.LoadTheme(this);
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            _title1 = FindViewById<Android.Widget.TextView>(Resource.Id.about_title1_textview);
            _title2 = FindViewById<Android.Widget.TextView>(Resource.Id.about_title2_textview);
            _title3 = FindViewById<Android.Widget.TextView>(Resource.Id.about_title3_textview);

            // The toolbar must be installed as the support action bar before SupportActionBar is
            // used on the next line, or that property has no bar to return.
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _title1.Text = Velroren.AvocetVM.Client.Resources.ResMgr.GetString("MOBILE.About", "About Avocet Mobile"); 
            _title2.Visibility = ViewStates.Gone;
            _title3.Visibility = ViewStates.Gone;

            _aboutWebView = FindViewById<Android.Webkit.WebView>(Resource.Id.webView1);
            // Giving the web view its own WebViewClient keeps any link navigation inside this view
            // instead of handing it to another app.
            _aboutWebView.SetWebViewClient(new WebViewClient());
            _aboutWebView.Settings.JavaScriptEnabled = true;
            // The page is passed as a string, and the utf-8 encoding lets the © symbol inserted by
            // LoadAppInfo render correctly.
            _aboutWebView.LoadDataWithBaseURL(null, LoadAppInfo(), "text/html", "utf-8", null);

        }

        /// <summary>
        /// Load the application info from the package manager
        /// </summary>
        private string LoadAppInfo()
        {
            string app_name = ApplicationInfo.LoadLabel(PackageManager).ToString();
            // Version name and version code both come from this app's own package info, looked up
            // by its package name.
            string version_name = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, PackageInfoFlags.MetaData).VersionName;
            string build_number = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, PackageInfoFlags.MetaData).VersionCode.ToString();
            // The resource format string receives the © symbol as argument 0 and the current year
            // as argument 1.
            string copyright = String.Format(MobileResources.AppResources.COPYRIGHT_NOTICE, "©", DateTime.Now.Year);

            // Each Replace swaps every plain-text occurrence of its token, so the tokens must stay
            // unique words in the template, including IMAGE_PATH inside the img src attribute.
            return GetAboutHTML()
                .Replace("APP_NAME", app_name)
                .Replace("APP_VERSION", version_name)
                .Replace("BUILD_NUMBER", build_number)
                .Replace("COPYRIGHT_NOTICE", copyright)
                .Replace("IMAGE_PATH", "file:///android_asset/help/content/images/avocetlogoforaboutscreen.png");

        }

        private string GetAboutHTML()
        {
            return @"
<!DOCTYPE html>
<html lang=""en"">
<style>
    body {  font-family: -android-system }
</style>
<head>
    <meta name=""viewport"" content=""initial-scale=1.0"" />
   </head>
   <body>
       <table style=""width:100%; padding-top:20px; align:center"">
            <tr>
                <th rowspan=""4"">
                     <img src=""IMAGE_PATH"" alt=""Avocet Logo"">
                </th>
                <td><b>APP_NAME</b></td>
            </tr>
            <tr>
                <td style=""font-size:80%;"">Version: APP_VERSION</td>                
            </tr>                
            <tr>                
                <td style=""font-size:80%;"">Build: BUILD_NUMBER</td>                   
            </tr>                   
            <tr>                   
                <td style=""font-size:60%;"">COPYRIGHT_NOTICE</td>                      
                </tr>                      
       </table>
   </body>
</html>
";
        }

        /// <summary>
        /// Respond to menu button press
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the id reported by the up arrow enabled in OnCreate.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                this.Finish();
                this.OnBackPressed();
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
