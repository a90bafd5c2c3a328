/*
 * Keeps the basket/factor form's display in step with the current order once its layout is built.
 * AfterDesignAsync runs its work through InvokeIfNeededAsync on the form's thread: it aligns the
 * service grid and notes, picks the mode icon, recalculates totals, sets the decrease buttons,
 * assigns the visitor and then calls DisplayCustomerLableAsync to fill the customer labels. All of
 * these read shared form state such as _order, setting, tafsil, cusInfo and numbers, which must
 * already be loaded. Each method logs rather than rethrows, tagging the log with the last progress
 * marker it reached.
 */
using AccountingDAL.SanadDB;
using AccountingUi.Base;
using AccountingUi.CompanyUi;
using AccountingUi.Commodity;
using AccountingUi.DepositUi;
using AccountingUi.Nobat;
using AccountingUi.Nobat.CheckHistory;
using AccountingUi.Note;
using AccountingUi.Partition;
using AccountingUi.patterns;
using AccountingUi.printActing;
using AccountingUi.Product;
using AccountingUi.RequestUi;
using AccountingUi.SanadUi;
using AccountingUi.SanadUi.Save;
using AccountingUi.ServiceUi;
using AccountingUi.ShGroup;
using AccountingUi.Stiml;
using AccountingUi.Store;
using AccountingUi.view;
using Accounting_Stimul.BackUp;
using BehComponents;
using BehComponents.PrintPanel;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Core;
using EntityCache.Caching;
using EntityCache.Caching.Accounting;
using EntityCache.Caching.Chashes;
using EntityCache.Caching.Core;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Payamak_Hesabdari;
using PayamakDAL.message;
using PayamakUi.message;
using Serilog;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ComboBox = System.Windows.Controls.ComboBox;
using PacketParser.DTO.Accounting;
using PacketParser.DTO.Core;
using CheckRPT;
using AccountingDAL;
using PacketParser.Tasks;
using Payamak_Hesabdari.PortalSetting;
using PacketParser;
using PacketParser.Enums;
using PacketParser.LoggerClass;
using PayamakUi;
using Telerik.WinControls.UI;
using BehComponents.Services.PrintV2;
using Microsoft.VisualBasic.ApplicationServices;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Ignores the remain data and runs the token-only overload on a thread-pool thread, under
        /// the same cancellation token.
        /// </summary>
        private async Task RefreshSumAsync(BasketOrderRemainData result, CancellationToken token)
        {
            await Task.Run(async () => { await RefreshSumAsync(token); }, token);
        }
        /// <summary>
        /// Writes to controls directly without marshalling, so callers run it on the UI thread, as
        /// AfterDesignAsync does. It returns without changes if the form is disposed or the token
        /// is cancelled.
        /// </summary>
        public async Task DisplayCustomerLableAsync(CancellationToken token)
        {
            var invokeFinished = new TaskCompletionSource<bool>();
            int line = 0;
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Holds the customer's code, or an empty string when no tafsil is loaded; it is
                // used only for the visitor box below.
                line = 8;
                string tmp = "";
                if (tafsil != null)
                    tmp = tafsil.Code.ToString();
                line = 9;
                LBLCurrent.Text = PacketParser.Utilities.AccountFormated(account, true);
                LBLBefore.Text = PacketParser.Utilities.AccountFormated(beforeAccount, true);
                LBLAfter.Text = PacketParser.Utilities.AccountFormated(afterAccount, true);

                line = 11;
                // For a non-deleted order whose customer is in the miscellaneous-customer list,
                // contact details come from the last printed document. If lastSanadPrintInfo is
                // null, these labels get null text.
                if (_order.ChangeStatus != EntityChangeSt.Deleted && setting.Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid()))
                {
                    line = 12;
                    LblTel1_value.Text = lastSanadPrintInfo?.Mob;
                    LBLAdd.Text = lastSanadPrintInfo?.Address;
                    LblTel2_value.Text = lastSanadPrintInfo?.Tel;
                    line = 13;
                }
                else
                {
                    line = 13;
                    var number1 = numbers?.FirstOrDefault();
                    TafsilNumberBusiness number2 = null;

                    // The second number is taken only when at least two exist; otherwise its label
                    // falls back to the default title and an empty value.
                    if (numbers?.Count > 1)
                        number2 = numbers[1];
                    line = 14;
                    // The title falls back to a fixed caption when no number exists, gets a colon
                    // appended and is then translated.
                    LblTel1_title.Text = PacketParser.Utilities.GetTranslate((number1?.Title ?? "تلفن1") + ":");
                    LblTel1_value.Text = number1?.NumberForDisplay() ?? "";
                    line = 15;
                    LblTel2_title.Text = PacketParser.Utilities.GetTranslate((number2?.Title ?? "تلفن2") + ":");
                    LblTel2_value.Text = number2?.NumberForDisplay() ?? "";
                    line = 16;
                    // Address1 wins unless it is null or empty, in which case Address2 is shown,
                    // which may itself be null.
                    LBLAdd.Text = string.IsNullOrEmpty(cusInfo?.Address1) ? cusInfo?.Address2 : cusInfo?.Address1;
                    line = 17;
                }

                // This membership test reads _order.TafsilGuid, while the branch above used
                // GetTafsilGuid().
                ucTafsilSelecteor.CustomerMotefareghe = setting.Customers.CustomerMotefaregheList.Contains(_order.TafsilGuid);

                line = 18;
                // The box is filled only when it is empty, the tafsil is a customer, the order has
                // a non-empty tafsil and the customer has a visitor. It receives the tafsil code
                // held in tmp.
                if (string.IsNullOrEmpty(TXTVisitor.Text))
                    if (tafsil?.HType == HesabType.Customer && _order.GetTafsilGuid() != Guid.Empty)
                        if ((cusInfo?.VisitorGuid ?? Guid.Empty) != Guid.Empty)
                            TXTVisitor.Text = tmp;
                line = 19;
            }
            catch (Exception err)
            {
                Log.Error(err, $"#Line_{line}{Environment.NewLine}FrmFactor.{nameof(DisplayCustomerLableAsync)}...");
            }
            finally
            {
                invokeFinished.TrySetResult(true);
            }
        }
        /// <summary>
        /// Both parameters go unused: the one-argument overload runs through InvokeIfNeededAsync
        /// with _order.FactorType.
        /// </summary>
        private async Task SetColorFrmFactorAsync(BasketOrLoadFacType FactorType, CancellationToken token)
        {
            var invokeFinished = new TaskCompletionSource<bool>();
            int line = 0;
            try
            {
                await InvokeIfNeededAsync(new Func<Task>(() => SetColorFrmFactorAsync(_order.FactorType)), invokeFinished);
                return;
            }
            catch (Exception err)
            {
                Log.Error(err, $"#Line_{line}");
            }
            finally
            {
                invokeFinished.TrySetResult(true);
            }
        }
        private async Task AfterDesignAsync(int orderId, UserAccBusiness user, bool canUpdateAsync, bool enableDiscount, bool enableKeraye,
            IEnumerable<NoteBusiness> allNotes, CancellationToken token)
        {
            var designFinished = new TaskCompletionSource<bool>();
            int line = 0;
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Everything inside runs through InvokeIfNeededAsync, and designFinished is passed
                // along with it; disposal is checked again because the form may close before the
                // delegate runs.
                await InvokeIfNeededAsync(async () =>
                {
                    if (IsDisposed)
                        return;
                    line = 1;
                    await ucProductGridViewService.SetAlignTextOfDocumentAsync();
                    await ucSanadNotes.SetAlignTextOfDocumentAsync();
                    line = 2;
                    line = 3;
                    picMode.Image = operationModeSetting == OperationMode.NORMAL
                        ? Resources.modeNormal
                        : Resources.modeGostarde;
                    line = 4;
                    // Totals are recalculated before the buttons and labels are set up.
                    await RefreshSumAsync(token);
                    line = 5;
                    // The locked decrease button is shown only when the order's account is the
                    // basket's return account.
                    BtnDecLock.Visible = _order.GetTafsilGuid() == basketSetting.BasketMarjoeeGuid;
                    line = 6;

                    BtnDecLock.Enabled = BtnDecLock.Visible;
                    BtnDec.Visible = ucProductGridViewService.Visible || ucProductListViewBasket.Visible;
                    // This chained assignment overwrites the line-180 value, so BtnDecLock.Enabled
                    // ends up following BtnDec.Visible. That is true when either product view is
                    // visible.
                    BtnDec.Enabled = BtnDecLock.Enabled = BtnDec.Visible;


                    line = 7;
                    // The visitor is assigned before the customer labels are drawn, and the label
                    // update is awaited inside the same invoked delegate.
                    ucTafsilSelecteor.Visit_value = _order.VisitorGuid;
                    await DisplayCustomerLableAsync(token);
                }, designFinished);
                return;
            }
            catch (Exception err)
            {
                Log.Error(err, $"#Line_{line}");
            }
            finally
            {
                designFinished.TrySetResult(true);
            }
        }
    }
}
