using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    /// <summary>
    /// The kiosk's sign-in with a number typed on its keypad: the customer's subscription code (Code, the customer's
    /// code) or mobile number (Mobile, the person its numbers name). A match closes the window with OK and the
    /// customer's Guid; an unknown number shows a message and the window stays open.
    /// </summary>
    public partial class frmKioskLoginWithNumber : AccountingBaseForm
    {
        public AuthenticationType Type { get; }
        /// <summary>The customer signed in; Guid.Empty until a sign-in succeeds. It is still read after Dispose.</summary>
        public Guid CustomerGuid { get; private set; }

        public frmKioskLoginWithNumber(string contextGuid, AuthenticationType type) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Type = type;
                lblTitle.Text = $"[{PacketParser.Utilities.GetDisplay(type)}]";
                foreach (var key in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "←", "0", "C" })
                    AddKey(key);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void AddKey(string text)
        {
            var key = new Button
            {
                Text = text,
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.White,
                ForeColor = Color.Black,
                Font = new Font("PeydaWeb Black", 20F, FontStyle.Bold)
            };
            key.Click += (s, e) =>
            {
                if (text == "C")
                    txtNumber.Text = "";
                else if (text == "←")
                    txtNumber.Text = txtNumber.Text.Length > 0 ? txtNumber.Text.Substring(0, txtNumber.Text.Length - 1) : "";
                else
                    txtNumber.Text += text;
            };
            pnlKeys.Controls.Add(key);
        }

        private async Task<Guid> FindCustomerAsync(string number)
        {
            if (Type == AuthenticationType.Mobile)
                return (await TafsilNumberBusiness.GetModelAsync(ContextGuid, number))?.Guid ?? Guid.Empty;
            return (await CusBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToLong(number)))?.Guid ?? Guid.Empty;
        }

        private async void lblOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (PacketParser.Utilities.ParseToLong(txtNumber.Text) <= 0)
                {
                    lblMessage.Text = $"لطفا {PacketParser.Utilities.GetDisplay(Type)} را وارد نمایید";
                    return;
                }
                CustomerGuid = await FindCustomerAsync(txtNumber.Text.Trim());
                if (CustomerGuid == Guid.Empty)
                {
                    lblMessage.Text = $"مشتری با این {PacketParser.Utilities.GetDisplay(Type)} یافت نشد";
                    return;
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void lblBack_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
