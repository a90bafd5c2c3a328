namespace PacketParser.DefaultsCoding
{
    /// <summary>
    /// Which default records a new financial year takes over from the old one; the constructor's
    /// argument sets every part at once.
    /// </summary>
    public class TransferDefault
    {
        public TransferDefault()
        {
        }

        public TransferDefault(bool all)
        {
            Hesabs = all;
        }

        /// <summary>
        /// The chart of accounts (groups, kol, moein and tafsil accounts).
        /// </summary>
        public bool Hesabs { get; set; }
    }
}
