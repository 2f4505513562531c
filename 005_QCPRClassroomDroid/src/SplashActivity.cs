using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace QCPRClassroom.Droid
{
    /// <summary>
    /// NoHistory removes the splash from the back stack once MainActivity starts.
    /// </summary>
    [Activity(Label = "QCPRClassroom", Theme = "@style/MainTheme.SplashScreen", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Task.Run(() =>
            {
                // Waits half a second on a background thread, which leaves the UI thread free
                // while the splash theme shows.
                System.Threading.Thread.Sleep(500);
                
                StartActivity(typeof(MainActivity));
            });
        }
    }
}
