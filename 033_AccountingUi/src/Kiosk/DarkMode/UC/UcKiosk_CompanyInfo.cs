using EntityCache.Business;
using Serilog;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.UC
{
    /// <summary>
    /// The kiosk screens' header: the company's title and logo, as the settings' company info holds them (the main
    /// window shows the same two).
    /// </summary>
    public partial class UcKiosk_CompanyInfo : UserControl
    {
        public UcKiosk_CompanyInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the company info and shows it; it may run on a pool thread, so the controls are set on the panel's
        /// own thread once it has a handle.
        /// </summary>
        public async Task InitAsync(string contextGuid)
        {
            try
            {
                var company = (await LocalSettingBusiness.GetSettingAsync(contextGuid)).CompanyInfo;
                Image logo = null;
                if (company.CompanyLogo != null)
                {
                    using (var stream = new MemoryStream(company.CompanyLogo))
                        logo = Image.FromStream(stream);
                }
                void Show()
                {
                    lblCompanyTitle.Text = company.CompanyTitle;
                    picLogo.Image = logo;
                }
                if (InvokeRequired)
                    BeginInvoke(new Action(Show));
                else
                    Show();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
