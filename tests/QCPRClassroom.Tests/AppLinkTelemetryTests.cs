/*
 * Drives the running app with text commands ("link", "tap") and checks the screen text each
 * returns, the last analytics event and the URLs the launcher opened. Each link test starts the
 * app past its notice. In finally it stops the app and clears three course-delivery settings,
 * because a followed link sets them and they are static, so they would carry into later tests of
 * the Phone collection. The last test runs a learner against a classroom server and expects a
 * wrong class code to end in one tracked crash error.
 */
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
				// The event name is the app type read from the URL. Row three names no app, so the
				// expected event is ClassroomBls.
				Assert.Equal(analyticsEvent, Analytics.Events.Last().Key);
				// Lines trims every line, so the session type must stand as a whole line. Row
				// three shows that "Full" is not read as "full": it falls to "Compressions only".
				Assert.Contains(sessionType, Lines(screen));

				phone.Send("tap Go back");
				// The launcher records every URL opened, so the newest one is the return link to
				// the calling app.
				Assert.Equal(returnUrl, Launcher.OpenedUrls.Last());
			}
			finally
			{
				// Stopping and resetting in finally keeps a failed assertion from leaving the
				// flags set for the next test.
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
				// With navigatetorace=true the link opens the race page instead of the main page.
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
				// "yes" is not a boolean, so the link is not followed and the app stays on the
				// role choice page.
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
			// Port 0 lets the system pick a free port, and await using disposes the server when
			// the test ends.
			await using var server = await ClassroomServer.Server.StartAsync(0);
			await VirtualClassroomTests.Learner.RunAsync(server, phone =>
			{
				// Counting before the steps leaves out errors earlier tests tracked.
				var errorsBefore = Crashes.Errors.Count;
				phone.Send("tap GoToLearner");
				phone.Send("type 1 123456");
				VirtualClassroomTests.Learner.Until(phone, "The class code is not valid.");
				// The failure reaches Crashes asynchronously, so the count is polled rather than
				// read once.
				Assert.True(VirtualClassroomTests.Learner.Eventually(() => Crashes.Errors.Count > errorsBefore));

				// Single also asserts that exactly one new error arrived.
				var error = Crashes.Errors.Skip(errorsBefore).Single();
				Assert.IsType<SocketException>(error);
				// The stack trace shows the error came from handing the event to Event Hubs, not
				// from the class code check.
				Assert.Contains("Azure.Messaging.EventHubs", error.StackTrace);
			});
		}

		/// <summary>
		/// Trimming also removes a trailing '\r' from each line.
		/// </summary>
		private static string[] Lines(string screen) => screen.Split('\n').Select(l => l.Trim()).ToArray();

		private static void ResetCourseDelivery()
		{
			AppSettings.OriginatesFromCourseDeliveryPlatform = false;
			AppSettings.EndSessionFromCourseDelivery = false;
			AppSettings.OriginatesFromCourseDeliveryPlatformNavigateToRace = false;
		}
	}
}
