/*
 * Tracks whether the privacy policy has been shown for the running app version by storing that
 * version string in settings. It also loads the policy text from an embedded HTML resource. Each
 * method catches its own exceptions and logs them with a fixed error code. It then falls back to
 * false, to doing nothing, or to an empty string, so callers never see an exception.
 */
using Zalrevel.PCL.Common.Helpers;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Essentials;
using AppSettings = QCPRClassroom.Settings.Settings;

namespace QCPRClassroom.Services
{
    public class PrivacyPolicyService
    {
        public virtual bool HasRedPrivacyPolicyForCurrentVersion()
        {
            try
            {
                var privacyPolicyVersionShownString = AppSettings.LastPrivacyPolicyVersionShown;
                // No stored version means the policy was never shown.
                if (string.IsNullOrEmpty(privacyPolicyVersionShownString))
                    return false;

                var currentAppversion = new Version(AppInfo.VersionString);
                var lastPrivacyPolicyVersionShown = new Version(privacyPolicyVersionShownString);

                // Parsing to System.Version compares the parts as numbers. Stored "1.10" beats app
                // "1.9", giving true. A newer app version gives false, so the policy is due again.
                // A string Version cannot parse throws and ends in the catch, giving false.
                return currentAppversion <= lastPrivacyPolicyVersionShown;
            }
            catch (Exception e)
            {
                Log.Error("Error while checking HasRedPrivacyPolicyForCurrentVersion", e, "ErrorHasRedPrivacyPolicyForCurrentVersion01");
            }
            return false;
        }

        public virtual void SetHasRedPrivacyPolicyForCurrentVersion()
        {
            try
            {
                // Stores the exact version string that the check above later parses.
                AppSettings.LastPrivacyPolicyVersionShown = AppInfo.VersionString;
            }
            catch (Exception e)
            {
                Log.Error("Error while setting HasRedPrivacyPolicyForCurrentVersion", e, "ErrorHasRedPrivacyPolicyForCurrentVersion02");
            }
        }

        public virtual string GetPrivatePolicyBody()
        {
            try
            {
                var assembly = typeof(PrivacyPolicyService).GetTypeInfo().Assembly;
                // If no resource has this name the stream is null, the StreamReader constructor
                // throws, and the catch returns an empty string.
                Stream stream = assembly.GetManifestResourceStream("QCPRClassroom.PrivacyPolicy.privacyPolicy.htm");
                string text = "";
                using (var reader = new System.IO.StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }

                return text;
            }
            catch (Exception e)
            {
                Log.Error("Error while getting Privacy policy content", e, "ErrorHasReadPrivacyPolicyContentForCurrentVersion03");
                return string.Empty;
            }

        }
    }
}
