/*
 * Shows the FAQ page. The activity gives the toolbar one localized title and an up arrow, reads an
 * HTML file from the app's assets into a string, and hands that string to a WebView. If the file
 * is empty, a placeholder page is loaded instead. Pressing up closes the screen.
 */
namespace AvocetMobile.Shell.Activities
{
  using Android.App;
  using Android.Content.PM;
  using Android.OS;
  using Android.Support.V7.App;
  using Android.Support.V7.Widget;
  using Android.Views;
  using Android.Webkit;
  using Android.Widget;
  using Velroren.AvocetVM.Client.Resources;
  using System.IO;
  using System.Text;
  using Toolbar = Android.Support.V7.Widget.Toolbar;

  /// <summary>
  /// Activity used for displaying/rendering the Faq (html)
  /// </summary>
  [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
  public class FaqWebViewActivity : AppCompatActivity
  {
    /// <summary>
    /// The three title slots come from the shared toolbar layout; only the first is used here, and
    /// the other two are hidden in OnCreate.
    /// </summary>
    private Toolbar _toolbar;
    private TextView _title1;
    private TextView _title2;
    private TextView _title3;
    private WebView _faqWebView;
    private const string _htmlFilename = "Faq.html";

    /// <summary>
    /// Executes on Page loading
    /// </summary>
    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      // The layout must be set before the FindViewById calls below, which otherwise return null.
      SetContentView(Resource.Layout.faq_web_view);

      _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
      _title1 = FindViewById<TextView>(Resource.Id.title_1);
      _title2 = FindViewById<TextView>(Resource.Id.title_2);
      _title3 = FindViewById<TextView>(Resource.Id.title_3);

      SetSupportActionBar(_toolbar);
      // The up arrow's press reaches OnOptionsItemSelected with the id Android.Resource.Id.Home.
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      _title1.Text = ResMgr.GetString("MOBILE.FAQ", "FAQ & Support");
      _title2.Visibility = ViewStates.Gone;
      _title3.Visibility = ViewStates.Gone;

      // Set the control to a local resource for Html content
      _faqWebView = FindViewById<WebView>(Resource.Id.faqWebView);
      // A plain WebViewClient keeps link navigation inside this WebView instead of handing URLs to
      // an external browser.
      _faqWebView.SetWebViewClient(new WebViewClient());
      try
      {
        // The path is relative to the assets folder. A read error that surfaces as
        // Java.IO.IOException is caught below and only logged, which leaves the WebView blank.
        var faqContents = StreamToString("help/content/Faq.html", this);
        if (!string.IsNullOrEmpty(faqContents))
        {
          _faqWebView.LoadDataWithBaseURL(null, faqContents, "text/html", "utf-8", null);
        }
        else
        {
          faqContents = @"<!DOCTYPE html>
                                                <style>body { font-family: -android-system; text-align: center; }</style>
                                                <head><meta name=""viewport"" content=""initial-scale=1.0"" /></head>
                                                <html><body>Missing text goes here</body></html>";
          _faqWebView.LoadData(faqContents, "text/html", "utf-8");
        }
      }
      catch (Java.IO.IOException e)
      {
        e.PrintStackTrace();
      }

      _faqWebView.Settings.JavaScriptEnabled = true;
    }

    private static string StreamToString(string fileName, Activity context)
    {
      // The whole asset is read into memory and decoded as UTF-8, and the stream is disposed
      // together with the reader.
      using (StreamReader sr = new StreamReader(context.Assets.Open(fileName), Encoding.UTF8))
      {
        return sr.ReadToEnd();
      }
    }

    /// <summary>
    /// Executes on item selected from menu
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      // Home is the id of the up arrow enabled in OnCreate; any other item goes straight to the
      // base implementation.
      if (item.ItemId == Android.Resource.Id.Home)
      {
        this.Finish();
        OnBackPressed();
      }
      return base.OnOptionsItemSelected(item);
    }
  }
}
