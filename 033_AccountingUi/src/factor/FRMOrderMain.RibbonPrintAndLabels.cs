/*
 * Part of the order list form that prints the listed orders, fills the payment-breakdown and
 * print-history labels for the selected order, and handles the grid, selection-menu and ribbon
 * events. Changing SelectedOrder drives the label work: it cancels the previous row's token,
 * starts FillRec_PardLablesAsync on the thread pool for some document types, and fills the print
 * labels directly. The report fetch runs off the UI thread, and the label update is sent back to
 * the UI thread with BeginInvoke. List reload, grid highlighting, profit calculation and row info
 * each keep one CancellationTokenSource field, and a new request cancels the one before it. Edit,
 * add and delete run inside a Waiter.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Extensions;
using FormCustom.UC;
using FormCustom.Utility;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Payamak_Hesabdari;
using PayamakSettings;
using PrintV6;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http.Headers;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRMOrderMain : AccountingBaseForm
    {
        #region Print
        /// <summary>
        /// Prints the checked rows, or every row when none is checked, one after another. Each
        /// order is loaded first, printed, and then has its print count updated. Any exception is
        /// logged and stops the rest of the loop. Because the early returns are inside the try, the
        /// finally still runs for them and re-enables the print button.
        /// </summary>
        private async Task Print_Factor_Factor()
        {
            try
            {
                DGrid.Focus();
                int count = 0;
                if (DGrid.RowCount == 0)
                    return;
                // While a print is running the button is disabled, so a second call to this method
                // stops here.
                if (BTN_PrintFactor.Enabled == false || RB_BTNPrint.Visible == false)
                    return;

                BTN_PrintFactor.Enabled = false;

                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    // Each checked cell is cast straight to bool, so a null cell throws. The catch
                    // below logs it, and nothing more is printed.
                    if ((bool)DGrid[DGChecked.Index, i].Value == true)
                        count = count + 1;
                }
                // Asks for confirmation only for large batches. For example, 25 rows with none
                // checked gives count 0 and RowCount 25 > 20, so it asks about 25. With 3 of 50
                // rows checked it prints 3 without asking.
                if (count > 20 || (count == 0 && DGrid.RowCount > 20))
                {
                    int countFactor = count == 0 ? DGrid.RowCount : count;
                    if (MessageBox.Show(Utilities.GetTranslate("مایل به چاپ ") + countFactor.ToString() + Utilities.GetTranslate(" عدد فاکتور انتخاب شده هستید ؟"),
                            "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                            MessageBoxOptions.RightAlign) == DialogResult.No)
                        return;
                }

                if (count > 0)
                {
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        if ((bool)DGrid[DGChecked.Index, i].Value == true)
                        {
                            Guid currentOrderGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                            // The order is loaded before printing so its print count can be set
                            // afterwards for the same Guid.
                            OrderBusiness _order = await OrderBusiness.GetAsync(ContextGuid, currentOrderGuid, filter.FactorType, true);
                            // PrintOneFactorAsync catches and logs its own errors, so the print
                            // count is still updated after a failed print.
                            await PrintOneFactorAsync(currentOrderGuid);
                            await _order.SetPrintCountAsync(DateManagment.DateM);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i <= DGrid.RowCount - 1; i++)
                    {
                        Guid currentOrderGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                        OrderBusiness _order = await OrderBusiness.GetAsync(ContextGuid, currentOrderGuid, filter.FactorType, true);
                        await PrintOneFactorAsync(currentOrderGuid);
                        await _order.SetPrintCountAsync(DateManagment.DateM);
                    }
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
        /// Chooses the report template from filter.FactorType. Only six document types have a
        /// template. Any other type throws an ArgumentException, which is caught and logged here,
        /// so the caller sees no failure.
        /// </summary>
        private async Task PrintOneFactorAsync(Guid FactorGuid)
        {
            try
            {
                StiType? stiType = null;

                switch (filter.FactorType)
                {
                    case Document.FaktorForoosh:
                        stiType = StiType.FactorForoosh;
                        break;
                    case Document.SanadePardakht:
                        stiType = StiType.SanadPardakhtFroshandeh;
                        break;
                    case Document.SanadeCheque:
                        stiType = StiType.SanadChequePardakhtFroshande;
                        break;
                    case Document.SanadeDaryaft:
                        stiType = StiType.SandDaryaftAzForoshande;
                        break;
                    case Document.FaktorKharidVazeshBaKhas:
                        stiType = StiType.FactorForooshVazeshBaKhas;
                        break;
                    case Document.Bonakon:
                        stiType = StiType.Bonakon;
                        break;
                }

                if (stiType == null)
                    throw new ArgumentException(Utilities.GetTranslate("برای چاپ فاکتور " + Utilities.GetDescription(filter.FactorType) + " تصمیم گیری نشده است"));


                if (filter.FactorType != Document.Bonakon
                    && filter.FactorType != Document.SanadeCheque
                    && filter.FactorType != Document.SanadeDaryaft
                    && filter.FactorType != Document.FaktorForoosh
                    && filter.FactorType != Document.FaktorKharidVazeshBaKhas
                    && filter.FactorType != Document.SanadePardakht)
                    throw new ArgumentException(Utilities.GetTranslate("برای چاپ فاکتور " + Utilities.GetDescription(filter.FactorType) + " تصمیم گیری نشده است"));

                // Preview and printer type come from the current cashier's settings, so the same
                // order prints differently for each cashier.
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                bool preview = cashier.Settings.Print.ShowPreview;
                ENPrintType printerType = cashier.Settings.Print.PrinterType;

                ReportGenerator _report = await ReportGenerator.GetFactoryAsync(ContextGuid, stiType.Value, printerType);
                _report.SanadGuid = FactorGuid;
                _report.SanadType = (int)filter.FactorType;
                _report.DisplayePrintPreview = preview;

                // In preview mode the report opens over the containing form, and the return stops
                // it from also going to the printer.
                if (preview)
                {
                    await _report.PrintPreviewAsync(FindForm());
                    return;
                }
                await _report.Print2PrinterAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion


        #region Lables
        /// <summary>
        /// Shows each of the four amount controls only when its sum is above zero, and hides it for
        /// zero or negative sums. Values are formatted with N0, which adds group separators and
        /// rounds away decimals. Here UcPoss holds the bank POS total.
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
                    UcNaghd.Visible = false;

                if (reception.SumHavale > 0)
                {
                    UcHavale.Visible = true;
                    UcHavale.Value = reception.SumHavale.ToString("N0");
                }
                else
                    UcHavale.Visible = false;

                if (reception.SumBankPos > 0)
                {
                    UcPoss.Visible = true; ;
                    UcPoss.Value = reception.SumBankPos.ToString("N0");
                }
                else
                    UcPoss.Visible = false;

                if (reception.SumChequeSh > 0)
                {
                    UcCheck.Visible = true;
                    UcCheck.Value = reception.SumChequeSh.ToString("N0");
                }
                else
                    UcCheck.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same four controls as FillReceptionLables. For payments, UcPoss holds
        /// SumChequeM instead of a POS total, and UcCheck holds SumChequeSh.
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
                    UcNaghd.Visible = false;

                if (pardakht.SumHavale > 0)
                {
                    UcHavale.Visible = true;
                    UcHavale.Value = pardakht.SumHavale.ToString("N0");
                }
                else
                    UcHavale.Visible = false;

                if (pardakht.SumChequeM > 0)
                {
                    UcPoss.Visible = true;
                    UcPoss.Value = pardakht.SumChequeM.ToString("N0");
                }
                else
                    UcPoss.Visible = false;

                if (pardakht.SumChequeSh > 0)
                {
                    UcCheck.Visible = true;
                    UcCheck.Value = pardakht.SumChequeSh.ToString("N0");
                }
                else
                    UcCheck.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on the thread pool, started by the SelectedOrder setter. It loads both the payment
        /// and the reception report, then updates the labels on the UI thread. The line variable
        /// records how far the method got, so the error log shows the step that failed.
        /// </summary>
        private async Task FillRec_PardLablesAsync(OrderReportBusiness order, CancellationToken token)
        {
            int line = 0;
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                line = 1;
                // A missing Guid is replaced with Guid.Empty, and both reports are always
                // requested, whichever one the order actually has.
                PardakhtReportBusiness pardakht = await PardakhtReportBusiness.GetAsync(ContextGuid, order.PardakhtGuid ?? Guid.Empty, token);
                ReceptionReportBusiness reception = await ReceptionReportBusiness.GetAsync(ContextGuid, order.ReceptionGuid ?? Guid.Empty, token);
                line = 3;
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // BeginInvoke needs a window handle, so this waits in 100 ms steps until one
                // exists. It checks cancellation and disposal on every step, so closing the form
                // ends the loop.
                while (this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                line = 5;

                // Controls may only be changed on the UI thread. BeginInvoke queues the update
                // there and does not wait for it to run.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The reception report takes precedence over the payment report. When both
                        // are null, all four amount controls are hidden.
                        if (reception != null)
                            FillReceptionLables(reception);
                        else if (pardakht != null)
                            FillPardakhtLables(pardakht);
                        else
                        {
                            UcHavale.Visible = UcNaghd.Visible = UcPoss.Visible = UcCheck.Visible = false;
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
                Log.Error(ex, $"Error IN Line : {line}");
            }
        }

        #endregion

        #region Peyvast

        /// <summary>
        /// Needs at least one checked row. It opens FRMSellPeyvast with the Guids of the checked
        /// orders in _filteredOrder, and reloads the list only when that dialog returns OK.
        /// </summary>
        private void Peyvast()
        {
            try
            {
                if (IsChecked() == false)
                {
                    this.ShowMessage(Utilities.GetTranslate("هیچ سطری انتخاب نشده است"), "پیغام سیستم");
                    return;
                }
                AccountingUi.factor.Sell.FRMSellPeyvast frmSellPeyvast = new factor.Sell.FRMSellPeyvast(ContextGuid, _filteredOrder?.Where(p => p.IsChecked)?.Select(q => q.Guid)?.ToList());
                FormCustom.Utilities.CheckVisibility(this, "Peyvast");
                if (frmSellPeyvast.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;

                // Cancels any list reload still running and starts a new one with a 60-second
                // timeout. UpdateListAsync is not awaited, so this method returns at once, and the
                // catch below does not see errors from the reload.
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(60_000);
                CancellationToken token = _updateListToken.Token;

                UpdateListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        /// <summary>
        /// Returns Guid.Empty when no order is selected.
        /// </summary>
        public Guid SelectedOrderGuid => SelectedOrder?.Guid ?? Guid.Empty;
        /// <summary>
        /// Assigning the same reference does nothing. A new value cancels the previous row's token,
        /// so label work for a row the user has left stops, and a new 60-second token is created.
        /// If the grid has no current row, the method returns after storing the value and touches
        /// no labels.
        /// </summary>
        public OrderReportBusiness SelectedOrder
        {
            get => _selectedOrder;
            private set
            {
                int line = 0;
                try
                {
                    line = 1;
                    if (_selectedOrder == value)
                        return;
                    line = 2;
                    _selectedOrder = value;
                    line = 3;
                    _showRowInfoToken?.Cancel();
                    line = 4;
                    _showRowInfoToken = new CancellationTokenSource(60_000);
                    line = 5;
                    CancellationToken token = _showRowInfoToken.Token;
                    line = 6;
                    if (DGrid.CurrentRow == null)
                        return;
                    line = 7;
                    // && binds tighter than ||, so SanadeDaryaft always loads the breakdown, while
                    // SanadeCheque loads it only when the row's attachment sum is above 0. This
                    // branch unboxes the cell directly to decimal, so the cell must hold a decimal
                    // or null.
                    if (filter.FactorType == Document.SanadeDaryaft
                        || filter.FactorType == Document.SanadeCheque && (decimal)(DGrid[dgAttachmentSum.Index, DGrid.CurrentRow.Index]?.Value ?? 0m) > 0)
                    {
                        line = 9;
                        // The lambda reads the _selectedOrder field when it runs, not when it is
                        // queued. A newer selection cancels this token, which stops the older
                        // fetch.
                        Task.Run(() => FillRec_PardLablesAsync(_selectedOrder, token));
                    }
                    else if ((filter.FactorType == Document.SanadePardakht && (decimal)(DGrid[dgAttachmentSum.Index, DGrid.CurrentRow.Index]?.Value?.ToString()?.ParseToDecimal() ?? 0) > 0)
                        || filter.FactorType == Document.FaktorKharidVazeshBaKhas)
                    {
                        line = 11;
                        Task.Run(() => FillRec_PardLablesAsync(_selectedOrder, token));
                    }
                    else
                    {
                        line = 12;
                        // For every other case the four values are reset to "0", and their
                        // visibility is left as it was.
                        UcCheck.Value = UcPoss.Value = UcHavale.Value = UcNaghd.Value = 0.ToString();
                    }
                    line = 13;
                    // The print labels are filled right away on the calling thread, without
                    // waiting for the amount labels.
                    if (IsDisposed == false && token.IsCancellationRequested == false)
                    {
                        line = 14;
                        FillPrintLables(_selectedOrder);
                        line = 15;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "{@Line}", line);
                }
            }
        }

        /// <summary>
        /// Shows the print count only when it is above 0. The last print time is shown as a Shamsi
        /// date plus hour and minute without zero padding, so 09:05 appears as 9:5.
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
                    UcLastPrint.Value = $"{Calendar.MiladiToShamsi(order.PrintDate)} - {order.PrintDate.Value.Hour}:{order.PrintDate.Value.Minute}";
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
        /// Enter starts editing inside a Waiter with a 60-second token. Handled stops the grid from
        /// moving to the next row as it normally would. Space toggles the check cell of the current
        /// row.
        /// </summary>
        private async void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    CancellationToken token = new CancellationTokenSource(60_000).Token;
                    new Waiter(Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(token));

                }
                if (e.KeyCode == Keys.Space && DGrid.CurrentRow != null)
                {
                    await CheckChangedAsync(DGChecked.Index, DGrid.CurrentRow.Index);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public String SearchString
        {
            get;
            private set;
        }
        public bool? TasvieSt
        {
            get;
            private set;
        }
        public bool? PrinteSt
        {
            get;
            private set;
        }

        /// <summary>
        /// Edits with a default token, which can never be cancelled.
        /// </summary>
        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                new Waiter(Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(new CancellationToken()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// If another column was clicked, the current cell moves to the dgShowMoreDetail column.
        /// CheckChangedAsync still receives the column and row that were actually clicked, taken
        /// from the event arguments.
        /// </summary>
        private async void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.Rows.Count == 0 || e.RowIndex < 0)
                {
                    return;
                }


                if (DGrid.CurrentCell != null && DGrid.CurrentCell.ColumnIndex != dgShowMoreDetail.Index && DGrid.CurrentRow.Index >= 0)
                {
                    DGrid.CurrentCell = DGrid[dgShowMoreDetail.Index, DGrid.CurrentRow.Index];
                }

                await CheckChangedAsync(e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Collects the orders of the checked rows from _orderList. If none is checked, it uses the
        /// selected order instead. It then stores them in SelectedItems and closes the form with
        /// OK. An entry is null when no order in _orderList has that Guid.
        /// </summary>
        private void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount <= 0)
                    return;

                List<OrderReportBusiness> list = new List<OrderReportBusiness>();
                if (DGrid.CurrentRow == null)
                    return;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    if ((bool)DGrid[DGChecked.Index, i].Value == true)
                    {
                        Guid currentOrderGuid = (Guid)DGrid[Dg_Guid.Index, i].Value;
                        list.Add(_orderList.FirstOrDefault(p => p.Guid == currentOrderGuid));
                    }
                }

                if (!list.Any())
                {
                    Guid currentOrderGuid = SelectedOrder?.Guid ?? Guid.Empty;
                    list.Add(_orderList.FirstOrDefault(p => p.Guid == currentOrderGuid));
                }
                SelectedItems = list;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Checks every row, then restarts the highlighting with a new 60-second token.
        /// HighlightGridAsync is not awaited.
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
                _highLightGridToken = new CancellationTokenSource(60_000);
                CancellationToken token = _highLightGridToken.Token;
                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unchecks every row, then restarts the highlighting in the same way as select-all.
        /// </summary>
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
                _highLightGridToken = new CancellationTokenSource(60_000);
                CancellationToken token = _highLightGridToken.Token;
                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Flips each check cell by casting its value to bool, then restarts the highlighting.
        /// </summary>
        private void CMSelect_Inverse_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                    return;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[DGChecked.Index, i].Value = !(bool)DGrid[DGChecked.Index, i].Value;
                }
                _highLightGridToken?.Cancel();
                _highLightGridToken = new CancellationTokenSource(60_000);
                CancellationToken token = _highLightGridToken.Token;

                HighlightGridAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Hides the send-to-server status column when the cached source for this context is
        /// Sandogh.
        /// </summary>
        private void FRMOrderMain_Load(object sender, EventArgs e)
        {
            try
            {

                if (ClsCache.GetCache(ContextGuid) != null)
                    if (ClsCache.GetCache(ContextGuid)?.Source == ENSource.Sandogh)
                        DG_SendToServerStatus.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs DeleteAsync inside a Waiter, which shows a translated progress message.
        /// </summary>
        private void RB_BTNEbtal_Click(object sender, EventArgs e)
        {
            new Waiter(Utilities.GetTranslate("در حال ابطال فاکتور"), this, DeleteAsync());
        }
        private void RB_BTNInsert_Click(object sender, EventArgs e)
        {
            new Waiter(Utilities.GetTranslate("در حال صدور فاکتور"), this, AddAsync());
        }

        private void RB_BTNUpdate_Click(object sender, EventArgs e)
        {
            new Waiter(Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(new CancellationToken()));
        }

        /// <summary>
        /// Hands off to PrintListAsync, which is awaited inside an async void handler.
        /// </summary>
        private async void RB_BTNPrint_Click(object sender, EventArgs e)
        {
            await PrintListAsync();
        }

        /// <summary>
        /// Returns early if the button is already disabled or hidden, which prevents a second run.
        /// It shows the profit column, the panel and the progress bar, with the bar's maximum set
        /// to the number of filtered orders. It then disables the button and runs Calc_SoodAsync.
        /// Unlike the other commands, this token has no timeout.
        /// </summary>
        private async void RB_BTNCalcSood_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();

                if (DGrid.RowCount == 0)
                    return;
                if (RB_BTNCalcSood.Enabled == false || RB_BTNCalcSood.Visible == false)
                    return;

                DG_Sood.Visible = true;

                PNLSood.Visible = true;
                ProgreeSood.Visible = true;
                ProgreeSood.BringToFront();
                ProgreeSood.Maximum = _filteredOrder.Count();
                RB_BTNCalcSood.Enabled = false;

                _calcSoodToken?.Cancel();
                _calcSoodToken = new CancellationTokenSource();
                CancellationToken token = _calcSoodToken.Token;

                await Calc_SoodAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs Calc_RasAsync, awaited inside an async void handler.
        /// </summary>
        private async void RB_BTNRaasGiri_Click(object sender, EventArgs e)
        {
           await  Calc_RasAsync();
        }
    }
}
