using FormCustom;
using FormCustom.Cache;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// Base of the login wizard's step forms (frm02_CompanyMain, frm05_WellCome, frm10_ApplicationType,
    /// frm11_ExchangeKey, frm12_InitialConnectionString): each step reports what the user did through
    /// the FiscalYearHolder of the login form that hosts it.
    /// </summary>
    public class frmWizardBaseFrom : AccountingBaseForm
    {
        private CacheContext _context;

        public FiscalYearHolder FiscalYear { get; }

        /// <summary>The context the step works in (the login's); it follows ContextGuid.</summary>
        public CacheContext Context
        {
            get => _context?.ContextGuid == ContextGuid ? _context : _context = new CacheContext(ContextGuid);
            set { _context = value; ContextGuid = value?.ContextGuid; }
        }

        public frmWizardBaseFrom(string contextGuid, FiscalYearHolder holder) : base(contextGuid)
        {
            FiscalYear = holder;
        }
    }
}
