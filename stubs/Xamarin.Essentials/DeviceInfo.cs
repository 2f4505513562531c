// Stand-in for Xamarin.Essentials DeviceInfo: the phone's make and system, set by the phone host.
namespace Xamarin.Essentials
{
    /// <summary>
    /// The phone. Each value is set by the phone host.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// Maker of the phone.
        /// </summary>
        public static string Manufacturer { get; set; } = "Stand-in";

        /// <summary>
        /// Name the user gave the phone.
        /// </summary>
        public static string Name { get; set; } = "Stand-in phone";

        /// <summary>
        /// Version of the phone's system.
        /// </summary>
        public static string VersionString { get; set; } = "11";

        /// <summary>
        /// The phone's system.
        /// </summary>
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        /// <summary>
        /// Physical phone or emulator. (Its type is not named DeviceType here, so it does not
        /// clash with the app's own DeviceType enum in files that import both namespaces.)
        /// </summary>
        public static DeviceKind DeviceType { get; set; } = DeviceKind.Physical;
    }

    /// <summary>
    /// Whether the phone is real or emulated.
    /// </summary>
    public enum DeviceKind
    {
        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>A real phone.</summary>
        Physical,

        /// <summary>An emulator.</summary>
        Virtual
    }

    /// <summary>
    /// A phone system, e.g. Android.
    /// </summary>
    public readonly struct DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Android.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        /// <summary>
        /// iOS.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        /// <inheritdoc />
        public override string ToString() => _name ?? string.Empty;
    }
}
