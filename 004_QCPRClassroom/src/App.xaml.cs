/*
 * Sets up the Prism application: RegisterTypes pairs each navigable page with its view model and
 * registers the shared services as single instances, and OnInitialized loads the XAML, logs font
 * sizes and opens the splash screen. OnStart resets per-class settings and starts App Center
 * analytics and crash reporting, choosing the key set by whether the build runs in production. It
 * then prepares the event hub's shared event properties. When a link opens the app,
 * OnAppLinkRequestReceived lets the query string be processed, records an analytics event for the
 * calling app type, and navigates to the main page, optionally with the race heat page on top.
 */
using Zalrevel.PCL.Common.Helpers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using QCPR.Common;
using QCPRClassroom.Constants;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Race;
using QCPRClassroom.Resolvers;
using QCPRClassroom.Services;
using QCPRClassroom.Settings;
using QCPRClassroom.Utils;
using QCPRClassroom.ViewModels;
using QCPRClassroom.ViewModels.DigitalManikinLearner;
using QCPRClassroom.ViewModels.LearnerSection;
using QCPRClassroom.ViewModels.Race;
using QCPRClassroom.ViewModels.Results;
using QCPRClassroom.Views;
using QCPRClassroom.Views.ClassSummary;
using QCPRClassroom.Views.DigitalManikinLearner;
using QCPRClassroom.Views.Help;
using QCPRClassroom.Views.LearnerSection;
using QCPRClassroom.Views.Main;
using QCPRClassroom.Views.Race;
using QCPRClassroom.Views.Results;
using QCPRClassroom.Views.SessionSummary;
using QCPRClassroom.Views.UploadedCoursesStatus;
using QCPRClassroom.CameraAlgorithm;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom
{
	/// <summary>The app.</summary>
	public partial class App : PrismApplication
	{
		/// <summary>Gets or sets the screen height.</summary>
		public static int ScreenHeight { get; set; }
		/// <summary>Gets or sets the screen width.</summary>
		public static int ScreenWidth { get; set; }

		/// <summary>Initializes a new instance of the <see cref="App" /> class.</summary>
		public App() : this(null)
		{
		}

		/// <summary>Initializes a new instance of the <see cref="App" /> class.</summary>
		/// <param name="initializer">The initializer.</param>
		public App(IPlatformInitializer initializer) : base(initializer)
		{
		}

		/// <summary>The on initialized.</summary>
		protected override async void OnInitialized()
		{
			// An exception while loading the XAML or navigating is only written to the console, so
			// startup still continues to the list view setup below.
			try
			{
				// The reported exception is an AggregateException, so its inner exception carries
				// the failure from the task; without one, the outer message is logged instead.
				TaskScheduler.UnobservedTaskException += (sender, e) =>
				{
					if (e.Exception.InnerException != null)
					{
						Console.WriteLine(e.Exception.InnerException.Message);
					}
					else
					{
						Console.WriteLine(e.Exception.Message);
					}
				};
				InitializeComponent();
				PrintFontSizes();
				await NavigationService.NavigateAsync(NavigationConstants.SplashScreenPage);
				
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception.Message);
			}
			// Runs after the try block whether or not navigation succeeded, so even a failed
			// startup initializes the flow list view control.
			DLToolkit.Forms.Controls.FlowListView.Init();
		}

		/// <summary>Registers the pages with their view models, and the app's services, each one instance per app.</summary>
		/// <param name="containerRegistry">The container registry.</param>
		protected override void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// Registers the plain NavigationPage without a view model so that it can be named in
			// navigation paths.
			containerRegistry.RegisterForNavigation<NavigationPage>();
			containerRegistry.RegisterForNavigation<SplashScreenPage, SplashScreenPageViewModel>();
			containerRegistry.RegisterForNavigation<LearnerInstructorPage, LearnerInstructorPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingSelectNumberOfManikinsPage, OnboardingSelectNumberOfManikinsPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingChangeTrainingProviderPage, OnboardingChangeTrainingProviderPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingClassroomSetupPage, OnboardingClassroomSetupPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingRenameManikinPage, OnboardingRenameManikinPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingFirmwareUpdatePage, OnboardingFirmwareUpdatePageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingIntroductionFirstPage, OnboardingIntroductionFirstPageViewModel>();
			containerRegistry.RegisterForNavigation<OnboardingIntroductionSecondPage, OnboardingIntroductionSecondPageViewModel>();
			containerRegistry.RegisterForNavigation<MainPage, MainPageViewModel>();
			containerRegistry.RegisterForNavigation<ResultsPage, ResultsPageViewModel>();
			containerRegistry.RegisterForNavigation<EndSessionPage, EndSessionViewModel>();
			containerRegistry.RegisterForNavigation<TestResultSummaryPage, TestResultSummaryPageViewModel>();
			containerRegistry.RegisterForNavigation<ClassSummaryIndividualScorePage, ClassSummaryIndividualScoreViewModel>();
			containerRegistry.RegisterForNavigation<EndClassPage, EndClassViewModel>();
			containerRegistry.RegisterForNavigation<ClassSummaryPage, ClassSummaryPageViewModel>();
			containerRegistry.RegisterForNavigation<UploadedCoursesStatusPage, UploadedCoursesStatusPageViewModel>();
			containerRegistry.RegisterForNavigation<HelpPage, HelpPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsPage, SettingsPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsClassromSetupPage, SettingsClassromSetupPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsChangeTrainingProviderPage, SettingsChangeTrainingProviderPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsFeedbackThresholdPage, SettingsFeedbackThresholdPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsUpdateManikinFirmwarePage, SettingsUpdateManikinFirmwarePageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsUpdateManikinNumberPage, SettingsUpdateManikinNumberPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsLearnerPerManikinPage, SettingsLearnerPerManikinPageViewModel>();
			containerRegistry.RegisterForNavigation<SettingsDebugPage, SettingsDebugPageViewModel>();
			containerRegistry.RegisterForNavigation<LearnerMainPage, LearnerMainPageViewModel>();
			containerRegistry.RegisterForNavigation<LearnerNickNamePage, LearnerNickNameViewModel>();
			containerRegistry.RegisterForNavigation<LearnerSelectManikinPage, LearnerSelectManikinPageViewModel>();
			containerRegistry.RegisterForNavigation<LearnerManikinPage, LearnerManikinPageViewModel>();
			containerRegistry.RegisterForNavigation<DigitalLearnerPage, DigitalLearnerPageViewModel>();
			containerRegistry.RegisterForNavigation<DigitalLearnerResultPage, DigitalLearnerResultViewModel>();
			containerRegistry.RegisterForNavigation<RaceHeatPage, RaceHeatPageViewModel>();
			// The race pages come from the QCPR.Race namespace and are paired with the extended
			// view models rather than view models named after the page.
			containerRegistry.RegisterForNavigation<QCPR.Race.RacePage, RacePageViewModelExtended>();
			containerRegistry.RegisterForNavigation<QCPR.Race.RaceResultPage, RaceResultPageViewModelExtended>();

			// Each service below is created once and the same instance is handed to every page and
			// service that resolves it. The last six are registered by concrete type, so they must
			// be requested as that class.
			containerRegistry.RegisterSingleton<ISettingsService, SettingsService>();
			containerRegistry.RegisterSingleton<IAnalyticsService, AnalyticsService>();
			containerRegistry.RegisterSingleton<IPopupService, PopupService>();
			containerRegistry.RegisterSingleton<IGeolocationService, GeolocationService>();
			containerRegistry.RegisterSingleton<IPermissionService, PermissionService>();
			containerRegistry.RegisterSingleton<ILearnerService, LearnerService>();
			containerRegistry.RegisterSingleton<IOrganizationService, OrganizationService>();
			containerRegistry.RegisterSingleton<IApiService, ApiService>();
			containerRegistry.RegisterSingleton<IDigitalManikinService, DigitalManikinService>();
			containerRegistry.RegisterSingleton<IRestRequestUrlResolver, RestRequestUrlResolver>();
			containerRegistry.RegisterSingleton<IDataManagerResolver, DataManagerResolver>();
			containerRegistry.RegisterSingleton<IExternalOpener, ExternalOpener>();
			containerRegistry.RegisterSingleton<IStorageManager, StorageManager>();
			containerRegistry.RegisterSingleton<IDataUploader, DataUploader>();
			containerRegistry.RegisterSingleton<PrivacyPolicyService>();
			containerRegistry.RegisterSingleton<SelectedGroupService>();
			containerRegistry.RegisterSingleton<FrequencyFinder>();
			containerRegistry.RegisterSingleton<RaceNativeFormsHelper>();
			containerRegistry.RegisterSingleton<RaceNativeFormsHelperDataResolver>();
			containerRegistry.RegisterSingleton<RaceNativeFormsHelperNavigationStackResolver>();
		}

		/// <summary>Prints font sizes</summary>
		private void PrintFontSizes()
        {
			// Each name is parsed back into its NamedSize value, and the size a Label gets for it
			// goes to the debug log, one line per value, such as "Large: 20".
			var namedSizeValues = Enum.GetNames(typeof(NamedSize));
			foreach (var namedSize in namedSizeValues)
            {
				var namedSizeValue = (NamedSize)Enum.Parse(typeof(NamedSize), namedSize);
				Log.Debug(namedSize + ": " + Device.GetNamedSize(namedSizeValue, typeof(Label)), "PrintFontSizes");
			}
		}

		/// <summary>Initializes the event hub.</summary>
		public static void InitializeEventHub()
		{
			try
			{
				// The connection settings are assigned on every call, before the properties that
				// events will carry.
				EventHubManager.ConnectionString = AppConstants.EventHubConnectionString;
				EventHubManager.EventHubName = AppConstants.EventHubName;

				// A serial number is generated only when none is stored under this key, so later
				// calls reuse the same identifier while the stored value exists.
				if (!ApplicationPropertyHelper.Instance.IsObjectExist("ApplicationSerialNumber"))

				{
					ApplicationPropertyHelper.Instance.SaveobjectValue(
						"ApplicationSerialNumber",
						Guid.NewGuid().ToString());
				}

				// The common properties are built only when none are set, so a second call keeps
				// the first session ID instead of generating a new one.
				if (EventHubManager.EventCommonProperties == null)
				{
					EventHubManager.EventCommonProperties =
						new JsonEvents.CPREvents.DataModel.EventCommonProperties
						{
							EventDataSchema = "1.0.0",
							ApplicationSerialNumber = (string)
								ApplicationPropertyHelper.Instance.GetobjectValue(
									"ApplicationSerialNumber"),
							ApplicationSessionId = Guid.NewGuid().ToString()
						};
				}
			}
			catch (Exception exp)
			{
				// Failures are reported to App Center crash reporting and not rethrown, so startup
				// carries on without the event hub setup.
				Crashes.TrackError(exp);
			}
		}

		/// <summary>The on start.</summary>
		protected override void OnStart()
		{
			// Asks the platform-specific implementation whether the build runs outside production;
			// the answer picks the App Center key set below.
			var isNonProduction = DependencyService.Get<IApplicationReleaseStatus>().IsNotRunningInProduction();
			base.OnStart();
			// Every start clears the class-in-progress flag and sets the learner count back to
			// one, so a new launch does not resume those values.
			Settings.Settings.IsClassInProgress = false;

			Settings.Settings.NumberOfLearners = 1;
			if (isNonProduction)
            {
				// Both branches start Analytics and Crashes; only the iOS part of the key string
				// differs between them.
				AppCenter.Start(
										"ios={IOS_NONPRODUCTION_APP_SECRET};android={ANDROID_APP_SECRET}",
										typeof(Analytics), typeof(Crashes));
			}
            else
            {
				AppCenter.Start(
										"ios={IOS_PRODUCTION_APP_SECRET};android={ANDROID_APP_SECRET}",
										typeof(Analytics), typeof(Crashes));
			}

			// Runs after App Center has started, so an error during the event hub setup can be
			// reported through Crashes.
			InitializeEventHub();
		}

		/// <summary>The on app link request received.</summary>
		/// <param name="uri">The uri.</param>
		protected override async void OnAppLinkRequestReceived(Uri uri)
		{
			// The manager instance is discarded; only the work its constructor does with the
			// link's URI matters, and the settings below are read after it runs.
			_ = new QueryStringManager(uri);

			// A link from the ClassroomHs app type is logged as a HeartSaver event with the flag
			// "true". Any other type logs an event named after its enum value, with the flag
			// "false".
			if (Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType == AppType.ClassroomHs)
			{
				Analytics.TrackEvent("HeartSaver", new Dictionary<string, string> { { "IsComeFromHeartSaver", "true" } });
			}
			else
			{
				Analytics.TrackEvent(Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType.ToString(), new Dictionary<string, string> { { "IsComeFromHeartSaver", "false" } });
			}

            // With the race flag set, the path opens the main page inside a navigation page and
            // pushes the race heat page onto it; otherwise only the main page is opened.
            if (Settings.Settings.OriginatesFromCourseDeliveryPlatformNavigateToRace)
			{
				await NavigationService.NavigateAsync($"{NavigationConstants.GoToMainPageWithNavigationPage}/{NavigationConstants.RaceHeatPage}");
				Console.WriteLine("Open race page");
			}
			else
			{
				await NavigationService.NavigateAsync(NavigationConstants.GoToMainPageWithNavigationPage);
			}

            // The base handler runs only after the awaited navigation has completed.
            base.OnAppLinkRequestReceived(uri);
		}
	}
}
