using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
#if OTHER_VERSION // another version of LoadDataAsync (FrmCustomerNew.cs holds the built one, over the controls its field list declares)
        public async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Loads the whole form off the UI thread, then applies the results to controls
                // through BeginInvoke. Any failure is logged and the form stays as it was.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var group = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                // A missing customer group falls back to Guid.Empty, so the ledger lookup still
                // runs and moein stays null.
                var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, group?.TafsilGroupGuid ?? Guid.Empty);
                MoeinBusiness moein = null;
                
                
                if (tafsilGroup != null)
                {
                    var moeinGuid = await tafsilGroup.GetMoeinGuidAsync();
                    moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid);
                }

                var codeTafsili = await Str.GetCodeAsync(EnSystem.Accounting, p:token);
                // Controls may only be touched once the window handle exists. This waits in 300 ms
                // steps and gives up if the form is disposed or the token is cancelled.
                while (true)
                {
                    if (IsHandleCreated)
                        break;
                    await Task.Delay(300);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // These loaders run at the same time. Each one catches and logs its own errors, so
                // WhenAll still completes when one of them fails.
                var task = LoadMetaDataAsync();
                
                var task33 = Task.Run(LoadCityAsync);
                var task34 = Task.Run(FillPhoneTypeAsync);
                
                var task100 = Task.Run(LoadBankAccBanksAsync);
                var task101 = Task.Run(LoadDetailsAsync);
                var task102 = Task.Run(LoadBankDataAsync);
                var task103 = Task.Run(FillCurrencyInfoCmbAsync);
                var task104 = Task.Run(FillCurrencyDataAsync);

                await Task.WhenAll(
                    task,
                    task33,
                    task34,
                    task100, 
                    task101,
                    task102,
                    task103,
                    task104
                    );


                var tafsil = await TafsilBusiness.GetAsync(ContextGuid,system,Str.Guid);

                // The form can be closed while awaiting. BeginInvoke on a disposed form would
                // throw.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                
                
                BeginInvoke(() =>
                {
                    
                    FrmCustomerNew_Shown();
                    RtlHelper.SetAllControls(this);
                    Fill(tafsil);
                    TxtName.Focus();
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "FrmCustomer/LoadDataAsync/Invoke");
            }
        }
#endif
        
#if OTHER_VERSION // another version of LoadMetaDataAsync (FrmCustomerNew.Main.cs holds the built one)
        private async Task LoadMetaDataAsync()
        {
            try
            {
                
                var metaDataList = await Str.GetMetaDataListAsync();

                await UpdateVisitPriodAsync();

                // Empty or null metadata leaves the extra fields untouched. The visit period is
                // still updated.
                if (metaDataList is not { } || !metaDataList.Any())
                    return;
                
                // This is the same handle wait as above, but it does not observe the cancellation
                // token.
                while (true)
                {
                    if (IsHandleCreated)
                        break;
                    await Task.Delay(100);
                    if (IsDisposed)
                        return;
                }

                BeginInvoke(Fill);

                void Fill() =>
                    PreFillMetaData(metaDataList);
            }
            catch (Exception e)
            {
                Log.Error(e, "FrmCustomer/LoadMetaDataAsync");
            }
        }
#endif
        
        private async Task LoadTafsilBrowserAsync()
        {
            try
            {
                TxtCode.ForeColor = Color.Black;
                // The timer is re-enabled only when the typed code belongs to another person
                // account. Codes that are free or belong to this customer leave the text black.
                Timer_Code.Enabled = false;

                var b = await TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid, EnSystem.Accounting,
                    HesabType.Customers, TxtCode.Text.ParseToLong());
                var id = b?.Guid ?? Guid.Empty;
                if (id != Guid.Empty)
                {
                    if (Str?.Guid != id)
                    {
                        Timer_Code.Enabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "FrmCustomer/LoadTafsilBrowserAsync");
            }
        }
    }
}
