using EntityCache.Business;
using EntityCache.Business.Customers;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Kiosk.DarkMode.Forms
{
    /// <summary>
    /// The kiosk's sign-in with a password: a customer's card number and the card's password (Card), or the customer's
    /// user name and password (UserName). A match closes the window with OK and the customer's Guid; a miss shows a
    /// message and the window stays open.
    /// </summary>
    public partial class frmKioskLoginWithPassword : AccountingBaseForm
    {
        public AuthenticationType Type { get; }
        /// <summary>The customer signed in; Guid.Empty until a sign-in succeeds. It is still read after Dispose.</summary>
        public Guid CustomerGuid { get; private set; }

        public frmKioskLoginWithPassword(string contextGuid, AuthenticationType type) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Type = type;
                lblTitle.Text = $"[{PacketParser.Utilities.GetDisplay(type)}]";
                lblUserName.Text = type == AuthenticationType.Card ? "[شماره کارت]" : "[نام کاربری]";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>The card's customer where the card is active and its password matches; the customer of the user name and password otherwise.</summary>
        private async Task<Guid> FindCustomerAsync(string userName, string password)
        {
            if (Type == AuthenticationType.Card)
            {
                var card = await CusCardBusiness.GetAsync(ContextGuid, userName);
                return card != null && card.Status && card.Pass == password ? card.CusGuid : Guid.Empty;
            }
            return (await CusBusiness.GetByUserNameAsync(ContextGuid, userName, password))?.Guid ?? Guid.Empty;
        }

        private async void lblOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txtUserName.Text) || string.IsNullOrEmpty(txtPassword.Text))
                {
                    lblMessage.Text = $"لطفا {lblUserName.Text.Trim('[', ']')} و کلمه عبور را وارد نمایید";
                    return;
                }
                CustomerGuid = await FindCustomerAsync(txtUserName.Text.Trim(), txtPassword.Text);
                if (CustomerGuid == Guid.Empty)
                {
                    lblMessage.Text = "اطلاعات ورود صحیح نمی باشد";
                    txtPassword.Text = "";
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
