/*
 * Saves the invoice shown in the form when the save button is clicked. The handler copies form
 * fields into _order and runs a fixed chain of checks, some of which open a dialog for the user to
 * confirm. It then calls _order.SaveAsync and runs follow-up steps: the last-buy update, printing
 * and an optional message. Any failed check or declined dialog returns early. Every path,
 * including exceptions, ends in FinalizeAsync, which receives the collected info, the success flag
 * and the status the order had when the click began.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Waiting;
using Stimulsoft.Report;
using AccountingUi.SanadStatusReport;
using FormCustom;
using PacketParser;
using PayamakUi;
using EntityCache;
using EntityCache.Business;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using AccountingUi.Factor.Assistance;
using Serilog;
using System.Runtime.ExceptionServices;
using static PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {

        #region Save

        private async void BTNSave_Click(object sender, EventArgs e)
        {
            // Ignores the call when the button is disabled or hidden, such as a second click while
            // an earlier save is still awaiting.
            if (BTNSave.Enabled == false || BTNSave.Visible == false)
                return;

            // Both save buttons are disabled so that no second save can start during the awaits
            // below.
            this.BTNSave.Enabled = false;
            this.btnSaveCash.Enabled = false;

            // Two failure signals are kept: isSuccess turns false when the user declines a dialog,
            // and info collects validation errors; both reach FinalizeAsync.
            var isSuccess = true;
            var info = new ReturnedSaveFuncInfo();

            using (new JaegerMonitor(60000))
            {
                var finish = new TaskCompletionSource<bool>();
                // step records how far the handler got, so the catch block can log the stage where
                // an exception was thrown.
                var step = 0;
                // Captured before saving, so the message check near the end sees the status from
                // the start of the click even if saving changes _order.ChangeStatus.
                var status = _order.ChangeStatus;

                try
                {

                    // The waiter receives finish.Task, which completes only when FinalizeAsync is
                    // handed finish in the finally block.
                    new Waiter("درحال ذخیره فاکتور", this, finish.Task);

                    // The save waits until the form's load work has finished, and then stops if
                    // the form was closed during that wait.
                    await loadInvokeFinished.Task;

                    if (this.IsDisposed)
                    {
                        return;
                    }

                    _orderHasBeenSaved = true;
                    DGrid.Focus();


                    #region بازگردانی فاکتور باطل شده 

                    // A voided invoice can only be saved after the user agrees to restore it;
                    // answering No ends the save with isSuccess false.
                    if (!_order.Status)
                    {
                        string txt = GetTranslate("کاربر گرامی آیا مایلید فاکتور ابطال شده را بازگردانی کنید؟");

                        var rpt = new FrmShowErrorMessage(ContextGuid, txt, GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo);
                        if (rpt.ShowDialog(this) != DialogResult.Yes)
                        {
                            isSuccess = false;
                            return;
                        }

                        // Restoring clears the document number and makes the invoice affect the
                        // document and stock again; the checkboxes, read below, follow.
                        _order.Status = true;
                        _order.SanadNo = 0;
                        _order.SanadAffective = _order.KardexAffective = true;
                        chbSanadAffective.Checked = chbKardexAffective.Checked = true;
                    }

                    #endregion

                    var global = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                    #region توضیحات ردیف


                    step = 20;
                    // Rows with an empty product Guid are disposed. The query is copied with
                    // ToList so the loop runs over a fixed list and not over the live query on
                    // ListKala.
                    var zeroProducts = _order?.ListKala?.Where(q => q.ProductGuid == Guid.Empty);
                    if (zeroProducts != null && zeroProducts.Any())
                    {
                        foreach (var zeroProduct in zeroProducts.ToList())
                        {
                            zeroProduct.Dispose(true);
                        }
                    }

                    step = 30;
                    this.IsFormContentsChanged = false;
                    // When the text is null, an empty string is passed to ParseToInt.
                    _order.TasvieDay = ParseToInt(TXTTasviye.Text?.RemoveNoNumbers() ?? "");
                    _order.Description = TXTDescription.Text;
                    _order.SellerFactorNo = Txt_SellerFactorNO.Text;
                    _order.SanadAffective = chbSanadAffective.Checked;
                    _order.KardexAffective = chbKardexAffective.Checked;
                    _order.StatusId = this.ucSanadStatusReportSelect1.GetStatusId();
                    #endregion

                    step = 40;

                    // A new invoice keeps a document number only if the user set it; otherwise any
                    // number it holds is reset to 0.
                    if (_order.ChangeStatus == EntityChangeSt.New && !_userChangedSanadNo && _order.SanadNo != 0)
                        _order.SanadNo = 0;

                    // A failed tax or settlement check re-enables only BTNSave and marks the form
                    // as changed again before returning.
                    if (!await TaxOKAsync())
                    {
                        this.BTNSave.Enabled = true;
                        this.IsFormContentsChanged = true;
                        return;
                    }


                    step = 50;

                    if (!TasviyeOK())
                    {
                        this.BTNSave.Enabled = true;
                        this.IsFormContentsChanged = true;
                        return;
                    }


                    step = 60;

                    KasreRialCalc();
                    AddRialCalc();

                    info.AddReturnedValue(await _order.SanadDetIsOkAsync(system));

                    if (info.HasError) return;


                    // The discount error is recorded but does not stop the save yet; the
                    // document-number range check still runs, and the error ends the save at the
                    // info.HasError check below.
                    if (TXTDiscount.Value > TXTSum.Value)
                    {
                        info.AddError(GetTranslate("تخفیف نمیتواند از جمع کل فاکتور بیشتر باشد."));
                        TXTDiscount.Focus();
                    }

                    var contextGuid = ContextGuid;
                    var statusReport = _order;
                    var id2 = await _order.GetId2Async(system);
                    var btn = await clsSanadStatusReport.CheckId2InRangeAsync(contextGuid, statusReport, id2, this);
                    // Only Cancel aborts here; any other dialog result lets the save continue.
                    if (btn == DialogResult.Cancel)
                    {
                        isSuccess = false;
                        return;
                    }


                    step = 70;
                    if (info.HasError)
                    {
                        return;
                    }


                    step = 80;

                    if (_order.FactorType == Document.SellFactor)
                    {
                        // When the setting requires it, a sell invoice with no introduction method
                        // must get one from the dialog; closing it without OK adds an error that
                        // ends the save at the check below.
                        if ((_order?.IntroductionMethodGuid ?? Guid.Empty) == Guid.Empty && global.Factors.OrderSellIntroductionMethod)
                        {

                            var frm = new FormCustom.IntroductionMethod
                              .frmIntroductionMethod
                              (ContextGuid, AccountingDal.Settings.ApllicationSettings.APPSettings.Font,
                              AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                            if (frm.ShowDialog(this) != DialogResult.OK)
                            {
                                info.AddError(GetTranslate("شما مجاز به ثبت فاکتور بدون نحوه آشنایی نمی باشید"));
                            }
                            else
                            {
                                _order.IntroductionMethodGuid = frm.Current.Guid;
                            }
                        }
                    }


                    step = 90;
                    // Shown only for new sell invoices when the setting is on; its dialog result
                    // is not checked.
                    if (_order.FactorType == Document.SellFactor && _order.ChangeStatus == EntityChangeSt.New && global.Factors.OrderSellShowOtherInformations)
                    {
                        var frmc1 = new frmOrderExcessService(ContextGuid, _order, Access);
                        frmc1.ShowDialog(this);
                    }


                    if (info.HasError)
                    {
                        return;
                    }


                    step = 100;
                    // Errors or warnings from the remaining-quantity check open the remain
                    // manager, and the save continues only if it returns OK.
                    var returns = await _order.CheckOrderRemainAsync(system, "", default);
                    if (returns.HasError || returns.HasWarning)
                    {
                        var ret = new frmOrderRemainManager(ContextGuid, _order, Access);
                        if (ret.ShowDialog(this) != DialogResult.OK)
                        {
                            isSuccess = false;
                            return;
                        }
                    }

                    info.AddReturnedValue(await _order.CheckValidationAsync(system, false, "", default));

                    if (info.HasError)
                    {
                        return;
                    }

                    // Warnings and information messages do not block the save on their own, but
                    // the user must answer Yes to continue.
                    if (info.HasWarning || info.HasInformation)
                    {
                        step = 110;
                        var frm = new FormCustom.FrmShowErrorMessage(ContextGuid, info, GetTranslate("هشدار"), MessageBoxButtons.YesNo, false);
                        FormCustom.Utilities.CheckVisibility(this);
                        if (frm.ShowDialog(this) != DialogResult.Yes)
                        {
                            isSuccess = false;
                            return;
                        }
                    }

                    // The third argument is true unless the cached context source is Customer, and
                    // the fourth comes from the temporary checkbox.
                    info.AddReturnedValue(await _order.SaveAsync(system, true,
                        ClsCache.GetCache(ContextGuid).Source != ENSource.Customer,
                        chbIsTemp.Checked, messageSender: this));


                    if (info.HasError)
                    {
                        return;
                    }


                    // For buy invoices with ViewPRDForm enabled, last-buy data is updated;
                    // printing below still runs even if this adds an error.
                    if (global.Factors.ViewPRDForm && _order.FactorType == Document.Buy)
                    {
                        info.AddReturnedValue(await ChangeLastBuyAsync(default));
                    }

                    await PrintAsync(null);

                    // A message is sent only for an invoice that was new when the click began, had
                    // no errors and used the customer flag from the selector.
                    if (info.HasError == false && isSuccess && status == EntityChangeSt.New)
                    {
                        if (ucTafsilSelecteor.CustomerMotefareghe)
                        {
                            IsFormContentsChanged = false;
                            await _order.SendMessageAsync(system, status, this);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The log line names the step reached and the order, so a failure can be
                    // traced to its stage.
                    Log.Error(ex, string.Format("#Line_{0}\r\n Order is: {1}", step, _order.ToString(false)));
                    info.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit path, including the early returns, so the waiter is
                    // released and the outcome is always reported.
                    await FinalizeAsync(finish, info, isSuccess, status);
                }

            }

        }
        #endregion
    }
 }
