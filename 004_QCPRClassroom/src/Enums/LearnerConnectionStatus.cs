namespace QCPRClassroom.Enums
{
    /// <summary>
    /// Learner link state, reported through LearnerConnectionStatusArgs.
    /// </summary>
    public enum LearnerConnectionStatus
    {
        None,
        Connecting,
        Connected,
        Reconnect,
        Reconnecting,
        Reconnected,
        Disconnected
    }
}
