/*
 * Event handlers for the user edit form. Saving copies the form's controls into _user and its
 * UserAccess, validates, and saves with urgent priority, then closes the form with OK only if no
 * error was collected. The two cashier buttons first require all four user permissions on the
 * current cashier's user, then open a cashier dialog. After a change they cancel any earlier
 * cashier load in _loadCashierToken and start a new one on the thread pool. The label clicks
 * switch which settings panel is visible, and the key handlers map keys to closing, saving or
 * moving focus.
 */
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Cashier;
using AccountingUi.Products;
using AccountingUi.Properties;
using AccountingUi.Products.products_group;
using AccountingUi.SanadStatusReport.UserControls;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Concurrent;

namespace AccountingUi.User
{
    public partial class frmUserNew : AccountingBaseForm
    {
        #region Methods

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            // Together with disabling the button below, this stops a second click or F5 from
            // starting another save while the first is still awaiting.
            if (!btnSabt.Enabled) return;

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                btnSabt.Enabled = false;

                // Throwing here sends control to the catch, so the missing user is logged and
                // reported through ret like any other save error.
                if (_user==null)
                    throw new NullReferenceException("_user is null!!");
                _user.Name = txt_name.Text;
                _user.Description = txt_description.Text;
                // Validation runs after Name and Description are copied but before the UserAccess
                // fields below, so it sees the access values as they were before this edit.
                ret.AddReturnedValue(await _user.CheckValidationAsync(system));
                // Returning still runs the finally block, which re-enables the button and shows
                // the validation errors without closing the form.
                if (ret.HasError) return;
                _user.UserAccess.PrdGroupListGuid = UC_Groupping.SelectedGroupGuids;
                _user.UserAccess.KardexAccessList = ucKardexAccessList1.GetListData();
                _user.UserAccess.ProductDefaultGroup = ucProductGroup1.CurrentGroupGuid;
                _user.UserAccess.AddProductDefaultGroup = ucProductGroup2.CurrentGroupGuid;
                _user.UserAccess.AddKardexAccessList = ucKardexAccessList2.GetListData();
                _user.UserAccess.RecycleKardexAccessList = ucKardexAccessList3.GetListData();
                _user.UserAccess.DashboardAccess = rbDashboard.Checked;
                _user.UserAccess.CurrencyDashboardAccess = rbCurrencyDashboard.Checked;
                _user.UserAccess.DecimalSetting.SelectedCurrencyGuid = ucSelectCurrencyDoshbord1.SelectGuidCurrency;
                _user.UserAccess.MainNotificationAccess = chbMainNotinf.Checked;
                _user.UserAccess.GoldAndCurrencyAccess = chbCurrency.Checked;

                // The error choice wins over the warning choice; if neither radio button is
                // checked the setting falls back to Success.
                if (rbtnDisableProduct_Error.Checked) _user.UserAccess.DisableProductInOrderSell = ReturnedState.Error;
                else if (rbtnDisableProduct_Warning.Checked)
                    _user.UserAccess.DisableProductInOrderSell = ReturnedState.Warning;
                else _user.UserAccess.DisableProductInOrderSell = ReturnedState.Success;

                // These two calls run inside the same try before SaveAsync, so an exception from
                // either skips the save and is shown as a save error.
                SaveListTafsilLevel();
                SaveSanadStatusRepost();

                ucSanadStatusAccess1.SetData();
                // ServerStatus is reset to NA on every save, just before SaveAsync.
                _user.ServerStatus = ServerStatusForClient.NA;
                ret.AddReturnedValue(
                    await _user.SaveAsync(true, system, Priority.Urgent));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                btnSabt.Enabled = true;
                // IsDisposed is checked because the form may have been closed and disposed while
                // the awaits above were pending.
                if (ret.HasError && !IsDisposed)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ذخیره سازی گروه کاربری");
                if (!IsDisposed && !ret.HasError)
                {
                    // The OK result is set only on success, so a caller that checks DialogResult
                    // sees OK only after a save without errors.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }

        }

        private void frmUserNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                // Escape closes the form, and F5 runs the save through the save button's click.
                if (e.KeyCode == Keys.Escape)
                    this.Close();
                if (e.KeyCode == Keys.F5)
                    btnSabt.PerformClick();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txt_name_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                // Enter and Down move focus to the next control with a simulated Tab, and Up moves
                // back with Shift+Tab, which is the plus sign in SendKeys syntax.
                if (e.KeyCode == Keys.Enter)
                    SendKeys.Send("{Tab}");
                if (e.KeyCode == Keys.Down)
                    SendKeys.Send("{Tab}");
                if (e.KeyCode == Keys.Up)
                    SendKeys.Send("+{Tab}");


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DGTafsilLevel_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                // A negative row index means the header row was clicked, and it has no checkbox
                // values to toggle.
                if (e.RowIndex<0)
                    return;
                // The two checkbox columns are toggled by hand and kept linked. Setting the
                // just-list box clears the checked box, and setting the checked box also sets the
                // just-list box. For example, a row with both false that has its checked cell
                // clicked ends with both true. The (bool) casts throw if a cell value is null or
                // not a bool, and that exception is caught and logged below.
                if (e.ColumnIndex ==DGTafsil_JustList_Checked.Index)
                {
                    DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value =
                        !(bool) DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value;

                    if ((bool) DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value)
                        DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value = false;


                }
                else if (e.ColumnIndex == DGTafsil_Checked.Index)
                {
                    DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value =
                        !(bool) DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value;

                    if ((bool) DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value)
                        DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value = true;


                }

                // The grid highlight is refreshed after every click on a data row, including
                // clicks on columns that toggle nothing.
                HighLightGrid_TafsilLevel();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnAddCashier_OnClick(object sender, EventArgs e)
        {
            try
            {

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user=await cashier.GetUserAsync();
                // All four flags must be true on the current cashier's user; lacking any one of
                // them shows the error and opens nothing.
                if (!(user.UserAccess.User.User_Update && user.UserAccess.User.User_Access &&
                      user.UserAccess.User.User_See && user.UserAccess.User.User_Insert))
                {
                    await this.ShowErrorAsync("کاربر گرامی، شما مجوز دسترسی به این قسمت را ندارید","خطا");
                    return;
                }
                // The new cashier is tied to the edited user through its UserGuid before the
                // creation dialog opens.
                CashierBusiness cashierBusiness = new CashierBusiness(ContextGuid);
                cashierBusiness.UserGuid = _user.GetGuid();
                 frmCashierNew form = await frmCashierNew.GetFactoryAsync(ContextGuid,cashierBusiness, _version, _current, Access);

                this.CheckVisibility();
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Any earlier load is cancelled, and a new token that cancels itself after
                    // 60000 ms, one minute, is stored for the next load to cancel. Task.Run is not
                    // awaited, so the handler does not wait for the reload to finish.
                    _loadCashierToken?.Cancel();
                    _loadCashierToken = new CancellationTokenSource(60000);
                    var token = _loadCashierToken.Token;
                    Task.Run(() => LoadCashiersAsync(token));
                }

                // The dialog is disposed only on this normal path; if an exception is thrown
                // earlier, the catch skips this line.
                form.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSelectCashier_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user=await cashier.GetUserAsync();
                if (!(user.UserAccess.User.User_Update && user.UserAccess.User.User_Access &&
                      user.UserAccess.User.User_See && user.UserAccess.User.User_Insert))
                {
                    await this.ShowErrorAsync("کاربر گرامی، شما مجوز دسترسی به این قسمت را ندارید","خطا");
                    return;
                }
                // The cashier list form is opened with the true argument, and this handler then
                // reads its SelectedCashier after an OK result.
                FRMCashierMain cashierMain = new FRMCashierMain(ContextGuid, true, _version, _current, Access);

                this.CheckVisibility();
                // A cancelled dialog returns here with no error in res, so the finally block still
                // starts a cashier reload. The permission check above behaves the same way.
                if (cashierMain.ShowDialog(this) != DialogResult.OK)
                    return;

                if (cashierMain.SelectedCashier == null)
                {
                    // A null selection is recorded as an error and shown by the finally block
                    // instead of saving.
                    res.AddError("هیچ کاربری انتخاب نشده است ");
                    return;
                }

                var cashierBusiness = cashierMain.SelectedCashier;
                // The chosen cashier is moved to the edited user by changing its UserGuid and
                // saving it right away, independently of the user save.
                cashierBusiness.UserGuid = _user.GetGuid();
                res.AddReturnedValue(await cashierBusiness.SaveAsync(true, null, 0, system, Priority.Urgent, false, true));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Errors from any step above are shown here; otherwise the cashier list is
                // reloaded in the same way as after adding a cashier.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                else
                {
                    _loadCashierToken?.Cancel();
                    _loadCashierToken = new CancellationTokenSource(60000);
                    var token = _loadCashierToken.Token;
                    Task.Run(() => LoadCashiersAsync(token));
                }
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Setting Cancel before closing lets the caller tell this path apart from a
                // successful save, which sets OK.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        private void frmUserNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The form disposes itself as soon as it closes, so IsDisposed becomes true, which the
            // save handler's finally block checks before showing messages or closing.
            Dispose(true);
        }

        private void lblOrderSetting_Click(object sender, EventArgs e)
        {
            try
            {

                // Each label handler here makes exactly one of the ten settings panels visible and
                // hides the other nine, so a new panel must be added to the hide list of every
                // handler.
                pnlOrderSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlHesabInfo.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblKhazaneSetting_Click(object sender, EventArgs e)
        {
            try
            {

                pnlKhazaneSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlHesabInfo.Visible = pnlOrderSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblSanadSetting_Click(object sender, EventArgs e)
        {
            try
            {

                pnlSanadSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlHesabInfo.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblDepotSetting_Click(object sender, EventArgs e)
        {
            try
            {

                pnlDepotSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlHesabInfo.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblSanadStatusReportAccess_Click(object sender, EventArgs e)
        {
            try
            {

                pnlSanadStatusAccess.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlHesabInfo.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblOtherSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlOtherSetting.Visible = true;
                pnlProductInfo.Visible = pnlSanadStatusAccess.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlHesabInfo.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblCurrencySetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlCurrency.Visible = true;
                pnlProductInfo.Visible = pnlSanadStatusAccess.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlHesabInfo.Visible = pnlOtherSetting.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The label's text color is restored to a fixed gray when the mouse leaves. The sender is
        /// cast to Label without a try, so attaching this handler to a different control type would
        /// throw.
        /// </summary>
        private void lblPublicInfo_MouseLeave(object sender, EventArgs e)
        {
            ((Label) sender).ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
        }

    }
}
