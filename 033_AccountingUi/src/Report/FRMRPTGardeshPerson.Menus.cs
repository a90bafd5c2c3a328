using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Cache;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using WeltaTix;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using Serilog;

namespace AccountingUi.Report
{
    public partial class FRMRPTGardeshPerson : FormCustom.AccountingBaseForm
    {
        #region ReceptRpt

        private async void mnuReception_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (!mnuReception.Enabled)
                    return;

                if (ASGuid == Guid.Empty)
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("هیچ قسطی انتخاب نشده است"));
                    return;
                }

                var cls = await AghsatMBusiness.GetAsync(ContextGuid, ASGuid);
                if (cls == null)
                    return;

                res.AddReturnedValue(await AccountingUi.Aghsat.clsAghsatM.PardakhtAsync(ContextGuid, new List<AghsatMBusiness>
                    { cls }, null,Access,this));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                // The exception is stored in res so the finally block shows it instead of
                // reloading.
                res.AddReturnedValue(exp);
            }
            finally
            {
                // This runs after every exit from the try, including early returns. Only AddError
                // or a caught exception skips the reload. A missing instalment, or an early return
                // while the item is disabled, still marks the document as changed and reloads.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                else
                {
                    HasChangedInSanad = true;
                    // Cancelling the previous token signals any reload still running to stop. The
                    // new source cancels itself after 60 seconds.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this,
                        System.Threading.Tasks.Task.Run(() => LoadDataAsync(token, 30000)));
                }
            }
        }

        /// <summary>اعلام پرداخت قسط شخصی</summary>
        private async void mnuPayment_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (!mnuPayment.Enabled)
                    return;

                if (ASGuid == Guid.Empty)
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("هیچ قسطی انتخاب نشده است"));
                    return;
                }

                AghsatShBusiness cls = await AghsatShBusiness.GetAsync(ContextGuid, ASGuid);
                if (cls == null)
                    return;

                await cls.GetPardakhtAsync();

                PardakhtBusiness b;
                AccountingUi.Khazane.frmKhazane frmPardakht;

                // If no payment is linked yet, or its sum is zero, a new payment is built and the
                // dialog is prefilled with the instalment price. Otherwise the existing payment is
                // reopened for editing.
                if (cls.PardakhtGuid == null || cls.PardakhtSum == 0)
                {
                    b = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                        system,
                        cls.TafsilGuid,
                        PacketParser.Utilities.GetTranslate(string.Format("قسط شماره {0} - {1} - مورخه:{2}", cls.ID2, cls.Description, cls.DateSarresidSh)), null);
                    frmPardakht = new AccountingUi.Khazane.frmKhazane(ContextGuid, b, Access, false, cls.Price);
                }
                else
                {
                    b = await PardakhtBusiness.GetAsync(ContextGuid, cls.PardakhtGuid.Value, true);
                    frmPardakht = new AccountingUi.Khazane.frmKhazane(ContextGuid, b, Access, false);
                }
                FormCustom.Utilities.CheckVisibility(this, nameof(mnuPayment_Click));
                var rs = frmPardakht.ShowDialog(this);
                // A cancelled dialog returns without error, so the finally block still reloads the
                // data.
                if (rs != DialogResult.OK)
                    return;

                // This runs only after the payment dialog returns OK. It recalculates the
                // instalment against the payment that was just saved.
                res.AddReturnedValue(await AghsatShBusiness.CalculatePardakhtAsync(ContextGuid, b.Guid, cls.Guid));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, PacketParser.Utilities.GetTranslate("خطا در اعلام پرداخت قسط شخصی"));
                else
                {
                    HasChangedInSanad = true;
                    _loadDataToken?.Cancel();
                    _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this,
                        System.Threading.Tasks.Task.Run(() => LoadDataAsync(token, 30000)));
                }
            }


        }
        #endregion

        private void WebGardeshHesabBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // The current row is recorded even before the window handle exists. The menu
                // refresh below is skipped until then.
                CurrentTajmi = (GardeshHesabBusiness)WebGardeshHesabBindingSource.Current;

                if (!IsHandleCreated)
                    return;

                // Fast row changes cancel the menu refresh that is still pending, so the newest
                // row starts the latest refresh. It runs fire-and-forget on the thread pool.
                _setMenuToken?.Cancel();
                _setMenuToken = new System.Threading.CancellationTokenSource(60000);
                var token = _setMenuToken.Token;
                System.Threading.Tasks.Task.Run(() => SetMenuAsync(token));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private async void cmVarizSood_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new Bank.BankActivity.frmBankActivityMain(ContextGuid, Bank.BankActivity.EnumBankActivity.VarizSood, this.Access,
                    _filter.TafsilGuid, null, 0,
                    CurrentRowDateM.AddSeconds(1));
                // Nothing reloads unless the dialog returns OK.
                if (await ((CacheBaseForm)frm).ShowAsync(this) != DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                var tokenLoad = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this,
                    System.Threading.Tasks.Task.Run(() => LoadDataAsync(tokenLoad, 30000)));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

#if false // Another version's balance fix: its window FrmFixBankHesabAccount exists in no part, so the menu item stays hidden.
        private async void cm_fixHesab_Click(object sender, EventArgs e)
        {
            try
            {
                // If no tafsil is set in the filter, .Value throws. The exception is only logged,
                // and no dialog opens.
                var frm = new Bank.BankActivity.FrmFixBankHesabAccount(ContextGuid, _filter.TafsilGuid.Value, CurrentRowRemPrice, CurrentRowDateM.AddSeconds(1), Access);
                if (await ((CacheBaseForm)frm).ShowAsync(this) != DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                var tokenLoad = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this,
                    System.Threading.Tasks.Task.Run(() => LoadDataAsync(tokenLoad, 30000)));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

#endif

        private async void cm_bankSandoghActivity_Click(object sender, EventArgs e)
        {
            try
            {
                // The amount passed is the selected row's credit minus its debit. For example,
                // credit 500 and debit 200 give 300, and debit 700 with no credit gives -700.
                // The bank activity dialog offers the activities themselves; the amount and date are chosen in the one opened from it.
                var frm = new Bank.BankActivity.frmBankActivityDialog(ContextGuid, Access);
                if (await ((CacheBaseForm)frm).ShowAsync(this) != DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                var tokenLoad = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده..."), this,
                    System.Threading.Tasks.Task.Run(() => LoadDataAsync(tokenLoad, 30000)));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

        }





        private void FRMRPTGardeshPerson_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
