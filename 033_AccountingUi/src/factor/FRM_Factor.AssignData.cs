using AccountingDal;
using AccountingUi.Report;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Models;
using PacketParser.Settings.Accounting;
using Utilities = PacketParser.Utilities;
using PayamakSettings;
using PayamakUi;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows.Forms;

namespace AccountingUi.factor
{
#pragma warning disable CS8602
#pragma warning disable CS8600
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
#if false // AssignDataAsync (the info tab: porsant/deserve/SMS/issue dates, cheques, balance, the NP licence check of its extra fields) and ScaleListenEnable are written against another version's OrderBusiness (string dates, Cheques, analyzePay, AccessState) and ScaleUi, which no built part holds; no original piece calls them. With them out, the extra fields stay hidden (the check's refusing branch).
        /// <summary>
        /// Loads the invoice's related data off the UI thread, then applies it to the controls in
        /// one BeginInvoke block and waits for that block to finish. The changed flag passed in is
        /// written back in the finally, even on early return or error.
        /// </summary>
        private async Task AssignDataAsync(CancellationToken token = default, bool isFormChanged = true)
        {
            // Progress checkpoint that goes into the log message so a failure can be located. The
            // UI delegate captures the variable, so errors logged from inside it report the last
            // value set before BeginInvoke.
            int line = 0;
            try
            {
                // Lets this method await the BeginInvoke delegate. It is completed in that
                // delegate's finally, so the await cannot hang when the UI block throws.
                TaskCompletionSource<bool> invokeFinished = new();
                line = 10000;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                line = 10001;
                List<TafsilNumberBusiness>? numbers = null;
                line = 10002;
                CusCompactBusiness? cusInfo = null;
                line = 10003;

                if (_order != null)
                {
                    line = 10004;
                    cusInfo = await _order.GetCusInfoAsync(system);
                }
                line = 1;
                if (cusInfo != null)
                    numbers = await cusInfo.TafsilNumbers();

                line = 2;
                SanadPrintBusiness? lastSanadPrintInfo = await SanadPrintBusiness.GetAsync(ContextGuid, _order.Guid, _order.FactorType);
                TafsilBusiness tafsil = await _order!.GetTafsilAsync(EnSystem.Accounting);
                line = 4;
                AccGlobalSettings? setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                line = 5;
                decimal beforeAccount = await _order!.GetBeforeAccountAsync(system, token);
                line = 6;
                decimal afterAccount = await _order!.GetAfterAccountAsync(system);
                line = 7;
                decimal account = await AccountBusiness.GetAccountSumAsync(ContextGuid,
                null, tafsil?.Guid ?? Guid.Empty, true, "", CancellationToken.None);



                // An empty moein or tafsil guid leaves the selector untouched and marks the form
                // as unchanged after loading.
                if (_order!.MoeinGuid != Guid.Empty)
                    ucTafsilSelecteor.SetMoeinGuid(_order!.MoeinGuid)
                ;
                else
                {
                    isFormChanged = false;
                }
                if (_order!.TafsilGuid != Guid.Empty)
                    ucTafsilSelecteor.SetTafsilGuid(_order!.TafsilGuid)
                ;
                else
                {
                    isFormChanged = false;
                }
                // Checked again because the awaits above can take long enough for the form to
                // close.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle. This polls every 100 ms and stops as soon as
                // the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        InfinityProgressBarVisibility(pnlInfinityProgressBar);

                        #region Order Info
                        #region Dates
                        if (_order!.PorsantDate != "?" && _order!.PorsantDate != "?")
                        {
                            fbkPorsantDate.SelectedGDate = DateTime.Parse(_order!.PorsantDate);
                            fbkPorsantDate.IsEmpty = false;
                        }
                        else
                        {
                            fbkPorsantDate.IsEmpty = true;
                        }
                        if (_order!.FactorDate != "?" && _order!.FactorDate != "?")
                        {
                            fbkRegdate.IsEmpty = false;
                            fbkRegdate.SelectedGDate = DateTime.Parse(_order!.FactorDate);
                        }
                        else
                        {
                            fbkRegdate.IsEmpty = true;
                        }
                        #endregion
                        #region Deserve Date
                        // Null or empty is tested first so that DateTime.Parse is only reached
                        // with a non-empty string.
                        if (string.IsNullOrEmpty(_order!.DeserveDate))
                        {
                            dtpDeserveDate.IsEmpty = true;
                        }
                        else
                        {
                            if (_order!.DeserveDate != "?" && _order!.DeserveDate != "?")
                            {
                                dtpDeserveDate.IsEmpty = false;
                                dtpDeserveDate.SelectedGDate = DateTime.Parse(_order!.DeserveDate);
                            }
                            else
                            {
                                dtpDeserveDate.IsEmpty = true;
                            }
                        }
                        #endregion
                        #region SmsDate
                        if (_order!.SmsDate != "?" && _order!.SmsDate != "?")
                        {
                            smsDate.IsEmpty = false;
                            smsDate.SelectedGDate = DateTime.Parse(_order!.SmsDate);
                        }
                        else
                        {
                            smsDate.IsEmpty = true;
                        }

                        #endregion
                        #region Issue DateTime
                        if (_order!.IssueDateTime != null)
                        {
                            dtIssueDate.IsEmpty = false;
                            dtIssueDate.SelectedGDate = DateTime.Parse(_order!.IssueDateTime);
                        }
                        else
                        {
                            dtIssueDate.IsEmpty = true;
                        }

                        #endregion
                        #region LastEditTime
                        if (_order!.LastEditTime != null)
                        {
                            dtLastEdit.IsEmpty = false;
                            dtLastEdit.SelectedGDate = DateTime.Parse(_order!.LastEditTime);
                        }
                        else
                        {
                            dtLastEdit.IsEmpty = true;
                        }
                        #endregion
                        #endregion
                        #region SanadView
                        #region LineAndTransfer
                        // A null print record or null line or code gives an empty box, so stale
                        // values from an earlier invoice are not left behind.
                        if (lastSanadPrintInfo != null && lastSanadPrintInfo!.LineNo != null)
                            txtSanadLine.Text = lastSanadPrintInfo.LineNo;
                        else txtSanadLine.Text = "";
                        if (lastSanadPrintInfo != null && lastSanadPrintInfo!.TransferCode != null)
                            txtSanadIndex.Text = lastSanadPrintInfo!.TransferCode;
                        else txtSanadIndex.Text = "";
                        #endregion
                        #region Register Date
                        // The posting registration date reuses the invoice date.
                        if (_order!.FactorDate != "?" && _order!.FactorDate != "?")

                            fbkSanadRegDate.SelectedGDate = DateTime.Parse(_order!.FactorDate);

                        else
                            fbkSanadRegDate.IsEmpty = true;
                        #endregion
                        #region Check Status
                        // Cleared before refilling so that reloading the same form does not
                        // duplicate cheques or grid rows.
                        cmbCheques.Items.Clear();
                        dgvCheckStatus.ColumnCount = 1;
                        dgvCheckStatus.Rows.Clear();
                        if (_order != null && _order.Cheques != null && _order.Cheques.Count > 0)
                        {
                            foreach (var item in _order!.Cheques)
                                AddCheck(cmbCheques, item);

                            // Selecting the first cheque triggers the combo's own selection
                            // handling, so one cheque's details are shown straight away.
                            if (cmbCheques.Items.Count > 0)
                            {
                                cmbCheques.SelectedItem = cmbCheques.Items[0];
                            }
                        }
                        else
                        {
                            // With no cheques, the cash grid is shown in place of the cheque list.
                            cmbCheques.Items.Clear();
                            dgCashe.Visible = true;
                            cmbCheques.Visible = false;
                        }
                        #endregion
                        #region account
                        LblCreditorTafsil.Text = tafsil.ToString();
                        // A negative sum is shown as a positive amount with the colours swapped.
                        // For example, -1500 shows as 1,500 with span8 and span1 RoyalBlue and
                        // span7 and span2 IndianRed.
                        if (account < 0)
                        {
                            span8.BackColor = Color.RoyalBlue;
                            span7.BackColor = Color.IndianRed;
                            span1.BackColor = Color.RoyalBlue;
                            span2.BackColor = Color.IndianRed;


                            fbk91.Text = (account * -1).ToMoney();
                            // A zero balance before the invoice shows as blank rather than as
                            // zero.
                            fbk93.Text = (beforeAccount == 0) ? ("") : (beforeAccount * -1).ToMoney();
                            fbk95.Text = (account * -1).ToMoney();
                        }
                        else
                        {
                            span8.BackColor = Color.IndianRed;
                            span7.BackColor = Color.RoyalBlue;
                            span1.BackColor = Color.IndianRed;
                            span2.BackColor = Color.RoyalBlue;

                            fbk91.Text = account.ToMoney();
                            fbk93.Text = (beforeAccount == 0) ? ("") : (beforeAccount).ToMoney();
                            fbk95.Text = account.ToMoney();
                        }
                        #endregion
                        #region Cash
                        // Shows the invoice's effect on the balance, after minus before. For
                        // example, 2000 before and 3500 after shows 1,500. It stays blank when
                        // analyzePay or its SharjMaliyatsadr is null.
                        fbk94.Text = ((_order.analyzePay?.SharjMaliyatsadr ?? null) == null) ? ("") : ((afterAccount - beforeAccount).ToMoney());
                        #endregion
                        // The extra info field, its label and the more-info picture are shown only
                        // when the system is NP_Hasabresi and the type is Hasabresi.
                        if (!((EncryptionMethodsCreator.NPSystem)_order!.AccessState!.cryptoAccess!.NPSystem == EncryptionMethodsCreator.NPSystem.NP_Hasabresi && (EncryptionMethodsCreator.HasabresiType)_order!.AccessState!.cryptoAccess!.HasabresiType == EncryptionMethodsCreator.HasabresiType.Hasabresi))
                        {
                            fbk92.Visible = false;
                            label17.Visible = false;
                            PtbMoreInfo.Visible = false;
                        }
                        else
                        {
                            fbk92.Visible = true;
                            label17.Visible = true;
                            PtbMoreInfo.Visible = true;
                        }


                        #region customerInfo
                        // Phone, mobile, fax and economic code are filled only for Buy invoices.
                        // Numbers of the same type are joined with commas.
                        if (_order!.FactorType == EnFactorType.Buy)
                        {
                            if (cusInfo != null && cusInfo.Numbers != null)
                            {
                                if (cusInfo.Numbers.Any(s => s.PhoneType == 1))
                                    txtTel.Text = string.Join(",", cusInfo.Numbers.Where(s => s.PhoneType == 1).Select(s => s.Number));

                                if (cusInfo.Numbers.Any(s => s.PhoneType == 3))
                                    txtMobile.Text = string.Join(",", cusInfo.Numbers.Where(s => s.PhoneType == 3).Select(s => s.Number));
                                else txtMobile.Text = "";

                                if (cusInfo.Numbers.Any(s => s.PhoneType == 5))
                                    txtFax.Text = string.Join(",", cusInfo.Numbers.Where(s => s.PhoneType == 5).Select(s => s.Number));
                                else txtFax.Text = "";
                            }
                            // An empty economic code leaves the box's existing text in place.
                            if (cusInfo != null && cusInfo.EconomicCode != "")
                                txtEconomicCode.Text = cusInfo.EconomicCode;
                        }

                        #endregion
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the UI block are caught here so they cannot escape onto
                        // the message loop.
                        Log.Error(ex, "#Line_" + line);
                    }
                    finally
                    {
                        invokeFinished.TrySetResult(true);
                    }
                }));
                await invokeFinished.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "#Line_" + line);
            }
            finally
            {
                // Runs on every exit path, including cancellation and disposal, so the form's
                // changed state always matches what was loaded.
                IsFormContentsChanged = isFormChanged;
            }
        }
        /// <summary>
        /// async void, so every error has to be caught and logged here. The reports service is
        /// assigned only when the current cashier's sell settings enable scale listening; otherwise
        /// the field keeps its value. The changed flag is cleared afterwards so this setup does not
        /// count as a user edit.
        /// </summary>
        private async void ScaleListenEnable()
        {
            try
            {
                if ((await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.Settings?.Sell?.ScaleListenEnable == true)
                    reportsService = ScaleInitializer.ServiceProvider.GetService<ReportsService>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                IsFormContentsChanged = false;
            }
        }
#endif
        /// <summary>
        /// Opens the account statement for the invoice's tafsil. With no order, an empty guid is
        /// looked up, and an unknown account shows an error instead of opening the report.
        /// </summary>
        private async void LBLCurrent_Click(object sender, EventArgs e)
        {
            try
            {
                TafsilBusiness? currentTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _order?.TafsilGuid ?? Guid.Empty);
                if (currentTafsil == null)
                {
                    this.ShowError("حساب تفصیلی موردنظر شناسایی نشد".GetTranslate(), "خطا");
                    return;
                }
                FRMRPTGardeshPerson frm = new(ContextGuid, Access, currentTafsil, null, null, true);
                this.CheckVisibility();
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
#pragma warning restore CS8600
#pragma warning restore CS8602
    }
}
