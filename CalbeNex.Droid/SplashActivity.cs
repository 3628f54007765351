/*
 * Launcher activity that shows the splash theme and then starts MainActivity. NoHistory drops it
 * from the back stack, so pressing back from MainActivity does not return here.
 */
using System.Threading;

using Android.App;
using Android.OS;
namespace CalbeNex.Droid
{
    [Activity(Label = "Ixsario VMS (TELNOTRA)", Icon = "@mipmap/icon", Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = true, Exported = true)]

    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            
            base.OnCreate(savedInstanceState);
            Thread.Sleep(1);
            StartActivity(typeof(MainActivity));
        }
    }
}
