/*
 * Declares no members, so it provides no keys to reference.
 */
namespace QCPRClassroom.Constants
{
    public class MessengerKeys
    {
    }
}
