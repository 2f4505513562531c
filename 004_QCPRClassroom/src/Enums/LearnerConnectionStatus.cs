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
        Disconnected,
        // Other names the view models use: OnLine, good and Idle mean None, the quiet state the
        // connection banner returns to two seconds after Connected.
        OnLine = None,
        good = None,
        Idle = None
    }
}
