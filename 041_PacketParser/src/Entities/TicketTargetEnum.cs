namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of the sender or receiver of a ticket or description. Stored as a short (SourceType
    /// and DestinationType columns). The first four keep the numbers of EnTargetType, the older
    /// target kind of the ticket report. None is the unset value that the forms also write as
    /// default(TicketTargetEnum); Unknown and NotDefined are what the ticket checks test for "not
    /// chosen", so they stand for the same value.
    /// </summary>
    public enum TicketTargetEnum : short
    {
        [PersianName("نامشخص")] None = 0,
        [PersianName("تفصیل")] Tafsil = 1,
        [PersianName("کاربر")] Cashier = 2,
        [PersianName("دپارتمان")] Department = 3,
        Customer = 4,
        Person = 5,
        User = 6,
        Contact = 7,
        Public = 8,
        Employee = 9,
        Cheque = 10,
        BranchOperator = 11,
        CUSTOMER_ID = 12,
        PERSONAL = 13,
        USERS = 14,

        [PersianName("نامشخص")] Unknown = None,
        [PersianName("نامشخص")] NotDefined = None
    }
}
