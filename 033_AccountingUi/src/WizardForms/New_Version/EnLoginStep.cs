/*
 * Twelve login and setup steps with explicit values 0 to 11. SelectFiscalYear is 0, so it is also
 * the enum's default value.
 */
namespace AccountingUi.WizardForms.New_Version
{
    public enum EnLoginStep
    {
        SelectFiscalYear = 0,
        CompanyMain = 1,
        FiscqalYearMain = 2,
        SelectCashier = 3,
        LockServiceSetting = 4,
        SqlEngineSetting = 5,
        LocalSetting = 6,
        BackUp = 7,
        ExchangeKey = 8,
        ConnectionString = 9,
        RestoreCompany = 10,
        ChangeLocation = 11
    }
}
