using FormCustom;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// Base of the login wizard's step forms (frm02_CompanyMain, frm05_WellCome, frm10_ApplicationType,
    /// frm11_ExchangeKey, frm12_InitialConnectionString): each step reports what the user did through
    /// the FiscalYearHolder of the login form that hosts it.
    /// </summary>
    public class frmWizardBaseFrom : AccountingBaseForm
    {
        public FiscalYearHolder FiscalYear { get; }

        public frmWizardBaseFrom(string contextGuid, FiscalYearHolder holder) : base(contextGuid)
        {
            FiscalYear = holder;
        }
    }
}
