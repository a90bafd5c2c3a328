namespace PacketParser.Entities
{
    /// <summary>
    /// Status of a WooCommerce order, in the order the shop lists them.
    /// </summary>
    public enum WooOrderStatus : short
    {
        Pending = 0,
        Processing = 1,
        OnHold = 2,
        Completed = 3,
        Cancelled = 4,
        Refunded = 5,
        Failed = 6,
    }
}
