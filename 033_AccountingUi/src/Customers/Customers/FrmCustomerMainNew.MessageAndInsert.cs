/*
 * Backs the customer list form's send-message menu item, its new-customer button, the deferred
 * startup setup and two grid mouse-enter handlers that show the current customer's address and
 * description. _loadDataToken is the shared load state: the insert handler and CtorAsync each
 * cancel the old source before creating a new 60-second one. The mouse-enter handlers capture its
 * token and post their label updates with BeginInvoke. A posted update is dropped if that token
 * was cancelled before it runs. Every handler logs exceptions through Serilog instead of
 * rethrowing them.
 */
using AccountingUi.EntitiesForDisplay;
using CheckPrint;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using JALLEDEX;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Global;
using PayamakDAL.DAL;
using PayamakUi.Forms.FRMOprate;
using Serilog;
using SmartAssembly.ReportUsage;
using Softgroup.NetCalculator;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Customers.Customers;

public partial class FrmCustomerMainNew : AccountingBaseForm
{
    #region Message
    /// <summary>
    /// Gathers phone numbers for the checked customers and opens FRMSend with them joined by commas
    /// and an empty message.
    /// </summary>
    private async void CMSSendMessage_Click(object sender, EventArgs e)
    {
        using Waiter waiter = new Waiter(Utilities.GetTranslate("درحال پردازش شماره ها ..."), this);
        try
        {
            var selectedCustomers = _listCusCompact
                                        ?.Where(p => p.IsChecked)
                                        ?.ToList() ?? new();

            // When nothing is checked, only the grid's current selection is used.
            if (selectedCustomers == null || !selectedCustomers.Any()) selectedCustomers = new List<CusCompactBusiness>() { SelectedItem.CusComapct };
            if (selectedCustomers == null || !selectedCustomers.Any())
            {
                this.ShowMessage(Utilities.GetTranslate("شخصی جهت ارسال پیامک انتخاب نشده است"), "پیغام سیستم");
                return;
            }
            // All number lookups start at once, and WhenAll returns their lists in the same order
            // as selectedCustomers, which SelectMany then flattens.
            var numberTask = Task.WhenAll(selectedCustomers.Select(p => TafsilNumberBusiness.GetAsync(ContextGuid, p.Guid)).ToList());
            var num = (await numberTask).SelectMany(p => p);
            // Only entries flagged Mobile are kept, and duplicates are removed after formatting;
            // for example, numbers A (mobile), B (not mobile) and A again yield "A".
            string numbers = string.Join(",", num.Where(p => p.Mobile).Select(p => p.NumberForDisplay()).Distinct());
            FRMSend f = new FRMSend(ContextGuid)
            {
                Message = "",
                Mobiles = numbers
            };
            Utilities.CheckVisibility(this);
            await f.ShowAsync(this);
            // Focus goes back to the grid only after the send form has been awaited.
            DGrid.Focus();
        }
        catch (Exception exception)
        {
            // Failures are only logged; the user sees no message.
            Log.Error(exception, "");
        }
    }
    #endregion Message
    /// <summary>
    /// Gives the same per-customer lookup as the lambda in the send handler, keyed by the
    /// customer's Guid under ContextGuid.
    /// </summary>
    Task<List<TafsilNumberBusiness>> GetCustomerNumber(CusCompactBusiness p) => TafsilNumberBusiness.GetAsync(ContextGuid, p.Guid);
    #region BTNInsert

    /// <summary>
    /// Opens the new-customer form with the group currently selected in the group grid. On OK it
    /// reloads the list and puts the new customer's full name into the search box.
    /// </summary>
    private async void BTNInsert_OnClick(object sender, EventArgs e)
    {
        using var monitor = new JaegerMonitor(nameof(BTNInsert_OnClick));
        try
        {
            string transactionToken = ContextGuid;
            CusBusiness cus = new(ContextGuid)
            {
                GroupGuid = UcCustomer_Group_Grid1.SelectedGroupGuid
            };
            frmCustomerNewMaster FRM = new(transactionToken, cus);
            Utilities.CheckVisibility(this);
            if (await FRM.ShowAsync(this) == DialogResult.OK)
            {
                // The running load is cancelled before its source is replaced, so the old load and
                // any handler that captured its token stop. The new source cancels itself after
                // 60000 ms.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Waiter waiter = new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run(
                async () =>
                {

                    await LoadDataAsync(token, null, ListSortDirection.Ascending);
                }));
                // If the form's Str or its FullName is null, the search box is cleared.
                ucSearchBox1.Text = FRM?.Str?.FullName ?? "";
            }

            DGrid.Focus();
            // This runs whether or not the dialog returned OK.
            SelectCustomerGuid(FRM.Str.Guid);
            FRM = null;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    #endregion BTNInsert

    #region CtorAsync

    /// <summary>
    /// Applies the saved window settings, wires the group grid and starts the filter setup and the
    /// first data load. The body runs through InvokeIfRequired, so controls are touched on the UI
    /// thread, and it exits early if the form is disposed or the token is cancelled.
    /// </summary>
    private void CtorAsync(CancellationToken token, AccGlobalSettings setting)
    {
        this.InvokeIfRequired(() =>
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            try
            {
                if (setting.Customers.IsFullScreen)
                {
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    WindowState = FormWindowState.Normal;
                    Height = setting.Customers.DisplayHeight;
                    Width = setting.Customers.DisplayWidth;
                    // Centers the form by hand; for example, a working area 1080 high and a Height
                    // of 600 give Top = 240.
                    Top = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
                    Left = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
                    StartPosition = FormStartPosition.CenterScreen;
                }

                // LBLDesc is a child of the grid, so its Location is in grid coordinates, which
                // matches the rectangle from GetCellDisplayRectangle in DGrid_CellMouseEnter_1.
                DGrid.Controls.Add(LBLDesc);
                LBLDesc.Hide();

                UcCustomer_Group_Grid1.SelectionBackColor = Color.LightGray;
                // Removing the handler before adding it keeps one subscription even if this setup
                // runs more than once.
                UcCustomer_Group_Grid1.GroupSelectEvent -= UcCustomer_Group_Grid1_GroupSelectEvent_1;
                UcCustomer_Group_Grid1.GroupSelectEvent += UcCustomer_Group_Grid1_GroupSelectEvent_1;
                DGrid.Focus();

                if (UcCustomer_Group_Grid1.Focused)
                    UcCustomer_Group_Grid1.SelectionBackColor = Color.LightGray;
                dgCallIcon.Visible = setting.Solverene.SolvereneSettingEnable;

                _setUiFilterToken?.Cancel();
                // The filter setup gets its own source, which cancels after 6000 ms.
                _setUiFilterToken = new CancellationTokenSource(6000);
                var setUiToken = _setUiFilterToken.Token;
                Task.Run(() => SetFilterUiAsync(setUiToken));
                if (IsDisposed) return;
                // Uses the same cancel-then-replace order as the insert handler.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."),
                     this,
                     Task.Run(async () =>
                     {
                         await LoadDataAsync(token, null, ListSortDirection.Ascending);
                     })
                     );
            }
            catch (Exception EX)
            {
                Log.Error(EX, "");
            }
        });
    }
    #endregion CtorAsync

    #region DGrid_CellMouseEnter

    private void DGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
    {
        using var monitor = new JaegerMonitor(nameof(DGrid_CellMouseEnter));
        try
        {
            // The address label is cleared at once, so a stale address does not stay on screen.
            // The handler then returns for header cells, whose index is -1.
            LBLADD.Text = "";
            if (IsDisposed || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var token = _loadDataToken?.Token ?? CancellationToken.None;
            var line = 0;
            // Read on the event thread, so the posted update shows this customer even if the
            // selection changes before it runs.
            var str = SelectedItem.CusComapct;
            LBLADD.Text = "";
            // BeginInvoke queues the update without waiting for it; the token check drops it if
            // the load was cancelled in the meantime.
            _ = BeginInvoke((Action)(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // Sets the control on the UI thread, so any exception ends
                    // up only in this log.
                    LBLADD.Text = str?.Address1 ?? "";
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"111111//Line:{line} ISDisposed Has :{IsDisposed}");
                }
            }));
        }
        catch (Exception EX)
        {
            Log.Error(EX, "");
        }
    }

    #endregion DGrid_CellMouseEnter

    #region DGrid_CellMouseEnter_1

    /// <summary>
    /// Shows the current customer's description in a floating label beside the DGAccountR cell of
    /// the current row, raised 30 pixels above it.
    /// </summary>
    private void DGrid_CellMouseEnter_1(object sender, DataGridViewCellEventArgs e)
    {
        using var monitor = PacketParser.Utilities.GetJaeger();
        try
        {
            var token = _loadDataToken?.Token ?? CancellationToken.None;
            var line = 0;
            var cus = SelectedItem.CusComapct;
            _ = BeginInvoke((Action)(() =>
            {
                try
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    LBLDesc.Hide();
                    LBLDesc.Text = "";
                    // line records the last step reached, and it is written into the log if an
                    // exception is caught.
                    line = 4;
                    if (DGrid.CurrentRow == null) return;
                    if (DGrid.Rows.Count <= 0) return;
                    // Only an empty string returns early; a null customer or null Description
                    // passes, and the label is shown with no text.
                    if (cus?.Description == "") return;
                    if (token.IsCancellationRequested) return;
                    line = 5;

                    var cellLocationInGrid = DGrid.GetCellDisplayRectangle(DGAccountR.Index, DGrid.CurrentRow.Index, false);
                    line = 6;
                    var widthLabel = DGAccountR.Width;
                    line = 7;
                    // For example, a cell at X=100, Y=200 with a column width of 80 places the
                    // label at (180, 170).
                    Point locationPoint = new Point(cellLocationInGrid.X + widthLabel, cellLocationInGrid.Y - 30);
                    line = 8;
                    LBLDesc.Text = cus?.Description;
                    line = 9;
                    LBLDesc.Location = locationPoint;
                    line = 10;
                    LBLDesc.Show();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"Line:{line}/IsDisposed:{IsDisposed}");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion DGrid_CellMouseEnter_1

}
