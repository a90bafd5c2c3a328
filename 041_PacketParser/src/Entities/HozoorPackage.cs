namespace PacketParser.Entities
{
    /// <summary>
    /// Attendance software package of a licence. The activation codes of each level are made with
    /// None, NotSpecified, NoPackage or default(HozoorPackage) in different parts and must come
    /// out equal, so those names stand for one value; the SMS code lists use Standard and Normal
    /// in the same place.
    /// </summary>
    public enum HozoorPackage : short
    {
        [PersianName("نامشخص")] None = 0,
        [PersianName("استاندارد")] Standard = 1,
        [PersianName("حضور و غیاب")] Hozoor = 2,
        [PersianName("ساده")] Lite = 3,
        [PersianName("باشگاه ورزشی")] Sport = 4,

        [PersianName("نامشخص")] NotSpecified = None,
        [PersianName("نامشخص")] NoPackage = None,
        [PersianName("استاندارد")] Normal = Standard,
        [PersianName("استاندارد")] Basic = Standard
    }
}
