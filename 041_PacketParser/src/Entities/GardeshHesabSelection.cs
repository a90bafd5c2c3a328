namespace PacketParser.Entities
{
    /// <summary>
    /// Which dates a report's date filter covers (the SelectionType of the date controls).
    /// UCDate reads Full, Bazeye (between two dates), Askhar (one day) and BeforMonth (the last
    /// thirty turnovers); UcDateNew reads AllDate, InDate, BetweenDate and LastMovement. The
    /// members after them are the values the filter forms hand to their date control.
    /// </summary>
    public enum GardeshHesab : short
    {
        Null = 0,
        Full = 1,
        Bazeye = 2,
        Askhar = 3,
        BeforMonth = 4,
        AllDate = 5,
        InDate = 6,
        BetweenDate = 7,
        LastMovement = 8,
        All = 9,
        AlwaysOpenDoreh = 10,
        BankSandouq = 11,
        Custom = 12,
        CustomrNow = 13,
        DateBased = 14,
        Dates = 15,
        FiledUp = 16,
        Last30 = 17,
        Moeen = 18,
        Month = 19,
        None = 20,
        Period = 21,
        Tafsil = 22,
        ToDate = 23,
        Today = 24
    }
}
