/*
 * Loads active customers for a context, splits them by balance into zero, positive and negative
 * groups, and posts their counts and sums to the labels on the UI thread. Clicking a title raises
 * OnCustomerSelected with zero for the all and zero-balance titles, or the sum read back from the
 * credit or debit label text.
 */
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC.Dashboard
{
    public partial class UcCustomerSummary : UserControl
    {
        public UcCustomerSummary()
        {
            InitializeComponent();
        }

        public event Action<decimal> OnCustomerSelected;

        public async Task InitAsync(string contextGuid)
        {
            try
            {
                var allCustomers = await CusCompactBusiness.GetAllAsync(contextGuid, EnSystem.IsPOS);
                allCustomers = allCustomers?.Where(q => q.Status);
                // With no active customers the labels keep whatever text they already show.
                if (allCustomers?.Any() != true)
                    return;

                // These queries are deferred, so each Count or Sum below enumerates allCustomers
                // again.
                var noneCountCustomers = allCustomers?.Where(q => q.Account == 0);

                var creditCustomers = allCustomers?.Where(q => q.Account > 0);
                var debitCustomers = allCustomers?.Where(q => q.Account < 0);

                // Label updates are queued to the control's thread; the outer try has already
                // returned when they run, so they need their own catch.
                BeginInvoke((Action)(() =>
                {
                    try
                    {
                        lblAllCount.Text = $"({allCustomers?.Count() ?? 0})";
                        lblBiHesabCount.Text = $"({noneCountCustomers?.Count() ?? 0})";

                        lblCreditCount.Text = $"({creditCustomers?.Count() ?? 0})";
                        lblCreditSum.Text = string.Format("{0:N0}", creditCustomers?.Sum(q => q.Account) ?? 0);

                        lblDebitCount.Text = $"({debitCustomers?.Count() ?? 0})";
                        // Debit balances are negative, so negating shows a positive total:
                        // balances -300 and -200 display "500".
                        lblDebitSum.Text = string.Format("{0:N0}", -(debitCustomers?.Sum(q => q.Account) ?? 0));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblAllTitle_Click(object sender, EventArgs e)
        {
            OnCustomerSelected?.Invoke(0);
        }

        private void lblNoneCountTitle_Click(object sender, EventArgs e)
        {
            OnCustomerSelected?.Invoke(0);
        }

        private void lblDebitTitle_Click(object sender, EventArgs e)
        {
            // Negating turns the displayed positive debit total back into a negative amount, so
            // "500" is raised as -500.
            OnCustomerSelected?.Invoke(-lblDebitSum.Text.ParseToDecimal());
        }

        private void lblCreditTitle_Click(object sender, EventArgs e)
        {
            OnCustomerSelected?.Invoke(lblCreditSum.Text.ParseToDecimal());
        }
    }
}
