using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Progress of a service receipt, from taking the item in to handing it back, or its
    /// cancellation.
    /// </summary>
    public enum ResidState : short
    {
        [PersianName("پذیرش شده")]
        Received = 0,

        [PersianName("در حال انجام")]
        InProgress = 1,

        [PersianName("آماده تحویل")]
        Ready = 2,

        [PersianName("تحویل شده")]
        Delivered = 3,

        [PersianName("لغو شده")]
        Canceled = 4,
    }
}
