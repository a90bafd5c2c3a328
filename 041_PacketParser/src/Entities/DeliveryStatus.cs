namespace PacketParser.Entities
{
    /// <summary>
    /// Delivery state of a sent SMS, kept as a short in the DeliveryST column; the values other
    /// than Unknow are the numbers the providers report and are kept as they come.
    /// </summary>
    public enum DeliveryStatus : short
    {
        [PersianName("نامشخص")] Unknow = 0
    }
}
