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
        // Other names the view models use: OnLine and good mean Connected, Idle means None.
        OnLine = Connected,
        good = Connected,
        Idle = None
    }
}
