/// <summary>
/// ListPrint is set to 1, so the default zero matches no member.
/// </summary>
public enum STIType_SiteManagement : short
{
    ListPrint = 1,
}

namespace AccountingUi.SiteManagement.Classess
{
    public enum PrintType
    {
        FRMContactUS,
        FRMNewsMain,
        FRMScripsConsole,
    }
}
