namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of a pending request queued from a WordPress shop, stored as a byte.
    /// </summary>
    public enum WooRequestType : byte
    {
        فعال_سازی_شخص = 0,
        ذخیره_فاکتور = 1,
        حذف_شخص = 2,
    }
}
