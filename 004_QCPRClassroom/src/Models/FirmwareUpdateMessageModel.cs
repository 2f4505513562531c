/*
 * Holds a title and message text as a plain settable pair.
 */
namespace QCPRClassroom.Models
{
    public class FirmwareUpdateMessageModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
