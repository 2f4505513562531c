/*
 * Backend environments, each tagged by a Description attribute holding a path segment that is only
 * available through reflection.
 */
using System.ComponentModel;

namespace QCPRClassroom.VirtualClassroom
{
    public enum VirtualClassroomEnvironments
    {
        [Description("/local")]
        Local,
        [Description("/devtest")]
        DevTest,
        [Description("/staging")]
        Staging,
        [Description("/prod")]
        Production
    }
}
