/*
 * Settles an order's balance by building a reception for it and then triggering the form's normal
 * save. Depending on the settings, the reception is filled either from a combined reception dialog
 * or from one cash or bank-transfer line chosen by the user. After the reception is built, it is
 * attached to the order, the linked Cash1 document is added or removed by amount, and the form
 * colour is changed. Every exit path re-enables the save-cash button.
 */
#region Using

using BehComponents;
using BehComponents.Components.Controls;
using BehComponents.Picture;
using BehComponents.TextManager;
using CheckRPT;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Checks;
using FormCustom;
using NS.CheckPrinter.Payamak;
using NS.CheckPrinter.Payamak.Contex;
using NS.CloseSanad.Initializor;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Report_tclowe;
using PacketParser.Entities.Print;
using StiRepotingRequestPayamak;
using StiRepotingRequestPayamak.Print;
using PayamakUi;
using PacketParser.Address.Server;
using PacketParser.BusinessLayer;

#endregion

namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        #region اجازه ی ثبت داد و ستد

        /// <summary>
        /// Any dialog cancel ends the method without saving. Exceptions are logged, not rethrown,
        /// so callers always see the task complete normally.
        /// </summary>
        private async Task SaveCashAsync()
        {
            using JaegerMonitor monitor = new("SaveCashAsync");

            // Progress marker raised as each stage is reached. When an exception is caught, the
            // log tag carries the last value reached, for example "#Line_60" once the cash line is
            // being built.
            int methodActionTrack = 0;

            try
            {
                // Guards against running after the form has closed. The finally block still runs
                // here and sets the button's Enabled flag.
                if (IsDisposed)
                {
                    return;
                }

                // Cancels any colour change still running from an earlier call. The new token
                // times out after 60000 ms (60 s) and is passed only to the colour change at the
                // end.
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(60000);
                CancellationToken token = _changeUiColorToken.Token;

                methodActionTrack = 5;
                // Get Global Settings
                AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                bool saveFactor = false;
                methodActionTrack = 10;
                DGrid.Focus();

                // Orders whose customer info has IsEtebari set are left untouched. This return
                // comes before the button is disabled, but finally still enables it.
                if ((await _order.GetCusInfoAsync(system)).IsEtebari)
                {
                    return;
                }

                // The button state acts as a re-entry gate. Disabling it here keeps a second click
                // from starting another save while dialogs are open, and finally restores it on
                // success, cancel or error.
                if (btnSaveCash.Enabled && btnSaveCash.Visible)
                {
                    methodActionTrack = 15;
                    btnSaveCash.Enabled = false;
                    var reception = await _order.GetReceptionAsync(EnSystem.SamPro);
                    methodActionTrack = 20;
                    // The optional calculations run first, so the reception read again below
                    // reflects any change they make to the order.
                    if (settings.Factors.KasrRialAuto)
                    {
                        KasreRialCalc();
                    }

                    methodActionTrack = 21;
                    if (settings.Factors.AddHazineAuto)
                    {
                        AddRialCalc();
                    }
                    methodActionTrack = 22;
                    ReceptionBusiness recptionNew = await _order.GetReceptionAsync(EnSystem.SamPro);

                    // Captured before either branch, so the empty-detail check can unlink the
                    // Cash1 document under this Guid later.
                    Guid cashGuid = recptionNew.Guid;
                    // Selects the combined reception dialog path instead of the single-line
                    // cash/bank path.
                    if (settings.Factors.Sell_Resturan_ReceptionNaghdForm)
                    {
                        methodActionTrack = 23;
                        var listHafezeInformation = new Sell_.Forms.frmFastOrderReceptionNew(ContextGuid, _order);
                        if (await listHafezeInformation.ShowAsync(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        methodActionTrack = 25;
                        await listHafezeInformation.GetReceptionEnteghalItemsAsync();

                        var result2 = await listHafezeInformation.GetReceptionHavaleItemsAsync();

                        // Transfer and cash lines from the dialog are appended to recptionNew's
                        // detail list for the active system.
                        recptionNew.AddRangeToDetList(result2, system);
                        var result3 = await listHafezeInformation.GetReceptionNaghdItemsAsync();

                        recptionNew.AddRangeToDetList(result3, system);
                        // If the reception names a non-empty party that differs from the order's,
                        // the order adopts it. An empty Guid never overwrites the order's party.
                        if (reception.TafsilGuid != Guid.Empty && reception.TafsilGuid != _order.GetTafsilGuid())
                        {
                            await _order.SetTafsilGuid(reception.TafsilGuid, system);
                        }

                        await EnableReceptionAsync();
                        await DisplayCustomerLablesAsync(CancellationToken.None, true);
                        await RefreshReceptionAsync();
                        _order.SetReception(reception);
                        // A positive sum links the reception to the order as a Cash1 document with
                        // its amount. Zero or a negative sum removes that link.
                        if (reception.Sum > 0)
                        {
                            await _order.AddToLinkedSanadsAsync(recptionNew.Guid, Document.Cash1, recptionNew.Sum);
                        }
                        else
                        {
                            _order.RemoveFromLinkedSanad(recptionNew.Guid, Document.Cash1);
                        }

                        // True when recptionNew is null, its DetailList is null, or the list is
                        // empty. For example, a dialog that returns no lines leaves no Cash1 link
                        // under cashGuid.
                        if (!recptionNew?.DetailList?.Any() ?? true)
                        {
                            _order.RemoveFromLinkedSanad(cashGuid, Document.Cash1);
                        }

                        methodActionTrack = 35;
                        // Keeps the dialog's print object for use after the save.
                        _Print = listHafezeInformation._print;
                        saveFactor = true;
                    }
                    else
                    {
                        methodActionTrack = 40;
                        SellSelectReceptionType SelectReceptionType = new SellSelectReceptionType(ContextGuid);
                        // Called with this form and the method name before the type selection
                        // dialog opens.
                        FormCustom.Utilities.CheckVisibility(
                            this, "SaveCashAsync",
                            @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Factor\Frm_Factor.cs");

                        if (SelectReceptionType.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        saveFactor = true;
                        methodActionTrack = 45;
                        BaseKhazaneDetail business = null;
                        // Detail1 builds a cash line. Every other reception type falls to the
                        // bank-transfer branch.
                        switch (SelectReceptionType.Type)
                        {
                            case EnReceptionType.Detail1:
                                methodActionTrack = 50;

                                // When the current cashier has no cash box, the user is asked to
                                // pick one. If that dialog is not confirmed, the method returns
                                // without saving.
                                var sandoghGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).SandoghGuid ?? Guid.Empty;
                                if (sandoghGuid == Guid.Empty)
                                {
                                    methodActionTrack = 55;
                                    Sandogh.FRMSandoghMain form = new Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                                    if (form.ShowDialog(this) == DialogResult.OK)
                                    {
                                        sandoghGuid = form.SelectedGuid;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }

                                methodActionTrack = 60;
                                business = new ReceptionNaghdBusiness(ContextGuid)
                                {
                                    TafsilGuid = sandoghGuid
                                };
                                // The cash line is dated with the current date from DateManagment
                                // and priced from the remaining-sum control's numeric Value.
                                business.DateM = DateManagment.DateM;
                                business.SetPrice(system, TXTMandeSum.Value);

                                break;
                            default:

                                methodActionTrack = 70;
                                // Cancelling the bank picker aborts the save. bank.Current is read
                                // only after a non-cancel result.
                                Bank.BankDefenition.frmBankMain bank = new Bank.BankDefenition.frmBankMain(ContextGuid, Access, true, true);

                                if (bank.ShowDialog(this) == DialogResult.Cancel)
                                {
                                    return;
                                }
                                ReceptionHavaleBusiness havale = new ReceptionHavaleBusiness(ContextGuid);
                                business = havale;
                                // The transfer number is asked for only when ViewBankNumber is
                                // set. A declined dialog or a disabled setting stores "0".
                                if (settings.Factors.ViewBankNumber)
                                {
                                    FRMBankNumber number = new FRMBankNumber(ContextGuid);
                                    if (number.ShowDialog(this) == DialogResult.OK)
                                    {
                                        havale.Number = number.Number;
                                    }
                                    else
                                    {
                                        havale.Number = "0";
                                    }
                                }
                                else
                                {
                                    havale.Number = "0";
                                }
                                // Here the amount is parsed from the control's text, rounded to
                                // the configured number of digits after the point.
                                havale.SetPrice(system,
                                   TXTMandeSum.Text.ParseToDecimal(digitAfterPoint: Cache.MultiLanguageConfig.DigitAfterPoint));
                                havale.TafsilGuid = bank.Current.Guid;
                                havale.HavaleType = ENHavaleType.PersonalTransfer;

                                break;
                        }

                        methodActionTrack = 75;
                        // All four detail lists are cleared, so the reception holds only the
                        // single line added below.
                        reception.ListNaghdClear();
                        reception.ListBankClear();
                        reception.ListCheckClear();
                        reception.ListEnteghalClear();

                        // The description is a translated fixed prefix followed by the order's id
                        // in parentheses.
                        reception.Description = PacketParser.Utilities.GetTranslate("بابت فاکتور فروش شماره ی ") + $" ({await _order.GetId2Async(EnSystem.SamPro)})";
                        reception.AddToDetList(business, system);
                        if (reception.TafsilGuid != Guid.Empty && reception.TafsilGuid != _order.GetTafsilGuid())
                        {
                            await _order.SetTafsilGuid(reception.TafsilGuid, system);
                        }

                        await EnableReceptionAsync();
                        await DisplayCustomerLablesAsync(CancellationToken.None, true);
                        await RefreshReceptionAsync();
                        _order.SetReception(reception);
                        if (reception.Sum > 0)
                        {
                            await _order.AddToLinkedSanadsAsync(recptionNew.Guid, Document.Cash1, recptionNew.Sum);
                        }
                        else
                        {
                            _order.RemoveFromLinkedSanad(recptionNew.Guid, Document.Cash1);
                        }

                        if (!recptionNew?.DetailList?.Any() ?? true)
                        {
                            _order.RemoveFromLinkedSanad(cashGuid, Document.Cash1);
                        }

                        business = null;
                    }
                    methodActionTrack = 80;
                    // True only when one of the two paths reached its end without a cancel.
                    if (saveFactor)
                    {
                        _order.SetReception(reception);
                        // The colour change is started but not awaited, so the save click below
                        // does not wait for it. The 60 s token bounds its run.
                        _ = SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(cashier.Settings.Order.TasvieNaghdiColor), token);
                        // Runs the save button's click handler, so the order is persisted by the
                        // form's ordinary save logic.
                        BTNSave.PerformClick();
                        // Cleared after the save so the form does not treat the just-saved
                        // contents as unsaved edits.
                        IsFormContentsChanged = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged together with the progress marker and is not rethrown.
                WebErrorLog.Instance.StartLog(ex, $"#Line_{methodActionTrack}");
            }
            finally
            {
                // Runs on every exit, including early returns and caught errors, so the button
                // never stays disabled.
                btnSaveCash.Enabled = true;
            }
        }
        #endregion

    }
}
