/*
 * Puts simulated manikins on the air with phone commands, skips onboarding to the main screen and
 * opens the race heat page. It then checks picking, racing and the podium by polling the screen
 * text through WaitFor rather than using fixed delays. Debug mode is switched on through the app
 * itself and switched off again in finally.
 */
using System.Diagnostics;
using PhoneHost;
using QCPRClassroom.Settings;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>Race mode from the main screen: the heat page, the race and the podium, with simulated manikins.</summary>
    [Collection("Phone")]
    public class RaceTests
    {
        [Fact]
        public void HeatListsActiveManikinsAndCountsPicks()
        {
            var phone = ToHeatPage(false, "07 cpr 110 55", "08 cpr 80 40");
            try
            {
                // Waiting for 08 at target [2] makes sure both manikins are listed before any
                // check.
                var screen = WaitFor(phone, "[2] 08");
                Assert.Contains("[1] 07", screen);
                Assert.Contains("Select manikins", screen);

                screen = phone.Send("tap Start race");
                Assert.StartsWith("== RaceHeatPage", screen);
                // With nothing picked, Start race is disabled and the page stays the same.
                Assert.Contains("Start race (disabled)", screen);

                Assert.Contains("1/12", phone.Send("tap 1"));
                Assert.Contains("2/12", phone.Send("tap 2"));
                // Tapping a picked manikin again unpicks it, so the count drops from 2 back to 1.
                Assert.Contains("1/12", phone.Send("tap 1"));
            }
            finally
            {
                phone.Stop();
            }
        }

        [Fact]
        public void RaceScoresPlayersByTheirWorkAndPodiumRanksThem()
        {
            var phone = ToHeatPage(true, "07 cpr 110 55", "08 cpr 80 40");
            try
            {
                WaitFor(phone, "[2] 08");
                phone.Send("tap 1");
                phone.Send("tap 2");
                var screen = phone.Send("tap Start race");
                Assert.StartsWith("== Race (RacePage)", screen);

                // The first tap opened the race page; this second tap starts the race itself.
                phone.Send("tap Start race");
                // Debug mode sends the live scores twenty times larger: 100 and 64 from the scoring library, which races on compressions only.
                screen = WaitFor(phone, "Speed 2000");
                Assert.Contains("Speed 1280", screen);

                screen = WaitFor(phone, "== Race results");
                Assert.Matches(@"1st place: Manikin 07 \(07\), score 100\s+Awesome!\s+2nd place: Manikin 08 \(08\), score 100\s+Awesome!", screen);

                screen = phone.Send("tap Race again");
                Assert.StartsWith("== RaceHeatPage", screen);
                WaitFor(phone, "[3] button");
                // Only 08 is picked for the rematch, so 07 must be missing from both the race and
                // the results.
                phone.Send("tap 2");
                screen = phone.Send("tap Start race");
                Assert.Contains("Manikin 08", screen);
                Assert.DoesNotContain("Manikin 07", screen);

                phone.Send("tap Start race");
                screen = WaitFor(phone, "== Race results");
                Assert.Contains("1st place: Manikin 08", screen);
                Assert.DoesNotContain("Manikin 07", screen);

                Assert.StartsWith("== MainPage", phone.Send("tap Home"));
            }
            finally
            {
                phone.Stop();
                // Reset after Stop, because debug mode is static and later tests in the collection
                // expect it off.
                DebugSettings.IsDebugMode = false;
            }
        }

        [Fact]
        public void HeatStopsPickingAtTheCap()
        {
            var manikins = new string[13];
            // The :00 format names them 01 to 13, one more than the cap of 12.
            for (int i = 0; i < manikins.Length; i++)
                manikins[i] = $"{i + 1:00} cpr 110 55";
            var phone = ToHeatPage(false, manikins);
            try
            {
                WaitFor(phone, "[13] 13");
                for (int i = 1; i <= 13; i++)
                    phone.Send("tap " + i);
                // show reads the screen without acting, and it confirms the thirteenth pick was
                // refused.
                Assert.Contains("12/12", phone.Send("show"));

                // Unpicking frees a slot so 13 can be picked, and then 1 is refused in turn.
                Assert.Contains("11/12", phone.Send("tap 1"));
                Assert.Contains("12/12", phone.Send("tap 13"));
                Assert.Contains("12/12", phone.Send("tap 1"));
            }
            finally
            {
                phone.Stop();
            }
        }

        /// <summary>The manikins start near a phone's first start, which goes through onboarding's Skip to the main screen, optionally in debug mode (the learner half tapped ten times opens the debug page), and the race button is tapped.</summary>
        private static Phone ToHeatPage(bool debugMode, params string[] manikins)
        {
            var phone = TestPhone.StartPastNotice(out _);
            foreach (var manikin in manikins)
                phone.Send("manikin " + manikin);
            if (debugMode)
            {
                for (int i = 0; i < 10; i++)
                    phone.Send("tap Learner");
                // Tapping the off switch must turn it on; back then leaves the debug page.
                Assert.Contains("switch on", phone.Send("tap switch off"));
                phone.Send("back");
            }
            phone.Send("tap GoToInstructor");
            phone.Send("tap Skip");
            phone.Send("tap Skip");
            WaitFor(phone, "Start race");
            Assert.StartsWith("== RaceHeatPage", phone.Send("tap Start race"));
            return phone;
        }

        /// <summary>Lets time pass until the screen shows <paramref name="text"/>.</summary>
        private static string WaitFor(Phone phone, string text, double seconds = 15)
        {
            var clock = Stopwatch.StartNew();
            string screen;
            // Each pass lets 0.2 s pass on the phone. The text is checked before the limit, which
            // counts real time and puts the last screen in the failure message.
            while (!(screen = phone.Send("wait 0.2")).Contains(text))
                Assert.True(clock.Elapsed.TotalSeconds < seconds, $"no \"{text}\" on\n{screen}");
            return screen;
        }
    }
}
