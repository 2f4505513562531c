/*
 * Two layout choices for arranging stars: triangle or horizontal row.
 */
namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
    public enum StarAlignment
    {
        Triangle,
        Horizontal
    }
}
