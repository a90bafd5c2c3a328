/*
 * Edits one TozieListBusiness record held in _cls: its header fields (number, date and time,
 * driver, car, description) and the documents attached to it, shown in the sell, reception,
 * back-sell and tasviye grids. The constructor stores _cls and starts FillDataAsync on a
 * thread-pool task, so the form can appear before its grids are filled. Insert, edit and list
 * buttons open an invoice, khazane or filter dialog and pass the resulting Guids to the matching
 * InsertInto...GridAsync method. Delete buttons remove Guids from _cls, then reload that grid in
 * the background with a new cancellation token. BTNSabt copies the header controls into _cls,
 * saves it, and closes the form with OK if the save succeeds.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Khazane;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.factor;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.TozieList;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;
namespace AccountingUi.Report.TozieeList
{
    public partial class FRMTozieeList_Detail : AccountingBaseForm
    {
        /// <summary>
        /// Each grid's background load has its own token source. Before a reload, the old source is
        /// cancelled and replaced, so an earlier load of the same grid receives cancellation while
        /// a newer one runs. These initial sources have no timeout; the replacements created later
        /// cancel themselves after 60 seconds.
        /// </summary>
        private System.Threading.CancellationTokenSource _sellToken = new System.Threading.CancellationTokenSource();
        private System.Threading.CancellationTokenSource _backSellToken = new System.Threading.CancellationTokenSource();
        private System.Threading.CancellationTokenSource _receptionToken = new System.Threading.CancellationTokenSource();
        private System.Threading.CancellationTokenSource _tasvieToken = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Completion sources for the sell, back-sell and reception loads, one per grid. Each
        /// starts uncompleted.
        /// </summary>
        private System.Threading.Tasks.TaskCompletionSource<bool> _loadSellTask = new System.Threading.Tasks.TaskCompletionSource<bool>();
        private System.Threading.Tasks.TaskCompletionSource<bool> _loadBackSellTask = new System.Threading.Tasks.TaskCompletionSource<bool>();
        private System.Threading.Tasks.TaskCompletionSource<bool> _loadReceptionTask = new System.Threading.Tasks.TaskCompletionSource<bool>();
        /// <summary>
        /// cls is the record being edited, and every later save and removal goes through it. A null
        /// cls throws before the try block, so that exception reaches the caller instead of being
        /// logged.
        /// </summary>
        public FRMTozieeList_Detail(string contextGuid, TozieListBusiness cls, IMenuAccess _menu) : base(contextGuid)
        {
            if ((object)cls == null)
            {
                throw new ArgumentNullException();
            }
            try
            {
                InitializeComponent();
                Access = _menu;
                DGSell.Font = ApllicationSettings.APPSettings.Font;
                DGReception.Font = ApllicationSettings.APPSettings.Font;
                DGBackSell.Font = ApllicationSettings.APPSettings.Font;
                DGTasviye.Font = ApllicationSettings.APPSettings.Font;
                _cls = cls;
                // The load runs on the thread pool without being awaited. An exception inside
                // FillDataAsync is not caught by the surrounding try, which only covers the
                // synchronous setup above.
                var _ = Task.Run(async () => await FillDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Recomputes the summary labels from the current sell, reception and back-sell lists. It
        /// also restarts the tasviye load, which runs in the background while the labels are
        /// updated.
        /// </summary>
        private void RefreshLables()
        {
            try
            {
                // Cancels any tasviye load still running before a new one starts, so two loads
                // never go on under tokens that are both still valid.
                _tasvieToken?.Cancel();
                _tasvieToken = new System.Threading.CancellationTokenSource(60000);
                var token = _tasvieToken.Token;
                var _ = Task.Run(async () => await LoadDataTasviyeAsync(token));
                // A missing list counts as zero in the sums. In the count labels, a null list
                // gives an empty count inside the parentheses.
                var totalSell = _sellList?.Sum(q => q.TotalSum) ?? 0;
                var totalReception = _receptionList?.Sum(q => q.Sum) ?? 0;
                var totalBackSell = _backSellList?.Sum(q => q.TotalSum) ?? 0;
                // The count is placed inside the string before it is passed to GetTranslate, so
                // the translated text is looked up with the number already in it.
                LBLSellCount.Text = GetTranslate($"فاکتور فروش ( {_sellList?.Count()} ):");
                LBLSellSum.Text = totalSell.ToString("N0");
                LBLReceptionCount.Text = GetTranslate($"سند دریافت ( {_receptionList?.Count()} ):");
                LBLReceptionSum.Text = totalReception.ToString("N0");
                LBLBackSellCount.Text = GetTranslate($"برگشت از فروش ( {_backSellList?.Count()} ):");
                LBLBackSellSum.Text = totalBackSell.ToString("N0");
                // The balance is sells minus receptions minus back-sells. For example, 1,000,000
                // in sells, 400,000 received and 100,000 returned gives 500,000. N0 formats it
                // with group separators and no decimals.
                LBLMandehSum.Text = (totalSell - totalReception - totalBackSell).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Creates a new sell invoice with defaults for the accounting system and the current cache
        /// source, then shows it in FRM_Factor. Only a dialog closed with OK adds the invoice's
        /// Guid to the sell grid.
        /// </summary>
        private async void BTNSell_Insert_Click(object sender, EventArgs e)
        {
            try
            {
                DGSell.Focus();
                var cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                var ef = new factor.FRM_Factor(cashier, base.ContextGuid, await OrderBusiness.GenerateNewWithDefaultsAsync(contextGuid: this.ContextGuid, system: EnSystem.Acc, factorType: Document.Sell, source: ClsCache.GetCache(this.ContextGuid).Source), Access, false);
                FormCustom.Utilities.CheckVisibility(this);
                if (ef.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = new List<System.Guid>() { ef.Guid };
                await InsertIntoSellGridAsync(list);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Clicking the check column toggles IsChecked on the bound OrderReportBusiness item. The
        /// row turns light blue when checked and white when not. Clicks on other columns do
        /// nothing. The delete button later reads these checked rows.
        /// </summary>
        private void DGSell_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGSell.CurrentRow == null)
                {
                    return;
                }
                if ((e.ColumnIndex == DGSellChecked.Index) && DGSell.RowCount > 0)
                {
                    // Returns when there is no current bound item, so the casts below never run on
                    // null.
                    if (SpOrderSellReportBindingSource is null || SpOrderSellReportBindingSource?.Current is null)
                        return;
                    ((OrderReportBusiness)SpOrderSellReportBindingSource.Current).IsChecked = !((OrderReportBusiness)SpOrderSellReportBindingSource.Current).IsChecked;
                    DGSell.CurrentRow.DefaultCellStyle.BackColor = ((OrderReportBusiness)SpOrderSellReportBindingSource.Current).IsChecked ? Color.LightBlue : Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// After the user confirms, removes every checked sell row from _cls. If no row is checked,
        /// it removes the current row instead. It then reloads the sell grid.
        /// </summary>
        private async void BTNSell_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                DGSell.Focus();
                if (DGSell.CurrentRow == null || DGSell.RowCount <= 0)
                {
                    return;
                }
                if (MessageBox.Show(GetTranslate("مایل به حذف سطر(های)انتخاب شده هستید ؟ "), GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    return;
                }
                var lst = new List<Guid>();
                // The check cell is cast straight to bool, so each row's check column needs a bool
                // value for the loop to get through without an exception. Any exception lands in
                // the catch block below and is logged.
                for (int i = 0, loopTo = DGSell.RowCount - 1; i <= loopTo; i++)
                {
                    if ((bool)DGSell[DGSellChecked.Index, i].Value)
                    {
                        lst.Add((Guid)DGSell[DGsell_Guid.Index, i].Value);
                    }
                }
                if (lst.Count <= 0 && CurrentSell != null)
                {
                    lst.Add(CurrentSell.Guid);
                }
                // Removals run one after another and are each awaited, so the reload below starts
                // only after all of them have finished.
                foreach (var guid in lst)
                {
                    await _cls.RemoveFromListAsync(guid);
                }
                // Cancels any sell load already running, then starts a fresh one with a 60-second
                // timeout on the thread pool without awaiting it.
                _sellToken?.Cancel();
                _sellToken = new System.Threading.CancellationTokenSource(60000);
                var token = _sellToken.Token;
                var _ = Task.Run(async () => await LoadDataSellAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reloads the selected sell order from storage and opens it for editing. When the dialog
        /// closes with OK, the same Guid is passed again to InsertIntoSellGridAsync so the grid can
        /// show the saved state.
        /// </summary>
        private async void BYNSell_Edit_Click(object sender, EventArgs e)
        {
            try
            {
                DGSell.Focus();
                if (DGSell.RowCount <= 0 || DGSell.CurrentRow == null || (object)CurrentSell == null)
                {
                    return;
                }
                var cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                var order = await OrderBusiness.GetAsync(this.ContextGuid, CurrentSell.Guid, Document.Sell);
                var ef = new factor.FRM_Factor(cashier, base.ContextGuid, order, Access, false);
                FormCustom.Utilities.CheckVisibility(this);
                if (ef.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = new List<System.Guid> { CurrentSell.Guid };
                await InsertIntoSellGridAsync(list);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The true argument is passed to FRMFilterFactor. When the filter closes with OK and has a
        /// selection, the Guids of all selected invoices are added to the sell grid at once.
        /// </summary>
        private async void BTNSell_List_Click(object sender, EventArgs e)
        {
            try
            {
                DGSell.Focus();
                var frm = new FRMFilterFactor(base.ContextGuid, Access, true);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK && frm.SelectedItems is object)
                    await InsertIntoSellGridAsync(frm.SelectedItems?.Select(q => q.Guid)?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The number control is highlighted with the application's focused-text color while it has
        /// focus, and returns to the normal color when focus leaves.
        /// </summary>
        private void NUNumber_GotFocus(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }
        private void NUNumber_LostFocus(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
        /// <summary>
        /// Copies the header controls into _cls and saves it. Errors from both the save and the
        /// copying end up in res, so one finally block decides between showing the error and
        /// closing the form.
        /// </summary>
        private async void BTNSabt_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGSell.Focus();
                _cls.Number = (int)NUNumber.Value;
                // Takes only the calendar date from TXTDate and combines it with the hour and
                // minute spinners, with seconds set to 0. For example, hour 14 and minute 30 give
                // 14:30:00 on the chosen day.
                var mdate = new DateTime(TXTDate.MiladiDate.Year, TXTDate.MiladiDate.Month, TXTDate.MiladiDate.Day, (int)N_H.Value, (int)N_M.Value, 0);
                _cls.DateM = mdate;
                _cls.DriverName = TXTDriverName.Text.Trim();
                _cls.DriverMobile1 = TXTDriverMob1.Text.Trim();
                _cls.DriverMobile2 = TXTDriverMob2.Text.Trim();
                _cls.CarNumber = TXTCarNO.Text.Trim();
                _cls.Description = TXTDesc.Text.Trim();
                res.AddReturnedValue(await _cls.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The caught exception is added to res so it is reported by the same path as a
                // failed save.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    // The form closes with OK only when res has no error. Otherwise it stays open
                    // so the user can correct the data.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Works the same way as the sell grid's check column: it toggles IsChecked on the bound
        /// ReceptionReportBusiness item and colors the row to match.
        /// </summary>
        private void DGReception_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGReception.CurrentRow == null)
                {
                    return;
                }
                if ((e.ColumnIndex == DGReceptionChecked.Index) && DGReception.RowCount > 0)
                {
                    if (SpReceptionReportBindingSource is null || SpReceptionReportBindingSource?.Current is null)
                        return;
                    ((ReceptionReportBusiness)SpReceptionReportBindingSource.Current).IsChecked = !((ReceptionReportBusiness)SpReceptionReportBindingSource.Current).IsChecked;
                    DGReception.CurrentRow.DefaultCellStyle.BackColor = ((ReceptionReportBusiness)SpReceptionReportBindingSource.Current).IsChecked ? Color.LightBlue : Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Creates a new reception with the form's system defaults and opens it in frmKhazane. If
        /// the dialog closes with OK, the new item's Guid is added to the reception grid.
        /// </summary>
        private async void BTNReception_Insert_Click(object sender, EventArgs e)
        {
            try
            {
                DGReception.Focus();
                var ef = new Khazane.frmKhazane(contextGuid: base.ContextGuid, khazaneItem: await ReceptionBusiness.GenerateNewWithDefaultsAsync(contextGuid: this.ContextGuid, system: base.system), access: Access);
                FormCustom.Utilities.CheckVisibility(this);
                if (ef.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = new List<Guid>() { ef.KhazaneItem.Guid };
                await InsertIntoReceptionGridAsync(list);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Loads the selected reception and opens it in frmKhazane with false as the last argument.
        /// When the dialog closes with OK, the grid is refreshed with the same Guid.
        /// </summary>
        private async void BTNReception_Edit_Click(object sender, EventArgs e)
        {
            try
            {
                DGReception.Focus();
                if (DGReception.RowCount <= 0 || DGReception.CurrentRow == null || (object)CurrentReception == null)
                {
                    return;
                }
                var ef = new Khazane.frmKhazane(base.ContextGuid, await ReceptionBusiness.GetAsync(this.ContextGuid, CurrentReception.Guid, base.system), Access, false);
                FormCustom.Utilities.CheckVisibility(this);
                if (ef.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = new List<Guid> { CurrentReception.Guid };
                await InsertIntoReceptionGridAsync(list);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Uses the same rules as the sell delete: checked rows are removed, or the current row if
        /// none are checked. Each Guid is removed from _cls in turn, and then the reception grid is
        /// reloaded under a new token.
        /// </summary>
        private async void BTNReception_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                DGReception.Focus();
                if (DGReception.CurrentRow == null || DGReception.RowCount <= 0)
                {
                    return;
                }
                if (MessageBox.Show(GetTranslate("مایل به حذف سطر(های)انتخاب شده هستید ؟ "), GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    return;
                }
                var lst = new List<Guid>();
                for (int i = 0, loopTo = DGReception.RowCount - 1; i <= loopTo; i++)
                {
                    if ((bool)DGReception[DGReceptionChecked.Index, i].Value)
                    {
                        lst.Add((Guid)DGReception[DGrec_Guid.Index, i].Value);
                    }
                }
                if (lst.Count <= 0 && CurrentReception != null)
                {
                    lst.Add(CurrentReception.Guid);
                }
                foreach (var guid in lst)
                {
                    await _cls.RemoveFromListAsync(guid);
                }
                _receptionToken?.Cancel();
                _receptionToken = new System.Threading.CancellationTokenSource(60000);
                var token = _receptionToken.Token;
                var _ = Task.Run(async () => await LoadDataReceptionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void BTNReception_List_Click(object sender, EventArgs e)
        {
            try
            {
                DGReception.Focus();
                // The filter is opened with Guid.Empty and two true flags. When it closes with OK,
                // its SelectedGuids are added to the reception grid.
                var frm = new FRMFilterReceptionPardakht(base.ContextGuid, true, Guid.Empty, true, Access);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                    await InsertIntoReceptionGridAsync(frm.SelectedGuids);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void BTNRecBySell_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the form with Cancel and does not save. Header changes are only written to _cls
        /// when BTNSabt runs.
        /// </summary>
        private void BTNCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Opens the same invoice filter as the sell list, but adds the selected Guids to the
        /// back-sell grid instead.
        /// </summary>
        private async void BTNBackSell_List_Click(object sender, EventArgs e)
        {
            try
            {
                DGBackSell.Focus();
                var frm = new FRMFilterFactor(base.ContextGuid, Access,true);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                    await InsertIntoBackSellGridAsync(frm.SelectedItems?.Select(q => q.Guid)?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Works like the sell insert, except that the new invoice is created as a sell-back
        /// document. When it is confirmed, its Guid goes to the back-sell grid.
        /// </summary>
        private async void BTNBackSell_Add_Click(object sender, EventArgs e)
        {
            try
            {
                DGBackSell.Focus();
                var cashier = await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid);
                var ef = new factor.FRM_Factor(cashier, base.ContextGuid, await OrderBusiness.GenerateNewWithDefaultsAsync(contextGuid: this.ContextGuid, system: EnSystem.Acc, factorType: Document.SellBack, source: ClsCache.GetCache(this.ContextGuid).Source), Access, false);
                FormCustom.Utilities.CheckVisibility(this);
                if (ef.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = new List<System.Guid>() { ef.Guid };
                await InsertIntoBackSellGridAsync(list);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
