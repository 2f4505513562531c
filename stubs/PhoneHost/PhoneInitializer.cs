// Stand-in for the platform head's services (005 registers their Android versions): the phone's own services.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;
using Prism.Services;
using QCPRClassroom.Interfaces;
using Xamarin.Forms;
using Zalrevel.Accessibility.Services;
using AdapterState = Zalrevel.PCL.Bluetooth.BLE.AdapterState;

namespace PhoneHost
{
	/// <summary>Registers the phone's services, in the container and in Xamarin.Forms' DependencyService.</summary>
	public sealed class PhoneInitializer : IPlatformInitializer
	{
		private readonly Phone _phone;

		/// <summary>Creates the initializer for a phone.</summary>
		public PhoneInitializer(Phone phone) => _phone = phone;

		/// <inheritdoc />
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			Register<IApplicationReleaseStatus>(containerRegistry, new ReleaseStatus());
			Register<IDeviceRegion>(containerRegistry, new DeviceRegion(_phone.Options.Locale));
			Register<ILocation>(containerRegistry, new LocationSwitch());
			Register<INotifier>(containerRegistry, new Notifier());
			Register<IStatusBarStyle>(containerRegistry, new StatusBar());
			Register<IBluetoothService>(containerRegistry, new BluetoothSwitch());
			Register<IDeviceService>(containerRegistry, new DeviceService());
			Register<IAdapterLocator>(containerRegistry, _phone.Radio);
			Register<QCPR.Bluetooth.IDfuProvider>(containerRegistry, new DfuProvider());
			Register<IAddress>(containerRegistry, new Address());
			containerRegistry.RegisterInstance(DependencyService.Get<IAccessibilityService>());
		}

		private static void Register<T>(IContainerRegistry containerRegistry, T service) where T : class
		{
			DependencyService.RegisterSingleton(service);
			containerRegistry.RegisterInstance(service);
		}

		/// <summary>The stand-in phone is not a store installation.</summary>
		private sealed class ReleaseStatus : IApplicationReleaseStatus
		{
			public bool IsNotRunningInProduction() => true;
		}

		/// <summary>The country of the phone's locale.</summary>
		private sealed class DeviceRegion : IDeviceRegion
		{
			private readonly string _locale;
			public DeviceRegion(string locale) => _locale = locale;
			public string GetRegionCode()
			{
				var parts = _locale.Split('-');
				return parts.Length > 1 ? new RegionInfo(parts[parts.Length - 1]).TwoLetterISORegionName : "";
			}
		}

		/// <summary>Location services are on.</summary>
		private sealed class LocationSwitch : ILocation
		{
			public bool IsEnabled() => true;
			public void EnableLocation(Action<bool> callback) => callback?.Invoke(true);
		}

		/// <summary>Prints each notification (a vibration or sound on a phone).</summary>
		private sealed class Notifier : INotifier
		{
			public void Notify() => Console.WriteLine("NOTIFY");
			public void Confirmed() { }
		}

		/// <summary>The status bar has no look here.</summary>
		private sealed class StatusBar : IStatusBarStyle
		{
			public void SetLightContent() { }
			public void SetDarkContent() { }
			public void SetIsVisible(bool isVisible) { }
		}

		/// <summary>The Bluetooth radio is powered on.</summary>
		private sealed class BluetoothSwitch : IBluetoothService
		{
			public bool IsEnabled => true;
			public event EventHandler<AdapterState> StateChanged { add { } remove { } }
			public void EnableBluetooth(Action<bool> callback = null) => callback?.Invoke(true);
			public void Register() { }
			public void UnRegister() { }
		}

		/// <summary>Location and Bluetooth checks, which succeed on this phone.</summary>
		private sealed class DeviceService : IDeviceService
		{
			public Task CheckAndEnableLocation(IPageDialogService dialogService, Action<bool> callback)
			{
				callback?.Invoke(true);
				return Task.CompletedTask;
			}

			public void CheckAndEnableBluetooth(Action<bool> callback) => callback?.Invoke(true);

			public Task EnableBluetoothWithDependentService(IPageDialogService dialogService, Action<bool, bool> callback)
			{
				callback?.Invoke(true, true);
				return Task.CompletedTask;
			}
		}
	}
}
