/*
 * Checks and balances a production sheet. The button handler tests whether consumed materials plus
 * production costs equal the value of the produced goods. If they don't, and the user agrees, it
 * reprices with SetPriceAsync, then SetPrice2Async if still needed, reloading both grids after
 * each pass. RefreshTaraz reads the three totals from _cls and writes them to TXTMavad, TXTExport
 * and TXTHazine on the UI thread. The handler and the refresh share _cls, the grids, the totals
 * boxes and _token, and each new refresh cancels the previous one.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.DTOS.Accounting.Tolid;
using AccountingDal.Models;
using AccountingUi.ArticleMaterial;
using AccountingUi.factor;
using AccountingUi.ReportLoader;
using AccountingUi.tolid;
using EntityCache.Model.Accounting.tolid;
using FormCustom;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Dal.DbContext;
using PacketParser.DataSets;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Article;
using PacketParser.Entities.Accounting.Articles;
using PacketParser.Entities.Accounting.DTOS.Article;
using PacketParser.Entities.Accounting.DTOS.Order;
using PacketParser.Entities.Accounting.Tolid;
using PacketParser.Entities.Accounting.Tolid.Tables;
using PacketParser.Entities.Base;
using PacketParser.Entities.Filtering;
using PacketParser.Entities.Interfaces.Accounting.Articles.Base;
using PacketParser.Entities.Interfaces.Accounting.DTOS.Article;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.QueryBuilder.Clause;
using PacketParser.QueryBuilder.Helpers;
using Serilog;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities.CheckPerson.Check;
using PacketParser.Collection;
using PacketParser.Entities.CheckPerson.Interface;
using PacketParser.Entities.CheckPerson.vCheck;

namespace AccountingUi.Tolid;

public partial class FRMTolid : FormExtention
{
    private async void Button1_Click(object sender, EventArgs e)
    {
        var returnValue = new ReturnedSaveFuncInfo();
        // Read in the finally block, where it alone decides whether the save button ends up
        // enabled.
        var saveBlocked = false;
        try
        {
            BTNSave.Enabled = false;
            var answer = new FrmShowErrorMessage(ContextGuid,
                "توجه داشته باشید که در صورت تعدیل برگه تولید، تمامی فی های کالاهای موجود در برگه، به فی میانه محاسبه می شوند و قیمت گذاری قبلی دست خوش تغییر خواهد شد. \r\nآیا ادامه می دهید؟",
                "هشدار سیستم", MessageBoxButtons.YesNo, true);
            // Returning here still runs the finally block, so saving is re-enabled and the totals
            // are refreshed.
            if (answer.ShowDialog(this) == DialogResult.No)
            {
                answer.Dispose();
                return;
            }

            answer.Dispose();


            // Not awaited, so the handler goes on at once; the call cancels any running refresh
            // chain and starts a new one.
            RefreshTaraz();
            var sumHazine = _cls.HazineSum;
            var exportOrder = await _cls.GetExportListAsync(system);
            // A null order or a null list counts as zero items; the error is shown by the finally
            // block, after the export tab is selected.
            if ((exportOrder?.ListKala?.Count ?? 0) <= 0)
            {
                returnValue.AddError(
                    "هیچ کالایی برای تولید انتخاب نشده است",
                    "");
                TCTolid.SelectedIndex = 0;
                DGridExport.Focus();
                return;
            }

            var mavadOrder = await _cls.GetMavadListAsync(system);
            if ((mavadOrder?.ListKala?.Count ?? 0) <= 0)
            {
                returnValue.AddError(
                    "هیچ موردی به عنوان مواد مصرفی وجود ندارد",
                    ""
                );
                TCTolid.SelectedIndex = 1;
                DGridMavad.Focus();
                return;
            }


            // Set before any check, so the form is marked changed even when the sheet turns out to
            // be balanced already.
            IsFormContentsChanged = true;

            // Example: materials 700 plus costs 300 against exports 1000 is balanced, and saving
            // is enabled without repricing; an export sum of 0 never counts as balanced.
            if (DGridMavad.Sum + sumHazine == DGridExport.Sum & DGridExport.Sum != 0)
            {
                BTNTadil.Visible = false;
                BTNSave.Enabled = true;
                LBLIsEquel.ForeColor = Color.Blue;
                return;
            }

            if (DGridMavad.Sum + sumHazine != DGridExport.Sum || DGridExport.Sum == 0)
            {
                // Answering No sets saveBlocked, so the finally block keeps saving disabled until
                // the sheet is balanced.
                if (MessageBox.Show(
                        "مایل به تراز کردن حسابهای مواد اولیه ، هزینه های تولید و کالای تولید شده (محاسبه بهای تمام شده تولید) هستید ؟",
                        "خطا",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    TCTolid.Focus();
                    BTNSave.Enabled = false;
                    saveBlocked = true;
                    returnValue.AddError((EnSystem.Accounting),
                        "تا زمانی که مجموع هزینه های تولید و مواد مصرفی با مجموع ارزش ریالی کالاهای تولید شده (بهای تمام شده تولید) برابر نشوند رسید تولید قابل ثبت نخواهد بود");
                    return;
                }

                await SetPriceAsync();

                var cls = DGridExport;
                var order = await _cls.GetExportListAsync(system);
                // Each grid is reloaded from a fresh list so that its values reflect the prices
                // just set.
                cls.ConfigGrid(order, Access);
                cls = null;


                cls = DGridMavad;
                cls.ConfigGrid(await _cls.GetMavadListAsync(system), Access);
                cls = null;
                // The second pricing pass runs only when the totals boxes still disagree after the
                // first.
                if (TXTHazine.Value + TXTMavad.Value != TXTExport.Value)
                {
                    await SetPrice2Async();

                    cls = DGridExport;
                    order = await _cls.GetExportListAsync(system);
                    cls.ConfigGrid(order, Access);
                    cls = null;


                    cls = DGridMavad;
                    cls.ConfigGrid(await _cls.GetMavadListAsync(system), Access);
                    cls = null;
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
                    // The amount shown is costs plus materials minus exports, for example 200 +
                    // 900 - 1000 = 100 rials, and it may be negative.
                    await this.ShowWarningAsync("حسابها قابل تعدیل نیست ، لطفا بصورت دستی اقدام به تعدیل حسابها کنید . \r\nمیزان اختلاف " +
                                           (TXTHazine.Value + TXTMavad.Value - TXTExport.Value).ToString() + "ریال",
                        "هشدار");
                }
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
            returnValue.AddReturnedValue(exception);
        }
        finally
        {
            // Runs on every exit path, including the early returns for empty lists.
            BTNSave.Enabled = !saveBlocked;
            if (returnValue.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(returnValue, "پیغام سیستم");
            }
            else
            {
                RefreshTaraz();
            }
        }
    }

    /// <summary>
    /// Holds the cancellation source of the latest refresh; replacing it cancels the chain that is
    /// running.
    /// </summary>
    private CancellationTokenSource _token;

    private async Task RefreshTaraz()
    {
        try
        {
            _token?.Cancel();
            // Each refresh gets a 60000 ms timeout on top of being cancelled by the next call.
            _token = new CancellationTokenSource(60000);
            var token = _token.Token;
            decimal sumMavad = 0, sumExport = 0, sumHazine = 0;
            if (IsDisposed || token.IsCancellationRequested) return;

            if (_cls != null)
            {
                var order = await _cls.GetMavadListAsync(system);
                sumMavad = order?.SumKalaKhadamat ?? decimal.Zero;
                order = await _cls.GetExportListAsync(system);
                sumExport = order?.SumKalaKhadamat ?? decimal.Zero;
                sumHazine = _cls.HazineSum;
            }

            // Waits in 100 ms steps for the window handle, since BeginInvoke needs one; disposal
            // or cancellation stops the wait.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            // Marshals the UI updates to the form's thread; the lambda re-checks the captured
            // token because a newer refresh may have started meanwhile.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    HazineBindingSource.DataSource =
                        _cls?.HazineList?.ToSortableBindingList(default);
                    // Each box is written only when its value differs from the new total.
                    if (TXTMavad.Value != sumMavad)
                        TXTMavad.Value = sumMavad;
                    if (TXTExport.Value != sumExport)
                        TXTExport.Value = sumExport;
                    if (TXTHazine.Value != sumHazine)
                        TXTHazine.Value = sumHazine;

                    if (IsDisposed || token.IsCancellationRequested) return;
                    // Calling itself again keeps the totals refreshed in a loop until the form is
                    // disposed or this chain's token is cancelled.
                    RefreshTaraz();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
