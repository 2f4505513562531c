/*
 * Drives the app through text commands on a phone host: each Send taps, picks or waits, and
 * returns the resulting screen as text for the tests to match. Tests that hand the same settings
 * folder to a second Start check what the first run saved; the others get a fresh folder. Grid and
 * FedCells read the live view tree instead of the screen text, through the phone's loop, and both
 * reach the grid through MainGrid, so they work only while the main page is current.
 */
using System.Linq;
using System.Text.RegularExpressions;
using PhoneHost;
using QCPRClassroom.Controls.ClassroomGrid;
using QCPRClassroom.Controls.ClassroomGrid.Cells;
using Xamarin.Forms;
using Xunit;

namespace QCPRClassroom.Tests
{
	/// <summary>The instructor's first-run wizard, the settings pages, help, the debug page and leaving instructor mode.</summary>
	[Collection("Phone")]
	public class OnboardingSettingsTests
	{
		[Fact]
		public void WizardSetsUpTheClassroomAndTheNextStartOpensIt()
		{
			var settings = TestPhone.NewSettingsFolder();
			var phone = TestPhone.Start(out _, settings);
			phone.Send("tap Continue");
			phone.Send("tap GoToInstructor");
			// Next with no count picked shows the prompt, and OK dismisses it before picker 1 is
			// set to 25.
			Assert.Contains("Select how many manikins you have", phone.Send("tap Next"));
			phone.Send("tap OK");
			phone.Send("pick 1 25");
			var screen = phone.Send("tap Next");
			Assert.Contains("Set up the classroom for 25 manikins", screen);
			Assert.Contains("1 to 30 landscape grid", screen);
			phone.Send("tap 43 - 84");
			phone.Send("tap Portrait orientation");
			Assert.Contains("Portrait orientation button selected", phone.Send("tap 43 to 84"));
			Assert.StartsWith("== OnboardingRenameManikinPage", phone.Send("tap Next"));
			Assert.StartsWith("== OnboardingFirmwareUpdatePage", phone.Send("tap Next"));
			Assert.StartsWith("== OnboardingIntroductionFirstPage", phone.Send("tap Next"));
			Assert.StartsWith("== OnboardingIntroductionSecondPage", phone.Send("tap Next"));
			Assert.StartsWith("== MainPage", phone.Send("tap Start training"));
			Assert.Equal("43-84 in 6 columns", Grid(phone));
			phone.Stop();

			// Restarting on the same settings folder must open the main page directly with the
			// chosen grid, which shows the wizard's choices were saved.
			phone = TestPhone.Start(out screen, settings);
			Assert.StartsWith("== MainPage", screen);
			Assert.Equal("43-84 in 6 columns", Grid(phone));
			phone.Stop();
		}

		[Fact]
		public void SkipAsksFirstAndThenEndsTheWizard()
		{
			var settings = TestPhone.NewSettingsFolder();
			var phone = TestPhone.Start(out _, settings);
			phone.Send("tap Continue");
			phone.Send("tap GoToInstructor");
			phone.Send("pick 1 10");
			phone.Send("tap Next");
			// The first Skip only asks for confirmation, and Continue returns to the setup page;
			// it takes Skip plus a confirming Skip to reach the main page.
			Assert.Contains("Skip setup?", phone.Send("tap Skip"));
			Assert.StartsWith("== OnboardingClassroomSetupPage", phone.Send("tap Continue"));
			phone.Send("tap Skip");
			Assert.StartsWith("== MainPage", phone.Send("tap Skip"));
			// With setup skipped, the grid is 1-20 in 5 columns even though 10 manikins were
			// picked.
			Assert.Equal("1-20 in 5 columns", Grid(phone));
			phone.Stop();

			phone = TestPhone.Start(out var screen, settings);
			Assert.StartsWith("== MainPage", screen);
			phone.Stop();
		}

		[Fact]
		public void WizardStartedAgainAsksTheCountAgain()
		{
			var phone = TestPhone.StartPastNotice(out _);
			phone.Send("tap GoToInstructor");
			phone.Send("pick 1 25");
			phone.Send("tap Exit instructor mode");
			var screen = phone.Send("tap GoToInstructor");
			// The picker comes back empty on a second visit, so Next must prompt again instead of
			// reusing 25.
			Assert.Contains("picker: ()", screen);
			Assert.Contains("Select how many manikins you have", phone.Send("tap Next"));
			phone.Stop();
		}

		[Fact]
		public void SettingsChangeTheGridThresholdAndLearners()
		{
			var phone = ToMainPage();
			var screen = phone.Send("tap Settings");
			Assert.Contains("(1-42)", screen);
			Assert.Contains("(75%)", screen);
			Assert.Contains("(1 Learner)", screen);

			phone.Send("tap FeedbackThreshold");
			Assert.Contains("Advanced (selected)", phone.Send("tap Advanced"));
			// Target 1 goes back from each sub-page, so each change is followed by it.
			phone.Send("tap 1");
			phone.Send("tap LearnerPerManikin");
			Assert.Contains("3 learners (selected)", phone.Send("tap 3 learners"));
			phone.Send("tap 1");
			phone.Send("tap ClassroomSetup");
			phone.Send("tap 1 to 20");
			phone.Send("tap 43 - 84");
			// Choosing 1 to 20 before 43 - 84 gives a block of 20 starting at 43, shown as 43-62.
			screen = phone.Send("tap 1");
			Assert.Contains("(43-62)", screen);
			Assert.Contains("(95%)", screen);
			Assert.Contains("(3 Learners)", screen);

			screen = phone.Send("tap 1");
			Assert.Contains("Group A", screen);
			Assert.Equal("43-62 in 5 columns", Grid(phone));
			phone.Stop();
		}

		[Fact]
		public void WhileAClassIsOnLearnersAndLeavingAreRefused()
		{
			var phone = ToMainPage();
			// The simulated manikin and the waits give the session data. Ending it and tapping
			// Continue leaves the class on, which is the state under test.
			phone.Send("manikin 07 cpr 110 55");
			phone.Send("wait 1.5");
			phone.Send("tap Start session");
			phone.Send("wait 3");
			phone.Send("tap End session");
			Assert.StartsWith("== MainPage", phone.Send("tap Continue"));
			var screen = phone.Send("tap Settings");
			Assert.Contains("End the class to change this setting.", screen);
			// The locked setting does not open its page, and the tap leaves the settings page in
			// place.
			Assert.StartsWith("== SettingsPage", phone.Send("tap LearnerPerManikin"));
			Assert.Contains("End the class to exit", phone.Send("tap Exit instructor mode"));
			Assert.StartsWith("== SettingsPage", phone.Send("tap OK"));
			phone.Stop();
		}

		[Fact]
		public void HelpShowsTheLegendAndCloses()
		{
			var phone = ToMainPage();
			var screen = phone.Send("tap Help");
			Assert.StartsWith("== HelpPage", screen);
			Assert.Contains("The manikin is off.", screen);
			Assert.Contains("Ventilations are missing.", screen);
			Assert.StartsWith("== MainPage", phone.Send("tap 1"));
			phone.Stop();
		}

		[Fact]
		public void DebugPageTogglesFeedTheGridAndClearStartsOver()
		{
			var settings = TestPhone.NewSettingsFolder();
			var phone = ToMainPage(settings);
			try
			{
				phone.Send("tap Settings");
				phone.Send("tap Exit instructor mode");
				// The Learner half opens the debug page only on the tenth tap, so nine taps must
				// leave the choice page showing.
				for (int i = 1; i < 10; i++)
					Assert.StartsWith("== LearnerInstructorPage", phone.Send("tap Learner"));
				var screen = phone.Send("tap Learner");
				Assert.StartsWith("== SettingsDebugPage", screen);
				phone.Send("tap " + After(screen, "Debug mode:"));
				// Both switch numbers come from the debug page as first shown, because the
				// argument is read before screen is reassigned.
				screen = phone.Send("tap " + After(screen, "Simulator mode:"));
				Assert.Matches(@"Debug mode:\s+\[\d+\] switch on\s+Simulator mode:\s+\[\d+\] switch on", screen);
				phone.Send("tap 1");
				screen = phone.Send("tap GoToInstructor");
				Assert.Contains("Saved classes", screen);
				phone.Send("wait 1.5");
				Assert.True(FedCells(phone) > 0);

				screen = phone.Send("tap Settings");
				// AppVersion opens the debug page from settings only on the eighth tap.
				for (int i = 1; i < 8; i++)
					Assert.StartsWith("== SettingsPage", phone.Send("tap AppVersion"));
				Assert.StartsWith("== SettingsDebugPage", phone.Send("tap AppVersion"));
				phone.Send("tap Clear Settings");
			}
			finally
			{
				// Debug mode is a static setting shared with later tests in the collection, so it
				// is reset even when an assertion fails.
				QCPRClassroom.Settings.DebugSettings.IsDebugMode = false;
				phone.Stop();
			}

			// The privacy popup on restart shows that Clear Settings wiped the folder's saved
			// state.
			phone = TestPhone.Start(out var again, settings);
			Assert.Contains("PrivacyPolicyPopup", again);
			phone.Stop();
		}

		[Fact]
		public void ExitInstructorModeReturnsToTheChoice()
		{
			var phone = ToMainPage();
			phone.Send("tap Settings");
			Assert.StartsWith("== LearnerInstructorPage", phone.Send("tap Exit instructor mode"));
			Assert.StartsWith("== MainPage", phone.Send("tap GoToInstructor"));
			phone.Stop();
		}

		/// <summary>A first start skipped straight to the main page.</summary>
		private static Phone ToMainPage(string settings = null)
		{
			var phone = TestPhone.Start(out _, settings);
			phone.Send("tap Continue");
			phone.Send("tap GoToInstructor");
			phone.Send("tap Skip");
			Assert.StartsWith("== MainPage", phone.Send("tap Skip"));
			return phone;
		}

		/// <summary>The number of the first target printed after <paramref name="label" />.</summary>
		private static string After(string screen, string label) =>
			Regex.Match(screen.Substring(screen.IndexOf(label)), @"\[(\d+)\]").Groups[1].Value;

		/// <summary>The main page's classroom grid: its manikin numbers and columns.</summary>
		private static string Grid(Phone phone)
		{
			string shape = null;
			// The view tree is read on the app's loop. shape is set inside the delegate and
			// returned after Invoke comes back.
			phone.Loop.Invoke(() =>
			{
				var grid = MainGrid(phone);
				var numbers = grid.Children.OfType<FeedbackCell>().Select(cell => cell.ManikinName).ToList();
				// Builds the text the tests compare, for example "43-84 in 6 columns", from the
				// lowest and highest cell names and the grid's column count.
				shape = $"{numbers.Min()}-{numbers.Max()} in {grid.ColumnDefinitions.Count} columns";
			});
			return shape;
		}

		/// <summary>Cells that hold data with activity: only the debug simulator gives it without manikins.</summary>
		private static int FedCells(Phone phone)
		{
			int count = 0;
			// A cell with no data counts as idle, because null is not equal to true.
			phone.Loop.Invoke(() => count = MainGrid(phone).Children.OfType<FeedbackCell>().Count(cell => cell.FeedbackCellData?.AnyActivity == true));
			return count;
		}

		/// <summary>
		/// The cast fails on any root other than a NavigationPage, and the grid is looked up by its
		/// XAML name on the page now on top.
		/// </summary>
		private static ClassroomGrid MainGrid(Phone phone) =>
			((NavigationPage)phone.App.MainPage).CurrentPage.FindByName<ClassroomGrid>("classroomGrid");
	}
}
