/*
 * Lets the user pick a tax invoice subject (sell, edit, delete or back-sell), a reference invoice
 * id and, for edit or delete, an issue date and time; the caller reads Subject, BaseTaxOrderId and
 * TaxBillingDate after DialogResult is OK. The constructor stores the initial subject and starts
 * SetAccessAsync on a thread-pool thread. That method loads the current user, waits for the window
 * handle, then moves onto the UI thread to enable options by access rights and preselect the
 * subject. Confirm copies the checked option into the properties, while cancel or Escape closes
 * with Cancel. FormClosed calls Dispose, which a flag keeps from running twice.
 */
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.factor
{
    public partial class frmOrderSubject : AccountingBaseForm
    {
        #region Dispose

        /// <summary>
        /// Set at the start of Dispose so later calls return early; also feeds IsDisposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Hides the base property so the background access task sees the form as gone as soon as
        /// Dispose begins, not only after base disposal finishes.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || this._isDisposed;


        #endregion

        /// <summary>
        /// Starts as the constructor argument and is overwritten on confirm with the checked
        /// option's subject.
        /// </summary>
        public EnTaxInvoiceSubject Subject { get; private set; }

        /// <summary>
        /// Taken from the reference id box on confirm; it is an empty string when Sell is chosen.
        /// </summary>
        public string BaseTaxOrderId { get; private set; }

        /// <summary>
        /// Built on confirm from the chosen calendar date plus the hour and minute spinners, with
        /// seconds set to zero.
        /// </summary>
        public DateTime TaxBillingDate { get; private set; }

        /// <summary>
        /// Runs off the UI thread. If either lookup yields null, it throws, the error is logged,
        /// and the designer defaults stay (edit disabled, the other options enabled).
        /// </summary>
        private async Task SetAccessAsync(CancellationToken token = default)
        {
            try
            {
                var user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)
                                 ?? throw new Exception("Current Cashier is null"))
                                 .GetUserAsync(token)
                             ?? throw new Exception("Current User is null");

                //منتظر میمــانیــم تا فرم کاملاً بارگذاری شده و هندل آن ایجاد شود
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke needs a window handle; the delay
                    // itself ignores the token, so the checks after it end the loop.
                    await Task.Delay(100);
                    //اگر فرم بسته شد سایر عملیات‌ها کنسل می‌شوند
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // Queues the control changes onto the UI thread, because controls must not be
                // changed from the thread-pool thread this method runs on.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        rbtnSell.Enabled = user.UserAccess.TaxService.SendSellSubject;
                        rbtnBackSell.Enabled = user.UserAccess.TaxService.SendBackSellSubject;
                        rbtnEdit.Enabled = user.UserAccess.TaxService.SendEditSubject;
                        rbtnDelete.Enabled = user.UserAccess.TaxService.SendDeleteSubject;

                        // The initial subject's option is checked only if the user may send it;
                        // otherwise nothing is checked and confirm does nothing until an enabled
                        // option is picked.
                        switch (Subject)
                        {
                            case EnTaxInvoiceSubject.Sell:
                                if (rbtnSell.Enabled)
                                {
                                    rbtnSell.Checked = true;
                                }

                                break;
                            case EnTaxInvoiceSubject.Edit:
                                if (rbtnEdit.Enabled)
                                {
                                    rbtnEdit.Checked = true;
                                }

                                break;
                            case EnTaxInvoiceSubject.Delete:
                                if (rbtnDelete.Enabled)
                                {
                                    rbtnDelete.Checked = true;
                                }

                                break;
                            case EnTaxInvoiceSubject.BackSell:
                                if (rbtnBackSell.Enabled)
                                {
                                    rbtnBackSell.Checked = true;
                                }

                                // For back-sell, sell and edit are disabled whatever the access
                                // rights, so only delete and back-sell can be chosen.
                                rbtnEdit.Enabled = rbtnSell.Enabled = false;
                                break;
                            default:
                                // An unlisted subject leaves here, skipping the confirm-button
                                // check and the field defaults below.
                                return;
                        }


                        if ((!rbtnSell.Enabled && !rbtnEdit.Enabled && !rbtnDelete.Enabled && !rbtnBackSell.Enabled))
                        {
                            btn_sabt.Enabled = false;
                        }

                        // A reference id applies to every subject but sell; the date panel applies
                        // only to delete and edit, matching rbtnSell_CheckedChanged.
                        txtBaseTaxOrderId.Enabled = Subject != EnTaxInvoiceSubject.Sell;
                        pnlBillingDate.Enabled = Subject == EnTaxInvoiceSubject.Delete || Subject == EnTaxInvoiceSubject.Edit;

                        // The date box shows no time, so the current hour and minute go into the
                        // separate spinners.
                        txtBillingDate.MiladiDate = DateTime.Now;
                        txtBillingHour.Value = DateTime.Now.Hour;
                        txtBillingMin.Value = DateTime.Now.Minute;
                    }
                    catch (Exception ex1)
                    {
                        Log.Error(ex1, "");
                    }

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Repeated calls, such as FormClosed followed by the framework's own disposal, are no-ops;
        /// errors are logged rather than rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed)
                {
                    return;
                }
                this._isDisposed = true;

                this.components?.Dispose();

                base.Dispose(disposing);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmOrderSubject(string contextGuid, EnTaxInvoiceSubject subject) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Subject = subject;

                // Started without a token, so stopping it depends on the IsDisposed checks inside
                // SetAccessAsync.
                Task.Run(() => SetAccessAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmOrderSubject_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing here sets the flag that makes any pending access update return without
            // touching controls.
            Dispose(true);
        }

        private void frmOrderSubject_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape and F5 act as the two buttons, as their captions show.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btn_sabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_sabt_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Radio grouping allows at most one match. If none is checked, or the checked one
                // is a subject the user may not send (disabled), the dialog stays open.
                if (!(rbtnSell.Checked && rbtnSell.Enabled) && !(rbtnEdit.Checked && rbtnEdit.Enabled) &&
                    !(rbtnDelete.Checked && rbtnDelete.Enabled) && !(rbtnBackSell.Checked && rbtnBackSell.Enabled)) return;
                // Radio grouping lets at most one of these match, so at most one assignment runs.
                if (rbtnSell.Checked)
                {
                    Subject = EnTaxInvoiceSubject.Sell;
                    // Clearing the box makes BaseTaxOrderId empty for sell, even if text was typed
                    // while another option was checked.
                    txtBaseTaxOrderId.Text = "";
                }
                if (rbtnEdit.Checked)
                {
                    Subject = EnTaxInvoiceSubject.Edit;
                }
                if (rbtnDelete.Checked)
                {
                    Subject = EnTaxInvoiceSubject.Delete;
                }
                if (rbtnBackSell.Checked)
                {
                    Subject = EnTaxInvoiceSubject.BackSell;
                }

                BaseTaxOrderId = txtBaseTaxOrderId.Text;
                // Example: date 4 July 2024, hour 9, minute 5 gives 2024-07-04 09:05:00. The value
                // is built for every subject, even when the date panel is disabled.
                TaxBillingDate = new DateTime(txtBillingDate.MiladiDate.Year, txtBillingDate.MiladiDate.Month, txtBillingDate.MiladiDate.Day, (int)txtBillingHour.Value, (int)txtBillingMin.Value, 0);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by all four options; each change works out again which inputs apply.
        /// </summary>
        private void rbtnSell_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                txtBaseTaxOrderId.Enabled = !rbtnSell.Checked;
                pnlBillingDate.Enabled = rbtnDelete.Checked || rbtnEdit.Checked;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtBaseTaxOrderId_Enter(object sender, EventArgs e)
        {
            // Shows focus with the configured color; Leave resets the box to white.
            txtBaseTaxOrderId.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void txtBaseTaxOrderId_Leave(object sender, EventArgs e)
        {
            txtBaseTaxOrderId.BackColor = Color.White;
        }

        private void txtBillingMin_Enter(object sender, EventArgs e)
        {
            try
            {
                // Shared by the hour and minute spinners, so the control comes from sender; any
                // other sender is ignored.
                if (sender is not NumericUpDown txt) return;

                txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtBillingMin_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is not NumericUpDown txt) return;

                // Returns the spinner to white, undoing the focus color set on Enter.
                txt.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
