namespace PayamakSettings.NotifyEvent
{
    /// <summary>
    /// The SMS program's notice event (ReadSettings.OnDisconnected): source plus EventArgsNotify.
    /// </summary>
    public delegate void EventNotification(object source, EventArgsNotify e);
}
