using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  /// <summary>
  /// Voucher types with no zero member, so a default value matches no named type.
  /// </summary>
  public enum SanadType : short
  {
    [PersianName("افتتاحیه")]
    Eftetahiye = 1,

    [PersianName("عادی")]
    Movaghat = 2,

    [PersianName("سود و زیانی")]
    CostAndBenefit = 3,

    [PersianName("اتومات")]
    Automatic = 4,

    /// <summary>
    /// Code 5 is not used, so Ekhtetamiye is 6.
    /// </summary>
    [PersianName("اختتامیه")]
    Ekhtetamiye = 6,

    [PersianName("پیش نویس")]
    Note = 7,
  }
}
