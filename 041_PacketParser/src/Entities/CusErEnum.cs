using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>The customer errors of an invoice, each with the message shown for it.</summary>
    public enum CusErEnum : short
    {
        [PersianName("مشتری انتخاب نشده است")] CustomerNotSelect = 1,
    }
}
