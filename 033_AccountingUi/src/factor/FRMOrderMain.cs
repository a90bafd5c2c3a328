/*
 * Serves the order (factor) list form: it prints chosen factors, shows payment and print details
 * for the highlighted order, handles checkbox selection, and starts add, edit and cancel
 * operations. The grid's DGChecked column is the single source of which rows are chosen; printing,
 * the select button and the select-all, none and inverse menus all read or write it.
 * filter.FactorType drives which print template is used and whether payment details are loaded for
 * a row. Background work uses cancellation-token sources held in fields; each new request cancels
 * the previous source before creating a new one, most with a 60-second timeout, so only the latest
 * request keeps updating the UI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.factor.Sell;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using WeltaTix;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PrintV6;
using Serilog;
using Button = System.Windows.Forms.Button;
using CancellationTokenSource = System.Threading.CancellationTokenSource;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        /// <summary>
        /// Prints the checked rows, or every grid row when none is checked. Each factor is loaded,
        /// printed, then has its print count stamped with DateManagment.DateM. The finally block
        /// runs on every exit, including the early returns, so the print button always ends up
        /// enabled.
        /// </summary>
        private async Task Print_Factor_Factor()
        {
            try
            {
                DGrid.Focus();
                int selCount = 0;
                if (DGrid.RowCount == 0)
                    return;
                if (!BTN_PrintFactor.Enabled || !RB_BTNPrint.Visible)
                    return;
                BTN_PrintFactor.Enabled = false;
                // The (bool) cast expects every row to hold a non-null bool in DGChecked; a null
                // value throws, and the catch logs it.
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    if ((bool)DGrid[DGChecked.Index, i].Value == true)
                        selCount += 1;
                }
                // A confirmation prompt guards large batches. For example, 25 checked rows prompts
                // for 25; no checked rows in a 30-row grid prompts for 30; no checked rows in a
                // 15-row grid prints without asking.
                if (selCount > 20 || (selCount == 0 && DGrid.RowCount > 20))
                {
                    int FNumber = selCount == 0 ? DGrid.RowCount : selCount;
                    var message = PacketParser.Utilities.GetTranslate("مایل به چاپ ") + FNumber + PacketParser.Utilities.GetTranslate(" عدد فاکتور انتخاب شده هستید ؟");
                    // Button2 is the default, so pressing Enter on the prompt answers No and
                    // cancels the batch.
                    var result = MessageBox.Show(message, PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    if (result == DialogResult.No)
                        return;
                }

                // When any row is checked, only those rows are printed and the method returns, so
                // it never falls through to the print-all loop.
                if (selCount > 0)
                {
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        if ((bool)DGrid[DGChecked.Index, i].Value == true)
                        {
                            var factorGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                            var _order = await OrderBusiness.GetAsync(ContextGuid, factorGuid, filter.FactorType);
                            // PrintOneFactorAsync logs its own errors instead of throwing, so the
                            // print count below is still recorded after a print attempt that
                            // logged an error.
                            await PrintOneFactorAsync(factorGuid);
                            await _order.SetPrintCountAsync(DateManagment.DateM);
                        }
                    }
                    return;
                }
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    var factorGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                    var _order = await OrderBusiness.GetAsync(ContextGuid, factorGuid, filter.FactorType);
                    await PrintOneFactorAsync(factorGuid);
                    await _order.SetPrintCountAsync(DateManagment.DateM);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                BTN_PrintFactor.Enabled = true;
            }
        }

        /// <summary>
        /// Maps filter.FactorType to a report template, reads print settings from the current
        /// cashier, then previews or prints one factor. An unmapped document type throws
        /// ArgumentException, which the local catch logs, so callers never see a failure.
        /// </summary>
        private async Task PrintOneFactorAsync(Guid FactorGuid)
        {
            try
            {
                StiType? type = null;
                switch (filter.FactorType)
                {
                    case Document.HavalehSodoorFaktor:
                        type = PacketParser.Entities.StiType.HavalehFaktor;
                        break;
                    case Document.KharidFaktor:
                        type = PacketParser.Entities.StiType.KharidFaktor;
                        break;

                    case Document.MabadiFaktor:
                        type = PacketParser.Entities.StiType.MabadiFaktor;
                        break;
                    case Document.PishFaktor:
                        type = PacketParser.Entities.StiType.PishFactor;
                        break;
                    case Document.SodoorFaktor:
                        type = PacketParser.Entities.StiType.SodoorFaktor;
                        break;
                    case Document.TaghsimNobatKharid:
                        type = PacketParser.Entities.StiType.TaghsimNobatKharid;
                        break;
                    default:
                        break;
                }
                if (type == null)
                    throw new ArgumentException(PacketParser.Utilities.GetTranslate(@"برای چاپ فاکتور " + filter.FactorType.GetDescription() + @" تصمیم گیری نشده است"));

                // Accepts the same six document types as the switch, so it throws only for a type
                // the switch already left without a template.
                if (filter.FactorType != Document.SodoorFaktor && filter.FactorType != Document.MabadiFaktor &&
                           filter.FactorType != Document.HavalehSodoorFaktor && filter.FactorType != Document.KharidFaktor &&
                           filter.FactorType != Document.PishFaktor && filter.FactorType != Document.TaghsimNobatKharid)
                    throw new ArgumentException(PacketParser.Utilities.GetTranslate(@"برای چاپ فاکتور " + filter.FactorType.GetDescription() + @" تصمیم گیری نشده است"));

                // Both the preview flag and the printer type come from the current cashier's
                // settings, so every factor in a batch uses the same choices.
                var khazaneDefault = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var preview = khazaneDefault.Settings.Print.ShowPreview;
                var printerType = khazaneDefault.Settings.Print.PrinterType;
                var generator = await ReportGenerator.GetFactoryAsync(ContextGuid, type.Value, printerType);
                generator.SanadGuid = FactorGuid;
                // The document type is passed as its integer value, together with the factor's
                // Guid, so the generator can locate the record.
                generator.SanadType = (int)filter.FactorType;
                generator.DisplayePrintPreview = preview;
                // A preview opens against the containing form; otherwise the report goes straight
                // to the printer with this form as owner.
                if (preview)
                {
                    await generator.PrintPreviewAsync(this.FindForm());
                }
                else
                {
                    await generator.Print2PrinterAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each of the four amount controls is shown only when its sum is positive, formatted with
        /// "N0" (group separators, no decimals, e.g. 1234567 becomes 1,234,567 under a
        /// comma-grouping culture). A zero or negative sum hides the control. FillPardakhtLables
        /// writes to the same four controls, so whichever runs last decides what is shown.
        /// </summary>
        private void FillReceptionLables(ReceptionReportBusiness reception)
        {
            try
            {
                if (reception.SumNaghd > 0)
                {
                    UcNaghd.Visible = true;
                    UcNaghd.Value = reception.SumNaghd.ToString("N0");
                }
                else
                {
                    UcNaghd.Visible = false;
                }
                if (reception.SumHavale > 0)
                {
                    UcHavale.Visible = true;
                    UcHavale.Value = reception.SumHavale.ToString("N0");
                }
                else
                {
                    UcHavale.Visible = false;
                }

                if (reception.SumBankPos > 0)
                {
                    UcPoss.Visible = true;
                    UcPoss.Value = reception.SumBankPos.ToString("N0");
                }
                else
                {
                    UcPoss.Visible = false;
                }
                if (reception.SumChequeSh > 0)
                {
                    UcCheck.Visible = true;
                    UcCheck.Value = reception.SumChequeSh.ToString("N0");
                }
                else
                {
                    UcCheck.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Follows the same show-if-positive pattern as FillReceptionLables, but here UcPoss
        /// displays SumChequeM instead of a POS total.
        /// </summary>
        private void FillPardakhtLables(PardakhtReportBusiness pardakht)
        {
            try
            {
                if (pardakht.SumNaghd > 0)
                {
                    UcNaghd.Visible = true;
                    UcNaghd.Value = pardakht.SumNaghd.ToString("N0");
                }
                else
                {
                    UcNaghd.Visible = false;
                }
                if (pardakht.SumHavale > 0)
                {
                    UcHavale.Visible = true;
                    UcHavale.Value = pardakht.SumHavale.ToString("N0");
                }
                else
                {
                    UcHavale.Visible = false;
                }

                if (pardakht.SumChequeM > 0)
                {
                    UcPoss.Visible = true;
                    UcPoss.Value = pardakht.SumChequeM.ToString("N0");
                }
                else
                {
                    UcPoss.Visible = false;
                }
                if (pardakht.SumChequeSh > 0)
                {
                    UcCheck.Visible = true;
                    UcCheck.Value = pardakht.SumChequeSh.ToString("N0");
                }
                else
                {
                    UcCheck.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs off the UI thread by way of Task.Run from the SelectedOrder setter. It loads the
        /// order's payment and reception records, substituting Guid.Empty for a missing link, then
        /// posts the label update to the UI thread. The line variable tracks progress so the logged
        /// error shows which step failed.
        /// </summary>
        private async Task FillRec_PardLablesAsync(OrderReportBusiness order, CancellationToken token)
        {
            int line = 0;
            try
            {
                // Checked again after each await, because the form may close or a newer selection
                // may cancel this token while loading.
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                line = 1;
                var pardakht = await PardakhtReportBusiness.GetAsync(ContextGuid, order.PardakhtGuid ?? Guid.Empty, token);
                var reception = await ReceptionReportBusiness.GetAsync(ContextGuid, order.ReceptionGuid ?? Guid.Empty, token);
                line = 3;
                if (token.IsCancellationRequested || IsDisposed) return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and gives up as soon as cancellation or disposal is seen.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed) return;
                line = 5;
                // BeginInvoke queues the delegate and returns at once. Errors raised when it runs
                // on the UI thread are therefore caught by the inner try, not by the outer one.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // A reception record takes priority over a payment record; when neither
                        // exists, all four amount controls are hidden.
                        if (reception != null)
                        {
                            FillReceptionLables(reception);
                        }
                        else if (pardakht != null)
                        {
                            FillPardakhtLables(pardakht);
                        }
                        else
                        {
                            UcNaghd.Visible = UcHavale.Visible = UcPoss.Visible = UcCheck.Visible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, $@"Error IN Line : {line}");
            }
        }

        /// <summary>
        /// Requires at least one checked row. It opens the attachment dialog for the Guids of
        /// checked items in _filteredOrder. Only on an OK result does it cancel any running list
        /// refresh and start a new one with a 60-second timeout. UpdateListAsync is started without
        /// being awaited, so this method returns while the refresh runs.
        /// </summary>
        private void Peyvast()
        {
            try
            {
                if (!IsChecked())
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("هیچ سطری انتخاب نشده است"), "پیغام سیستم");
                    return;
                }

                var frm = new FRMSellPeyvast(ContextGuid, _filteredOrder?.Where(p => p.IsChecked).Select(q => q.Guid).ToList());
                this.CheckVisibility(nameof(Peyvast));
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(60 * 1000);
                var token = _updateListToken.Token;
                UpdateListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns Guid.Empty when no order is selected.
        /// </summary>
        public Guid SelectedOrderGuid => SelectedOrder?.Guid ?? Guid.Empty;
        /// <summary>
        /// The private setter reacts to a change of selection. It cancels the previous row-detail
        /// work, creates a fresh 60-second token, either loads payment labels in the background or
        /// zeroes them, and then fills the print labels.
        /// </summary>
        public OrderReportBusiness SelectedOrder
        {
            get { return _selectedOrder; }
            private set
            {
                int line = 0;
                try
                {
                    line = 1;
                    // This is a reference comparison, so assigning the same object again does
                    // nothing and does not restart background work.
                    if (_selectedOrder == value)
                        return;
                    line = 2;
                    _selectedOrder = value;
                    line = 3;
                    _showRowInfoToken?.Cancel();
                    line = 4;
                    _showRowInfoToken = new CancellationTokenSource(60000);
                    line = 5;
                    var token = _showRowInfoToken.Token;
                    line = 6;
                    // With no current row, the new value is stored and the token is created, but
                    // none of the labels are updated.
                    if (DGrid.CurrentRow == null)
                        return;
                    line = 7;

                    // Because && binds tighter than ||, this branch runs for every MabadiFaktor
                    // row and for a TaghsimNobatKharid row only when its dgAttachmentSum cell is
                    // above zero; a null cell counts as 0.
                    if (filter.FactorType == Document.MabadiFaktor || filter.FactorType == Document.TaghsimNobatKharid && ((decimal?)DGrid[dgAttachmentSum.Index, DGrid.CurrentRow.Index]?.Value ?? 0) > 0)
                    {
                        line = 9;
                        Task.Run(() => FillRec_PardLablesAsync(SelectedOrder, token));
                    }
                    else if (filter.FactorType == Document.KharidFaktor
                             ||
                             (filter.FactorType == Document.PishFaktor && DGrid[dgAttachmentSum.Index, DGrid.CurrentRow.Index]?.Value?.ToString()?.ParseToDecimal() > 0))
                    {
                        line = 11;
                        Task.Run(() => FillRec_PardLablesAsync(SelectedOrder, token));
                    }
                    else
                    {
                        line = 12;
                        // Only the values are reset here; the visibility left by an earlier
                        // selection stays as it was.
                        UcPoss.Value = UcCheck.Value = UcHavale.Value = UcNaghd.Value = "0";
                    }

                    line = 13;
                    if (!IsDisposed && !token.IsCancellationRequested)
                    {
                        line = 14;
                        // Print labels are filled directly, because the setter runs on the UI
                        // thread.
                        FillPrintLables(SelectedOrder);
                        line = 15;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "{@Line}", line);
                }
            }
        }

        public string SearchString { get; private set; }
        public bool? TasvieSt { get; private set; }
        public bool? PrinteSt { get; private set; }

        /// <summary>
        /// The print count is shown only when above zero. The last print date is converted with
        /// Calendar.MiladiToShamsi and followed by hour and minute without zero padding, so 14:05
        /// appears as "14:5".
        /// </summary>
        private void FillPrintLables(OrderReportBusiness order)
        {
            try
            {
                if (order.PrintCount > 0)
                {
                    UcPrintCount.Visible = true;
                    UcPrintCount.Value = order.PrintCount.ToString();
                }
                else
                    UcPrintCount.Visible = false;
                if (order.PrintDate != null)
                {
                    UcLastPrint.Visible = true;
                    UcLastPrint.Value = Calendar.MiladiToShamsi(order.PrintDate) + " - " + order.PrintDate.Value.Hour + ":" + order.PrintDate.Value.Minute + "";
                }
                else
                    UcLastPrint.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Enter starts an edit inside a Waiter. That edit uses its own 60-second token, which is
        /// not stored, so nothing else can cancel it. Space toggles the current row through
        /// CheckChangedAsync.
        /// </summary>
        private async void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Marking the key as handled stops the grid's own Enter handling from running
                    // alongside the edit.
                    e.Handled = true;
                    var token = new CancellationTokenSource(60000).Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(token));
                }
                else if (e.KeyCode == Keys.Space && DGrid.CurrentRow != null)
                {
                    await CheckChangedAsync(DGChecked.Index, DGrid.CurrentRow.Index);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Unlike the Enter key path, the edit started here gets no cancellation token.
                new Waiter(PacketParser.Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clicks on the header row (RowIndex -1) are ignored. The column index is passed along so
        /// CheckChangedAsync can act depending on which column was clicked.
        /// </summary>
        private async void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.Rows.Count == 0)
                    return;
                if (e.RowIndex < 0)
                    return;
                await CheckChangedAsync(e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the result list from _orderList, matched by the Guids of the checked rows. With
        /// nothing checked, it falls back to the highlighted order. FirstOrDefault adds null for a
        /// Guid with no match. The form then closes with OK so the caller can read SelectedItems.
        /// </summary>
        private void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
                    return;
                List<OrderReportBusiness> factorList = new List<OrderReportBusiness>();
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    if ((bool)DGrid[DGChecked.Index, i].Value)
                    {
                        var factorGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                        factorList.Add(_orderList.FirstOrDefault(p => p.Guid == factorGuid));
                    }
                }
                if (!factorList.Any())
                {
                    var factorGuid = SelectedOrder?.Guid ?? Guid.Empty;
                    factorList.Add(_orderList.FirstOrDefault(p => p.Guid == factorGuid));
                }

                SelectedItems = factorList;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Select-all, select-none and inverse share one pattern: they rewrite every DGChecked
        /// cell, then restart grid highlighting with a new 60-second token after cancelling the
        /// previous one.
        /// </summary>
        private void CMSelect_ALL_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;

                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[DGChecked.Index, i].Value = true;
                }

                _highLightGridToken?.Cancel();
                _highLightGridToken = new CancellationTokenSource(60 * 1000);
                var token = _highLightGridToken.Token;
                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMSelect_None_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;

                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[DGChecked.Index, i].Value = false;
                }

                _highLightGridToken?.Cancel();
                _highLightGridToken = new CancellationTokenSource(60 * 1000);
                var token = _highLightGridToken.Token;
                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMSelect_Inverse_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;

                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // Inverting casts each current value, so every cell must already hold a bool.
                    DGrid[DGChecked.Index, i].Value = !(bool)DGrid[DGChecked.Index, i].Value;
                }

                _highLightGridToken?.Cancel();
                _highLightGridToken = new CancellationTokenSource(60 * 1000);
                var token = _highLightGridToken.Token;
                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMOrderMain_Load(object sender, EventArgs e)
        {
            try
            {
                // For a context whose cache source is WebServiceSite, the send-to-server status
                // column is hidden.
                if (ClsCache.GetCache(ContextGuid) != null && ClsCache.GetCache(ContextGuid)?.Source == ENSource.WebServiceSite)
                {
                    DG_SendToServerStatus.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void RB_BTNEbtal_Click(object sender, EventArgs e)
        {
            // The delete task has already started when it is handed to Waiter, which receives the
            // running task with its message.
            new Waiter(PacketParser.Utilities.GetTranslate("در حال ابطال فاکتور"), this, DeleteAsync());
        }

        private void RB_BTNInsert_Click(object sender, EventArgs e)
        {
            new Waiter(PacketParser.Utilities.GetTranslate("در حال صدور فاکتور"), this, AddAsync());
        }

        private void RB_BTNUpdate_Click(object sender, EventArgs e)
        {
            new Waiter(PacketParser.Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync());
        }

        private async void RB_BTNPrint_Click(object sender, EventArgs e)
        {
            await PrintListAsync();
        }

        private async void RB_BTNCalcSood_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before the guards, so it stays true even when the method returns
                // early.
                _calculateProfitRequest = true;
                DGrid.Focus();
                if (DGrid.RowCount == 0 || !RB_BTNCalcSood.Enabled || !RB_BTNCalcSood.Visible)
                    return;
                ProgreeSood.Visible = (PNLSood.Visible = DG_Sood.Visible = true);
                ProgreeSood.BringToFront();
                // The progress maximum is the number of filtered orders, which matches the rows
                // Calc_SoodAsync is expected to step through.
                ProgreeSood.Maximum = _filteredOrder.Count();
                RB_BTNCalcSood.Enabled = false;
                _calcSoodToken?.Cancel();
                // Unlike the other token sources, this one has no timeout, so a calculation ends
                // only when it finishes or a later click cancels it. The button is disabled here
                // and is not re-enabled in this method.
                _calcSoodToken = new CancellationTokenSource();
                var token = _calcSoodToken.Token;
                await Calc_SoodAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void RB_BTNRaasGiri_Click(object sender, EventArgs e)
        {
            await Calc_RasAsync();
        }

    }
}
