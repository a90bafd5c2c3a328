namespace PacketParser.Entities;

/// <summary>
/// Licence packages. None is 0 for an unset value.
/// </summary>
public enum Package
{
    None = 0,
    Tolid = 1,
    HoghoghVaDastmozd = 2,
    BarCode = 3,
    Scale = 4,
    CallerId = 5,
    TamdideAccounting = 6,
    Accounting = 7,
    Special = 8,
    TamdideScale = 9,
    TamdideHozor = 10,
    baje = 11,
    // The two answers Client (028) reads from the lock server: the lock itself and the base program.
    Lk = 12,
    Base = 13,
    // The add-on packages the licence activators (EntityCache LkService) check one by one.
    aghsat = 14,
    VoiceCall = 15,
    Tax = 16,
    ProductSerial = 17,
    ProductDepot_Pishrafteh = 18,
    MultiCurrency = 19,
    Cheque_Khazane = 20,
    CustomerClub = 21,
    Attendance = 22,
    Hozoor = 23,
    Department = 24,
    // The code sets a licence client sends (LkClientBusiness): all codes at once, the special code, and Mozuni.
    ActiveAll = 25,
    SpecialActiveCode = 26,
    Mozuni = 27,
    // Packages JallaLio's serial checks (SoftWareSerial, EmbededSerial) name.
    ADjust = 28,
    Akva = 29,
    Demo = 30,
    Embedded_Enz = 31,
    Embedded_Esra = 32,
    Enz = 33,
    Era = 34,
    Espresso = 35,
    Esra = 36,
    Gladius = 37,
    Jfs = 38,
    Solomon = 39,
    Tiara = 40,
    Unknown = 41,
    // Packages the desktop licence screens (028 JALLEDEX, 029 FormCustom) name.
    Vafi = 42,
    Sandogh = 43,
    Anbar = 44,
    LkServices = 45,
    AccountingBackup = 46,
    NPAcc = 47,
    NPVoice = 48,
    NPARM = 49,
    MizanKol = 50,
    HozorOfflineWeb = 51,
    // The two edition packages the Baje access set of AccountingDal (clsBajeLevel1) checks.
    نسخه_فرهنگی = 52,
    نسخه_حرفه_ای = 53,
    // The services add-on whose code ServiceLkActivatorBusiness (EntityCache) asks for.
    Service = 54,
    // The sales package whose licence expiry the dashboard shows.
    Forosh = 55,
}
