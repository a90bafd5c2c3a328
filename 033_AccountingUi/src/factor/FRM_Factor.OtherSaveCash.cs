/*
 * Builds a payment reception for the current order, links it to the order and then saves through
 * the form's save button. SaveCashAsync reads the local settings and the current cashier, then
 * takes one of two paths. One path uses the fast reception form when its setting is on. The other
 * uses a type picker followed by a fund or bank choice. Both paths sync the order's Tafsil,
 * refresh the reception display, attach the reception and link or unlink it by its sum. The button
 * is disabled while this runs and re-enabled in the finally block; exceptions are only logged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Resources;
using Microsoft.VisualBasic;
using PayamakDAL;
using Payamak_Hesabdari;
using Telerik.WinControls.UI;
using EntityCache.MetaData;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Packets.Requests.Settings;
using PacketParser.Communications;
using DevComponents.DotNetBar;
using AccountingUi.Sell_.Forms;
using ClientHubStandard;
using ClientHubStandard.WebChannel;
using PayamakSettings;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        #region BTN_Finish

        /// <summary>
        /// Any cancelled dialog makes the method return early with nothing saved, and the finally
        /// block still re-enables btnSaveCash.
        /// </summary>
        async Task SaveCashAsync()
        {
            try
            {
                // Cancels the token of any earlier color change before a new one starts, so only
                // the latest SetColorFrmFactorAsync call keeps a live token.
                _changeUiColorToken?.Cancel();
                // The new token cancels itself after 60000 ms, so the color task below gets at
                // most one minute.
                _changeUiColorToken = new CancellationTokenSource(60000);
                var uiToken = _changeUiColorToken.Token;

                var globalSettings = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid).ConfigureAwait(true);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid).ConfigureAwait(true);
                var printNaghd = false;

                DGrid.Focus();
                // The flow continues only when the customer info reports IsEtebari as false;
                // otherwise the method just ends.
                if ((await _order.GetCusInfoAsync(system).ConfigureAwait(true)).IsEtebari == false)
                {
                    // Guards against re-entry: the button is disabled next, so a second click
                    // during the awaits finds Enabled false.
                    if (btnSaveCash.Enabled && btnSaveCash.Visible)
                    {
                        btnSaveCash.Enabled = false;
                        var rec = await _order.GetReceptionAsync(EnSystem.Restaurant).ConfigureAwait(true);

                        // These adjustments run only when their settings are on, and they run
                        // before recTemp is read.
                        if (globalSettings.Factors.KasrRialAuto)
                            KasreRialCalc();
                        if (globalSettings.Factors.AddHazineAuto)
                            AddRialCalc();

                        var recTemp = await _order.GetReceptionAsync(EnSystem.Restaurant).ConfigureAwait(true);
                        // Keeps the Guid so the link can still be removed below after recTemp's
                        // details have changed.
                        var tempTo = recTemp.Guid;
                        if (globalSettings.Factors.Sell_Resturan_ReceptionNaghdForm)
                        {
                            // The fast form supplies Havale and Naghd items, which are appended to
                            // recTemp; a Cancel result aborts before anything is linked or saved.
                            var frm = new FrmFastOrderReception(ContextGuid,_order);
                            if (await frm.ShowAsync(this) == DialogResult.Cancel)
                                return;
                            await frm.GetReceptionEnteghalItemsAsync();
                            recTemp.AddRangeToDetList(await frm.GetReceptionHavaleItemsAsync(), system);
                            recTemp.AddRangeToDetList(await frm.GetReceptionNaghdItemsAsync(), system);

                            // The order takes the reception's Tafsil only when that Guid is
                            // non-empty and differs from the order's own.
                            if (rec.TafsilGuid != Guid.Empty && rec.TafsilGuid != _order.GetTafsilGuid())
                            {
                                await _order.SetTafsilGuid(rec.TafsilGuid, system, false);
                            }
                            await EnableReceptionAsync();
                            await DisplayCustomerLablesAsync(forceRefreshEtebari: true).ConfigureAwait(true);
                            await this.RefreshReceptionAsync().ConfigureAwait(true);
                            _order.SetReception(rec);

                            // The decision uses rec.Sum, but the linked amount is recTemp.Sum. For
                            // example, a rec.Sum of 0 removes the link, while 150000 adds
                            // recTemp's Guid with recTemp's sum.
                            if (rec.Sum <= decimal.Zero)
                                _order.RemoveFromLinkedSanad(recTemp.Guid, Document.Reception);
                            else
                                await _order.AddToLinkedSanadsAsync(recTemp.Guid, Document.Reception, recTemp.Sum, false).ConfigureAwait(true);

                            // A null or empty detail list removes the link by the saved Guid, even
                            // if the previous step just added it.
                            if (recTemp?.DetailList?.Any() != true)
                                _order.RemoveFromLinkedSanad(tempTo, Document.Reception);

                            // The print choice comes from the fast form, and the later save block
                            // is always reached on this path.
                            _Print = frm._print;
                            printNaghd = true;
                        }
                        else
                        {
                            // CheckVisibility runs before the type picker is shown; cancelling the
                            // picker ends the method.
                            var selectType = new SellSelectReceptionType(this.ContextGuid);
                            this.CheckVisibility();
                            if (selectType.ShowDialog(this) == DialogResult.Cancel)
                                return;
                            printNaghd = true;

                            BaseKhazaneDetail detail = null;

                            // Only Naghd goes to a fund; every other selected type is treated as a
                            // bank Havale.
                            if (selectType.Type == ENReceptionType.Naghd)
                            {
                                // Uses the cashier's fund. With none set, the user picks one; if
                                // that picker is not confirmed, nothing is saved.
                                var customerGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).SandoghGuid ?? Guid.Empty;

                                // With no fund on the cashier, the user must pick one; any result
                                // other than OK aborts.
                                if (customerGuid == Guid.Empty)
                                {
                                    var frm = new AccountingUi.Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                                    if (frm.ShowDialog(this) != DialogResult.OK)
                                        return;
                                    customerGuid = frm.SelectedGuid;
                                }

                                detail = new ReceptionNaghdBusiness(ContextGuid);
                                ((ReceptionNaghdBusiness)detail).TafsilGuid = customerGuid;
                                detail.DateM = DateManagment.DateM;
                                // The amount comes from TXTMandeSum's numeric Value.
                                detail.SetPrice(system, TXTMandeSum.Value);
                            }
                            else
                            {
                                // Only Cancel aborts here; any other dialog result continues with
                                // frm.Current.
                                var frm = new Bank.BankDefenition.frmBankMain(ContextGuid, Access,allowAddNew:true,accentSupplierGuid:true);
                                if (frm.ShowDialog(this) == DialogResult.Cancel)
                                    return;

                                detail = new ReceptionHavaleBusiness(ContextGuid);
                                // The Number is taken from FRMBankNumber only when the setting is
                                // on and that dialog returns OK; in every other case it is "0".
                                if (globalSettings.Factors.ViewBankNumber)
                                {
                                    var frmNum = new FRMBankNumber(this.ContextGuid);
                                    if (frmNum.ShowDialog(this) == DialogResult.OK)
                                        ((ReceptionHavaleBusiness)detail).Number = frmNum.Number;
                                    else
                                        ((ReceptionHavaleBusiness)detail).Number = "0";
                                }
                                else
                                    ((ReceptionHavaleBusiness)detail).Number = "0";
                                // The amount is parsed from the text with a default of 0, so
                                // unparsable text gives a zero price.
                                detail.SetPrice(system, TXTMandeSum.Text.ParseToDecimal(0));
                                ((ReceptionHavaleBusiness)detail).TafsilGuid = frm.Current.Guid;
                                ((ReceptionHavaleBusiness)detail).HavaleType = ENHavaleType.Saderat;
                            }

                            // Clears all four lists so the reception carries only the single new
                            // detail added below.
                            rec.ListNaghdClear();
                            rec.ListBankClear();
                            rec.ListCheckClear();
                            rec.ListEnteghalClear();
                            string str = "بابت فاکتور فروش شماره ی ".GetTranslate();
                            // The description is the translated prefix followed by the order's Id2
                            // in parentheses.
                            rec.Description = str + "(" + await _order.GetId2Async(EnSystem.Restaurant) + ")";

                            rec.AddToDetList(detail, system);

                            if (rec.TafsilGuid != Guid.Empty && rec.TafsilGuid != _order.GetTafsilGuid())
                            {
                                await _order.SetTafsilGuid(rec.TafsilGuid, system, false);
                            }
                            await EnableReceptionAsync();
                            await DisplayCustomerLablesAsync(forceRefreshEtebari: true).ConfigureAwait(true);
                            await this.RefreshReceptionAsync().ConfigureAwait(true);
                            _order.SetReception(rec);

                            if (rec.Sum <= decimal.Zero)
                                _order.RemoveFromLinkedSanad(recTemp.Guid, Document.Reception);
                            else
                                await _order.AddToLinkedSanadsAsync(recTemp.Guid, Document.Reception, recTemp.Sum, false).ConfigureAwait(true);

                            if (recTemp?.DetailList?.Any() != true)
                                _order.RemoveFromLinkedSanad(tempTo, Document.Reception);
                        }

                        // printNaghd is true on both paths that reach this point, so the block
                        // runs whenever no dialog was cancelled.
                        if (printNaghd)
                        {
                            _order.SetReception(rec);
                            // The call is not awaited; it runs with the one-minute token created
                            // at the start.
                            this.SetColorFrmFactorAsync(cashier.Settings.Order.TasvieNaghdiColor.RGBConverter(),uiToken);
                            // Saving goes through the save button's click handler, after the
                            // reception is set on the order again.
                            BTNSave.PerformClick();
                            // Clears the changed flag once the save has been triggered.
                            this.IsFormContentsChanged = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged with their message only; the user is not shown anything here.
                Serilog.Log.Error(ex, ex.Message);
            }
            finally
            {
                // Runs on every exit, including early returns after cancelled dialogs, so the
                // button never stays disabled.
                this.btnSaveCash.Enabled = true;
            }
        }
        #endregion
    }
}
