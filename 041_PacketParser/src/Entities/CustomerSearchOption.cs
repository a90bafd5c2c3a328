using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Customer fields a search looks in. All uses every field enabled in the settings; Special
    /// limits it to code, name and family.
    /// </summary>
    public enum CustomerSearchOption : short
    {
        [PersianName("همه موارد")]
        All = 0,

        [PersianName("کد، نام و نام خانوادگی")]
        Special = 1,

        [PersianName("کد")]
        Code = 2,

        [PersianName("نام خانوادگی")]
        Family = 3,

        [PersianName("آدرس")]
        Add1 = 4,
    }
}
