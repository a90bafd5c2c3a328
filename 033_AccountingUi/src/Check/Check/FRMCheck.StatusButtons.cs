/*
 * Handles the cheque form's status-change commands: toolbar buttons forward to context-menu items,
 * and async handlers change the status of the selected cheques on the SH tab. Each async handler
 * follows the same path. It disables its own controls, asks for confirmation (usually via
 * FrmSanadNo, which also supplies the document date, number, description and status), then fetches
 * the selected cheques. It runs one ChequeShOperationBusiness call per cheque and collects every
 * result in a ReturnedSaveFuncInfo. Its finally block re-enables the controls, then either shows
 * the errors or reloads the SH list under a fresh _ChequeSh_LoadToken that replaces the one held
 * in the field.
 */
using AccountingUi.Setting;
using EntityCache.Business;
using FormCustom;
using FormCustom.Waiting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.VisualBasic;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using Serilog;
using Stimulsoft.Base;
using Stimulsoft.Report;
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Utilities = PacketParser.Utilities;

#nullable enable
namespace AccountingUi.Check.Check
{
    public partial class FRMCheck : AccountingBaseForm
    {
        /// <summary>
        /// Paints the search box with the configured lost-focus colour once the form has finished
        /// loading.
        /// </summary>
        private void TXTCheckMSearch_LostFocus(object? sender, EventArgs e)
        {
            try
            {
                // Focus events can fire while controls are still being built; until _fullFormLoad
                // is set, the colour change is skipped.
                if (!this._fullFormLoad)
                    return;
                this.TXTCheckMSearch.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Entering the A tab enables only the CMCheckM menu, so exactly one of the two context
        /// menus is active per tab; TPCheckSH_Enter below does the reverse.
        /// </summary>
        private void TPCheckA_Enter(object sender, EventArgs e)
        {
            this.CMCheckSH.Enabled = false;
            this.CMCheckM.Enabled = true;
        }

        private void TPCheckSH_Enter(object sender, EventArgs e)
        {
            this.CMCheckSH.Enabled = true;
            this.CMCheckM.Enabled = false;
        }

        /// <summary>
        /// Opens the CMA menu near the right edge of the form, below the CMCheckM strip; any
        /// exception is logged rather than shown.
        /// </summary>
        private void CMCheckM_Click(object sender, EventArgs e)
        {
            try
            {
                // Although named x, this value goes in as the second argument to Show, the
                // vertical offset: two strip heights plus 2, e.g. Height 25 gives 52.
                int x = this.CMCheckM.Height + this.CMCheckM.Height + 2;
                // Passed as the first argument, the horizontal offset, so the menu's right edge
                // lines up with the form's width, e.g. 800 − 200 = 600.
                int y = Width - this.CMA.Width;
                CMA.Show(y, x);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This and the button handlers down to BTNVosool2Vagozar_Click hold no logic of their own;
        /// each forwards to its matching CMA menu item, so the button and the menu entry run the
        /// same code.
        /// </summary>
        private void BTNVagozar_Click(object sender, EventArgs e)
        {
            // The click is forwarded only when the button is both enabled and visible, so a hidden
            // or disabled button cannot trigger the menu action through this path.
            if (!BTNVagozar.Enabled || !BTNVagozar.Visible)
                return;
            CMAVagozar.PerformClick();
        }

        private void BTNBargasht_Click(object sender, EventArgs e)
        {
            if (!BTNBargasht.Enabled || !BTNBargasht.Visible)
                return;
            CMABargasht.PerformClick();
        }

        private void BTNNaghd_Click(object sender, EventArgs e)
        {
            if (!BTNNaghd.Enabled || !BTNNaghd.Visible)
                return;
            CMANaghd.PerformClick();
        }

        private void BTNBatel_Click(object sender, EventArgs e)
        {
            if (!BTNBatel.Enabled || !BTNBatel.Visible)
                return;
            CMABatel.PerformClick();
        }

        private void BTNVosool_Click(object sender, EventArgs e)
        {
            if (!BTNVosool.Enabled || !BTNVosool.Visible)
                return;
            CMAVosool.PerformClick();
        }

        private void BTNOdatBargashti_Click(object sender, EventArgs e)
        {
            if (!BTNOdatBargashti.Enabled || !BTNOdatBargashti.Visible)
                return;
            CMAOdatBargashti.PerformClick();
        }

        private void BTNBargasht2Ghabl_Click(object sender, EventArgs e)
        {
            if (!BTNBargasht2Ghabl.Enabled || !BTNBargasht2Ghabl.Visible)
                return;
            CMAConvertBargashty2Ghabl.PerformClick();
        }

        private void BTNVagozar2Mojood_Click(object sender, EventArgs e)
        {
            if (!BTNVagozar2Mojood.Enabled || !BTNVagozar2Mojood.Visible)
                return;
            CMAConvertVagozar2Mojood.PerformClick();
        }

        private void BTNNaghd2Mojood_Click(object sender, EventArgs e)
        {
            if (!BTNNaghd2Mojood.Enabled || !BTNNaghd2Mojood.Visible)
                return;
            CMAConvertNaghd2Mojood.PerformClick();
        }

        private void BTNBatel2Mojood_Click(object sender, EventArgs e)
        {
            if (!BTNBatel2Mojood.Enabled || !BTNBatel2Mojood.Visible)
                return;
            CMAConvertBatel2Mojood.PerformClick();
        }

        private void BTNVosool2Vagozar_Click(object sender, EventArgs e)
        {
            if (!BTNVosool2Vagozar.Enabled || !BTNVosool2Vagozar.Visible)
                return;
            CMAConvertVosol2Vagozar.PerformClick();
        }

        /// <summary>
        /// Runs ElamPardakhtAsync for each selected SH cheque. Unlike the handlers below, it checks
        /// the CMPardakhtCheckSH menu item rather than a button before starting.
        /// </summary>
        private async void RBSHElamePardakht_Click(object sender, EventArgs e)
        {
            // Collects the result of every cheque call plus any caught exception; the finally
            // block reads HasError from it.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Returning here still runs the finally block. That block re-enables both controls
                // and, because res holds no error, starts a reload of the SH list; the same holds
                // for the cancelled-dialog and empty-selection returns below.
                if (!CMPardakhtCheckSH.Enabled)
                    return;
                // Both the menu item and the button are disabled before the first await. The
                // handler is async void, so the UI stays live and this is what stops a second run
                // from starting while one is in progress.
                CMPardakhtCheckSH.Enabled = BTNSHPardakht.Enabled = false;
                // The dialog's date, number, description and status are read once and shared by
                // every selected cheque. The date field starts at DateManagment.DateM.
                var frm = new FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به اعلام پرداخت چک (یا چکهای) انتخاب شده شخصی هستید ؟"), "", Utilities.GetTranslate("هشدار"), DateManagment.DateM);
                this.CheckVisibility(nameof(RBSHElamePardakht_Click));
                // Any result other than OK cancels the operation.
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                // A null or empty selection ends the handler without calling the business layer.
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                // Cheques are processed one at a time, in list order. res is not checked between
                // items, so a returned error does not stop the rest. An exception does: it jumps
                // to the catch, and the remaining cheques are skipped.
                foreach (var item in list)
                {
                    var config = new ChequeShOperationConfig
                    {
                        DateM = frm.DateM,
                        SanadNo = frm.SanadNo,
                        ChequeGuid = item.Guid,
                        SanadDesc = frm.Description,
                        SanadStatusId = frm.SanadStatusId
                    };
                    // Each call builds its own config carrying one cheque's Guid; the returned
                    // value is merged into res.
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.ElamPardakhtAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and also added to res, so the finally block shows it to
                // the user instead of reloading.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Re-enabled on every exit path, including early returns and exceptions.
                CMPardakhtCheckSH.Enabled = BTNSHPardakht.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    // Cancels the token of any earlier SH load before replacing it, so only the
                    // newest load keeps a live token.
                    _ChequeSh_LoadToken?.Cancel();
                    // The new token source cancels itself after 60000 ms, which bounds the reload
                    // to one minute.
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    // LoadData_CheckSHAsync is called here, so the load starts at once; the Waiter
                    // is given that task along with the translated caption and this form.
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Same flow as RBSHElamePardakht_Click, with EbtalAsync as the per-cheque call and
        /// BTNSHEbtal as the guard.
        /// </summary>
        private async void BTNSHEbtal_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!BTNSHEbtal.Enabled)
                    return;
                BTNSHEbtal.Enabled = CMEbtalCheckSH.Enabled = false;
                var frm = new FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به ابطال چک (یا چکهای) انتخاب شده شخصی هستید ؟"), "", Utilities.GetTranslate("هشدار"), DateManagment.DateM);
                this.CheckVisibility(nameof(BTNSHEbtal_Click));
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                foreach (var item in list)
                {
                    var config = new ChequeShOperationConfig
                    {
                        DateM = frm.DateM,
                        SanadNo = frm.SanadNo,
                        ChequeGuid = item.Guid,
                        SanadDesc = frm.Description,
                        SanadStatusId = frm.SanadStatusId
                    };
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.EbtalAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                BTNSHEbtal.Enabled = CMEbtalCheckSH.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Same flow, with BargashtZadanAsync as the per-cheque call; BTNSHBargasht and
        /// CMBargashtCheckSH are disabled while it runs.
        /// </summary>
        private async void BTNSHBargasht_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!BTNSHBargasht.Enabled)
                    return;
                BTNSHBargasht.Enabled = CMBargashtCheckSH.Enabled = false;
                var frm = new FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به برگشت زدن چک (یا چکهای) انتخاب شده شخصی هستید ؟"), "", Utilities.GetTranslate("هشدار"), DateManagment.DateM);
                this.CheckVisibility(nameof(BTNSHBargasht_Click));
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                foreach (var item in list)
                {
                    var config = new ChequeShOperationConfig
                    {
                        DateM = frm.DateM,
                        SanadNo = frm.SanadNo,
                        ChequeGuid = item.Guid,
                        SanadDesc = frm.Description,
                        SanadStatusId = frm.SanadStatusId
                    };
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.BargashtZadanAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                BTNSHBargasht.Enabled = CMBargashtCheckSH.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Same flow, with PardakhtShodeToPardakhtaniAsync as the per-cheque call.
        /// </summary>
        private async void BTNSHPardakhtShode2Pardakhtani_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!BTNSHPardakhtShode2Pardakhtani.Enabled)
                    return;
                BTNSHPardakhtShode2Pardakhtani.Enabled = CMPardakhtShode2PardakhtaniCheckSH.Enabled = false;
                var frm = new FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به تبدیل چک (یا چکهای) انتخاب شده شخصی پرداخت شده به پرداختنی هستید ؟"), "", Utilities.GetTranslate("هشدار"), DateManagment.DateM);
                this.CheckVisibility(nameof(BTNSHPardakhtShode2Pardakhtani_Click));
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                foreach (var item in list)
                {
                    var config = new ChequeShOperationConfig
                    {
                        DateM = frm.DateM,
                        SanadNo = frm.SanadNo,
                        ChequeGuid = item.Guid,
                        SanadDesc = frm.Description,
                        SanadStatusId = frm.SanadStatusId
                    };
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.PardakhtShodeToPardakhtaniAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                BTNSHPardakhtShode2Pardakhtani.Enabled = CMPardakhtShode2PardakhtaniCheckSH.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Runs EbtalToPardakhtaniAsync for each selected cheque after a plain yes/no prompt. No
        /// FrmSanadNo is shown, so no date, document number, description or status is collected.
        /// </summary>
        private async void BTNSHBatel2Pardakhtani_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!BTNSHBatel2Pardakhtani.Enabled)
                    return;
                BTNSHBatel2Pardakhtani.Enabled = CMBatelToPardakhtaniCheckSH.Enabled = false;
                // Only an explicit No cancels; any other dialog result proceeds. Cancelling still
                // runs the finally block, which reloads the list.
                if (this.ShowMessage(Utilities.GetTranslate("مایل به تبدیل چک (یا چکهای) انتخاب شده شخصی باطل شده به پرداختنی هستید ؟")) == DialogResult.No)
                    return;
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                foreach (var item in list)
                {
                    // The config carries only the cheque Guid; DateM, SanadNo, SanadDesc and
                    // SanadStatusId keep their defaults.
                    var config = new ChequeShOperationConfig
                    {
                        ChequeGuid = item.Guid,
                    };
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.EbtalToPardakhtaniAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                BTNSHBatel2Pardakhtani.Enabled = CMBatelToPardakhtaniCheckSH.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Same flow as the FrmSanadNo-based handlers, with BargashtiToPardakhtaniAsync as the
        /// per-cheque call.
        /// </summary>
        private async void BTNSHBargashty2Pardakhtani_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!BTNSHBargashty2Pardakhtani.Enabled)
                    return;
                BTNSHBargashty2Pardakhtani.Enabled = CMBargashtyTpPardakhtaniCheckSH.Enabled = false;
                var frm = new FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به تبدیل چک (یا چکهای) انتخاب شده شخصی برگشتی شده به پرداختنی هستید ؟"), "", Utilities.GetTranslate("هشدار"), DateManagment.DateM);
                this.CheckVisibility(nameof(BTNSHBargashty2Pardakhtani_Click));
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                var list = await this.CheckShGetSelectedListAsync();
                if (list is null || !list.Any())
                    return;
                foreach (var item in list)
                {
                    var config = new ChequeShOperationConfig
                    {
                        DateM = frm.DateM,
                        SanadNo = frm.SanadNo,
                        ChequeGuid = item.Guid,
                        SanadDesc = frm.Description,
                        SanadStatusId = frm.SanadStatusId
                    };
                    res.AddReturnedValue(await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.BargashtiToPardakhtaniAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                BTNSHBargashty2Pardakhtani.Enabled = CMBargashtyTpPardakhtaniCheckSH.Enabled = true;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _ChequeSh_LoadToken?.Cancel();
                    _ChequeSh_LoadToken = new CancellationTokenSource(60000);
                    var cancellationToken = _ChequeSh_LoadToken.Token;
                    var w = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, LoadData_CheckSHAsync(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Opens the selected SH cheque's document through EditCheckShAsync; since the handler is
        /// async void, an exception thrown there is not caught in this method.
        /// </summary>
        private async void CMCheckSHViewSanad_Click(object sender, EventArgs e) => await EditCheckShAsync();
    }
}
