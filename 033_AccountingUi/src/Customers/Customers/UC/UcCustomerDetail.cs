using System.Windows.Forms;
using AccountingUi.EntitiesForDisplay;

namespace AccountingUi.Customers.Customers.UC
{
    /// <summary>The current person of the persons list at a glance: code, name, group, balance and address.</summary>
    public class UcCustomerDetail : UserControl
    {
        private readonly Label _text;

        public UcCustomerDetail()
        {
            _text = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.TopRight };
            Controls.Add(_text);
        }

        /// <summary>Shows that person (nothing where null).</summary>
        public void SetCustomer(CustomerCompactForDisplay customer)
        {
            if (customer == null)
            {
                _text.Text = "";
                return;
            }
            string T(string s) => PacketParser.Utilities.GetTranslate(s);
            _text.Text = $"{T("کد")}: {customer.Code}\n{T("نام")}: {customer.FullName}\n{T("گروه")}: {customer.GroupName}\n" +
                         $"{T("مانده")}: {customer.Account:N0}\n{T("آدرس")}: {customer.CusComapct?.Address1}";
        }
    }
}
