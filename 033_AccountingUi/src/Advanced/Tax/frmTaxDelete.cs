/*
 * Cancels a previously sent invoice at the tax service. The select button opens an invoice filter
 * dialog and loads the chosen invoice's report into Order, which is state shared with the send
 * button. The send button checks that an invoice and a 22-character unique id are present, then
 * submits the invoice with the Delete subject.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Filter_Forms;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.Advanced.Tax;

public partial class frmTaxDelete : AccountingBaseForm
{
    /// <summary>
    /// Set on the first Dispose call so that later calls return early, since Escape and FormClosed
    /// can both lead to Dispose.
    /// </summary>
    private bool _isDisposed;
    public bool IsDisposed => base.IsDisposed || _isDisposed;

    public OrderReportBusiness Order { get; private set; }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            // Errors during disposal are logged and not rethrown.
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    public frmTaxDelete(string contextGuid) : base(contextGuid) => InitializeComponent();
    private void frmTaxUnits_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Close raises FormClosed, which already calls Dispose(true); the Dispose call
                // that follows hits the _isDisposed guard.
                Close();
                Dispose();
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void frmTaxUnits_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

    private async void btnSelectAnbarGardaniEkhtetamiye_Click(object sender, EventArgs e)
    {
        try
        {
            FRMFilterFactor Form = new(ContextGuid);
            if (await Form.ShowAsync(this) == DialogResult.OK)
            {
                // Only the first selected item is used; no selection gives Guid.Empty, which
                // leaves Order and txtOrder unchanged.
                Guid guid = Form.SelectedItems?.FirstOrDefault()?.Guid ?? Guid.Empty;
                if (guid != Guid.Empty)
                {
                    Order = await OrderBusiness.GetReportAsync(ContextGuid, guid);
                    // If the lookup returns null, Order is cleared but txtOrder keeps its old
                    // text.
                    if (Order != null) txtOrder.Text = $"{PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(Order.FactorType) ?? "")} {PacketParser.Utilities.GetTranslate("شماره")}{PacketParser.Utilities.GetTranslate($"{Order.Id2}")}";
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async void btnOk_Click(object sender, EventArgs e)
    {
        ReturnedSaveFuncInfo res = new();
        try
        {
            // Every check runs so that all problems are gathered; an empty box adds both the
            // empty-id and length errors.
            if (Order == null) res.AddError(PacketParser.Utilities.GetTranslate("صورت حسابی جهت ابطال انتخاب نشده است"));
            if (string.IsNullOrEmpty(txtTaxOrderId.Text)) res.AddError(PacketParser.Utilities.GetTranslate("شناسه یکتای صورت حساب معتبر نمی باشد"));
            if (txtTaxOrderId.Text.Length != 22) res.AddError(PacketParser.Utilities.GetTranslate("شناسه یکتای صورت حساب باید 22 کاراکتر باشد"));
            // Order is non-null here because its absence adds an error; the invoice's own Date is
            // sent.
            if (!res.HasError) res.AddReturnedValue(await OrderBusiness.SendOrdersToTaxServiceAsync(ContextGuid, new[] { Order }, EnTaxInvoiceSubject.Delete, txtTaxOrderId.Text, Order.Date));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // The exception goes into res so the finally block displays it.
            res.AddReturnedValue(ex);
        }
        finally
        {
            // On success only the id box is cleared; Order stays selected.
            if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res);
            else
            {
                txtTaxOrderId.Text = "";
            }
        }
    }

}
