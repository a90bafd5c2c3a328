namespace PacketParser.Entities
{
    /// <summary>
    /// There is no member with value 1. The numbers may be stored, so they must be kept.
    /// </summary>
    public enum AccountingPackage : short
    {
        [PersianNameAttribute.PersianName("عمومی")]
        General = 0,

        [PersianNameAttribute.PersianName("پخش مواد غذایی")]
        Pakhsh = 2,

        // Names the activation code calls of 028 use: unset, and the north package.
        NorthPackage = 3,

        // The name the activation layer's SMS (034, SharedActivation.CLSSMS) gives the general package.
        Standard = General

    }
}
