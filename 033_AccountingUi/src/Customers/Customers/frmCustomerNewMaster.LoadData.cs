using BehComponents;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using Microsoft.Data.SqlClient;
using WeltaTix;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static EntityCache.Business.Accounting.TafsilBusiness;
using Keys = System.Windows.Forms.Keys;


namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
#if false // another version's load (LengthUpdater, AccountingBusiness, SetSelectedAccountingAsync... exist nowhere); InitAsync (frmCustomerNewMaster.Init.cs) loads this window
        /// <summary>
        /// Loads in a fixed order because each step needs the one before it: the group gives the
        /// tafsil group Guid, and the tafsil group gives the moein Guid.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // اول تنظیمات حسابداری
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                // سپس گروه مشتری
                var group = await EntityCache.Business.CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid, token);
                // سپس تفصیلی
                var tg = await EntityCache.Business.Accounting.TafsilGroupBusiness.GetAsync(ContextGuid, group?.TafsilGroupGuid ?? Guid.Empty, system, token);
                // در نهایت حسابداری
                EntityCache.Business.Accounting.MoeinBusiness moein = null;
                // Without a tafsil group, moein stays null.
                if (tg != null)
                {
                    var moeinGuid = await tg.GetMoeinGuidAsync(token);
                    moein = await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(ContextGuid, moeinGuid, "", token);
                }
                // حالا هرچه‌که لازم دارمش
                long codeTafsili = await Str.GetCodeAsync(system, "", token);
                LastOrder = await EntityCache.Business.OrderBusiness.GetLastOrderByTafsilGuidAsync(ContextGuid, Str.Guid, Document.Sell, token);
                var tafsilNumbers = await Str.GetTafsilNumbersAsync(token);
                // اضافه کردن شماره خاص
                if (!string.IsNullOrEmpty(Number))
                {
                    // The extra number is added with Ordinal 0, and both CalcedNumber and
                    // OriginalNumber come from the same parsed Number.
                    tafsilNumbers.Add(
                        new EntityCache.Business.Accounting.TafsilNumberBusiness(ContextGuid)
                        {
                            CalcedNumber = Number.ParseToLong(),
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Ordinal = 0,
                            TafsilGuid = Str.Guid,
                            OriginalNumber = Number.ParseToLong(),
                            Title = "",
                        });
                }
                Guid? visitorGuid = null;
                // The visitor is looked up only when RBCust is checked; otherwise visitorGuid
                // stays null.
                if (RBCust.Checked)
                    visitorGuid = await Str.GetVisitorGuidAsync(token: token);
                // Polls every 300 ms until the window handle exists, because BeginInvoke below
                // needs it. The delay takes no token, so cancellation is noticed only after the
                // current delay ends.
                while (!IsHandleCreated)
                {
                    await Task.Delay(300);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var bg = System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {

                    }
                    catch (Exception ex)
                    {
                                Log.Error(ex, "FrmCustomer/LoadDataAsync/Error");
                    }
                });

                var metaTask = LoadMetaDataAsync();
                // Each task catches and logs its own exceptions, so none of them faults the
                // WhenAll below.
                var accTask = System.Threading.Tasks.Task.Run(async () => { try { await InitViewAccountingDataAsync(token).ConfigureAwait(false); } catch (Exception ex){ Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                var cusInfoTask = System.Threading.Tasks.Task.Run(async () => { try { await SetCustomerInfoAsync(token).ConfigureAwait(false); } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                var bankCountTask = System.Threading.Tasks.Task.Run(async () => { try { await GetTafsilBankCountAsync(token).ConfigureAwait(false); } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                // Repeats once a second until the form is disposing or disposed, or the token is
                // cancelled. The catch is outside the while, so one exception ends this loop for
                // good.
                var setAccTask = System.Threading.Tasks.Task.Run(async () => { try { while(Disposing == false && !IsDisposed && !token.IsCancellationRequested) { await SetSelectedAccountingAsync(false, token); await Task.Delay(1000); } } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                var JustDetailTask = System.Threading.Tasks.Task.Run(async () => { try { while (Disposing == false && !IsDisposed && !token.IsCancellationRequested) { var f = await AccountingBusiness.GetJustAsync(ContextGuid, ERP_CustomerGuid); }} catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                var setAccJustTask = System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {
                       
                    }
                    catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); }
                });
                var setAccSelectedTask = System.Threading.Tasks.Task.Run(async () => { try { while (Disposing == false && !IsDisposed && !token.IsCancellationRequested) { await SetSelectedAccountingAsync(false, token); await Task.Delay(1000); } } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                var lastFactorTask = System.Threading.Tasks.Task.Run(async () => { try { while (Disposing == false && !IsDisposed && !token.IsCancellationRequested) { await CalcLastOrderInfoChangedAsync(token); await Task.Delay(1000); } } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });
                // Same pattern as the other loops, but every 5 seconds.
                var finanTask = System.Threading.Tasks.Task.Run(async () => { try { while (Disposing == false && !IsDisposed && !token.IsCancellationRequested) { await CalcFinancialYearHesabKol(token); await Task.Delay(5000); } } catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Loop"); } });

                // Waits only for the one-shot tasks; the repeating loops above keep running until
                // the form is disposing or disposed, or the token is cancelled.
                await System.Threading.Tasks.Task.WhenAll(
               metaTask, accTask, cusInfoTask, bankCountTask, setAccJustTask);

                var tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, Str.Guid, "");
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    // Runs on the UI thread because LengthUpdater works on the text boxes. Nothing
                    // awaits the returned Task, so the inner catch is the only place its errors
                    // are seen.
                    BeginInvoke(new Func<Task>(async () =>
                    {

                        try
                        {

                            await LengthUpdater.UpdateAsync(TxtCode, tafsil);
                            await LengthUpdater.UpdateAsync(TxtCustomerCode, tafsil);

                        }
                        catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/BeginInvoke"); }
                    }));




                }
            }
            catch (Exception ex) { Log.Error(ex, "FrmCustomer/LoadDataAsync/Invoke"); }
        }
#endif

        /// <summary>
        /// Resets the colour and stops Timer_Code, then starts the timer again only when the typed
        /// code already belongs to a different customer account.
        /// </summary>
        private async Task RefreshCodeAsync()
        {
            try
            {
                TxtCode.ForeColor = Color.Black;
                Timer_Code.Enabled = false;
                var find = (TxtCode.Text != null ? await EntityCache.Business.Accounting.TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid, system, HesabType.Customers, PacketParser.Utilities.ParseToLong(TxtCode.Text, 0)) : null);
                Guid guid = find?.Guid ?? Guid.Empty;
                // Guid.Empty means no account has this code. If Str is null, any match counts as
                // belonging to another account.
                if (guid != Guid.Empty && guid != Str?.Guid)
                    Timer_Code.Enabled = true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
 
        }
    }

   

    

   
}
