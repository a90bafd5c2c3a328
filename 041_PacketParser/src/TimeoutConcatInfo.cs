namespace PacketParser
{
    /// <summary>
    /// Common waiting times in milliseconds, for semaphore guards and cancellation sources.
    /// </summary>
    public static class TimeoutConcatInfo
    {
        public const int TimeOut1Minute = 60 * 1000;
    }
}
