using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xunit;
using AppSettings = QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.Tests
{
	/// <summary>App links from a course-delivery app and back to it; the app's telemetry (App Center, Event Hubs).</summary>
	[Collection("Phone")]
	public class AppLinkTelemetryTests
	{
		/// <summary>The app type comes from anywhere in the URL and picks the app to return to; an unknown session type is compressions only.</summary>
		[Theory]
		[InlineData("qcprclassroom://heartsaver?sessiontype=ventilationsonly&endsession=false&navigatetorace=false", "HeartSaver", "Ventilations only", "QCPRHeartSaver://?goToNextPage=False&")]
		[InlineData("qcprclassroom://open/DAREInstructor?sessiontype=full&endsession=false", "ClassroomDareInstructor", "CPR", "DAREInstructor://?goToNextPage=False&")]
		[InlineData("qcprclassroom://open?sessiontype=Full", "ClassroomBls", "Compressions only", "CADERMInteractive://?goToNextPage=False&")]
		public void LinkOpensMainPageWithItsSessionTypeAndGoBackReturnsToTheCaller(string url, string analyticsEvent, string sessionType, string returnUrl)
		{
			var phone = TestPhone.StartPastNotice(out _);
			try
			{
				var screen = phone.Send("link " + url);
				Assert.StartsWith("== MainPage", screen);
				Assert.Equal(analyticsEvent, Analytics.Events.Last().Key);
				Assert.Contains(sessionType, Lines(screen));

				phone.Send("tap Go back");
				Assert.Equal(returnUrl, Launcher.OpenedUrls.Last());
			}
			finally
			{
				phone.Stop();
				ResetCourseDelivery();
			}
		}

		[Fact]
		public void LinkToRaceOpensRaceHeatPageWhoseHomeReturnsToTheCaller()
		{
			var phone = TestPhone.StartPastNotice(out _);
			try
			{
				var screen = phone.Send("link qcprclassroom://heartsaver?sessiontype=full&endsession=false&navigatetorace=true");
				Assert.StartsWith("== RaceHeatPage", screen);

				phone.Send("tap 1");
				Assert.Equal("QCPRHeartSaver://?goToNextPage=False&", Launcher.OpenedUrls.Last());
			}
			finally
			{
				phone.Stop();
				ResetCourseDelivery();
			}
		}

		[Fact]
		public void LinkWithMalformedFlagIsNotFollowed()
		{
			var phone = TestPhone.StartPastNotice(out _);
			try
			{
				var screen = phone.Send("link qcprclassroom://heartsaver?endsession=yes");
				Assert.StartsWith("== LearnerInstructorPage", screen);
			}
			finally
			{
				phone.Stop();
				ResetCourseDelivery();
			}
		}

		[Fact]
		public async Task WrongClassCodeEventIsHandedToEventHubsWhoseFailureIsTracked()
		{
			await using var server = await ClassroomServer.Server.StartAsync(0);
			var phone = TestPhone.StartPastNotice(out _);
			var (environment, url) = (AppSettings.VirtualClassroomEnvironments, AppSettings.VirtualClassroomEnvironmentsUrl);
			try
			{
				// The hidden debug page points the virtual classroom at the local server.
				for (int i = 0; i < 10; i++)
					phone.Send("tap 2");
				phone.Send("tap Local development");
				phone.Send("type 7 " + server.BaseUrl);
				phone.Send("tap 8");
				phone.Send("back");

				var errorsBefore = Crashes.Errors.Count;
				phone.Send("tap GoToLearner");
				var screen = phone.Send("type 1 123456");
				for (int i = 0; i < 50 && Crashes.Errors.Count == errorsBefore; i++)
					screen = phone.Send("wait 0.2");

				Assert.Contains("The class code is not valid.", screen);
				var error = Crashes.Errors.Skip(errorsBefore).Single();
				Assert.IsType<SocketException>(error);
				Assert.Contains("Azure.Messaging.EventHubs", error.StackTrace);
				// The page's back button closes the hub connection, so the server stops at once.
				phone.Send("tap back");
			}
			finally
			{
				phone.Stop();
				(AppSettings.VirtualClassroomEnvironments, AppSettings.VirtualClassroomEnvironmentsUrl) = (environment, url);
			}
		}

		private static string[] Lines(string screen) => screen.Split('\n').Select(l => l.Trim()).ToArray();

		private static void ResetCourseDelivery()
		{
			AppSettings.OriginatesFromCourseDeliveryPlatform = false;
			AppSettings.EndSessionFromCourseDelivery = false;
			AppSettings.OriginatesFromCourseDeliveryPlatformNavigateToRace = false;
		}
	}
}
