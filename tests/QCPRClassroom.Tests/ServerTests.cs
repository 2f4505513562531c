/*
 * Runs the classroom server in-process with a simulated phone app against it. The tests drive the
 * app by text commands and read back its screens, the server's /api/sessions list and the files
 * both sides write. StartOnServer points a fresh app at the server through the debug page before
 * any other step. Until and SessionsOnServer poll, because loading organisations and uploading
 * classes finish after the command that starts them. The tests share the Phone collection with the
 * other phone tests, so xUnit runs them one at a time, which matters because they change static
 * state such as Connectivity.NetworkAccess.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ClassroomServer;
using PhoneHost;
using Xamarin.Essentials;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>The classroom REST API: organisation choice, class upload and the upload status, with the server in-process.</summary>
    [Collection("Phone")]
    public class ServerTests
    {
        [Fact]
        public async Task OrganisationFromServerIsSavedShownInSettingsAndClearedByGuest()
        {
            await using var server = await Server.StartAsync(0);
            var settings = TestPhone.NewSettingsFolder();
            var phone = StartOnServer(server, settings);

            // The organisation list comes from the server, so the instructor tap is followed by
            // waits until a name from that list shows.
            var screen = Until(phone, "Northfield", "tap GoToInstructor");
            Assert.StartsWith("== OnboardingChangeTrainingProviderPage", screen);
            // The picker is expected to list the server's three organisations, in braces.
            Assert.Contains("{Northfield First Aid School, Valley Rescue Training, Hillcrest Community Lifesavers}", screen);
            phone.Send("pick OrganizationPicker Northfield First Aid School");
            // Next is expected to be enabled only once a site is picked as well.
            screen = phone.Send("pick SitePicker Harbour Branch");
            Assert.Contains("Next", screen);
            Assert.DoesNotContain("Next (disabled)", screen);
            phone.Send("tap Next");
            Until(phone, "== OnboardingSelectNumberOfManikinsPage");
            // The two Skips leave onboarding, so the next tap can reach SettingsPage.
            phone.Send("tap Skip");
            phone.Send("tap Skip");

            screen = phone.Send("tap SettingsPage");
            Assert.Contains("(Northfield First Aid School)", screen);
            // The change-provider page loads its pickers again, so the test waits until the saved
            // site shows.
            screen = Until(phone, "picker: Harbour Branch", "tap ChangeTrainingProvider");
            Assert.Contains("picker: Northfield First Aid School", screen);
            phone.Send("tap Can't find your organisation?");
            // Choosing guest clears the organisation: settings no longer name it, and after the
            // app stops, settings.json holds SelectedOrganization 0.
            screen = phone.Send("tap Continue as guest");
            Assert.StartsWith("== SettingsPage", screen);
            Assert.DoesNotContain("Northfield", screen);
            phone.Stop();
            Assert.Contains("\"SelectedOrganization\": 0", File.ReadAllText(Path.Combine(settings, "settings.json")));
        }

        [Fact]
        public void OfflineOrganisationPageShowsNoInternetPopup()
        {
            // With locale zh-CN, instructor mode opens on the organisation page, as StartTests
            // checks. Without network, that page warns first, and after Yes its picker is empty.
            var phone = TestPhone.StartPastNotice(out _, locale: "zh-CN");
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                var screen = phone.Send("tap GoToInstructor");
                Assert.Contains("No internet connection", screen);
                screen = phone.Send("tap Yes");
                Assert.StartsWith("== OnboardingChangeTrainingProviderPage", screen);
                Assert.Contains("picker: (Organisation) {}", screen);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave later phone tests
                // offline.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
                phone.Stop();
            }
        }

        [Fact]
        public async Task ClassUploadHoldsTheAppsFiguresOrganisationSiteAndLocation()
        {
            await using var server = await Server.StartAsync(0);
            var settings = TestPhone.NewSettingsFolder();
            var phone = StartOnServer(server, settings);
            Until(phone, "Northfield", "tap GoToInstructor");
            phone.Send("pick OrganizationPicker Northfield First Aid School");
            phone.Send("pick SitePicker Harbour Branch");
            phone.Send("tap Next");
            Until(phone, "== OnboardingSelectNumberOfManikinsPage");
            phone.Send("tap Skip");
            phone.Send("tap Skip");

            // RunSession ends on the end-session page. The server should already hold exactly this
            // one session then, before the class is ended.
            RunSession(phone);
            var afterSession = await SessionsOnServer(server, 1);
            phone.Send("tap Continue");
            phone.Send("tap EndClass");
            // Ending the class asks for confirmation, and Yes leads to the individual score page.
            Until(phone, "== ClassSummaryIndividualScorePage", "tap Yes");
            phone.Stop();

            // The single class the app kept on disk; the upload's SessionId and figures are
            // compared with it.
            var stored = JsonDocument.Parse(File.ReadAllText(Path.Combine(settings, "Documents", "StoredClassroomDatas.json"))).RootElement
                .GetProperty("ClassroomDataSets").EnumerateArray().Single();
            var app = stored.GetProperty("ScoringDataSetDto");
            // Fetched again after EndClass: still one session with the same SessionId, so ending
            // the class sent no second copy.
            var session = (await SessionsOnServer(server, 1)).Single();
            Assert.Equal(afterSession.Single().GetProperty("SessionId").GetString(), session.GetProperty("SessionId").GetString());
            Assert.Equal(app.GetProperty("SessionId").GetString(), session.GetProperty("SessionId").GetString());
            Assert.NotEqual(JsonValueKind.Null, stored.GetProperty("SynchronizedDate").ValueKind);

            // The ids of the chosen organisation and site, and the country code, as the upload
            // carries them.
            Assert.Equal(1, session.GetProperty("OrganizationId").GetInt32());
            Assert.Equal(12, session.GetProperty("SiteId").GetInt32());
            Assert.Equal("NL", session.GetProperty("CountryCode").GetString());
            Assert.Equal(1, session.GetProperty("NumberOfLearners").GetInt32());
            var summary = app.GetProperty("SessionSummary");
            Assert.Equal(summary.GetProperty("Compressions").GetInt32(), session.GetProperty("Compressions").GetInt32());
            Assert.Equal(summary.GetProperty("CompressionRate").GetDouble(), session.GetProperty("CompressionRate").GetDouble());
            // RunSession compresses at 95 per minute, so the rate must land between 90 and 100.
            Assert.InRange(session.GetProperty("CompressionRate").GetDouble(), 90, 100);
            var learner = session.GetProperty("Learners").EnumerateArray().Single();
            var individual = app.GetProperty("IndividualsSummaries").EnumerateArray().Single();
            Assert.Equal("07", learner.GetProperty("ManikinName").GetString());
            // The server holds the score rounded, so the app's score is compared after Math.Round.
            Assert.Equal(System.Math.Round(individual.GetProperty("CprScore").GetDouble()), learner.GetProperty("CprScore").GetDouble());
            // The scoring library's hint (TooLowRate, 6) under the database's number, and the sensor's own identity.
            Assert.Equal(6, learner.GetProperty("HintOfImprovement").GetInt32());
            // The sensor uid is 22 lowercase hex digits, the same eleven-byte form as the SensorId
            // in ScoringTests.
            Assert.Matches("^[0-9a-f]{22}$", learner.GetProperty("ManikinSensorUid").GetString());
        }

        [Fact]
        public async Task OfflineClassIsListedNotUploadedAndSentOnceBackOnline()
        {
            var data = TestPhone.NewSettingsFolder();
            // This server gets its own data folder, so the test can count the lines of
            // sessions.jsonl at the end.
            await using var server = await Server.StartAsync(0, data);
            var settings = TestPhone.NewSettingsFolder();
            var phone = StartOnServer(server, settings);
            phone.Send("tap GoToInstructor");
            // Continuing as guest, so the upload later carries OrganizationId 0.
            phone.Send("tap CantFindOrgButton");
            phone.Send("tap ContinueAsGuestButton");
            phone.Send("tap Skip");
            phone.Send("tap Skip");
            var screen = phone.Send("tap UploadedCoursesStatusPage");
            // Before any session, the status page has nothing pending.
            Assert.Contains("All classes are uploaded.", screen);
            phone.Send("back");

            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                RunSession(phone);
                phone.Send("tap Continue");
                screen = phone.Send("tap UploadedCoursesStatusPage");
                // The offline class is listed with a date, a time, a 1 and a nonzero figure,
                // followed by ⏱ because it has not been sent yet.
                Assert.Matches(new Regex(@"\d{4}/\d{2}/\d{2} \d{2}:\d{2} 1 [1-9]\d* ⏱"), screen);
                Assert.Contains("Some classes are not uploaded yet.", screen);
                phone.Send("back");
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
            // With an expected count of 0, the first fetch returns at once, so this checks the
            // server is still empty.
            Assert.Empty(await SessionsOnServer(server, 0));

            // Back online, the main screen's next appearance sends the kept class.
            phone.Send("tap UploadedCoursesStatusPage");
            phone.Send("back");
            // Waits up to 25 fetches for the upload to arrive.
            var session = (await SessionsOnServer(server, 1)).Single();
            Assert.Equal(0, session.GetProperty("OrganizationId").GetInt32());
            screen = phone.Send("tap UploadedCoursesStatusPage");
            // The same row now ends in ✓ instead of ⏱.
            Assert.Matches(new Regex(@" 1 [1-9]\d* ✓"), screen);
            Assert.Contains("All classes are uploaded.", screen);
            phone.Send("back");
            phone.Stop();
            // One line in the server's sessions file: the class was stored exactly once.
            Assert.Single(File.ReadAllLines(Path.Combine(data, "sessions.jsonl")));
        }

        /// <summary>A first start in China (zh-CN) with the backend URL set on the hidden debug page.</summary>
        private static Phone StartOnServer(RunningServer server, string settings)
        {
            // Locale zh-CN puts the organisation page into onboarding, which the tests in this
            // class go through.
            var phone = TestPhone.Start(out _, settings, locale: "zh-CN");
            phone.Send("tap Continue");
            string screen = null;
            // Ten taps on Learner open the hidden debug page; only the last screen is checked.
            for (int i = 0; i < 10; i++)
                screen = phone.Send("tap Learner");
            Assert.StartsWith("== SettingsDebugPage", screen);
            // "type 2" puts the server's backend URL into the debug page's entry 2 before Save.
            phone.Send("type 2 " + server.BackendUrl);
            phone.Send("tap Save");
            phone.Send("back");
            return phone;
        }

        /// <summary>Manikin 07 compresses at 95/min (too slow), 55 mm through a session on the main screen.</summary>
        private static void RunSession(Phone phone)
        {
            phone.Send("manikin 07 cpr 95 55");
            phone.Send("wait 1");
            phone.Send("tap StartSession");
            phone.Send("wait 4");
            // EndSession must lead to EndSessionPage, where callers go on with Continue.
            Assert.StartsWith("== EndSessionPage", phone.Send("tap EndSession"));
        }

        /// <summary>Sends the command, then waits until the screen shows the text.</summary>
        private static string Until(Phone phone, string text, string command = "show")
        {
            var screen = phone.Send(command);
            // At most 50 waits of 0.2 each; after that the assertion fails and reports the last
            // screen.
            for (int i = 0; i < 50 && !screen.Contains(text); i++)
                screen = phone.Send("wait 0.2");
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>The sessions the server holds, once it holds the expected count.</summary>
        private static async Task<JsonElement[]> SessionsOnServer(RunningServer server, int expected)
        {
            using var http = new HttpClient();
            JsonElement[] sessions = null;
            // Up to 25 fetches, 200 ms apart, with no delay before the first. The last fetch is
            // returned even if its count is wrong, and the caller's assertions catch that.
            for (int i = 0; i < 25 && sessions?.Length != expected; i++)
            {
                if (sessions != null)
                    await Task.Delay(200);
                sessions = JsonDocument.Parse(await http.GetStringAsync(server.BaseUrl + "/api/sessions")).RootElement.EnumerateArray().ToArray();
            }
            return sessions;
        }
    }
}
