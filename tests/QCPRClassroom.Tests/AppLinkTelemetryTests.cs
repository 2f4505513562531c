using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xunit;
using AppSettings = QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.Tests
{
	/// <summary>App links from a course-delivery app and back to it; the app's telemetry (App Center, Event Hubs).</summary>
	[Collection("Phone")]
	public class AppLinkTelemetryTests
	{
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
	}
}
