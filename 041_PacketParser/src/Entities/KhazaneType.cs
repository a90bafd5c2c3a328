using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  /// <summary>
  /// Cash-desk entry kinds stored as short. Zero means the kind was not set.
  /// </summary>
  public enum KhazaneType : short
  {
    [PersianName("تعیین نشده")]
    None = 0,
    [PersianName("نقدی")]
    Naghd = 1,
    [PersianName("حواله")]
    Havale = 2,
    [PersianName("چک مشتری")]
    ChequeM = 3,
    [PersianName("چک شخصی")]
    ChequeSh = 4,
    /// <summary>
    /// The two transfer kinds stay separate codes, one for the debit side and one for the credit
    /// side.
    /// </summary>
    [PersianName("انتقال بدهکاری")]
    EnteghalBed = 5,
    [PersianName("انتقال بستانکاری")]
    EnteghalBes = 6,
    /// <summary>
    /// Card-reader payments get their own code, 7, which follows the transfer codes.
    /// </summary>
    [PersianName("کارتخوان")]
    Poss = 7,
    // Members EntityCache callers name.
    Bank = 8,
    Bedehkar = 9,
    Bestankar = 10,
    Eshkhas = 11,
    PayChequeNPay = 12,
    ReceiptEmzaDaramadAmyl = 13,
    Shakhsi = 14,
    // The line kinds the treasury's date check (frmKhazaneChangeDate) compares with the document's date:
    // the person's line, the vendor's line and the card reader's commission.
    CustomerKhazane = 15,
    VndKhazane = 16,
    PuseCommission = 17,

  }
}
