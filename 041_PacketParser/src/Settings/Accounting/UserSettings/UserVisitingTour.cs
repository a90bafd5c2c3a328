namespace PacketParser.Settings.Accounting.UserSettings
{
    /// <summary>
    /// Visiting tour options.
    /// </summary>
    public class UserVisitingTour
    {
        /// <summary>
        /// فاکتورهاي موقت تهيه گردد
        /// </summary>
        public bool IsTempFactor { set; get; }
    }
}
