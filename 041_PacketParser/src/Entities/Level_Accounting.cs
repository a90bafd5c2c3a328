namespace PacketParser.Entities;

/// <summary>
/// Accounting licence levels. Values 0 to 2 and the tiers from 1000 up occupy separate ranges.
/// </summary>
public enum Level_Accounting
{
    none = 0,
    NotSet = none,
    LkIsDissconnected = 1,
    Activating = 2,
    ForoshgahiSade = 1000,
    ForoshgahiMotavaset = 2000,
    ForoshgahiPishrafteh = 3000,
    Jame = 10000,
    // Levels the desktop licence checks (028 JALLEDEX, 029 FormCustom) name.
    NotStart = 3,
    Tarh = 4,
    Forush = 5,
    Restricted = 6,
    Standard = 7,
    Average = 8,
    Standard_Plus = 9,
    Complete = 11,
    Hesabdari = 12,
    HesabOmoomi = 13,
    HesabJame = 14,
    HesabJameAdvance = 15,
    AutomationAdari = 16,
    Inactive5000 = 5000,
    // Levels the data-collector access check (015 DataCollectorDataParser) names.
    lbl3Try = 17,
    Gheymat_License = 18,
    All = 19,
    // Levels the products window's menus (033 FrmProductMain.GetPermissionAsync) name.
    DemoMode = 20,
    Store = 21,
    SmallRepair = 22,
    // The main window waits while the licence check reports that its data is still being read.
    DataInevitable = 23,
    // Activation states the bank-transfer window (033 frmHavale) reads before it offers the wage.
    Checking = 24,
    NoPermissionToThisRequest = 25,
    Expired = 26,
    SoftwareIsNotActive = 27,
    NeedToPayToTellNumber = 28,
    // Levels the invoice line window (033 FrmFactorDetail.LoadData.cs) limits its boxes by.
    CommercialPlus = 29,
    Premium = 30,
}
