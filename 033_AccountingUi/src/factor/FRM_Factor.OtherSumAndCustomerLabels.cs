/*
 * Refreshes the customer balance and contact labels on the factor form, and prepares the form's
 * controls when it loads. RefreshSumAsync chooses the tafsil guid (the order's, or RefaTafsilGuid
 * when there is no order) and fetches that balance. It then hands the balance to
 * DisplayCustomerLableAsync, which loads the last print data, phone numbers and cached customer
 * record off the UI thread. It applies them through BeginInvoke and awaits a TaskCompletionSource
 * until the UI work ends. SetOnLoadDesignAsync runs the user and order-status checks on the UI
 * thread, which may close the form, then sets visibility, combo items, the CRM menu, permissions,
 * discount and reward. Each method logs its exceptions with a step counter instead of rethrowing,
 * and rechecks IsDisposed and the cancellation token around awaits.
 */
using ClientHubStandard;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.BackUpDLL;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Core.Enums;
using EntityCache.Business.Payamak.HelperClass;
using EntityCache.DAL.BackupDLL;
using EntityCache.infrastructure_management.WebService.Service;
using EntityCache.Properties;
using NPResource.GlobalResources;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Interfaces;
using PacketParser.Packet;
using PacketParser.PacketParser_Covertor;
using PacketParser.ResultSetModels;
using PacketParser.Settings.Accounting;
using PayamakDAL.General.OMurSpider;
using PayamakUi;
using PayamakUi.BackUpApp.AutoBackup;
using Serilog;
using SmartAssembly.Attributes;
using Stimulsoft.Report.Dictionary;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingDal.AccountingService<JallaLio.Persist.AccountingDbContext>;
using static EntityCache.Business.CusCompactBusiness;
using static EntityCache.Business.Delivery.NoteBusiness;
using static EntityCache.Business.PermissionBusiness;
using static EntityCache.Business.TafsilBusiness;
using static EntityCache.Business.UserAccBusiness;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {


        #region CustomerLable

        private async Task RefreshSumAsync(CancellationToken token)
        {
            // Step marker written into the log message, so an error shows the last step reached
            // before it was thrown.
            int Block = 0;
            try
            {
                Block = 1;


                Block = 2;

                // Stops quietly when the form is gone or the refresh was cancelled, before any
                // service call is made.
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }


                Block = 3;


                Block = 4;

                string guid = RefaTafsilGuid;
                // The order's tafsil guid takes precedence over RefaTafsilGuid whenever an order
                // is loaded.
                if (_order != null)
                    guid = _order.GetTafsilGuid().ToString();

                // Guid.Parse throws FormatException for a null, empty or malformed string; that
                // exception is caught below and logged with Block 4.
                var customer = await accbus.GetBalanceTafsilByGuidAsync(token, Guid.Parse(guid));


                Block = 5;
                // Checked again because the form may have been closed or the token cancelled while
                // the balance was being fetched.
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }


                // If the service returned null, this line throws; the catch logs it with Block 5.
                var before = customer.DeptBeforeSetting;


                Block = 6;

                // DeptBeforeSetting becomes the previous balance and tf.Account the current
                // amount; the callee adds them to get the after-balance.
                await DisplayCustomerLableAsync(customer, before, tf.Account, token);

            }
            catch (Exception ex)
            {
                // Every exception ends here, so the caller's await never faults; the only sign of
                // failure is this log entry.
                Log.Error(ex, $"#Line_{Block}\r\nFrmFactor.RefreshSumAsync...");
            }
        }



        /// <summary>
        /// آدرس و تلفن های حساب مشتری را برای نمایش روی پنجره فاکتور و خود-فاکتور تنظیم می کند
        /// </summary>
        private async Task DisplayCustomerLableAsync(TafsilBusiness tafsil, decimal beforeAccount, decimal account, CancellationToken token)
        {
            // Shared by the outer code and the BeginInvoke lambda, which captures it, so both
            // catch blocks report the last step reached on either thread.
            int line = 0;
            try
            {
                line = 1;


                if (this.IsDisposed || token.IsCancellationRequested)
                { return; }

                // Fetched before switching to the UI thread, so the lambda only assigns label text
                // and does no data access.
                var lastSanadPrintInfo = await accbus.GetLastPrintDataOfFactorAsync(token, _order.GetTafsilGuid());

                line = 3;

                var setting = AppLogicSettings.Acc.GlobalSettings;

                line = 4;

                // Example: a previous balance of 1,000 and a current amount of 250 give an
                // after-balance of 1,250.
                decimal afterAccount = beforeAccount + account;
                // A null tafsil passes a null guid string; the lambda tolerates a null or short
                // number list.
                var numbers = await accbus.GetTafsilAllNumbers(token, tafsil?.TafsilGuid.ToString());
                var cusInfo = GetCachedRecord<CusCompactBusiness>(_order.GetTafsilGuid());


                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke returns at once. This source lets the method wait until the queued
                // UI work has really finished.
                TaskCompletionSource<bool> invokeFinished = new TaskCompletionSource<bool>();

                line = 7;
                this.BeginInvoke(() =>
                {
                    try
                    {
                        // Repeats the disposal and cancellation check on the UI thread, because
                        // the form can close between queueing and running. The finally block still
                        // completes the task.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        line = 8;

                        string tfCode = "";
                        if (tafsil != null)
                        {
                            tfCode = tafsil.Code.ToString();
                        }



                        line = 9;

                        // Fills the current, previous and after balance labels from the amounts
                        // computed above.
                        LBLCurrent.Text = PacketParser.Utilities.AccountFormated(account, true);
                        LBLBefore.Text = PacketParser.Utilities.AccountFormated(beforeAccount, true);
                        LBLAfter.Text = PacketParser.Utilities.AccountFormated(afterAccount, true);

                        line = 11;
                        // A non-deleted order whose customer is in CustomerMotefaregheList takes
                        // its mobile, address and phone from the last print data. Every other
                        // order uses the stored numbers and the cached address.
                        if (_order.ChangeStatus != PacketParser.Entities.EntityChangeSt.Deleted &&
                            setting.Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid()))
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
                            var firstTel = numbers?.FirstOrDefault();
                            // Example: with a single number, secondTel is null, so the second
                            // label gets its default title and an empty value. With an empty or
                            // null list, both labels fall back the same way.
                            var secondTel = (numbers?.Count ?? 0) > 1 ? numbers?[1] : null;
                            line = 14;
                            LblTel1_title.Text = Utilities.GetTranslate((firstTel?.Title ?? "تلفن1") + ":");
                            LblTel1_value.Text = firstTel?.NumberForDisplay() ?? "";
                            line = 15;
                            LblTel2_title.Text = Utilities.GetTranslate((secondTel?.Title ?? "تلفن2") + ":");
                            LblTel2_value.Text = secondTel?.NumberForDisplay() ?? "";
                            line = 16;
                            // Address1 is used unless it is null or empty, in which case Address2
                            // is shown even if it is null too.
                            LBLAdd.Text = string.IsNullOrEmpty(cusInfo?.Address1) ? cusInfo?.Address2 : cusInfo?.Address1;
                            line = 17;
                        }

                        // Set to the opposite of list membership: true when the customer is not in
                        // CustomerMotefaregheList.
                        ucTafsilSelecteor.CustomerMotefareghe =
                            !setting.Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid());

                        line = 18;
                        // The visitor box is filled only when it is empty, the tafsil is of Detail
                        // type, the order has a non-empty tafsil guid, and the cached record has a
                        // visitor guid. The value written is the tafsil code.
                        if (string.IsNullOrEmpty(TXTVisitor.Text))
                        {
                            if (tafsil?.HType == PacketParser.Entities.HesabType.Detail)
                            {
                                if (_order.GetTafsilGuid() != Guid.Empty)
                                {
                                    if ((cusInfo?.VisitorGuid ?? Guid.Empty) != Guid.Empty)
                                    {
                                        TXTVisitor.Text = tfCode;
                                    }
                                }
                            }
                        }
                        line = 19;
                    }
                    catch (Exception exInvoke)

                    {
                        Log.Error(exInvoke, $"#Line_{line}\r\nFrmFactor.DisplayCustomerLableAsync...");
                    }
                    finally
                    {
                        // Runs on every exit from the lambda, including early returns and
                        // exceptions, so the await below cannot hang.
                        invokeFinished.TrySetResult(true);
                    }
                }
                );

                // Exceptions inside the lambda are logged there and do not reach this await; the
                // task always completes with true.
                await invokeFinished.Task.ConfigureAwait(false);


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}\r\nFrmFactor.DisplayCustomerLableAsync...");
            }
        }



        #endregion

        async Task SetOnLoadDesignAsync(int orderId)
        {

            // The token is read once, so all checks in this load sequence use the same
            // cancellation source.
            CancellationToken token = this.linker.Token;
            int line = 0;
            try
            {


                // Completed in the lambda's finally, after the awaited color update, so the code
                // below waits for the whole UI-thread block.
                TaskCompletionSource<bool> designFinished = new TaskCompletionSource<bool>();



                // The lambda is async, so its finally runs only after SetColorFrmFactorAsync has
                // finished or thrown.
                this.BeginInvoke(async () =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;




                        if (user != null)
                        {

                            // A deleted order returns before the color update; the finally still
                            // completes designFinished.
                            if (EntityChangeSt.Deleted == _order.ChangeStatus)
                                return;



                            // The empty user-name check is skipped while a debugger is attached.
                            // Otherwise the user gets a message and the form is closed.
                            if (!Debugger.IsAttached)
                                if (string.IsNullOrEmpty(user.UName))
                                {

                                    string message = WeltaTix.GetMessageNotFoundTranslate(NpRM.ALERT_MES_USER_NEEDED);
                                    Utilities.WinForm.TaskDialogShow(this, message, "", this.Text, true,
                                        DevComponents.DotNetBar.TaskDialogButton.OK);
                                    this.Close();

                                }


                            // Any status other than Deleted, Edited or Empty shows a save-changes
                            // alert that includes the factor description, then closes the form.
                            if (EntityChangeSt.Deleted != (EntityChangeSt)_order.ChangeStatus &&
                                EntityChangeSt.Edited != (EntityChangeSt)_order.ChangeStatus &&
                                EntityChangeSt.Empty != (EntityChangeSt)_order.ChangeStatus
                                )
                            {

                                string message = WeltaTix.GetMessageNotFoundTranslate(NpRM.ADN_ALERT_FACTOR_ERROR_SAVE_CHANGES) + " : " + _order.FactorDescription;
                                Utilities.WinForm.TaskDialogShow(this, message, "", this.Text, true,
                                    DevComponents.DotNetBar.TaskDialogButton.OK);
                                this.Close();

                            }
                        }
                        await SetColorFrmFactorAsync(_order.FactorType);


                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "FrmFactor.SetOnLoadDesignAsync");

                    }
                    finally
                    {
                        designFinished.TrySetResult(true);
                    }

                });
                await designFinished.Task.ConfigureAwait(false);



                // Each control's visibility comes from getVisibleByGuid for its own fixed guid.
                LLblAdvanceSetting.Visible = getVisibleByGuid("1ccefe41-2d11-457b-96bf-ccd8a4467b56");
                CmbPayType.Visible = TBPayType.Visible = LBLPayType.Visible = getVisibleByGuid("b60ca409-9292-405d-8c4a-8fab2ced73bd");

                DTPTaskHour.Visible = getVisibleByGuid("ae070cc4-8b8d-4b7b-bd40-0a2cf54c793d");
                DTPTaskDate.Visible = getVisibleByGuid("a7352884-6224-49c1-a28f-bc6e152fc0dd");
                CdtStartDay.Visible = getVisibleByGuid("746d5a06-74cf-4cae-bb82-c1f723ef687c");
                cdtEndDay.Visible = getVisibleByGuid("cb0bcf84-ff5c-433f-aef9-d8f032739554");
                CKChargable.Visible = getVisibleByGuid("158e2b8b-f905-489e-8ea2-71f1ba476ec1");
                cmbByKeraye.Visible = getVisibleByGuid("51ef62b0-2a8f-42a2-9155-9bc9d01195c0");
                TXTVisitor.Enabled = false;





                TskDate.Visible = getVisibleByGuid("70656b22-bdab-4daf-bd54-8ec48ca28732");
                TskFrom.Visible = getVisibleByGuid("9f047858-692a-471b-b3a6-1db35249cada");
                TskTo.Visible = getVisibleByGuid("8d7a56f3-943f-43d8-a20f-538649ff7366");
                TxtTaskDate.Visible = getVisibleByGuid("efc17072-6b95-4879-8ad4-8231b438133d");
                TxtTaskDateTo.Visible = getVisibleByGuid("fcc02494-d984-474d-bca0-14d13a293c9b");
                TxtTaskDuty.Visible = getVisibleByGuid("7c112d7d-9f55-4024-8d52-c971b9865987");


                // The label text is translated and given a trailing colon, and the amount box
                // starts at zero.
                LBLExtraCharg.Text = string.Format("{0} :", PacketParser.Utilities.GetTranslate("سایر خدمات"));
                TxtExtraCharg.Text = "0";


                tblTaxLine.Visible = getVisibleByGuid("c08d3202-bc33-4145-8304-4fc44a521e8d");
                BTNPrintFaktor.Visible = getVisibleByGuid("a3ee7cc7-84f0-40cf-a483-13fe0b7ab38b");
                TSSheds.Visible = getVisibleByGuid("795b1c9e-8013-4195-99f2-915c1b36137d");


                DTPEndDay.Visible = false;
                GBTaxInfo.Visible = false;

                BtnCRM.Visible = false;

                Btn_AutoSEND.Visible = false;
                Btn_No_AutoSEND.Visible = false;




                CmbPayType.Visible = TBPayType.Visible = LBLPayType.Visible = false;




                // Effect types are added in this fixed order, so each item's index follows this
                // sequence.
                CmbEffectType.Items.Add("اثرگذار در انبار");
                CmbEffectType.Items.Add("باندرول تغییر قیمت");
                CmbEffectType.Items.Add("باندرول تغییر قیمت کارگر");
                CmbEffectType.Items.Add("باندرول تغییر قیمت مشتری");

                CmbEffectType.Items.Add("بی تاثیر در انبار");
                CmbEffectType.Items.Add("بی تاثیر در انبار + تغییر قیمت");
                CmbEffectType.Items.Add("بی تاثیر در انبار + تغییر قیمت کارگر");
                CmbEffectType.Items.Add("بی تاثیر در انبار + تغییر قیمت مشتری");



                DTPTaskDate.Value = DateTime.Now;
                DTPEndDay.Value = DateTime.Now;


                DTPTaskHour.ShowUpDown = true;


                CmbMotaderi.SelectedIndex = 0;


                // One split-menu item and one context-menu strip item are built per BtnCrmType
                // value, each tagged with the enum value. Only the strip item gets the
                // ToolItem_Click handler.
                foreach (var item in Enum.GetValues(typeof(BtnCrmType)))
                {
                    var mItem = new MenuItem();
                    mItem.Text = PacketParser.Utilities.GetTranslate(item.ToString());
                    mItem.Tag = item;

                    var toolItem = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate(item.ToString()), null);
                    toolItem.Tag = item;
                    toolItem.Click += ToolItem_Click;
                    BtnCRM.SplitMenuItems.Add(mItem);
                    BtnCRM.ContextMenuStrip.Items.Add(toolItem);

                }
                // Triggers a click on the first entry of BtnCRM.ContextMenu, which throws if that
                // menu has no items; the outer catch would log it.
                BtnCRM.ContextMenu.MenuItems[0].PerformClick();

                // Pay-date limits and the cmbByKeraye default are set only for a real user, not
                // for null or UserAccBusiness.emptyUser. The latest selectable pay date is the
                // server date.
                if (user != null && user != UserAccBusiness.emptyUser)
                {
                    DTPPayDate.MaxDate = AccountingBussines.GetDateServer();
                    DTPPayDate.Value = DateTime.Now;

                    cmbByKeraye.SelectedIndex = 0;

                }

                CmbSubFactorType.SelectedIndex = 0;
                CmbSubFactorType.Visible = true;

                // Without EditFactor permission, the whole form is disabled and the visitor note
                // control is disabled and hidden.
                if (_order.CheckPermission(PermissionTasks.EditFactor) == PacketParser.Entities.ResultType.Fail)
                {
                    this.Enabled = false;
                    UCVisitorNoteFactor1.Enabled = false;
                    UCVisitorNoteFactor1.Visible = false;
                }
                // Without SeenFactor permission, the visitor note control is hidden and disabled,
                // whatever the edit check decided.
                if (_order.CheckPermission(PermissionTasks.SeenFactor) == PacketParser.Entities.ResultType.Fail)
                    UCVisitorNoteFactor1.Visible = UCVisitorNoteFactor1.Enabled = false;


                // Discount and reward run in separate try blocks, so a failure in one is logged as
                // a warning and does not stop the other. Both run only when canUpdateAsync is set.
                try
                {


                    if (canUpdateAsync)
                        await txtFilter.SetNewDiscountCustomerAsync(enableDiscount);



                }
                catch (Exception exDiscount)
                {
                    Log.Warning(exDiscount, $"#Line_{line}\r\nUpdateNewOrderInfo");
                }


                try
                {
                    if (canUpdateAsync)
                        await txtFilter.SetRewardPercentByCustomerGuidAsync(enableKeraye);
                }
                catch (Exception exReward)
                {
                    Log.Warning(exReward, $"#Line_{line}\r\nUpdateNewOrderInfo");
                }




            }
            catch (Exception e)
            {
                // Failures outside the two inner blocks end the rest of the load setup and are
                // only logged.
                Log.Error(e, "FrmFactor.SetOnLoadDesignAsync");

            }
        }

    }
}
