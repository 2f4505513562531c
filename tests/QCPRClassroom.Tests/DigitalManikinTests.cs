/*
 * A learner phone joins a class that an instructor client creates on a local classroom server. The
 * instructor's "start" and "stop" commands begin and end the session. The phone command "camera N"
 * makes the camera deliver a scene moving at N compressions per minute, and the app reports the
 * rate it measures. Because the rate needs several seconds of frames, the screen is polled for up
 * to 15 seconds. Debug mode and granted permissions are static, so each is restored in finally to
 * keep later tests of the Phone collection unaffected.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ClassroomServer;
using PhoneHost;
using QCPRClassroom.Language;
using QCPRClassroom.Settings;
using Xamarin.Essentials;
using Xunit;
using Learner = QCPRClassroom.Tests.VirtualClassroomTests.Learner;
using Instructor = QCPRClassroom.Tests.VirtualClassroomTests.Instructor;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// The digital manikin: a learner of a virtual class trains in front of the phone's camera, whose frames the
    /// camera algorithm turns into a compression rate.
    /// </summary>
    [Collection("Phone")]
    public class DigitalManikinTests
    {
        [Fact]
        public async Task CameraShowsRateBorderAndInactivity()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await InDebugMode(server, phone =>
            {
                OpenCameraPage(phone, instructor.Code);
                instructor.Send("start?sessionType=0");
                var screen = Learner.Until(phone.Send("camera 110"), phone, "border green", 15);
                // Accepts any rate from 100 to 119 as a reading of 110.
                Assert.Matches(@"Current rate: 1[01]\d", screen);
                Assert.Contains("In session", screen);
                Assert.DoesNotContain("Disconnected", screen);

                phone.Send("camera 60");
                // Accepts 50 to 69. The line end after the digits rules out a longer number such
                // as 600.
                Assert.True(Learner.Eventually(() => Regex.IsMatch(phone.Send("show"), @"Current rate: [56]\d\r?\n"), 15));
                Assert.Contains("border orange", phone.Send("show"));
                // The learner shows up at the instructor as a virtual manikin, not a Bluetooth
                // one.
                Assert.True(instructor.Learner()?.GetProperty("deviceTypeName").GetString() == "VirtualManikin");

                // With a still scene the page drops the coloured border and asks the learner to
                // keep their face out.
                screen = Learner.Until(phone.Send("camera 0"), phone, "Make sure your face is not in the picture.", 15);
                Assert.DoesNotContain("border", screen);
            });
        }

        [Fact]
        public async Task InstructorStopShowsTheAverageRate()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await InDebugMode(server, phone =>
            {
                OpenCameraPage(phone, instructor.Code);
                instructor.Send("start?sessionType=0");
                Learner.Until(phone.Send("camera 110"), phone, "border green", 15);
                // Eight seconds of readings give the average rate something to average.
                phone.Send("wait 8");
                instructor.Send("stop");

                var screen = Learner.Until(phone, "compressions per minute");
                Assert.StartsWith("== DigitalLearnerResultPage", screen);
                Assert.Contains("SUMMARY", screen);
                // The instructor first receives intermediate results. Waiting for the final one
                // keeps the score from being a partial value.
                Assert.True(Learner.Eventually(() => !instructor.Learner().Value.GetProperty("lastResult").GetProperty("isIntermediateResult").GetBoolean()));
                var score = instructor.Learner().Value.GetProperty("lastResult").GetProperty("score").GetInt32();
                Assert.InRange(score, 90, 115);
                // The result page must show the same average the instructor received, on a line of
                // its own above the unit.
                Assert.Matches(@"\n\s*" + score + @"\r?\n\s*compressions per minute", screen);

                Assert.StartsWith("== DigitalLearnerPage", phone.Send("tap Done"));
            });
        }

        [Fact]
        public async Task DeniedCameraPermissionStartsNoTracking()
        {
            await using var server = await Server.StartAsync(0);
            using var instructor = await Instructor.CreateClassAsync(server);
            await Learner.RunAsync(server, phone =>
            {
                try
                {
                    Learner.Join(phone, instructor.Code);
                    phone.Send("permission camera denied");
                    // Read before the alert is answered, so the check can see the settings screen
                    // opened exactly once.
                    int settingsShown = AppInfo.SettingsUIShown;
                    var screen = phone.Send("tap Press here");
                    Assert.Contains("ALERT " + Localization.MissingCameraPermissionTitle, screen);
                    Assert.StartsWith("== LearnerSelectManikinPage", phone.Send("answer " + Localization.Ok));
                    Assert.True(Learner.Eventually(() => AppInfo.SettingsUIShown == settingsShown + 1));
                    // A camera command leaves the manikin choice page in place, showing no
                    // tracking started.
                    Assert.StartsWith("== LearnerSelectManikinPage", phone.Send("camera 110"));
                }
                finally
                {
                    // Clearing the statuses keeps the denial from reaching later tests.
                    Permissions.Statuses.Clear();
                }
            });
        }

        /// <summary>Runs the learner's steps with the app's debug mode on, which prints the live rate and the summary.</summary>
        private static Task InDebugMode(RunningServer server, Action<Phone> steps) => Learner.RunAsync(server, phone =>
        {
            DebugSettings.IsDebugMode = true;
            try
            {
                steps(phone);
            }
            finally
            {
                // Reset even when a step fails.
                DebugSettings.IsDebugMode = false;
            }
        });

        /// <summary>Joins the class, takes the camera link and reads the three onboarding hints.</summary>
        private static void OpenCameraPage(Phone phone, string code)
        {
            // The camera link shows only once the learner has joined the class.
            Assert.Contains("Press here", Learner.Join(phone, code));
            Assert.Contains("Place your phone next to the manikin.", phone.Send("tap Press here"));
            Assert.Contains("Keep your face out of the camera view.", phone.Send("tap OK, next"));
            Assert.Contains("This shows your compression rate.", phone.Send("tap OK, next"));
            // After the last hint the onboarding closes and the camera page remains.
            Assert.DoesNotContain("OK, got it", phone.Send("tap OK, got it"));
        }
    }
}
