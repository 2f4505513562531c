namespace QCPRClassroom.Controls.ClassroomLayout
{
    /// <summary>
    /// Direction in which the classroom grid lays out manikins.
    /// </summary>
    public enum GridOrientation
    {
        Horizontal,
        Vertical,
        // Other names the view models use for the same values.
        Landscape = Horizontal,
        Portrait = Vertical
    }
}
