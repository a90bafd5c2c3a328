/*
 * Routes the main window's menu items, status-bar toggles and report shortcuts to the screens and
 * actions they open. Most handlers build a form with the shared ContextGuid and Access and pass it
 * to Master.DisplayFrm. Handlers that open a new document first await the current cashier and a
 * new record with defaults from the business layer. Toggle handlers flip a checked item, update
 * the matching panel, then save the choice into the current cashier's user settings. Longer jobs
 * keep a CancellationTokenSource in a form field and cancel the previous one before starting
 * again, while FormClosing serialises closing through a semaphore and lets Master decide whether
 * the form is disposed.
 */
using AccountingDal.Settings.Help;
using AccountingUi.Aghsat;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Check.Check;
using AccountingUi.Check.DasteCheck;
using AccountingUi.Customers.Customers;
using System.Windows.Forms;
using AccountingUi.factor;
using AccountingUi.FrmMainPartials;
using AccountingUi.Khazane;
using AccountingUi.Note;
using AccountingUi.Products.Product;
using AccountingUi.Products.Report;
using AccountingUi.Products.Report.Kardex;
using AccountingUi.Products.Report.PointOrder;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Report.TarazeHesab;
using AccountingUi.RasGiri;
using AccountingUi.Sandogh;
using AccountingUi.SanadUi;
using AccountingUi.Setting;
using AccountingUi.Tolid;
using AccountingUi.User;
using FormCustom.Froms;
using FormCustom.Froms.LkManage;
using FormCustom.ManagementPassword;
using FormCustom.Waiting;
using PacketParser.Entities;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.Document;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using Serilog;
using System.Runtime.CompilerServices;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using EntityCache;
using Serilog.Context;
using PacketParser;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.SignalR.Client;
using System.Runtime;
using System.Threading.Tasks.Dataflow;
using System.Drawing.Drawing2D;
using PayamakSettings;
using Modem.Settings;
using Modem;
using AccountingDal;
using PrintV6;
using System.Threading.Channels;
using FormCustom;
using AccountingUi.Report;
using AccountingUi.Setting.ApllicationSettings;
using AccountingUi.Products;
using AccountingUi.products;
using AccountingUi.Check;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {

        /// <summary>
        /// Rebuilds data in the background while a Waiter shows progress; the Waiter is bound to
        /// taskComplation.Task, so it follows the job's outcome rather than this handler's own
        /// return.
        /// </summary>
        private async void CMBazsazi_Click(object sender, EventArgs e)
        {
            // The Waiter waits on this source; every exit path sets a result so the Waiter's task
            // always completes.
            var taskComplation = new TaskCompletionSource<bool>();
            try
            {
                // Returns at once when the menu item is disabled, which is also the state it is
                // put in while a rebuild runs.
                if (!CMBazsazi.Enabled)
                {
                    return;
                }

                // Both menu entries that start a rebuild are disabled together so neither can
                // launch a second run while this one is awaited.
                CMBazsazi.Enabled = false;
                بازسازیاطلاعاتToolStripMenuItem1.Enabled = false;
                // Any earlier rebuild still holding _bazsaziDataToken is cancelled before the
                // field is replaced, so at most one token source is live in the field.
                _bazsaziDataToken?.Cancel();
                _bazsaziDataToken = new CancellationTokenSource();
                var token = _bazsaziDataToken.Token;
                // Built before the await so it is already waiting on the task when the rebuild
                // starts; the instance itself is not kept.
                new Waiter(GetTranslate("درحال بازسازی اطلاعات ..."), this, taskComplation.Task);
                await BazsazyDataAsync(token);
                // True marks a completed rebuild; TrySetResult ignores later calls, so the false
                // set in finally does not overwrite it.
                taskComplation.TrySetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception still completes the Waiter's task, with false, so the progress
                // display does not wait forever.
                taskComplation.TrySetResult(false);
            }
            finally
            {
                // Covers any path that set no result yet; when a result already exists this call
                // has no effect.
                taskComplation.TrySetResult(false);
                // Both entries are re-enabled on every exit, including after an exception or
                // cancellation.
                CMBazsazi.Enabled = true;
                بازسازیاطلاعاتToolStripMenuItem1.Enabled = true;
            }
        }

        private void ماشینحسابToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The calculator is shown modeless and owned by this form, so it stays above the
                // main window without blocking it.
                new FormCustom.Forms.FrmCalc(ContextGuid).Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void دفترچهیادداشتToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The notes window is not shown directly but handed to Master.DisplayFrm, like the
                // other screens here.
                frmNoteMainNew frm = new frmNoteMainNew(ContextGuid);
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void طراحگزارشاتToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches user by starting a fresh copy of this executable and then ending the current
        /// process.
        /// </summary>
        private async void CMChangeUser_Click(object sender, EventArgs e)
        {
            try
            {
                // The executable path is rebuilt from the running process name plus ".exe" inside
                // the startup folder, so a renamed executable still relaunches itself.
                var strAppDir = Process.GetCurrentProcess().ProcessName + ".exe";
                strAppDir = Path.Combine(Application.StartupPath, strAppDir);
                // The connection string is passed wrapped in double quotes so any spaces in it
                // reach the new instance as one argument.
                Process.Start(strAppDir, $"\"{ContextGuid.GetSqlConnectionString()}\"");
                // The one-second pause gives the new process time to start before this one goes
                // away.
                await Task.Delay(1000);
                // Kill ends the process at once, so FormClosing and the other closing handlers do
                // not run on this path.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens user management only when the current user's User section grants all four rights:
        /// update, access, see and insert.
        /// </summary>
        private async void CMUser_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var userBase = await cashier.GetUserAsync();
                // A single false among the four flags is enough to refuse entry.
                if (userBase.UserAccess.User.User_Update == false || userBase.UserAccess.User.User_Access == false ||
                    userBase.UserAccess.User.User_See == false || userBase.UserAccess.User.User_Insert == false)
                {
                    // The exception lands in the catch below, so the refusal ends in a log entry
                    // and the form is not opened.
                    throw new AccessViolationException(GetTranslate("عدم دسترسی کاربر به این بخش"));
                }
                FRMUserMain frm = new FRMUserMain(ContextGuid, false, _version, _current, Access);
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Starts TaldeVel.exe from the startup folder and then closes this window.
        /// </summary>
        private void CMChangeMali_Click(object sender, EventArgs e)
        {
            try
            {
                // When the executable is missing the handler returns without closing anything, so
                // the current session stays open.
                if (!File.Exists($"{Application.StartupPath}\\TaldeVel.exe"))
                {
                    return;
                }
                Process.Start($"{Application.StartupPath}\\TaldeVel.exe");
                // Close goes through FRMMain_FormClosing, so whether the form really closes
                // depends on that handler.
                Close();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMEnd_Click(object sender, EventArgs e)
        {
            Close();
        }
        
        private void FRMMain_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on the form body takes focus away from the menu-strip search box.
            ucSearchInMenuStrip1.ReleaseFocus();
        }

        /// <summary>
        /// Opens a sales pre-invoice: the cashier is awaited first, then a new order built with
        /// Document.OrderPreSell and the cache's Source, both before FRM_Factor is constructed.
        /// </summary>
        private async void CMSPishFactorAdd_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new AccountingUi.factor.FRM_Factor(
                await CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                ContextGuid,
                await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, Document.OrderPreSell, ClsCache.GetCache(ContextGuid).Source),
                Access,
                false));
        }

        private void خدماتToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the product screen in service mode; no order is attached and Guid.Empty means
            // no row is preselected.
            Master.DisplayFrm(new AccountingUi.Products.Product.FrmProductMain(ContextGuid, EnProductType.Service, Access,
                order: null, selectedGuid: Guid.Empty));
        }

        private void CMACheckPrint_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new CheckPrint.FrmCheckStyleSelector(ContextGuid));
        }

        private void CMACheckPrintDesigner_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new CheckPrint.FRMDesignerMain(ContextGuid));
        }

        /// <summary>
        /// Runs on every close attempt; unless ForceClose is set, the close is refused up front and
        /// the form may be disposed later once Master agrees.
        /// </summary>
        private async void FRMMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool disposeOnFinally = false;
            try
            {
                // Cancel must be set before the first await. Once this async void handler
                // yields, WinForms has already read e.Cancel, so setting it later would have no
                // effect. The form is instead disposed below when Master agrees.
                e.Cancel = !ForceClose;
                // Serialises overlapping close attempts; a second attempt waits here, for at most
                // 60 seconds, while the first one is deciding.
                await _exitFormSemaphotre.WaitAsync(60000);

                // With ForceClose the close was not cancelled above, so nothing else is needed;
                // the finally block still releases the semaphore.
                if (ForceClose)
                {
                    return;
                }

                // Master's answer decides the outcome: true leads to Dispose in finally, false
                // leaves the form open.
                disposeOnFinally = await Master.FormClosingAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Disposal happens here because cancelling e.Cancel after the await would no
                // longer stop or allow the close.
                if (disposeOnFinally)
                    Dispose(true);
                // Released on every path, including the early ForceClose return and exceptions, so
                // the next close attempt is not blocked.
                _exitFormSemaphotre.Release();
            }
        }

        private void کالاهایزیرنقطهسفارشToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMProductOrderPoint(ContextGuid, Access));
        }

        private void CMModiriatPass_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMSetPass(ContextGuid));
        }


        private void CMAFormulaTolidDef_Click(object sender, EventArgs e)
        {
            try
            {
                // The false argument is passed the same way the other list screens here pass it
                // alongside Access.
                FRMFormulaMain frm = new FRMFormulaMain(ContextGuid, false, Access);
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TolidReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Production reports open through the shared filter form, chosen by
                // ENFilterType.TolidMain.
                FRMFilterForms frm = new FRMFilterForms(ContextGuid, ENFilterType.TolidMain);
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Toggles the status panel and the marquee together, then saves the new state as
        /// ShowStatuseBar in the cashier's user settings.
        /// </summary>
        private async void CMShowStatuseBar_Click(object sender, EventArgs e)
        {
            try
            {
                // The check mark flips first and drives the rest, so a failed save leaves the
                // screen showing the new state while only a log entry records the error.
                CMShowStatuseBar.Checked = !CMShowStatuseBar.Checked;
                this.statusPanel.Visible = CMShowStatuseBar.Checked;
                this.marqueeee1.Visible = CMShowStatuseBar.Checked;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.ShowStatuseBar = CMShowStatuseBar.Checked;
                // The user object returned by GetUserAsync is saved, because the settings hang off
                // the current cashier's user.
                await (await cashier.GetUserAsync()).SaveAsync(false, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMShowUser_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the check mark and the saved ShowUser flag change here; no control's
                // visibility is set in this handler.
                CMShowUser.Checked = !CMShowUser.Checked;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.ShowUser = CMShowUser.Checked;
                await (await cashier.GetUserAsync()).SaveAsync(false, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMMAliYearTitle_Click(object sender, EventArgs e)
        {
            try
            {
                // The title label's visibility follows the check mark and the same value is saved
                // as MAliYearTitle.
                CMMAliYearTitle.Checked = !CMMAliYearTitle.Checked;
                LBLTitle.Visible = CMMAliYearTitle.Checked;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.MAliYearTitle = CMMAliYearTitle.Checked;
                await (await cashier.GetUserAsync()).SaveAsync(false, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMFastAccessKeys_Click(object sender, EventArgs e)
        {
            try
            {
                // The quick-access panel is shown or hidden with the check mark, and the choice is
                // saved as FastAccessKeys.
                CMFastAccessKeys.Checked = !CMFastAccessKeys.Checked;
                this.flowLayoutPanel2.Visible = CMFastAccessKeys.Checked;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.FastAccessKeys = CMFastAccessKeys.Checked;
                await (await cashier.GetUserAsync()).SaveAsync(false, system);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMAHelpBook_Click(object sender, EventArgs e)
        {
            try
            {
                AccountingDal.Settings.Help.Help.Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMProducts_Click(object sender, EventArgs e)
        {
            // Forwards to the product button's click, so the menu item and the button share one
            // code path.
            UcProduct.PerformClick();
        }

        private async void CMCustomers_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings are fetched before the Enabled check, even though this handler does
                // not use them.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                if (!CMCustomers.Enabled)
                {
                    return;
                }

                // The customer list opens only when the menu item is enabled.
                Master.DisplayFrm(new FrmCustomerMainNew(ContextGuid, Access, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMBuyInsert_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMBuyInsert.Enabled)
                {
                    return;
                }

                // Purchase pre-invoice: same path as the sales pre-invoice but with
                // Document.OrderPreBuy.
                Master.DisplayFrm(new AccountingUi.factor.FRM_Factor(
                await CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                ContextGuid,
                await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, Document.OrderPreBuy, ClsCache.GetCache(ContextGuid).Source),
                Access,
                false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMReceptionInsert_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMReceptionInsert.Enabled)
                {
                    return;
                }

                // Receipt entry: a new receipt with defaults is awaited and handed to the treasury
                // form in its new-document mode.
                Master.DisplayFrm(new frmKhazane(ContextGuid, await ReceptionBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting), Access, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMPardakhtInsert_Click(object sender, EventArgs e)
        {
            // Payment entry uses the same treasury form as receipts, fed with a new payment record
            // instead.
            Master.DisplayFrm(new frmKhazane(ContextGuid, await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting), Access, false));
        }

        private void CMCheck_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMCheck(ContextGuid, Access));
        }

        private void CMBank_Click(object sender, EventArgs e)
        {
            // The two false flags are passed as FrmBankHesabMain expects; only ContextGuid and
            // Access vary between screens here.
            Master.DisplayFrm(new FrmBankHesabMain(ContextGuid, Access, false, false));
        }

        private void CMSandogh_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMSandoghMain(ContextGuid, false, Access));
        }

        /// <summary>
        /// Opens the single-row accounting voucher form only when the user holds
        /// ManualSanad_Insert_Simple.
        /// </summary>
        private async void CMASanadSimpleInsert_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var userBase = await cashier.GetUserAsync();
                if (userBase.UserAccess.ManualSanad.ManualSanad_Insert_Simple == false)
                {
                    // Unlike the user-management check, this refusal is shown to the user as an
                    // error message before returning.
                    await this.ShowErrorAsync(GetTranslate("کاربر گرامی شما دسترسی به صدور سند حسابداری یک سطری ندارید"), "خطا");
                    return;
                }

                Master.DisplayFrm(new frmSanadSimple(ContextGuid, Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMRPTCustomerTafsil_Click(object sender, EventArgs e)
        {
            // Customer detail report opens the shared filter form with
            // ENFilterType.Gardesh_Takhfif.
            Master.DisplayFrm(new FRMFilterForms(ContextGuid, ENFilterType.Gardesh_Takhfif));
        }

        private void CMProductsSood_Click(object sender, EventArgs e)
        {
            // Profit kardex opens the product report with KardexType.Sood.
            Master.DisplayFrm(new FRMProductsReport(ContextGuid, FRMProductsReport.KardexType.Sood, Access));
        }

        private void CMProductsEnteghal_Click(object sender, EventArgs e)
        {
            // The transfer screen gets a new DepEnteghalBusiness built for the same ContextGuid.
            Master.DisplayFrm(new AccountingUi.Products.Enteghal.FRMEnteghalMaster(ContextGuid, 
                new EntityCache.Business.Accounting.DepEnteghalBusiness(ContextGuid), Access));
        }

        private async void CMZayeat_Click(object sender, EventArgs e)
        {
            // Waste entry: same invoice form and path as the pre-invoices, with
            // Document.OrderZayeat as the order type.
            Master.DisplayFrm(new AccountingUi.factor.FRM_Factor(
                await CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                ContextGuid,
                await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, Document.OrderZayeat, ClsCache.GetCache(ContextGuid).Source),
                Access,
                false));
        }

        /// <summary>
        /// Toggles whether screens open as dialog windows, writing the choice into the local
        /// setting and mirroring it into Master.IsShowDialog.
        /// </summary>
        private async void CMAWindows_Click(object sender, EventArgs e)
        {
            try
            {
                this.CMAWindows.Checked = !this.CMAWindows.Checked;
                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                setting.Others.ShowDialogWindow.ShowDialogWindows = this.CMAWindows.Checked;
                // Master reads the value from the setting object, so Master and the setting stay
                // equal after the toggle.
                Master.IsShowDialog = setting.Others.ShowDialogWindow.ShowDialogWindows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMDPTEnteghal_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterForms(ContextGuid, ENFilterType.ProductTransfer));
        }

        private void RPTProductCustomer_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterKalaMoshtari(ContextGuid, Access));
        }

        private void CMABackImageRemove_Click(object sender, EventArgs e)
        {

            try
            {
                // Setting BackgroundImage to null clears the main window background.
                this.BackgroundImage = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the package activation dialog modally, then reloads user access, which may change
        /// after activation.
        /// </summary>
        private async void CMAActivation_Click(object sender, EventArgs e)
        {
            try
            {
                FRMPackages frm = new FRMPackages(ContextGuid);

                // A 60-second source limits how long the access refresh that follows may run.
                var cancel1 = new CancellationTokenSource(60000);
                FormCustom.Utilities.CheckVisibility(this);
                // ShowDialog blocks until the dialog closes, so the refresh below only runs
                // afterwards.
                frm.ShowDialog(this);
                await UpdateUserAccessAsync(cancel1.Token);
                // The dialog is disposed by hand because a form shown with ShowDialog is not
                // disposed when it closes.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMDasteCheck_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMDasteCheckMain(ContextGuid, Access));
        }

        private void CMSSoodZianMonthly_Click(object sender, EventArgs e)
        {
            try
            {
                // Same Enabled guard as the other report items; a disabled item does nothing.
                if (!CMSSoodZianMonthly.Enabled)
                {
                    return;
                }

                // The monthly profit report is shown through its own static Show with this form as
                // owner, not through Master.DisplayFrm.
                AccountingUi.Report.SoodMonthly.Show(ContextGuid, this);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMCheck_Monthly_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMCheck_Monthly.Enabled)
                {
                    return;
                }
                // The monthly cheque report follows the same static Show pattern as the monthly
                // profit report.
                AccountingUi.Report.CheckMonthly.Show(ContextGuid, this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMRPTSanad_All_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMRPTSanad_All.Enabled)
                {
                    return;
                }

                // The voucher filter screen receives Access so the screen can act on the user's
                // rights.
                Master.DisplayFrm(new AccountingUi.SanadUi.Report.FRMSanad_Filter(ContextGuid, Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMARasGiri_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMARasGiri.Enabled)
                {
                    return;
                }
                // The opening-balance form needs a RasGiriBusiness built by FactoryAsync, so that
                // call is awaited before the form is made.
                Master.DisplayFrm(new AccountingUi.RasGiri.FRMRasgiri(ContextGuid, await RasGiriBusiness.FactoryAsync(ContextGuid)));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMTarazeHesab_Click(object sender, EventArgs e)
        {
            try
            {
                // The trial balance filter is displayed first, and only then is
                // Master.IsShowDialog reloaded from the stored setting.
                FRMFilterTarazeHesab frm = new FRMFilterTarazeHesab(ContextGuid, Access);
                Master.DisplayFrm(frm);

                var globalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Re-reads ShowDialogWindows so Master follows the stored value even if it was
                // changed while the filter opened.
                Master.IsShowDialog = globalSetting.Others.ShowDialogWindow.ShowDialogWindows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMAghsateM_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMAghsateM.Enabled)
                {
                    return;
                }
                // Opens the main list of installment records of type M; the Add item below opens a
                // single new record.
                Master.DisplayFrm(new FRMAghsateMMain(ContextGuid, Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void CMAghsateSH_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMAghsateSH.Enabled)
                {
                    return;
                }
                // The SH installment list follows the same Enabled guard and display path as the M
                // list.
                Master.DisplayFrm(new FRMAghsateSHMain(ContextGuid, Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CMAghsateM_Add_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMAghsateM_Add.Enabled)
                {
                    return;
                }
                // A null record tells the form to start an empty M installment, unlike the SH add
                // below, which gets a new record with defaults.
                Master.DisplayFrm(new FRMAghsateM(ContextGuid, null, Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void CMAghsateSH_Add_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CMAghsateSH_Add.Enabled)
                {
                    return;
                }
                // The new SH installment record is generated with defaults before the form opens.
                Master.DisplayFrm(new FRMAghsateSH(ContextGuid, await AghsatShBusiness.GenerateNewWithDefaultsAsync(ContextGuid), Access));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void LBLCallerIDModem_Click(object sender, EventArgs e)
        {
            try
            {
                // The modem settings dialog gets the Context of the cache instance for
                // ContextGuid.
                Modem.Settings.FrmSettings frm = new Modem.Settings.FrmSettings(ContextGuid, EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context);
                FormCustom.Utilities.CheckVisibility(this);
                // The modem is refreshed only after the user confirms with OK; cancelling the
                // dialog leaves the current modem state.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The previous refresh, if any, is cancelled before a new 60-second source
                    // replaces it in _refreshModemToken.
                    _refreshModemToken?.Cancel();
                    _refreshModemToken = new CancellationTokenSource(60000);
                    var token = _refreshModemToken.Token;
                    RefreshModemAsync(EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Double-clicking the title opens the password part of settings, but only while the
        /// Settings menu item is enabled.
        /// </summary>
        private async void LBLTitle_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (!CMSettings.Enabled)
                {
                    return;
                }

                AccountingUi.Setting.FrmSettings frm = new AccountingUi.Setting.FrmSettings(ContextGuid, AccountingUi.Setting.FrmSettings.Part.PasswordSetting, Access);
                FormCustom.Utilities.CheckVisibility(this);
                // After OK, the user data is refreshed and the SMS service may be started again,
                // in that order.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancel is called on the current TokenRefreshuser without a null check, so
                    // the field has to hold a source already.
                    TokenRefreshuser.Cancel();
                    TokenRefreshuser = new CancellationTokenSource(60000);
                    var token = TokenRefreshuser.Token;
                    // The user refresh is awaited before the SMS settings are read, so the service
                    // starts with the refreshed user.
                    await RefreshUserAsync(token);
                    var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                    // The SMS service is restarted only when RunAfterInitializeProgram is set in
                    // the local settings.
                    if (setting.Payamak.RunAfterInitializeProgram)
                    {
                        await PayamakUi.Classes.PayamakServiceContainter.InitializeServiceAsync(this.ContextGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void CMSanadSort_Click(object sender, EventArgs e)
        {
            // Voucher sorting is awaited directly, with no try/catch and no progress display in
            // this handler.
            await EntityCache.Business.SanadBusiness.SanadSortAsync(ContextGuid);
        }

        private void CMProductsCardex_QT_Click(object sender, EventArgs e)
        {
            // The three product kardex items differ only in KardexType: QT for quantity, Dec for
            // amounts, Both for the two together.
            Master.DisplayFrm(new FRMProductsReport(ContextGuid, FRMProductsReport.KardexType.QT, Access));
        }

        private void CMProductsCardex_Dec_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMProductsReport(ContextGuid, FRMProductsReport.KardexType.Dec, Access));
        }

        private void CMProductsCardex_DEC_QT_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMProductsReport(ContextGuid, FRMProductsReport.KardexType.Both, Access));
        }

        private void CM_Kardex_Sell_QT_Click(object sender, EventArgs e)
        {
            // The kardex report items all open FRMFilterRPTProductsGlobal and differ only in the
            // RPTProductsReportType value passed in.
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Sell_QT, Access));
        }

        private void CM_Kardex_Sell_Dec_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Sell_Dec, Access));
        }

        private void CM_Kardex_Buy_QT_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Buy_QT, Access));
        }

        private void CM_Kardex_Buy_dec_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Buy_Dec, Access));
        }

        private void CM_Kardex_BSell_QT_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Bsell_QT, Access));
        }

        private void CM_Kardex_BSell_Dec_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Bsell_Dec, Access));
        }

        private void CM_Kardex_BBuy_QT_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Bbuy_QT, Access));
        }

        private void CM_Kardex_BBuy_Dec_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Bbuy_Dec, Access));
        }

        private void CM_Kardex_Sood_Click(object sender, EventArgs e)
        {
            // Profit kardex through the global filter, separate from the KardexType.Sood product
            // report above.
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Sood, Access));
        }

        private void CM_Kardex_Discount_Click(object sender, EventArgs e)
        {
            // Discount kardex, the last report type handled by the global filter form here.
            Master.DisplayFrm(new FRMFilterRPTProductsGlobal(ContextGuid, RPTProductsReportType.Kardex_Discount, Access));
        }
    }
}
