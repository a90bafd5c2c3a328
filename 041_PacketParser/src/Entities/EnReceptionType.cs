namespace PacketParser.Entities
{
    /// <summary>
    /// The kind of document a date filter box (UCDate.SanadType) is set up for: SanadAccount, the accounting
    /// vouchers of the voucher report's filter.
    /// </summary>
    public enum EnReceptionType : short
    {
        SanadAccount = 1
    }
}
