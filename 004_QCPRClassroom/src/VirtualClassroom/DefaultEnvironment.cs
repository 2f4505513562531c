/*
 * Chooses the virtual classroom environment: Production when the platform release-status service
 * reports a production run, otherwise Staging. It returns that choice paired with its URL from
 * EnvironmentsToUrlResolver. The service is fetched from DependencyService on every call, so it
 * must be registered first.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.VirtualClassroom
{
    public static class DefaultEnvironment
    {
        public static Tuple<VirtualClassroomEnvironments, string> GetDefaultVirtualClassroomEnvironments()
        {
            VirtualClassroomEnvironments virtualClassroomEnvironments = VirtualClassroomEnvironments.Staging;

            var isRunningInProduction =
                !DependencyService.Get<Interfaces.IApplicationReleaseStatus>().IsNotRunningInProduction();
            
            if (isRunningInProduction)
            {
                virtualClassroomEnvironments = VirtualClassroomEnvironments.Production;
            }

            var virtualClassroomEnvironmentsUrl = EnvironmentsToUrlResolver.ResolveEnvironmentsToUrl(virtualClassroomEnvironments);
            return new Tuple<VirtualClassroomEnvironments, string>(virtualClassroomEnvironments, virtualClassroomEnvironmentsUrl);
        }

    }
}
