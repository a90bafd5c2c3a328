namespace PacketParser.Filters
{
    /// <summary>
    /// Each flag chooses whether a kind of linked record is removed along with the order.
    /// </summary>
    public class OrderRemoveFilter
    {
        public bool IsDeleteReception { get; set; }
        public bool IsDeletePardakht { get; set; }
        public bool IsDeleteAghsat { get; set; }
        public bool IsDeleteTolid { get; set; }

        public OrderRemoveFilter()
        {
        }

        public OrderRemoveFilter(bool removeSanad)
        {
            RemoveSanad = removeSanad;
        }

        /// <summary>
        /// Whether the order's accounting voucher is removed with it (the default).
        /// </summary>
        public bool RemoveSanad { get; set; } = true;
    }
}
