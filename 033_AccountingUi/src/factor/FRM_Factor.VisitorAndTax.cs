using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PayamakUi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
#if false // repeats TXTVisitor_TextChanged of FRM_Factor.ButtonHandlers.cs (the kept version); TaxOKAsync below joins the window
        private async void TXTVisitor_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The name lookup runs only when a representative account is set; otherwise the
                // label keeps its previous text.
                if ((_order?.B1TafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    TafsilBusiness visitor = await TafsilBusiness.GetAsync(ContextGuid, system, _order?.B1TafsilGuid ?? Guid.Empty, "", default(CancellationToken), "TXTVisitor_TextChanged", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
                    LBLVisitor.Text = visitor?.Name ?? "";
                }
                // Any text change marks the form as changed, whether or not a name was found.
                IsFormContentsChanged = true;
            }
            catch (Exception erorr)
            {
                Log.Error(erorr, "");
            }
        }
#endif

        /// <summary>
        /// Returns true when saving may go ahead, false when the user declines.
        /// </summary>
        private async Task<bool> TaxOKAsync()
        {
            using (new JaegerMonitor("TaxOKAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 60000))
            {
                try
                {
                    // Only buy, buy-back, sale and sale-back invoices are checked; any other
                    // document type passes without a prompt.
                    if (_order.FactorType != Document.BuyFactor && _order.FactorType != Document.BuyBack && _order.FactorType != Document.SaleFactor && _order.FactorType != Document.SaleBack)
                    {
                        return true;
                    }
                    List<decimal> taxPercents = new List<decimal>();
                    IReadOnlyList<OrderDetailBusiness> listKala = _order?.ListKala ?? new List<OrderDetailBusiness>();
                    foreach (OrderDetailBusiness item in listKala)
                    {
                        if (item == null)
                        {
                            continue;
                        }
                        // Each line's product is fetched one after another; a missing product is
                        // treated as not taxable.
                        ProductCompactBusiness product = await item.GetPrdInfoAsync(default(EnSystem), default(CancellationToken), "");
                        if (product == null || !product.IsTax)
                        {
                            continue;
                        }
                        decimal taxPercent = await product.GetTaxPercentAsync(default(CancellationToken), "");
                        taxPercents.Add(taxPercent);
                    }
                    // Taxable items whose tax percent is zero or below are ignored, so an invoice
                    // with only zero-percent products needs no tax amount.
                    decimal? firstTax = taxPercents?.Where(q => q > 0m).Select(q => (decimal?)q).FirstOrDefault();
                    if (!firstTax.HasValue)
                    {
                        return true;
                    }
                    // Only a positive amount counts as entered, so zero or a negative tax amount
                    // both lead to the confirmation prompt.
                    if (TXTTaxPrice.Value <= 0m)
                    {
                        return MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا فاکتور بدون مبلغ مالیات برارزش افزوده ثبت شود ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes;
                    }
                    return true;
                }
                catch (Exception erorr)
                {
                    Log.Error(erorr, "");
                }
                // An exception inside the check is logged and returns false, so the save is
                // refused rather than allowed.
                return false;
            }
        }
    }
}
