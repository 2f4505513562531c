/*
 * Named file contract; IStorageManager.WriteFileAsync accepts only IFile items.
 */
namespace QCPRClassroom.Interfaces
{
    public interface IFile
    {
        string FileName { get; set; }
    }
}
