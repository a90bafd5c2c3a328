using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Report a saved tick mark belongs to. NAN means no report was determined.
    /// </summary>
    public enum checkedTablReportType : short
    {
        [PersianName("نامشخص")]
        NAN = 0,

        [PersianName("گردش تفصیلی")]
        GardeshTafsilifi = 1,

        [PersianName("گردش تجمیعی")]
        GardeshTajmifi = 2,

        [PersianName("گردش معین")]
        GardeshMoeinifi = 3,

        [PersianName("بانک")]
        Bank = 4,

        [PersianName("صندوق")]
        Cash = 5,

        // The names the account-turnover report (033 FRMRPTGardeshPerson) uses for the gathered and the detail view.
        moein = GardeshTajmifi,
        tafzeli = GardeshTafsilifi,
    }
}
