/*
 * Int-backed login and setup steps numbered 0 to 13 with no gaps, from SelectFiscalYear at 0 to
 * WellCome at 13.
 */
namespace PacketParser.Entities
{
    public enum EnLoginStep : int
    {
        SelectFiscalYear = 0,
        CompanyMain = 1,
        FiscalYearMain = 2,
        SelectCashier = 3,
        LockServiceSetting = 4,
        SqlEngineSetting = 5,
        LocalSetting = 6,
        BackUp = 7,
        ExchangeKey = 8,
        ConnectionString = 9,
        RestoreCompany = 10,
        ChangeLocation=11,
        ApplicationType=12,
        WellCome = 13,
    }
}
