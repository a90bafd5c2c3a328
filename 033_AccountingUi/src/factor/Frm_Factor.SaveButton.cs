/*
 * Runs the save flow of the invoice form when its save button is clicked. The handler copies form
 * fields into `_order` and runs a chain of checks, each of which can stop the save: tax, Tasviye,
 * row and discount checks, the open-document range, an introduction method, stock remainders and
 * validation warnings. It then calls `_order.SaveAsync`, optionally updates last buy prices,
 * prints, and may send a message. The `info` result object collects errors and warnings across all
 * steps. A finally block always hands `info`, `printResult` and the original change status to
 * `FinalizeAsync`, whatever path ends the flow.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Bank;
using AccountingUi.BillInformation;
using AccountingUi.Factor.Assistance;
using AccountingUi.Product;
using AccountingUi.printing;
using AccountingUi.rahkaran;
using AccountingUi.Receipt;
using AccountingUi.SanadStatusReport;
using AccountingUi.Tafsili;
using AccountingUi.Tools.Setting;
using AccountingUi.ValidityDateTools;
using EntityCache;
using EntityCache.Business;
using EntityCache.CacheInfo;
using EntityCache.ClsCache;
using EntityCache.ConfigProperty;
using EntityCache.Interfaces;
using EntityCache.Permission;
using EntityCache.SanadStaticQuery;
using FormCustom;
using FormCustom.Emails;
using FormCustom.IntroductionMethod;
using FormCustom.Sms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DataLayer;
using PacketParser.DataLayer.Sanads;
using PacketParser.ElectronicCommerce;
using PacketParser.ElectronicCommerce.CentralService;
using PacketParser.ElectronicCommerce.ElectronicSites.EbazarProviders;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.ExcelManagement;
using PacketParser.ExcelManagement.DataExcel;
using PacketParser.Provider;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;
using PacketParser.Utilities.English;
using PacketParser.Utilities.ToExcel;
using Payamak_Hesabdari;
using PayamakDAL.Models;
using PayamakSettings;
using PayamakUi;
using PayamakUi.Payamakeha;
using PayamakUi.Queries;
using Stimulsoft.Report;
using Stimulsoft.Report.Controls;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Win;
using Stimulsoft.Report.WinControls.DesignerEvents;
using Stimulsoft.Report.WinDesigner;
using SyncSmsCommon;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SWC = System.Windows.Controls;
using System.Threading;
using AccountingUi.Users;
using AccountingUi.Product.BarcodePrinting;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {

        private async void BTNSave_Click(object sender, EventArgs e)
        {
            // Acts only when the button is both enabled and visible. Both save buttons are
            // disabled at once, so a second click during the awaits below cannot start a parallel
            // save.
            if (BTNSave.Enabled && BTNSave.Visible)
            {
                BTNSave.Enabled = btnSaveCash.Enabled = false;
                bool printResult = true;
                var info = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                // `i2` is bumped at each stage. If an exception occurs it is written to the error
                // log as `#Line_{i2}`; for example, a throw after `i2 = 60` logs `#Line_60`, which
                // locates the failing stage.
                using (var jm = new PacketParser.Entities.JaegerMonitor())
                {
                    var taskFinish = new TaskCompletionSource<bool>();
                    int i2 = 0;
                    // Captured before anything is saved, so the message step and `FinalizeAsync`
                    // see the status the order had when Save was clicked, whatever saving does to
                    // `_order.ChangeStatus`.
                    EntityChangeSt changeStatus = _order.ChangeStatus;
                    try
                    {
                        try
                        {
                            // The waiter watches `taskFinish.Task`. Nothing in this method
                            // completes it directly; the completion source is only passed on to
                            // `FinalizeAsync` in the finally block.
                            new Waiter(Utilities.GetTranslate("درحال ذخیره فاکتور"), this, taskFinish.Task);
                            // Saving waits until form loading has finished. The form may have been
                            // closed during that wait, so it is checked for disposal before
                            // touching controls or the order.
                            await loadInvokeFinished.Task;
                            if (IsDisposed)
                                return;

                            this._orderHasBeenSaved = true;
                            this.DGrid.Focus();

                            // A voided order can be saved only if the user agrees to restore it.
                            // Restoring clears the document number and turns both the document
                            // effect and the kardex effect back on, in the order and in their
                            // checkboxes.
                            if (!_order.Status)
                            {
                                string messageText = "کاربر گرامی آیا مایلید فاکتور ابطال شده را بازگردانی کنید؟".GetTranslate();
                                // نمایش فرم تصمیم گیری برای کاربر
                                var f = new FrmShowErrorMessage(this.ContextGuid, messageText, "پیغام سیستم".GetTranslate(),
                                            MessageBoxButtons.YesNo, true, LanguageTypes.Persian);
                                if (f.ShowDialog(this) != DialogResult.Yes)
                                {
                                    printResult = false;
                                    return;
                                }
                                this._order.Status = true;
                                this._order.SanadNo = 0;
                                this._order.SanadAffective = _order.KardexAffective = true;
                                chbSanadAffective.Checked = chbKardexAffective.Checked = true;
                            }

                            var accPerSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                            i2 = 20;

                            //Check Empty Kala Rows
                            var falsyOrder = _order?.ListKala?.Where(q => q.ProductGuid == Guid.Empty);
                            if (falsyOrder != null && falsyOrder.Any())
                            {
                                // Empty-product rows are copied to a list before disposing, so
                                // disposing them does not happen while the lazy `Where` query over
                                // `ListKala` is still being enumerated.
                                foreach (var q in falsyOrder.ToList())
                                    q.Dispose(true);
                            }
                            i2 = 30;

                            // Cleared before the checks run. The tax and Tasviye early exits set
                            // it back to true, so the form still counts as having unsaved changes.
                            IsFormContentsChanged = false;

                            // Non-digit characters are stripped first, and the value falls back to
                            // 0 if nothing parseable remains.
                            _order.TasvieDay = Utilities.ParseToInt(TXTTasviye.Text?.RemoveNoNumbers() ?? "", 0);
                            _order.Description = TXTDescription.Text;
                            _order.SellerFactorNo = this.Txt_SellerFactorNO.Text;
                            _order.SanadAffective = chbSanadAffective.Checked;
                            _order.KardexAffective = chbKardexAffective.Checked;
                            _order.StatusId = ucSanadStatusReportSelect1.GetStatusId();

                            // Only sell prefactors carry a validity date. The seconds are fixed at
                            // 59, so a chosen time of 14:30 becomes 14:30:59 and the whole minute
                            // counts as valid.
                            if (_order.FactorType == Document.SellPrefactor)
                                _order.ValidityDate = new DateTime(txtValidityDate.MiladiDate.Year, txtValidityDate.MiladiDate.Month, txtValidityDate.MiladiDate.Day, (int)txtValidityHour.Value, (int)txtValidityMinute.Value, 59);
                            else
                                _order.ValidityDate = null;

                            i2 = 40;
                            // A new order keeps a nonzero document number only when the user set
                            // it by hand; otherwise it is reset to 0 before saving.
                            if (_order.ChangeStatus == EntityChangeSt.New && _userChangedSanadNo == false && _order.SanadNo != 0)
                            {
                                _order.SanadNo = 0;
                            }

                            //کسر مالیات جاری اعمال شود اگر در تنظیمات فروشگاه فعال باشد
                            if (await TaxOKAsync() == false)
                            {
                                BTNSave.Enabled = true;
                                IsFormContentsChanged = true;
                                return;
                            }

                            i2 = 50;

                            //اگر تعداد یا مبلغ ترخیص دار باشد نباید به عنوان ترخيص ثبت شود 
                            if (TasviyeOK() == false)
                            {
                                BTNSave.Enabled = true;
                                IsFormContentsChanged = true;
                                return;
                            }
                            i2 = 60;

                            KasreRialCalc();

                            AddRialCalc();

                            info.AddReturnedValue(await _order.SanadDetIsOkAsync(system, false));

                            if (info.HasError)
                            {
                                return;
                            }

                            // This error does not return at once. The open-document range check
                            // below still runs, and the accumulated error stops the save at the
                            // next `HasError` check.
                            if (TXTDiscount.Value > TXTSum.Value)
                            {
                                info.AddError("تخفیف نمیتواند از جمع کل فاکتور بیشتر باشد.".GetTranslate());
                                TXTDiscount.Focus();
                            }

                            //بررسی سند باز
                            var id2 = await _order.GetId2Async(EnSystem.AccDoc);
                            // Cancelling the range dialog ends the save without an error and
                            // suppresses printing.
                            if ((await clsSanadStatusReport.CheckId2InRangeAsync(ContextGuid, _order, id2, this)) == DialogResult.Cancel)
                            {
                                printResult = false;
                                return;
                            }

                            i2 = 70;
                            if (info.HasError)
                            {
                                return;
                            }

                            i2 = 80;
                            // For sell orders, when the setting requires an introduction method
                            // and none is set, the user must pick one. Closing the picker without
                            // OK adds an error, which stops the save at the next `HasError` check.
                            if (_order.FactorType == Document.SellOrder)
                            {
                                if ((_order?.IntroductionMethodGuid ?? Guid.Empty) == Guid.Empty && accPerSetting.Factors.OrderSellIntroductionMethod)
                                {
                                    var ierc = new frmIntroductionMethod(this.ContextGuid, ApllicationSettings.APPSettings.Font, ApllicationSettings.APPSettings.RegularFont);
                                    if (ierc.ShowDialog(this) != DialogResult.OK)
                                    {
                                        info.AddError("شما مجاز به ثبت فاکتور بدون نحوه آشنایی نمی باشید".GetTranslate());
                                    }
                                    else
                                    {
                                        _order.IntroductionMethodGuid = ierc.Current.Guid;
                                    }
                                }
                            }

                            //بررسی ثبت اطلاعات رانندگی به هنگام ورود سفارش برای فاکتور فروش
                            i2 = 90;
                            // The extra-information form is shown only for new sell orders when
                            // the setting enables it. Its dialog result is not checked, so closing
                            // it does not block saving.
                            if (_order.FactorType == Document.SellOrder && _order.ChangeStatus == EntityChangeSt.New && accPerSetting.Factors.OrderSellShowOtherInformations)
                            {
                                //این فرم برای محاسبه رانندگی فاکتور فروش هست
                                var f1 = new frmOrderExcessService(ContextGuid, _order, Access);
                                if (IsDisposed)
                                    return;
                                f1.ShowDialog(this);
                            }

                            if (info.HasError)
                            {
                                return;
                            }

                            //بررسی موجودی پیشنهادی
                            i2 = 100;
                            // Errors or warnings from the remainder check are not final on their
                            // own. The user can resolve them in the remainder manager, and only a
                            // non-OK close of that form aborts the save.
                            var remain = await _order.CheckOrderRemainAsync(system);
                            if (remain.HasError || remain.HasWarning)
                            {
                                var f = new AccountingUi.Factor.Assistance.frmOrderRemainManager(ContextGuid, _order, Access);
                                if (f.ShowDialog(this) != DialogResult.OK)
                                {
                                    printResult = false;
                                    return;
                                }
                            }

                            //تست اعتبار سند
                            info.AddReturnedValue(await _order.CheckValidationAsync(system, false, ""));
                            if (info.HasError)
                            {
                                return;
                            }

                            // Validation warnings or information need an explicit Yes to continue.
                            // Any other answer ends the flow without an error and suppresses
                            // printing.
                            if (info.HasWarning || info.HasInformation)
                            {
                                i2 = 110;
                                FrmShowErrorMessage f = new FrmShowErrorMessage(ContextGuid, info, "هشدار".GetTranslate(), MessageBoxButtons.YesNo);
                                Utilities.CheckVisibility(this);
                                if (f.ShowDialog(this) != DialogResult.Yes)
                                {
                                    printResult = false;
                                    return;
                                }
                            }

                            /// ثبت سند و تغییرات موجودی کالا
                            info.AddReturnedValue(await _order.SaveAsync(system, true, !(ClsCache.GetCache(ContextGuid).Source == ENSource.CyneFenPacketParserLib), chbIsTemp.Checked, "", "", "", 60000, false, default(CancellationToken), this));

                            if (info.HasError)
                            {
                                return;
                            }

                            // Last buy prices are updated only for buy invoices, and only when the
                            // setting enabling the PRD form is on. Its result is merged into
                            // `info` but does not prevent printing.
                            if (accPerSetting.Factors.ViewPRDForm && this._order.FactorType == Document.Buy)
                            {
                                //اعمال قیمت فروش و خرید
                                info.AddReturnedValue(await this.ChangeLastBuyAsync());
                            }

                            // Printing runs after every successful save that reaches this point,
                            // whatever `info` holds.
                            await PrintAsync(null, false);

                            // A message is sent only for orders that were new when Save was
                            // clicked, had no error, were not refused at any prompt, and whose
                            // customer selector reports `CustomerMotefareghe`.
                            if (info.HasError == false && printResult && changeStatus == EntityChangeSt.New && ucTafsilSelecteor.CustomerMotefareghe == true)
                            {
                                IsFormContentsChanged = false;
                                await _order.SendMessageAsync(system, changeStatus, this);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The log entry includes the stage marker and the order's text form.
                            // The exception is then merged into `info`, so `FinalizeAsync`
                            // receives it like any other error.
                            WebErrorLog.Instance.StartLog(ex, $"#Line_{i2}\r\n Order is: {_order.ToString(false)}");
                            info.AddReturnedValue(ex);
                        }
                    }
                    finally
                    {
                        // Runs on every exit path, including the early returns inside the try
                        // blocks and caught exceptions.
                        await FinalizeAsync(taskFinish, info, printResult, changeStatus);
                    }
                }
            }
        }
    }


}
