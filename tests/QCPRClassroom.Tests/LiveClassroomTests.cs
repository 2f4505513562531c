using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PhoneHost;
using QCPR.AdvertisedData.Scoring.Context;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPRClassroom.Resolvers;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// The instructor's live classroom on the stand-in phone: simulated manikins advertise, the
    /// grid shows their feedback, sessions end in a debrief and the class in a summary.
    /// </summary>
    [Collection("Phone")]
    public class LiveClassroomTests
    {
        [Fact]
        public void GridShowsEachManikinsActivityHintAndState()
        {
            var phone = StartOnMainPage();
            phone.Send("manikin 01 cpr 110 55");
            phone.Send("manikin 02 cpr 80 55");
            phone.Send("manikin 03 on");
            phone.Send("manikin 04 battery 5");
            phone.Send("manikin 04 cpr 110 55");
            var screen = Until(phone, s => Cell(s, "04").Contains("\uF243") && Cell(s, "02").Contains("too slow"));
            Assert.Contains("image: LiveCell/inactive/compressions.png", Cell(screen, "01"));
            Assert.Contains("image: LiveCell/inactive/too slow.png", Cell(screen, "02"));
            Assert.Contains("image: LiveCell/Empty.png", Cell(screen, "03"));
            Assert.Contains("\uF243", Cell(screen, "04"));
            Assert.DoesNotContain("\uF243", Cell(screen, "01"));

            screen = phone.Send("tap Start session");
            Assert.Contains("End session", screen);
            phone.Send("manikin 04 off");
            // A rescuer who stops leaves the manikin reporting the compressions done: 02 stays too slow.
            phone.Send("manikin 02 stop");
            screen = Until(phone, s => !Cell(s, "04").Contains("image:"), 25);
            Assert.Contains("image: LiveCell/active/good compressions.png", Cell(screen, "01"));
            Assert.Contains("image: LiveCell/active/too slow.png", Cell(screen, "02"));
            // Silent for more than 15 s, the manikin shows as turned off: no image, unlike a cell no manikin ever used.
            Assert.Contains("image: LiveCell/Empty.png", Cell(screen, "05"));
            phone.Stop();
        }

        [Fact]
        public void SessionsEndInADebriefThatRetriesOrContinuesToTheNextGroup()
        {
            var phone = StartOnMainPage();
            phone.Send("tap SettingsPage");
            phone.Send("tap LearnerPerManikin");
            phone.Send("tap 2 learners");
            phone.Send("tap 1");
            var screen = phone.Send("tap 1");
            Assert.Contains("Group A", screen);

            // Nobody at the manikins: the session is dropped and no debrief opens.
            phone.Send("tap Start session");
            screen = phone.Send("tap End session");
            Assert.StartsWith("== MainPage", screen);
            Assert.Contains("Start session", screen);

            phone.Send("manikin 01 cpr 110 55");
            phone.Send("manikin 02 cpr 80 55");
            Until(phone, s => Cell(s, "02").Contains("too slow"));
            screen = phone.Send("tap CompressionSession");
            Assert.Contains("Compressions only", screen);
            phone.Send("tap Start session");
            phone.Send("wait 2");
            screen = phone.Send("tap End session");
            Assert.StartsWith("== EndSessionPage", screen);
            Assert.Matches(@"01\s+(★\s+){3}100%\s+02\s+(★\s+){3}80%", screen);
            Assert.Equal(new[] { "3 of 3 stars ", "1 of 3 stars " }, StarsShown(phone));
            // The bullets (or a swipe) switch to the feedback: a learner below 100 % shows the hint instead of score and stars.
            screen = phone.Send("tap Score overview button");
            Assert.Matches(@"100%\s+image: LiveCell/TooSlow2.png\s+02\s+\[", screen);
            Assert.Contains("80%", phone.Send("swipe right"));

            screen = phone.Send("tap Retry");
            Assert.StartsWith("== MainPage", screen);
            Assert.Contains("End session", screen);
            phone.Send("wait 2");
            Assert.StartsWith("== EndSessionPage", phone.Send("tap End session"));

            screen = phone.Send("tap Continue");
            Assert.Contains("Group B", screen);
            // Group B's rescuers start anew on the stopped manikins: each is scored on its own compressions alone.
            phone.Send("manikin 01 stop");
            phone.Send("manikin 02 stop");
            phone.Send("manikin 01 cpr 80 55");
            phone.Send("manikin 02 cpr 110 55");
            Until(phone, s => Cell(s, "01").Contains("too slow") && !Cell(s, "02").Contains("too slow"));
            phone.Send("tap Start session");
            phone.Send("wait 2");
            Assert.Matches(@"01\s+(★\s+){3}80%\s+02\s+(★\s+){3}100%", phone.Send("tap End session"));
            screen = phone.Send("tap 👥");
            Assert.StartsWith("== TestResultSummaryPage", screen);
            Assert.Matches(@"\d+ %\s+Compressions only", screen);
            Assert.Matches(@"Compressions\s+image: LiveCell/TooSlow2.png\s+Aim for a compression rate of 100-120 per minute.", screen);

            screen = phone.Send("tap Continue");
            Assert.StartsWith("== MainPage", screen);
            Assert.Contains("Group A", screen);
            phone.Stop();
        }

        [Fact]
        public void EndingTheClassShowsItsSummaryAndStartsANewOne()
        {
            var phone = StartOnMainPage();
            // Before any session with activity there is no class to end.
            Assert.StartsWith("== MainPage", phone.Send("tap End class"));

            phone.Send("manikin 01 cpr 110 55");
            phone.Send("manikin 02 cpr 80 55");
            Until(phone, s => Cell(s, "02").Contains("too slow"));
            phone.Send("tap Start session");
            phone.Send("wait 2");
            phone.Send("manikin 01 vent 2");
            phone.Send("manikin 02 vent 2");
            phone.Send("wait 2");
            phone.Send("tap End session");
            phone.Send("tap Continue");

            var screen = phone.Send("tap End class");
            Assert.Contains("Are you ready to end the training?", screen);
            Assert.StartsWith("== MainPage", phone.Send("tap Not yet"));

            phone.Send("tap End class");
            screen = phone.Send("tap Yes");
            Assert.StartsWith("== EndClassPage", screen);
            screen = Until(phone, s => s.StartsWith("== ClassSummaryIndividualScorePage"));
            Assert.Matches(@"01\s+(★\s+){3}\d+%\s+02\s+(★\s+){3}\d+%", screen);

            screen = phone.Send("tap 👥");
            Assert.StartsWith("== ClassSummaryPage", screen);
            Assert.Matches(@"\d+ %\s+(★\s+){3}\S", screen);
            Assert.Matches(@"\d\d\.\d\d\.\d{4} \d\d:\d\d\s+00:00:\d\d\s+Learners: 2", screen);
            Assert.Matches(@"Compressions\s+(\d+)\s+Fully released\s+\1\s+/\1\s+Average depth\s+55 mm\s+Average rate\s+\d+ /min", screen);
            Assert.Matches(@"Breaths\s+2\s+Correct breaths\s+2\s+/2", screen);

            screen = phone.Send("tap New class");
            Assert.StartsWith("== MainPage", screen);
            Assert.StartsWith("== MainPage", phone.Send("tap End class"));
            phone.Stop();
        }

        [Fact]
        public void GridNamesTheFlawEachManikinReports()
        {
            var phone = StartOnMainPage();
            phone.Send("manikin 01 cpr 130 55");
            phone.Send("manikin 02 cpr 110 40");
            var screen = Until(phone, s => Cell(s, "01").Contains("too fast") && Cell(s, "02").Contains("not deep enough"));
            Assert.Contains("image: LiveCell/inactive/too fast.png", Cell(screen, "01"));
            Assert.Contains("image: LiveCell/inactive/not deep enough.png", Cell(screen, "02"));
            // The race tab at the side: swiped in, it opens the race.
            Assert.Contains("Race", screen);
            Assert.StartsWith("== RaceHeatPage", phone.Send("swipe left"));
            phone.Stop();
        }

        /// <summary>The main page's session types: compressions only, ventilations only, and 30:2 weighing both.</summary>
        [Theory]
        [InlineData(SessionType.CompressionSession, 30, 0, 100f)]
        [InlineData(SessionType.CpRSession, 30, 0, 75f)]
        [InlineData(SessionType.VentilationSession, 0, 2, 100f)]
        [InlineData(SessionType.VentilationSession, 30, 0, null)]
        public void SessionTypesScoreTheSkillsTheyName(SessionType type, int compressions, int ventilations, float? score)
        {
            var c = new Classroom();
            c.DataManager.ChooseLiveFeedback(type, 75);
            c.DataManager.StartTest(type);
            c.A.Compressions += compressions;
            c.A.DeepCompressions += compressions;
            c.A.Ventilations += ventilations;
            c.Advertise(2000, c.A);
            c.DataManager.StopTest(null);

            var test = c.DataManager.LatestRecordingDto;
            Assert.Equal(score != null, test.AnyActivity);
            if (score != null)
                Assert.Equal(score.Value, test.IndividualResults.Single(r => r.ManikinName == "01").CprScore, 3);
        }

        /// <summary>The app on its main page, reached as a new instructor would: onboarding skipped.</summary>
        private static Phone StartOnMainPage()
        {
            // The scanning pages share a static data manager, which outlives an app in this process: each class starts with a new one.
            typeof(AScanningViewModel).GetField("_newDataManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DataManagerResolver().GetNew());
            var phone = TestPhone.StartPastNotice(out _);
            phone.Send("tap GoToInstructor");
            phone.Send("tap Skip");
            var screen = phone.Send("tap Skip");
            Assert.StartsWith("== MainPage", screen);
            return phone;
        }

        /// <summary>What the star rows on the top page tell a screen reader.</summary>
        private static string[] StarsShown(Phone phone)
        {
            string[] names = null;
            phone.Loop.Invoke(() => names = Descendants(Application.Current.MainPage.Navigation.NavigationStack.Last())
                .OfType<Stars>().Select(AutomationProperties.GetName).ToArray());
            return names;
        }

        private static IEnumerable<Element> Descendants(Element element)
            => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>Lets time pass until the screen shows what is awaited.</summary>
        private static string Until(Phone phone, Func<string, bool> awaited, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            do
            {
                screen = phone.Send("wait 0.3");
            }
            while (!awaited(screen) && DateTime.UtcNow < end);
            Assert.True(awaited(screen), screen);
            return screen;
        }

        /// <summary>What a grid cell shows: the lines after the previous cell's number, up to its own.</summary>
        private static string Cell(string screen, string number)
        {
            var lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            var own = lines.FindIndex(l => l.Trim() == number);
            if (own < 0)
                return "";
            var first = own;
            while (first > 0 && !IsCellNumber(lines[first - 1]))
                first--;
            return string.Join("\n", lines.Skip(first).Take(own - first + 1));
        }

        private static bool IsCellNumber(string line) => line.Trim().Length == 2 && line.Trim().All(char.IsDigit);
    }
}
