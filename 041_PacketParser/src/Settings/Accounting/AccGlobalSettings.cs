using PacketParser.Entities;
using Serilog;
using System;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// The accounting settings of one department, kept as one JSON value under the key that
    /// GetKeyName gives ("AccGlobalSettings"). Every part is created up front, so a value read
    /// from older JSON that lacks a part still has that part with its defaults.
    /// </summary>
    public class AccGlobalSettings
    {
        private const string KeyName = "AccGlobalSettings";

        public PrintSettings PrintSettings { get; set; } = new PrintSettings();
        public CompanySettings CompanyInfo { get; set; } = new CompanySettings();
        public ProductSettings Products { get; set; } = new ProductSettings();
        public SanadSettings Sanads { get; set; } = new SanadSettings();
        public CustomerSettings Customers { get; set; } = new CustomerSettings();
        public FactorSettings Factors { get; set; } = new FactorSettings();
        public SellSettings Sells { get; set; } = new SellSettings();
        public BuySettings Buy { get; set; } = new BuySettings();
        public KardexSettings Kardex { get; set; } = new KardexSettings();
        public OtherSettings Others { get; set; } = new OtherSettings();
        public AccCodeSetting CodeSetting { get; set; } = new AccCodeSetting();
        public PayamakSettings Payamak { get; set; } = new PayamakSettings();
        public AccAutoDescriptionSettings AutoDescription { get; set; } = new AccAutoDescriptionSettings();
        public CrmSettings CrmSetting { get; set; } = new CrmSettings();
        public Desc ReadyDes { get; set; } = new Desc();
        public MaliYearSettings MaliYearSettings { get; set; } = new MaliYearSettings();
        public DateAndTimePriodSettings DateAndTimePriod { get; set; } = new DateAndTimePriodSettings();
        public DepotSettings DepotSetting { get; set; } = new DepotSettings();
        public PcPossSettings PcPoss { get; set; } = new PcPossSettings();
        public TaxServiceSettings TaxService { get; set; } = new TaxServiceSettings();
        public InstallmentSetting Installments { get; set; } = new InstallmentSetting();
        public ReservationSetting Reservation { get; set; } = new ReservationSetting();
        public GeneralSettings General { get; set; } = new GeneralSettings();
        /// <summary>
        /// Where the call-centre (Issabel) service's hub listens, read by the main window and the
        /// service installer.
        /// </summary>
        public PacketParser.Issabel.SolvereneClientSettings Solverene { get; set; } = new PacketParser.Issabel.SolvereneClientSettings();
        public int Version { get; set; }

        /// <summary>
        /// The key the settings are stored under; <paramref name="prefix"/> goes in front of it
        /// (callers pass "" for the plain key).
        /// </summary>
        public static string GetKeyName(string prefix = "")
        {
            return (prefix ?? "") + KeyName;
        }

        /// <summary>
        /// Reads stored JSON. Empty or unreadable text gives the defaults, so a department that
        /// never saved its settings still gets a full object.
        /// </summary>
        public static AccGlobalSettings FromString(string data)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrWhiteSpace(data))
                    return new AccGlobalSettings();
                return Json.FromJson<AccGlobalSettings>(data) ?? new AccGlobalSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new AccGlobalSettings();
            }
        }

        public override string ToString()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return Json.ToStringJson(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }
}
