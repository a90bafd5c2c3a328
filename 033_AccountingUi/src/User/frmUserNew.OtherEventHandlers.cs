/*
 * Event handlers for the user edit form: linking cashiers to the edited user, closing the form,
 * switching between settings panels and restoring label colour. Both cashier handlers first
 * require all four user-management permissions on the current cashier's own user. After a
 * successful change they cancel any running cashier load and start a new one in the background.
 * The panel handlers share one pattern: show a single panel and hide all the others. Exceptions
 * are logged with Serilog and not rethrown, so a failing handler leaves the form open.
 */
using Accounting.BusinessLayer.Cashier;
using A = Accounting.Client.UserAccess;
using Accounting.Entity.Cashier;
using AccountingDal;
using AccountingDal.Reports;
using AccountingUi.Cashier;
using AccountingUi.Depot;
using AccountingUi.Utility;
using Aga.Controls.Tree;
using Depot.BusinessLayer.UserAccess;
using Depot.Entity.UserAccess;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Utilities;
using Microsoft.EntityFrameworkCore;
using Misc.IO;
using Misc.Linq.Extentions;
using Misc.Security;
using Misc.Validation;
using NCHSanjesh.BusinessLayer;
using NCHSanjesh.entity;
using NCHSanjesh.entity.Usefull;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Cheque;
using PacketParser.Entities.Accounting.Depot.UserAccess;
using PacketParser.Entities.Accounting.Establishment.UserAccess;
using PacketParser.Entities.Accounting.Finance.UserAccess;
using PacketParser.Entities.Accounting.Sanad;
using PacketParser.Entities.Accounting.Sell.UserAccess;
using PacketParser.Entities.Accounting.UserAccess;
using PacketParser.Entities.Accounting.UserAccess.Accountant;
using PacketParser.Entities.Accounting.UserAccess.Cashier;
using PacketParser.PacketPars.Acccouting.UserAccess;
using PacketParser.PacketPars.Accounting.UserAccess.Accountant;
using PacketParser.PacketPars.Accounting.UserAccess.Cashier;
using PacketParser.Settings.Accounting.UserSettings;
using PayamakDAL;
using Serilog;
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ACC = PacketParser.Entities.Accounting;
using Controls.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Depot;
using EntityCache.Entity.Accounting;
using static AccountingDal.SqlServerMaliYearClass;
using Payamak.Entity.Entity.StandardMessages;
using Payamak.Entity.Entity;
using PayamakDAL.StandardMessage;
using PayamakDAL.SQLMessage;
using PayamakUi.MasterForms;
using PayamakUi;
using static FormCustom.Cache.DictionaryH;
using static EntityCache.Extensions.WindowsFormsAggregatorExtentions;
using static FormCustom.Cache.Collections;


namespace AccountingUi.User
{
    public partial class frmUserNew : CacheBaseForm
    {
        /// <summary>
        /// Opens the new-cashier form already bound to the user being edited; on OK, reloads the
        /// cashier list.
        /// </summary>
        private async void btnAddCashier_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Permissions come from the cashier currently logged in, not from the user being
                // edited.
                var selectedCashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var user = await selectedCashier.GetUserAsync();

                // All four flags must be true; if any one is false, the error is shown and nothing
                // opens.
                if (!user.UserAccess.User.User_Update ||
                    !user.UserAccess.User.User_Access ||
                    !user.UserAccess.User.User_See ||
                    !user.UserAccess.User.User_Insert)
                {
                    await this.ShowErrorAsync("کاربر گرامی، شما مجوز دسترسی به این قسمت را ندارید", "خطا");
                    return;
                }

                // Setting UserGuid here attaches whatever the cashier form saves to the edited
                // user (_user), not to the logged-in user.
                var business = new CashierBusiness(this.ContextGuid) { UserGuid = _user.GetGuid() };
                using var frm = await frmCashierNew.GetFactoryAsync(contextGuid: this.ContextGuid,
                    selectedCashier: business,
                    version: _version,
                    current: _current,
                    Access: Access);
                // Called before the modal dialog opens, so the form's visibility state is updated
                // first.
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancelling the previous source stops an earlier load that may still be
                    // running, so two loads never fill the list at once. The new source also
                    // cancels itself after 60000 ms (60 seconds).
                    _loadCashierToken?.Cancel();
                    _loadCashierToken = new CancellationTokenSource(60000);
                    var token = _loadCashierToken.Token;
                    // The load runs on the thread pool and the task is not awaited, so the handler
                    // returns at once.
                    var t = Task.Run(() => LoadCashiersAsync(token));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Lets the user pick an existing cashier, reassigns it to the edited user and saves it.
        /// Errors are collected in res and shown in the finally block.
        /// </summary>
        private async void btnSelectCashier_OnClick(object sender, EventArgs e)
        {
            // Gathers errors from every path, including the save result and any exception, so
            // finally can decide between showing errors and reloading.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var selectedCashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var user = await selectedCashier.GetUserAsync();


                if (!user.UserAccess.User.User_Update ||
                    !user.UserAccess.User.User_Access ||
                    !user.UserAccess.User.User_See ||
                    !user.UserAccess.User.User_Insert)
                {
                    await this.ShowErrorAsync("کاربر گرامی، شما مجوز دسترسی به این قسمت را ندارید", "خطا");
                    // Because finally still runs after this return and res holds no error, the
                    // cashier list is reloaded even when access is denied.
                    return;
                }

                var frm = new FRMCashierMain(contextGuid: this.ContextGuid,
                    justSelectCashier: true,
                    version: _version,
                    current: _current,
                    Access: Access);
                this.CheckVisibility();
                // A cancelled dialog also ends up in finally with no error, so the list is
                // reloaded then as well.
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                if (frm.SelectedCashier == null)
                {
                    // Recording an error here, instead of showing it directly, makes finally
                    // display it and skip the reload.
                    res.AddError("هیچ کاربری انتخاب نشده است ");
                    return;
                }
                var cashier = frm.SelectedCashier;
                // Moves the chosen cashier to the edited user before saving; the save result is
                // merged into res.
                cashier.UserGuid = _user.GetGuid();
                res.AddReturnedValue(await cashier.SaveAsync(true, null, 0, system));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception is added to res, so it is shown to the user as well as logged.
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Errors are displayed and the list is left as it was. Otherwise the same
                // cancel-and-restart load as in btnAddCashier_OnClick runs.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _loadCashierToken?.Cancel();
                    _loadCashierToken = new CancellationTokenSource(60000);
                    var token = _loadCashierToken.Token;
                    var t = Task.Run(() => LoadCashiersAsync(token));
                }
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The result is set before Close so that a caller using ShowDialog receives
                // Cancel.
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void UC_Groupping_SelectedGroupChanged()
        {
        }

        /// <summary>
        /// Disposes the form as soon as it closes, so it cannot be shown again after that.
        /// </summary>
        private void frmUserNew_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

        /// <summary>
        /// Shows the order settings panel and hides the other seven. Each panel handler below lists
        /// all eight panels, so adding a panel means updating every handler.
        /// </summary>
        private void lblOrderSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlOrderSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
                pnlHesabInfo.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
            }
            catch (Exception exceptions)
            {
                Log.Error(exceptions, "");
            }
        }

        /// <summary>
        /// Shows the Khazane settings panel and hides the other seven panels.
        /// </summary>
        private void lblKhazaneSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlKhazaneSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlHesabInfo.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
            }
            catch (Exception exceptions)
            {
                Log.Error(exceptions, "");
            }
        }

        /// <summary>
        /// Shows the Sanad settings panel and hides the other seven panels.
        /// </summary>
        private void lblSanadSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlSanadSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlHesabInfo.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
            }
            catch (Exception exceptions)
            {
                Log.Error(exceptions, "");
            }
        }

        /// <summary>
        /// Shows the depot settings panel and hides the other seven panels.
        /// </summary>
        private void lblDepotSetting_Click(object sender, EventArgs e)
        {
            try
            {
                pnlDepotSetting.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlHesabInfo.Visible = pnlSanadStatusAccess.Visible = false;
            }
            catch (Exception exceptions)
            {
                Log.Error(exceptions, "");
            }
        }

        /// <summary>
        /// Shows the Sanad status access panel and hides the other seven panels.
        /// </summary>
        private void lblSanadStatusReportAccess_Click(object sender, EventArgs e)
        {
            try
            {
                pnlSanadStatusAccess.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlHesabInfo.Visible = false;
            }
            catch (Exception exceptions)
            {
                Log.Error(exceptions, "");
            }
        }

        /// <summary>
        /// Restores the fixed colour RGB(98, 116, 125) on whichever label raised the event. The
        /// cast throws if the handler is attached to a control that is not a Label.
        /// </summary>
        private void lblPublicInfo_MouseLeave(object sender, EventArgs e) => ((Label)sender).ForeColor = Color.FromArgb(98, 116, 125);
    }
}
