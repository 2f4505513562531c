using System;
using System.IO;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>Tests that start the app on the stand-in phone share Xamarin.Forms' statics, so they run one at a time.</summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>Starts phones with their own settings folders.</summary>
    public static class TestPhone
    {
        /// <summary>A new, empty settings folder.</summary>
        public static string NewSettingsFolder() => Directory.CreateTempSubdirectory("qcpr-test").FullName;

        /// <summary>Starts the app on a phone and returns the phone; its first screen is in <paramref name="screen"/>.</summary>
        public static Phone Start(out string screen, string settings = null, string platform = "iOS", string locale = "en-US")
        {
            var phone = new Phone(new PhoneOptions { Platform = platform, Locale = locale, SettingsFolder = settings ?? NewSettingsFolder() });
            screen = phone.Start();
            return phone;
        }

        /// <summary>Starts the app and closes the privacy notice of a first start.</summary>
        public static Phone StartPastNotice(out string screen, string platform = "iOS", string locale = "en-US")
        {
            var phone = Start(out screen, null, platform, locale);
            screen = phone.Send("tap Continue");
            return phone;
        }
    }
}
