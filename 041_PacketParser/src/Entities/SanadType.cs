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
    // Members EntityCache callers name.
    AnbarGardani = 8,
    AutoFromEkhtetam = 9,
    BardashtInternational = 10,
    Eslahiye = 11,
    EslahiyeEkhtetami = 12,
    Final = 13,
    RemindSanads = 14,
    SanadGhati = 15,
    SanadNabshe = 16,
    [PersianName("فرمول اقساط مشتری")]
    FormulaAghsaMoshtari = 17,
    Pettycash = 18,
    FurmSanadAwla = 19,
    [PersianName("دریافت")]
    Reception = 20,
    [PersianName("پرداخت")]
    Pardakht = 21,
    [PersianName("گروهی")]
    Grouping = 23,
    [PersianName("سند")]
    Sanad = 22,
    // Members JallaLio's voucher readers name.
    Checkpayable = 24,
    Checkreceivable = 25,
    Updateinvoice = 26,
    // A voucher whose lines are entered by hand and kept as its own articles (Document.ManualSanad).
    ManualVoucher = 27,
    // The day's vouchers, the filter's default in the moein ledger's date box.
    Daily = 28,
    // The time-attendance program's payroll voucher (063 DALNENORSanad.Sanad).
    RecivePayment = 29,
    // A draft not-move voucher built from attendance postings (033 CLSEditSanad.MapperAsync).
    NotMove = 30,
    // The stock-taking sheet kinds whose counts do not re-sync product serials (033 frmAnbarGardaniDetailNew):
    // the sheet carried over as opening stock and the permanent sheet.
    AnbarGardaniEntghali = 31,
    AnbarGardaniDaemi = 32,
    // The closing stock-taking sheet the fiscal-year transfer builds (033 frm11_Products), before it is final.
    WithoutFinalStatus = 33,
  }
}
