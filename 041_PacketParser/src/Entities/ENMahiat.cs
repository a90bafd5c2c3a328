using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Nature of an account: a debit-only or credit-only account may not end up on the other side;
    /// Debit_Credit allows both and is what the default chart uses.
    /// </summary>
    public enum ENMahiat : short
    {
        [PersianName("بدهکار / بستانکار")]
        Debit_Credit = 0,

        [PersianName("بدهکار")]
        Bedehkar = 1,

        [PersianName("بستانکار")]
        Bestankar = 2,

        /// <summary>
        /// Other names used by callers for the same natures.
        /// </summary>
        [PersianName("بدهکار / بستانکار")]
        Moeenan = Debit_Credit,

        [PersianName("بدهکار / بستانکار")]
        HesabDefault = Debit_Credit,

        [PersianName("بدهکار")]
        Bed = Bedehkar,

        [PersianName("بستانکار")]
        Bes = Bestankar,

        // Natures of an item (goods, services, capital goods) offered by MahiatBusiness.
        [PersianName("کالا")]
        Kala = 3,

        [PersianName("خدمات")]
        Khadamat = 4,

        [PersianName("جنس سرمایه ای")]
        Jense_Sarmayei = 5,
    }
}
