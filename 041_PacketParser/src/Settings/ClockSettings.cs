namespace PacketParser.Settings
{
    /// <summary>
    /// The clock tolerance is in seconds. Periodic checking stays enabled unless the disable flag
    /// is set.
    /// </summary>
    public class ClockSettings
    {
         public int ExactitudeSecond { get; set; } //دقت عمل ساعت به ثانیه
         public bool DisableAutoCheck { get; set; } //عدم بررسی دوره ای ساعت
    }
}
