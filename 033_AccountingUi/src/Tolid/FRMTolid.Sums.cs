/*
 * Two handlers of the production form share the `_cls` document object, the three total boxes
 * `TXTMavad`, `TXTExport` and `TXTHazine`, and the Save button. The button handler first checks
 * that the export and materials lists are not empty. It then tests whether materials plus costs
 * equal the export total, and if not, offers to balance them with up to two pricing passes,
 * rebinding both grids after each pass. `RefreshSumsAsync` reads the three totals from `_cls` and
 * writes them to the form on the UI thread. Newer calls cancel older ones through the shared
 * `_token`.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Threading.Tasks;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using EntityCache;
using EntityCache.Business;
using AccountingUi.factor;
using EntityCache.Business.Accounting.Tolid;
using FormCustom.LockService.Class;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Entities.Interfaces;
using EntityCache.Business.Accounting;
using System.Windows.Forms;

namespace AccountingUi.Tolid
{
    public partial class FRMTolid : FormCustom.FormExtention
    {
        private async void Button1_Click(object sender, EventArgs e)
        {
            // Errors are collected here rather than shown at once, so the finally block can show
            // them all in one message.
            var res = new ReturnedSaveFuncInfo();
            // The finally block reads this flag to decide whether Save stays disabled.
            bool saveBlocked = false;
            try
            {
                try
                {
                    BTNSave.Enabled = false;
                    string messageText = PacketParser.Utilities.GetTranslate("توجه داشته باشید که در صورت تعدیل برگه تولید، تمامی فی های کالاهای موجود در برگه، به فی میانه محاسبه می شوند و قیمت گذاری قبلی دست خوش تغییر خواهد شد. \r\n") + PacketParser.Utilities.GetTranslate("آیا ادامه می دهید؟");
                    FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(ContextGuid, messageText, PacketParser.Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo, true);
                    // Answering No returns early, but the finally block still runs, so Save is
                    // re-enabled and `RefreshTaraz` is called.
                    if (frmShowErrorMessage.ShowDialog(this) == DialogResult.No)
                    {
                        frmShowErrorMessage.Dispose();
                        return;
                    }
                    frmShowErrorMessage.Dispose();
                    RefreshTaraz();
                    decimal hazineSum = _cls.HazineSum;

                    // A null list or a null `ListKala` counts as zero items, so a missing export
                    // list is rejected the same way as an empty one.
                    if (((await _cls.GetExportListAsync(system))?.ListKala?.Count ?? 0) <= 0)
                    {
                        res.AddError(PacketParser.Utilities.GetTranslate("هیچ کالایی برای تولید انتخاب نشده است"));
                        TCTolid.SelectedIndex = 0;
                        DGridExport.Focus();
                        return;
                    }

                    if (((await _cls.GetMavadListAsync(system))?.ListKala?.Count ?? 0) <= 0)
                    {
                        res.AddError(PacketParser.Utilities.GetTranslate("هیچ موردی به عنوان مواد مصرفی وجود ندارد"));
                        TCTolid.SelectedIndex = 1;
                        DGridMavad.Focus();
                        return;
                    }

                    IsFormContentsChanged = true;
                    // The form counts as balanced only when materials plus costs equal the export
                    // sum and that sum is not zero. For example, materials 700 plus costs 300
                    // against an export sum of 1000 needs no adjustment.
                    if (DGridMavad.Sum + hazineSum == DGridExport.Sum & DGridExport.Sum != decimal.Zero)
                    {
                        BTNTadil.Visible = false;
                        BTNSave.Enabled = true;
                        LBLIsEquel.ForeColor = Color.Blue;
                        return;
                    }

                    if (DGridMavad.Sum + hazineSum != DGridExport.Sum | DGridExport.Sum == decimal.Zero)
                    {
                        // Declining sets `saveBlocked` and records an error, so the finally block
                        // leaves Save disabled and shows that error.
                        if (MessageBox.Show("مایل به تراز کردن حسابهای مواد اولیه ، هزینه های تولید و کالای تولید شده (محاسبه بهای تمام شده تولید) هستید ؟", "خطا", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
                        {
                            TCTolid.Focus();
                            BTNSave.Enabled = false;
                            saveBlocked = true;
                            res.AddError(system, "تا زمانی که مجموع هزینه های تولید و مواد مصرفی با مجموع ارزش ریالی کالاهای تولید شده (بهای تمام شده تولید) برابر نشوند رسید تولید قابل ثبت نخواهد بود");
                            return;
                        }

                        // Both grids are rebound with freshly fetched lists so they show the
                        // prices set by this pass.
                        await SetPriceAsync();
                        DGridExport.ConfigGrid(new LkClientManager(ContextGuid, this), await _cls.GetExportListAsync(system), Access, this, false);
                        DGridMavad.ConfigGrid(new LkClientManager(ContextGuid, this), await _cls.GetMavadListAsync(system), Access, this, false);

                        // The second pricing pass runs only if the total boxes still disagree
                        // after the first pass.
                        if (TXTHazine.Value + TXTMavad.Value != TXTExport.Value)
                        {
                            await SetPrice2Async();
                            DGridExport.ConfigGrid(new LkClientManager(ContextGuid, this), await _cls.GetExportListAsync(system), Access, this, false);
                            DGridMavad.ConfigGrid(new LkClientManager(ContextGuid, this), await _cls.GetMavadListAsync(system), Access, this, false);
                        }

                        if (TXTHazine.Value + TXTMavad.Value == TXTExport.Value)
                        {
                            BTNTadil.Visible = false;
                            LBLIsEquel.ForeColor = Color.Blue;
                        }
                        else
                        {
                            BTNTadil.Visible = true;
                            LBLIsEquel.ForeColor = Color.Red;
                            // A positive difference means materials plus costs exceed the export
                            // value. For example, costs 300 plus materials 700 minus export 990
                            // gives 10.
                            decimal difference = TXTHazine.Value + TXTMavad.Value - TXTExport.Value;
                            string text = PacketParser.Utilities.GetTranslate("حسابها قابل تعدیل نیست ، لطفا بصورت دستی اقدام به تعدیل حسابها کنید . ") + "\r\n" + PacketParser.Utilities.GetTranslate("میزان اختلاف ") + difference.ToString() + PacketParser.Utilities.GetTranslate("ریال");
                            await this.ShowWarningAsync(text, "هشدار");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and also added to `res`, so the finally block shows
                    // it instead of calling `RefreshTaraz`.
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The finally block runs after every return above, including the validation and
                // declined-balance returns, so Save ends enabled unless balancing was declined.
                BTNSave.Enabled = !saveBlocked;
                // This runs on every exit path, including the validation returns that only added
                // errors.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    RefreshTaraz();
                }
            }
        }

        private async Task RefreshSumsAsync()
        {
            try
            {
                // Cancelling the previous source stops an earlier refresh still in progress from
                // writing stale totals after this one.
                _token?.Cancel();
                // The 60000 ms timeout also cancels this refresh if it has not finished within a
                // minute.
                _token = new System.Threading.CancellationTokenSource(60000);
                // The token is captured locally so the queued UI callback checks this call's
                // token, even after a later call replaces `_token`.
                System.Threading.CancellationToken token = _token.Token;
                decimal sumMavad = default(decimal);
                decimal sumExport = default(decimal);
                decimal sumHazine = default(decimal);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // When `_cls` is null, all three sums stay zero and the total boxes are set to
                // zero.
                if (_cls != null)
                {
                    sumMavad = (await _cls.GetMavadListAsync(system))?.SumKalaKhadamat ?? 0m;
                    sumExport = (await _cls.GetExportListAsync(system))?.SumKalaKhadamat ?? 0m;
                    sumHazine = _cls.HazineSum;
                }

                // `BeginInvoke` needs a window handle, so the method polls every 100 ms until the
                // handle exists, giving up if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // The delegate runs later on the UI thread, outside the outer try, so it needs its
                // own catch.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        HazineBindingSource.DataSource = _cls?.HazineList?.ToSortableBindingList();
                        // Each box is written only when its value differs, so an unchanged total
                        // is not reassigned.
                        if (TXTMavad.Value != sumMavad)
                        {
                            TXTMavad.Value = sumMavad;
                        }
                        if (TXTExport.Value != sumExport)
                        {
                            TXTExport.Value = sumExport;
                        }
                        if (TXTHazine.Value != sumHazine)
                        {
                            TXTHazine.Value = sumHazine;
                        }
                        // The token is checked again because cancellation may have happened while
                        // the boxes were being updated, and `RefreshTaraz` is then skipped.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        RefreshTaraz();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
