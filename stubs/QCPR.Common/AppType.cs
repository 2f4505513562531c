// Stand-in for QCPR.Common.AppType: the apps that can launch this one or be returned to.
namespace QCPR.Common
{
    /// <summary>
    /// An app that launches this one or that this one returns to.
    /// </summary>
    public enum AppType
    {
        /// <summary>The app of this name.</summary>
        QCPRApp,

        /// <summary>The app of this name.</summary>
        CADERM,

        /// <summary>The app of this name.</summary>
        CaderMInteractive,

        /// <summary>The app of this name.</summary>
        ClassroomHs,

        /// <summary>The app of this name.</summary>
        ClassroomDareInstructor,

        /// <summary>The app of this name.</summary>
        ClassroomBls,

        /// <summary>The app of this name.</summary>
        CcStudent
    }
}
