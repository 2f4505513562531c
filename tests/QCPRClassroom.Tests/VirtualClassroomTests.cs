/*
 * Tests the learner's path through a virtual class. An Instructor creates a class on the
 * in-process server and drives it over HTTP, while Learner starts a simulated phone, points it at
 * that server on the debug page and runs the test's steps. The steps send text commands to the
 * phone, some of which place simulated manikins with a rate, depth or signal strength. They poll
 * with Until or Eventually because the server and the phone's screens react after a delay. Each
 * test creates its own server and class and disposes them at the end, and RunAsync puts back the
 * app settings it changes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ClassroomServer;
using PhoneHost;
using Prism.Ioc;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Models.Feedback;
using Xamarin.Essentials;
using Xunit;
using AppSettings = QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// The learner's virtual classroom: the app joins a class on the in-process classroom server, trains on a
    /// simulated manikin while the instructor (the server's control surface) runs sessions.
    /// </summary>
    [Collection("Phone")]
    public class VirtualClassroomTests
    {
        [Fact]
        public async Task JoinWithClassCodeAndNickname()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                var screen = phone.Send("tap GoToLearner");
                Assert.StartsWith("== LearnerMainPage", screen);
                // Entry 1 takes digits only: after 12 is entered, typing 12x still leaves 12 in
                // the field.
                phone.Send("type 1 1");
                phone.Send("type 1 12");
                Assert.Matches(@"\[1\] entry: 12\r?\n", phone.Send("type 1 12x"));

                // An unknown code gives the invalid-code message, while the class's own code leads
                // on to the nickname page.
                phone.Send("type 1 000000");
                Learner.Until(phone, "The class code is not valid.");
                phone.Send("type 1 " + instructor.Code);
                Learner.Until(phone, "== LearnerNickNamePage");

                // An empty nickname keeps Join disabled and leaves the page unchanged.
                screen = phone.Send("type 1 ");
                Assert.StartsWith("== LearnerNickNamePage", screen);
                Assert.Contains("Join class (disabled)", screen);
                phone.Send("type 1 Ann");
                Learner.Until(phone, "== LearnerSelectManikinPage");
                // Once the phone has joined, the server's learner list shows the nickname.
                Assert.Equal("Ann", instructor.Learner()?.GetProperty("nickName").GetString());
            });
        }

        [Fact]
        public async Task PickTheNearestManikin()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                // Manikin 03 is only switched on, while 07 gets a signal strength of -50. The list
                // must label 07 as nearest and still list 03.
                phone.Send("manikin 03 on");
                phone.Send("manikin 07 rssi -50");
                var screen = Learner.Until(Learner.Join(phone, instructor.Code), phone, "07 Nearest");
                Assert.Matches(@"\] 03\r?\n", screen);

                Assert.StartsWith("== LearnerManikinPage", phone.Send("tap 07"));
                // Tapping 07 connects to it. The server learns the manikin type a moment later,
                // hence Eventually.
                Assert.True(Learner.Eventually(() => instructor.Learner()?.GetProperty("deviceTypeName").GetString() == "LittleAnne"));
            });
        }

        [Fact]
        public async Task TrainInTheInstructorsSessionAndSeeTheResult()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                Learner.InSession(phone, instructor);
                // 110 per minute at 55 mm gives Good, and 90 per minute at 40 mm gives Compress
                // deeper.
                phone.Send("manikin 07 cpr 110 55");
                Learner.Until(phone, "Good");
                phone.Send("manikin 07 cpr 90 40");
                Learner.Until(phone, "Compress deeper");
                // Results reach the server within 15 s, and the hints across them include both
                // feedback values.
                Assert.True(Learner.Eventually(() => instructor.Learner()?.GetProperty("results").GetArrayLength() > 0, 15));
                var hints = instructor.Learner().Value.GetProperty("hints").EnumerateArray().Select(h => h.GetInt32()).ToList();
                Assert.Contains((int)HintOfImprovement.CompressDeeper, hints);
                Assert.Contains((int)HintOfImprovement.Good, hints);

                instructor.Send("stop");
                // After stop, the last result becomes a final one rather than intermediate; its
                // major flaw is CompressDeeper.
                Assert.True(Learner.Eventually(() => !instructor.Learner().Value.GetProperty("lastResult").GetProperty("isIntermediateResult").GetBoolean()));
                var final = instructor.Learner().Value.GetProperty("lastResult");
                Assert.Equal((int)HintOfImprovement.CompressDeeper, final.GetProperty("majorFlaw").GetInt32());
                var score = final.GetProperty("score").GetInt32();
                var screen = Learner.Until(phone, "Compress deeper");
                Assert.StartsWith("== ResultsPage", screen);
                Assert.InRange(score, 1, 99);
                Assert.Matches(@"\n\s*" + score + @"\r?\n\s*%", screen);
                // The stars this test expects per score: two at 85 and over, one from 75 to 84,
                // none below 75.
                var stars = score >= 85 ? "star star" : score >= 75 ? "star" : null;
                if (stars == null)
                    Assert.DoesNotContain("star", screen);
                else
                    Assert.Contains(stars, screen);

                // Done returns the phone to waiting for the instructor's next session.
                Assert.Contains("Waiting for the session to start", phone.Send("tap Done"));
            });
        }

        [Fact]
        public async Task SwitchManikinThenQuit()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                phone.Send("manikin 07 rssi -50");
                phone.Send("manikin 07 cpr 90 40");
                phone.Send("manikin 03 cpr 110 55");
                Learner.Until(Learner.Join(phone, instructor.Code), phone, "07 Nearest");
                phone.Send("tap 07");
                Learner.Until(phone, "Compress deeper");

                // The manikin button returns to the select page, which now offers Close.
                var screen = Learner.Until(phone.Send("tap button"), phone, "07 Nearest");
                Assert.StartsWith("== LearnerSelectManikinPage", screen);
                Assert.Contains("Close", screen);
                phone.Send("tap 03");
                Learner.Until(phone, "Good");

                // Quit asks first. Cancel stays on the manikin page; Quit goes to the start page,
                // and the server marks the learner as left.
                Assert.Contains("ALERT Are you sure you want to quit?", phone.Send("tap Quit"));
                Assert.StartsWith("== LearnerManikinPage", phone.Send("answer Cancel"));
                phone.Send("tap Quit");
                Assert.StartsWith("== LearnerInstructorPage", phone.Send("answer Quit"));
                Assert.True(Learner.Eventually(() => instructor.Learner()?.GetProperty("left").GetBoolean() == true));
            });
        }

        [Fact]
        public async Task ClassEndSendsTheLearnerToTheStart()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                Learner.Join(phone, instructor.Code);
                // Ending the class on the server sends the phone back to the start page.
                instructor.Send("end");
                Learner.Until(phone, "== LearnerInstructorPage");
            });
        }

        [Fact]
        public async Task GoodCompressionsInAClassSessionScoreThreeStars()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                // The class's training session (type 0) is compressions only: no breaths are missed.
                Learner.InSession(phone, instructor);
                phone.Send("manikin 07 cpr 110 55");
                Learner.Until(phone, "Good");
                Assert.True(Learner.Eventually(() => instructor.Learner()?.GetProperty("results").GetArrayLength() > 0, 15));
                instructor.Send("stop");
                Assert.StartsWith("== ResultsPage", Learner.Until(phone, "star star star"));
                // A score above 90 goes with the three stars shown.
                Assert.True(instructor.Learner().Value.GetProperty("lastResult").GetProperty("score").GetInt32() > 90);
            });
        }

        [Fact]
        public async Task SessionWithoutActivityGivesNoScore()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                Learner.InSession(phone, instructor);
                // Stopped with no CPR done: the phone says so, and the server holds no result.
                instructor.Send("stop");
                Learner.Until(phone, "No activity registered");
                Assert.Equal(0, instructor.Learner().Value.GetProperty("results").GetArrayLength());
            });
        }

        [Fact]
        public async Task CodeCheckNeedsNetworkAndServer()
        {
            await using var server = await Server.StartAsync(0);
            await Learner.RunAsync(server, phone =>
            {
                phone.Send("tap GoToLearner");
                // Offline, the code check must end in the no-internet message.
                Connectivity.NetworkAccess = NetworkAccess.None;
                try
                {
                    Learner.Until(phone.Send("type 1 123456"), phone, "No internet connection.");
                }
                finally
                {
                    Connectivity.NetworkAccess = NetworkAccess.Internet;
                }
            });

            // The URL is kept before stopping, for the string overload of RunAsync. The stopped
            // server gives no answer, and the app has 20 s to report it.
            var stopped = server.BaseUrl;
            await server.StopAsync();
            await Learner.RunAsync(stopped, phone =>
            {
                phone.Send("tap GoToLearner");
                Learner.Until(phone.Send("type 1 123456"), phone, "Unable to connect to the class.", 20);
            });
        }

        [Theory]
        [InlineData(HintOfImprovement.CompressDeeper, "Compress deeper")]
        [InlineData(HintOfImprovement.FlowFraction, "Start practising")]
        public void ManikinHintsReadAsAdvice(HintOfImprovement hint, string text)
        {
            // Hints map to learner-facing advice text, for example FlowFraction reads as Start
            // practising.
            Assert.Equal(text, FeedbackText.GetLearnerHintExplanation(hint));
        }

        /// <summary>The instructor's side of one class: the server's control surface, as curl would call it.</summary>
        internal sealed class Instructor : IDisposable
        {
            private readonly HttpClient _http;

            private Instructor(HttpClient http, string code)
            {
                _http = http;
                Code = code;
            }

            public string Code { get; }

            public static async Task<Instructor> CreateClassAsync(RunningServer server)
            {
                // The trailing slash on the base address lets relative paths such as Code +
                // "/stop" resolve beneath classes/ instead of replacing that segment.
                var http = new HttpClient { BaseAddress = new Uri(server.BaseUrl + "/control/classes/") };
                // A POST with no body creates the class, and the classroomId in the reply becomes
                // Code.
                var created = await http.PostAsync("", null);
                using var json = JsonDocument.Parse(await created.Content.ReadAsStringAsync());
                return new Instructor(http, json.RootElement.GetProperty("classroomId").GetString());
            }

            /// <summary>
            /// Blocks on the request and throws unless the server answers with success.
            /// </summary>
            public void Send(string command) => _http.PostAsync(Code + "/" + command, null).Result.EnsureSuccessStatusCode();

            /// <summary>The one learner of the class, or null before anyone joined.</summary>
            public JsonElement? Learner()
            {
                // Blocks on GET Code/learners and returns the first entry of the array.
                var learners = JsonDocument.Parse(_http.GetStringAsync(Code + "/learners").Result).RootElement;
                return learners.GetArrayLength() == 0 ? null : learners[0];
            }

            public void Dispose() => _http.Dispose();
        }

        /// <summary>The learner's phone, pointed at the server on the debug page.</summary>
        internal static class Learner
        {
            /// <summary>
            /// Starts the phone past the privacy notice, sets the virtual classroom to Local with the server's URL on
            /// the debug page (the learner half tapped ten times), runs the steps and stops the phone.
            /// </summary>
            public static Task RunAsync(RunningServer server, Action<Phone> steps) => RunAsync(server.BaseUrl, steps);

            /// <summary>
            /// The string overload also serves a server that has already been stopped.
            /// </summary>
            public static async Task RunAsync(string url, Action<Phone> steps)
            {
                var phone = TestPhone.StartPastNotice(out _);
                // Read once the app runs: the settings' first values come from the phone's services.
                var environment = AppSettings.VirtualClassroomEnvironments;
                var environmentUrl = AppSettings.VirtualClassroomEnvironmentsUrl;
                // Both values are written back in finally, because the debug page steps below
                // change these static settings for later tests.
                try
                {
                    // Ten taps on Learner open the debug page. There, Local development, entry 7
                    // with the URL and button 8 set the classroom server.
                    for (int i = 0; i < 10; i++)
                        phone.Send("tap Learner");
                    phone.Send("tap Local development");
                    phone.Send("type 7 " + url);
                    phone.Send("tap 8");
                    Assert.StartsWith("== LearnerInstructorPage", phone.Send("back"));
                    // The steps run on a thread-pool thread and are awaited here.
                    await Task.Run(() => steps(phone));
                }
                finally
                {
                    // The hub connection is closed, as leaving the app would, so the server stops at once.
                    try
                    {
                        // Exceptions are ignored, so a failed disconnect still lets the phone stop
                        // and the settings be restored.
                        phone.App.Container.Resolve<QCPRClassroom.Interfaces.ILearnerService>().Disconnect().Wait();
                    }
                    catch (Exception)
                    {
                    }

                    phone.Stop();
                    AppSettings.VirtualClassroomEnvironments = environment;
                    AppSettings.VirtualClassroomEnvironmentsUrl = environmentUrl;
                }
            }

            /// <summary>
            /// From the start page, joins the class as Ann; returns the screen of the select-manikin page it ends on
            /// (every command there takes a few seconds: the manikins' advertisements keep its list busy).
            /// </summary>
            public static string Join(Phone phone, string code)
            {
                phone.Send("tap GoToLearner");
                // Each step waits for the page it leads to before sending the next command.
                Until(phone.Send("type 1 " + code), phone, "== LearnerNickNamePage");
                return Until(phone.Send("type 1 Ann"), phone, "== LearnerSelectManikinPage");
            }

            /// <summary>Joins on manikin 07 and waits for the instructor's training session (type 0) to start.</summary>
            public static void InSession(Phone phone, Instructor instructor)
            {
                phone.Send("manikin 07 on");
                // Waits until 07 appears in the list before tapping it.
                Until(Join(phone, instructor.Code), phone, "] 07");
                Assert.Contains("Waiting for the session to start", phone.Send("tap 07"));
                // The instructor starts session type 0 only after the learner is waiting, and the
                // phone must then show In session.
                instructor.Send("start?sessionType=0");
                Until(phone, "In session");
            }

            /// <summary>Lets time pass until the screen shows the text; returns the screen.</summary>
            public static string Until(Phone phone, string text, int seconds = 10) => Until(phone.Send("show"), phone, text, seconds);

            public static string Until(string screen, Phone phone, string text, int seconds = 10)
            {
                var clock = Stopwatch.StartNew();
                // Polls with app waits of 0.3 until the text shows or the real-time limit passes.
                // The failure message carries the last screen.
                while (!screen.Contains(text) && clock.Elapsed.TotalSeconds < seconds)
                    screen = phone.Send("wait 0.3");
                Assert.True(screen.Contains(text), "Not shown: " + text + "\n" + screen);
                return screen;
            }

            public static bool Eventually(Func<bool> condition, int seconds = 5)
            {
                var clock = Stopwatch.StartNew();
                // Checks every 200 ms until the condition holds or the limit passes, then checks
                // once more, so a condition that turns true at the very end still counts.
                while (!condition() && clock.Elapsed.TotalSeconds < seconds)
                    Thread.Sleep(200);
                return condition();
            }
        }
    }
}
