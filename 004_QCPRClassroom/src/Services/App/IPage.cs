namespace QCPRClassroom.Services.App
{
    /// <summary>
    /// Marks the app's pages (PageBase); it asks for no members.
    /// </summary>
    public interface IPage
    {
    }
}
