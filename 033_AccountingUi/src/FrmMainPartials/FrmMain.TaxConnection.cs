/*
 * Menu handlers on the main form call the activation, local-settings and document business layers,
 * then open the matching dialogs and log any exception through the shared web error log.
 * ConnectToTaxServiceAsync runs only when the tax service is enabled in local settings. It
 * subscribes the form to the cache's tax events, waits until the window handle exists, reveals the
 * status control on the UI thread, then starts the tax login. On close, the form waits on a shared
 * semaphore and a fixed pause before disposing itself.
 */
using AccountingDal.DomainModel; using AccountingUi.Management;
using AccountingUi.MasterPartials; using AccountingUi.Print; using AccountingUi.SiteManagement;
using DevComponents.DotNetBar;
using FormCustom.Forms;
using PacketParser.Entities;
using System; using System.Collections.Generic; using System.Data; using System.Diagnostics; using System.Linq;
using System.Threading; using System.Threading.Tasks; using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.ClsCache;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.LocalCache.DefinitionCache;
using EntityCache.WebService.EntityRepository;
#nullable enable
namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : FormCustom.AccountingBaseForm, FormCustom.Interfaces.IMasterBaseForm  {
        // =================== Events ===================
        private async void CMAActivation_Click(object? sender, EventArgs e)
        {
            try
            {
                // The demo check gets at most 60 seconds; the using declaration disposes this
                // source when the try block ends.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var checkDemoResult = await EntityCache.Business.LkService.LkActivatorBaseBusiness
                    .CheckDemoAsync(ContextGuid, PacketParser.Entities.Package.Accounting, cts.Token);
                if (checkDemoResult.HasError) { await this.ShowErrorAsync(checkDemoResult.ErrorMessage, "خطا"); return; }

                // Cancels an activation check still running from an earlier click before the
                // shared field is replaced, so only the newest token stays live.
                _checkactivationtoken?.Cancel();
                _checkactivationtoken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var checkActivtionResultToken = _checkactivationtoken.Token;
                // Owner is cast to ILkUiFactory twice; if it does not implement it, the
                // InvalidCastException lands in the catch and is only logged.
                var checkActivtionResult = await EntityCache.Business.LkService.AccountingLkActivatorBusiness.CheckActivationAsync(this.ContextGuid, PacketParser.Entities.ENSource.Desktop, new FormCustom.LockService.Class.LkClientManager(this.ContextGuid, (PacketParser.Assistance.ILkUiFactory)Owner), (PacketParser.Assistance.ILkUiFactory)Owner, checkActivtionResultToken);

                // When the demo result has no value, IsDemo falls back to false.
                var frm = new FormCustom.LockService.Forms.frmActivationNew(this.ContextGuid, checkActivtionResult.value,
                    PacketParser.Entities.Package.Accounting, checkDemoResult.value?.IsDemo ?? false);

                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(Owner);
                frm.Dispose();
                // Access is refreshed after the activation form closes, so the rest of the form
                // sees any new activation state.
                await UpdateUserAccessAsync();
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, ""); }
        }

        private async void CmtDefaarshgir_Click(object? sender, EventArgs e)
        {
            var info = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var sett = await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid, CancellationToken.None);
                if (string.IsNullOrEmpty(sett?.IXRIVANUserName))
                {
                    if (string.IsNullOrEmpty(sett?.IXRIVANUserName))
                    {
                        // The error goes only into the local info object, and the method returns
                        // before the settings form opens.
                        info.AddError(system, PacketParser.Utilities.GetTranslate("نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است"));
                        return;
                    }
                }
                // sett cannot be null here: string.IsNullOrEmpty(null) is true, so a null sett
                // already returned above.
                var frmsft = new FRMSefarshgirSettings(ContextGuid, sett!.IXRIVANUserName, sett.IXRIVANPassword, _source, _androidIme, "Sefarshgir_AppRules", "قوانین برنامه سفارشگیر");
                frmsft.ShowDialog(this);
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, ""); info.AddReturnedValue(ex); }
        }

        private async void CMSanadSort_Click(object? sender, EventArgs e)
        {
            // The waiter stays up for the whole sort and is disposed whether the sort finishes or
            // throws.
            using (var w = new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("درحال مرتب سازی اسناد ..."), this))
            {
                try { await SanadBusiness.SanadSortAsync(ContextGuid); }
                catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, ""); }
            }
        }

        #region ============ Connect to tax ============
        private async Task ConnectToTaxServiceAsync()
        {
            try
            {
                var taxSetting = (await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid, CancellationToken.None))?.TaxService;
                // "is not true" treats a null settings object, a null TaxService and a false flag
                // alike and returns.
                if (taxSetting?.TaxServiceEnable is not true) return;

                // Each call adds another subscription, and both events go to the same handler.
                ClsCache.GetCache(ContextGuid).WebService.TaxService.OnTaxResponse += TaxService_OnTaxResponse;
                ClsCache.GetCache(ContextGuid).WebService.TaxService.OnTaxLoginResponse += TaxService_OnTaxResponse;

                // BeginInvoke needs a window handle, so this polls every 100 ms and gives up if
                // the form is disposed while it waits.
                while (IsHandleCreated is false)
                {
                    await Task.Delay(100);
                    if (IsDisposed) return;
                }
                if(IsDisposed) return;

                // BeginInvoke does not wait, so the login below may start before the status
                // control is visible.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed) return;
                    try
                    {
                        if (ucTaxServiceStatus.Visible is false) ucTaxServiceStatus.Visible = true;
                        // The context is assigned only when the control has none, so an existing
                        // value is never overwritten.
                        if (string.IsNullOrEmpty(ucTaxServiceStatus.ContextGuid))
                            ucTaxServiceStatus.ContextGuid = ContextGuid;
                    }
                    catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, ""); }
                }));

                // The return value is discarded; results reach the form through the events
                // subscribed above.
                _= await new EntityCache.Business.Accounting.Tax.TaxLoginBusiness(ContextGuid).ConnectToTaxServiceAsync();
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, ""); }
        }
		#endregion
        // =================== Exit ====================
        private async void FRMMain_FormClosed(object? sender, FormClosedEventArgs e)
        {
            // Records whether the semaphore was acquired, so the catch releases only a slot this
            // call holds.
            var semaphoreTaken = false;
            if (IsDisposed) return;
            try
            {
                // Waits up to 60000 ms; on timeout this is false and shutdown still goes on.
                semaphoreTaken = await _exitFormSemaphotre.WaitAsync(60000);
                // A fixed 10-second pause runs before Dispose(true).
                await Task.Delay(10000);
                Dispose(true);
            } 
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                if (semaphoreTaken) _exitFormSemaphotre?.Release();
            }
        }
        private async void DispachMainSerive(object sender, EventArgs e)
        {
            string? userName = (await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid, CancellationToken.None))?.IXRIVANUserName;
            // Reads the same settings a second time; the first read supplied only the user name.
            PacketParser.Settings.Accounting.GALTEMEX_WebServiceSettings? setting = await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid, CancellationToken.None);
            // The null-forgiving operators let a missing user name or password reach the form as
            // null.
            Master.DisplayFrm(new FRMHyperMain(ContextGuid, _depId, userName!, setting?.IXRIVANPassword!, _source, _androidIme), true);
        }
    }
}
