/*
 * Central store of app-wide defaults: country codes, event hub names and connection strings chosen
 * by release status, settings defaults, the manikin number bounds, per-platform grid image paths,
 * grid border thicknesses and start-up flags. The event hub properties are evaluated on every read
 * but only switch on AppNotInProduction, which is computed once when the class is first
 * initialized. Const members are inlined by the compiler and never trigger that initialization;
 * reading any static property does.
 */
using QCPRClassroom.Interfaces;
using Xamarin.Forms;

namespace QCPRClassroom.Constants
{
    public class AppConstants
    {
        /// <summary>
        /// Same values as CountryCodeConstants; changing one set does not change the other.
        /// </summary>
        public const string CountryCodeChina = "cn";
        public const string CountryCodeHongKong = "hk";
        public const string CountryCodeMacao = "mo";
        public const string CountryCodeTaiwan = "tw";
        public const string AppTitle = "QCPR CLASSROOM";
        public const string ApplicationSerialNumber = "ApplicationSerialNumber";

        public const string TestEnvironmentEventHubName = "ba-test-qcpr-classroom-eh";
        public const string TestEnvironmentEventHubConnectionString = "Endpoint=sb://test-eventhub.example/;SharedAccessKeyName=sending-app;SharedAccessKey=<TEST_EVENT_HUB_ACCESS_KEY>";

        public const string ProductionEnvironmentEventHubName = "ba-prod-qcpr-classroom-eh";
        public const string ProductionEnvironmentEventHubConnectionString = "Endpoint=sb://prod-eventhub.example/;SharedAccessKeyName=sending-app;SharedAccessKey=<PRODUCTION_EVENT_HUB_ACCESS_KEY>";

        /// <summary>
        /// Test hub when AppNotInProduction is true, production hub otherwise; the connection
        /// string below follows the same switch so name and connection string always pair up.
        /// </summary>
        public static string EventHubName => (AppNotInProduction)
            ? AppConstants.TestEnvironmentEventHubName
            : AppConstants.ProductionEnvironmentEventHubName;

        public static string EventHubConnectionString => (AppNotInProduction)
            ? AppConstants.TestEnvironmentEventHubConnectionString
            : AppConstants.ProductionEnvironmentEventHubConnectionString;

        /// <summary>
        /// Get-only auto properties, fixed once the type has been initialized.
        /// </summary>
        public static int SettingsLeaernerDefault { get; } = 1;
        public static string SettingsStringDefault { get; } = string.Empty;
        public static int SettingsIntDefault { get; } = 75;

        /// <summary>
        /// Bounds of the manikin numbering, 1 through 84.
        /// </summary>
        public static int MinimumManikinNumber { get; } = 1;

        public static int MaximumManikinNumber { get; } = 84;

        /// <summary>
        /// Equals the value of AmountOfManikins.FortyTwo.
        /// </summary>
        public static int GridGroupSelectionDefault { get; } = 42;
        public static int GuestSiteDefault { get; } = 0;
        public static int GuestOrganizationDefault { get; } = 0;

        /// <summary>
        /// Each image path below gets a grid/ folder prefix on iOS and none elsewhere; Small,
        /// Medium and Large select different files, and the platform is read once during type
        /// initialization.
        /// </summary>
        public static string SmallImagePortraitOneToTwentySource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/onetotwenty_image_portrait.png"
                : "onetotwenty_image_portrait.png";

        public static string MediumImagePortraitOneToTwentySource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/onetothirty_image_portrait.png"
                : "onetothirty_image_portrait.png";

        public static string LargeImagePortraitOneToTwentySource { get; } =
            (Device.RuntimePlatform == "iOS")
                ? "grid/onetofourtytwo_image_portrait.png"
                : "onetofourtytwo_image_portrait.png";

        public static string SmallImageLandscapeOneToTwentySource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/onetotwenty_image_landscape.png"
                : "onetotwenty_image_landscape.png";

        public static string MediumImageLandscapeOneToTwentySource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/onetothirty_image_landscape.png"
                : "onetothirty_image_landscape.png";

        public static string LargeImageLandscapeOneToTwentySource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/onetofourtytwo_image_landscape.png"
                : "onetofourtytwo_image_landscape.png";

        /// <summary>
        /// Second set, for the FourtyThreeToEightyFour numbering, with the same iOS prefix rule.
        /// </summary>
        public static string SmallImagePortraitFourtyThreeToEightyFourSource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/fourtytosixtytwo_image_portrait.png"
                : "fourtytosixtytwo_image_portrait.png";

        public static string MediumImagePortraitFourtyThreeToEightyFourSource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/fourtytoseventytwo_image_portrait.png"
                : "fourtytoseventytwo_image_portrait.png";

        public static string LargeImagePortraitFourtyThreeToEightyFourSource { get; } =
            (Device.RuntimePlatform == "iOS")
                ? "grid/fourtytoeightyfour_image_portrait.png"
                : "fourtytoeightyfour_image_portrait.png";

        public static string SmallImageLandscapeFourtyThreeToEightyFourSource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/fourtythreetosixtytwo_image_landscape.png"
                : "fourtythreetosixtytwo_image_landscape.png";

        public static string MediumImageLandscapeFourtyThreeToEightyFourSource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/fourtythreetoseventytwo_image_landscape.png"
                : "fourtythreetoseventytwo_image_landscape.png";

        public static string LargeImageLandscapeFourtyThreeToEightyFourSource { get; } =
            (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                ? "grid/fourtythreetoeightyfour_image_landscape.png"
                : "fourtythreetoeightyfour_image_landscape.png";

        public static bool DefaultShowOnBoarding { get; } = true;

        public static bool DefaultClassInProgress { get; } = false;

        public static bool DefaultInstructorMode { get; } = true;
        public static string DefaultRegion { get; } = "None";
        /// <summary>
        /// Thickness arguments are left, top, right, bottom: 72 on both sides in landscape; 32
        /// left, 22 right and 20 bottom in portrait.
        /// </summary>
        public static Thickness GridDefaultBorderLanscape72 { get; } = new Thickness(72, 0, 72, 0);
        public static Thickness GridDefaultBorderProtrait32 { get; } = new Thickness(32, 0, 22, 20);

        public static bool DefaultCanGoForward { get; } = false;
        /// <summary>
        /// Resolved through DependencyService inside the type initializer, so an
        /// IApplicationReleaseStatus implementation must be registered before any non-const member
        /// here is first read; an exception thrown there surfaces as TypeInitializationException
        /// and leaves the type unusable. The private setter is never called in this class, so the
        /// value stays fixed for the process.
        /// </summary>
        public static bool AppNotInProduction { get; private set; } = (DependencyService.Get<IApplicationReleaseStatus>().IsNotRunningInProduction());
    }
}
