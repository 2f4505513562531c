/*
 * Checks the app's first screens on a simulated phone: the privacy notice and when it returns, the
 * page instructor mode opens for each locale, the Android instructor placeholder, and the
 * learner's class-code page. Each test starts its own phone and stops it. The static app version
 * it changes is put back in a finally block.
 */
using Xamarin.Essentials;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>The start: splash, privacy notice, the learner/instructor choice.</summary>
    [Collection("Phone")]
    public class StartTests
    {
        [Fact]
        public void PrivacyNoticeShowsOncePerAppVersion()
        {
            var settings = TestPhone.NewSettingsFolder();
            var phone = TestPhone.Start(out var screen, settings);
            Assert.Contains("PrivacyPolicyPopup", screen);
            Assert.Contains("CPR performance data", screen);
            screen = phone.Send("tap Continue");
            Assert.StartsWith("== LearnerInstructorPage", screen);
            phone.Stop();

            // Same settings folder and same version: the notice must not show again.
            phone = TestPhone.Start(out screen, settings);
            Assert.StartsWith("== LearnerInstructorPage", screen);
            phone.Stop();

            // A new app version makes the notice show again. The value 1.0.0 is restored in
            // finally for the other tests.
            AppInfo.VersionString = "1.1.0";
            try
            {
                phone = TestPhone.Start(out screen, settings);
                Assert.Contains("PrivacyPolicyPopup", screen);
                phone.Stop();
            }
            finally
            {
                AppInfo.VersionString = "1.0.0";
            }
        }

        /// <summary>
        /// Only zh-CN starts onboarding on the organisation page; en-US goes straight to the
        /// manikin count.
        /// </summary>
        [Theory]
        [InlineData("en-US", "OnboardingSelectNumberOfManikinsPage")]
        [InlineData("zh-CN", "OnboardingChangeTrainingProviderPage")]
        public void InstructorGoOpensOnboarding(string locale, string firstPage)
        {
            var phone = TestPhone.StartPastNotice(out _, locale: locale);
            var screen = phone.Send("tap GoToInstructor");
            Assert.StartsWith("== " + firstPage, screen);

            screen = phone.Send("tap Exit instructor mode");
            Assert.StartsWith("== LearnerInstructorPage", screen);
            phone.Stop();
        }

        [Fact]
        public void AndroidShowsInstructorComingSoon()
        {
            var phone = TestPhone.StartPastNotice(out var screen, platform: "Android");
            Assert.Contains("Coming soon", screen);
            // On Android this test expects the GoToInstructor tap to throw ArgumentException.
            Assert.Throws<System.ArgumentException>(() => phone.Send("tap GoToInstructor"));
            phone.Stop();
        }

        [Fact]
        public void LearnerGoOpensClassCode()
        {
            var phone = TestPhone.StartPastNotice(out _);
            var screen = phone.Send("tap GoToLearner");
            Assert.StartsWith("== LearnerMainPage", screen);
            Assert.Contains("Class code", screen);
            phone.Stop();
        }
    }
}
