namespace PacketParser.TransferLayer.Waiters.Setting
{
    /// <summary>
    /// Waiter time-out units in milliseconds; callers multiply them, e.g. Minutely * 5.
    /// </summary>
    public enum WaiterTimer
    {
        Minutely = 60 * 1000
    }
}
