using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Prism;
using Prism.Ioc;
using QCPRClassroom.Droid.Services;
using QCPRClassroom.Interfaces;
using Xamarin.Forms;
using Zalrevel.Accessibility.Services;

namespace QCPRClassroom.Droid
{
    /// <summary>
    /// The activity that hosts the Forms app, started by SplashActivity. It hands activity results
    /// on to the services through IServiceResult.
    /// </summary>
    [Activity(Label = "QCPRClassroom", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IServiceResult
    {
        public event EventHandler<ServiceResultArgs> OnServiceResult;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Essentials first, so Platform.CurrentActivity is this activity before any service
            // asks for it.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App(new AndroidInitializer()));
        }

        /// <summary>
        /// Raises OnServiceResult for every result; each service keeps only its own request code.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            OnServiceResult?.Invoke(this, new ServiceResultArgs
            {
                RequestCode = requestCode,
                ResultCode = resultCode
            });
        }

        /// <summary>
        /// Essentials completes its permission requests only when the result is passed on here.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }

    /// <summary>
    /// Registers the Android services, each one instance, both in the container and in Xamarin.Forms'
    /// DependencyService.
    /// </summary>
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            Register<IApplicationReleaseStatus>(containerRegistry, new ApplicationReleaseStatus());
            Register<IDeviceRegion>(containerRegistry, new DeviceRegion());
            // DeviceService asks DependencyService for the location and Bluetooth services.
            Register<ILocation>(containerRegistry, new LocationAndroid());
            Register<INotifier>(containerRegistry, new NotifierService());
            Register<IBluetoothService>(containerRegistry, new BluetoothService());
            Register<IDeviceService>(containerRegistry, new DeviceService());
            Register<IAdapterLocator>(containerRegistry, new AdapterLocator.AdapterLocator());
            Register<QCPR.Bluetooth.IDfuProvider>(containerRegistry, new DfuProvider());
            Register<IAddress>(containerRegistry, new Address());
            // The accessibility library registers its own service with DependencyService.
            containerRegistry.RegisterInstance(DependencyService.Get<IAccessibilityService>());
        }

        private static void Register<T>(IContainerRegistry containerRegistry, T service) where T : class
        {
            DependencyService.RegisterSingleton(service);
            containerRegistry.RegisterInstance(service);
        }
    }
}
