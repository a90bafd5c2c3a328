/*
 * Lists ad platforms as short values 0 to 4, each with a PersianName label, plus All at 100.
 */
namespace PacketParser.Entities
{
    public enum AdvertiseType : short
    {
        [PersianNameAttribute.PersianName("دیوار")]
        Divar = 0,
        [PersianNameAttribute.PersianName("شیپور")]
        Sheypoor = 1,
        [PersianNameAttribute.PersianName("نیازکده")]
        NiazKade = 2,
        [PersianNameAttribute.PersianName("چت دیوار")]
        DivarChat = 3,
        [PersianNameAttribute.PersianName("نیازمندیها")]
        NiazmandyHa = 4,

        /// <summary>
        /// All lies outside the 0 to 4 run, so it matches no single platform value.
        /// </summary>
        [PersianNameAttribute.PersianName("همه")]
        All = 100,

    }
}
