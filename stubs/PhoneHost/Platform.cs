// Stand-in for the phone's Xamarin.Forms platform: the services a platform head sets before the app starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
	/// <summary>Xamarin.Forms platform services backed by the UI loop.</summary>
	public sealed class PlatformServices : IPlatformServices
	{
		private readonly UiLoop _loop;

		/// <summary>Creates the services for a platform name (Android or iOS).</summary>
		public PlatformServices(UiLoop loop, string runtimePlatform)
		{
			_loop = loop;
			RuntimePlatform = runtimePlatform;
		}

		/// <inheritdoc />
		public bool IsInvokeRequired => _loop.IsInvokeRequired;
		/// <inheritdoc />
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		/// <inheritdoc />
		public string RuntimePlatform { get; }

		/// <summary>Gets the URLs the app asked the phone to open.</summary>
		public List<Uri> OpenedUris { get; } = new List<Uri>();

		/// <inheritdoc />
		public void BeginInvokeOnMainThread(Action action) => (UiLoop.Own ?? _loop).BeginInvoke(action);
		/// <inheritdoc />
		public Ticker CreateTicker() => new LoopTicker(_loop);
		/// <inheritdoc />
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		/// <inheritdoc />
		public string GetHash(string input) => GetMD5Hash(input);

		/// <inheritdoc />
		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
		}

		/// <inheritdoc />
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 12;
				case NamedSize.Large: return 22;
				case NamedSize.Header: return 32;
				case NamedSize.Title: return 28;
				case NamedSize.Subtitle: return 20;
				default: return 16;
			}
		}

		/// <inheritdoc />
		public Color GetNamedColor(string name) => Color.Default;
		/// <inheritdoc />
		public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new HttpClient().GetStreamAsync(uri);
		/// <inheritdoc />
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

		/// <inheritdoc />
		public void OpenUriAction(Uri uri)
		{
			OpenedUris.Add(uri);
			Console.WriteLine("OPEN URL " + uri);
		}

		/// <inheritdoc />
		public void StartTimer(TimeSpan interval, Func<bool> callback) => (UiLoop.Own ?? _loop).StartTimer(interval, callback);
		/// <inheritdoc />
		public void QuitApplication() => Console.WriteLine("QUIT");

		/// <summary>Every view measures as one line of text; no renderer exists.</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			=> new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
	}

	/// <summary>Animation ticker on the UI loop (60 frames a second).</summary>
	public sealed class LoopTicker : Ticker
	{
		private readonly UiLoop _loop;
		private bool _enabled;

		/// <summary>Creates the ticker.</summary>
		public LoopTicker(UiLoop loop) => _loop = loop;

		/// <inheritdoc />
		protected override void EnableTimer()
		{
			_enabled = true;
			_loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
			{
				if (_enabled)
					SendSignals();
				return _enabled;
			});
		}

		/// <inheritdoc />
		protected override void DisableTimer() => _enabled = false;
	}

	/// <summary>A phone screen of 1024x768 points held in portrait or landscape.</summary>
	public sealed class PhoneDeviceInfo : DeviceInfo
	{
		/// <summary>Creates the device info.</summary>
		public PhoneDeviceInfo(bool landscape) => CurrentOrientation = landscape ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
		/// <inheritdoc />
		public override Size PixelScreenSize => ScaledScreenSize;
		/// <inheritdoc />
		public override Size ScaledScreenSize => CurrentOrientation == DeviceOrientation.Landscape ? new Size(1024, 768) : new Size(768, 1024);
		/// <inheritdoc />
		public override double ScalingFactor => 1;
	}

	/// <summary>No system styles: an empty dictionary.</summary>
	public sealed class SystemResources : ISystemResourcesProvider
	{
		/// <inheritdoc />
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	/// <summary>Application.Properties stored as JSON in the phone's settings folder.</summary>
	public sealed class PropertiesStorage : IDeserializer
	{
		private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
		private readonly string _path;

		/// <summary>Creates the storage in a folder.</summary>
		public PropertiesStorage(string folder) => _path = Path.Combine(folder, "properties.json");

		/// <inheritdoc />
		public Task<IDictionary<string, object>> DeserializePropertiesAsync()
			=> Task.FromResult(File.Exists(_path)
				? JsonConvert.DeserializeObject<IDictionary<string, object>>(File.ReadAllText(_path), Json)
				: (IDictionary<string, object>)new Dictionary<string, object>());

		/// <inheritdoc />
		public Task SerializePropertiesAsync(IDictionary<string, object> properties)
		{
			File.WriteAllText(_path, JsonConvert.SerializeObject(properties, Json));
			return Task.CompletedTask;
		}
	}
}
