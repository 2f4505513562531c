/*
 * Maps each virtual classroom environment to its base URL. The URLs are kept as string constants
 * in VirtualClassroomEnvironmentsUrl.
 */
namespace QCPRClassroom.VirtualClassroom
{
    public class EnvironmentsToUrlResolver
    {
        public static string ResolveEnvironmentsToUrl(VirtualClassroomEnvironments environments)
        {
            switch (environments)
            {
                case VirtualClassroomEnvironments.DevTest:
                    return VirtualClassroomEnvironmentsUrl.DevTest;
                case VirtualClassroomEnvironments.Local:
                    return VirtualClassroomEnvironmentsUrl.Local;
                case VirtualClassroomEnvironments.Staging:
                    return VirtualClassroomEnvironmentsUrl.Staging;
                case VirtualClassroomEnvironments.Production:
                    return VirtualClassroomEnvironmentsUrl.Production;
                // Reached by any value without its own case, such as an int cast to the enum
                // outside its named members, so unknown values resolve to the Staging URL.
                default:
                    //fallback to Staging
                    return VirtualClassroomEnvironmentsUrl.Staging;
            }
        }
    }

    /// <summary>
    /// Because these are const, their strings are copied into calling code at compile time. Callers
    /// built separately keep the old values until they are rebuilt.
    /// </summary>
    public class VirtualClassroomEnvironmentsUrl
    {
        public const string Local = "http://192.168.0.1:5000";
        public const string DevTest = "https://dev.training-web.example";
        public const string Staging = "https://staging.training-web.example";
        public const string Production = "https://app.training-web.example";
    }    
}
