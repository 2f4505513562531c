/*
 * Reports whether the app was installed by a package other than the two listed installer package
 * names.
 */
using QCPRClassroom.Interfaces;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.Droid.Services
{
    public class ApplicationReleaseStatus : IApplicationReleaseStatus
    {
        public bool IsNotRunningInProduction()
        {
            var approvedInstallationSources = new List<string>();
            approvedInstallationSources.Add("com.android.vending");
            approvedInstallationSources.Add("com.google.android.feedback");

            var installationSource = Platform.AppContext.PackageManager.GetInstallerPackageName(Platform.AppContext.PackageName);

            // A null installer name, as for a package installed without a recorded installer, also
            // counts as not production.
            return installationSource == null || !approvedInstallationSources.Contains(installationSource);
        }
    }

}
