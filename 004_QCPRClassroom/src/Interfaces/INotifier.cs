namespace QCPRClassroom.Interfaces
{
    /// <summary>
    /// Sends a notification that the message hub later confirms.
    /// </summary>
    public interface INotifier
    {
        void Notify();

        /// <summary>
        /// Attention !! Should be called from the Message hub only
        /// </summary>
        void Confirmed();
    }
}
