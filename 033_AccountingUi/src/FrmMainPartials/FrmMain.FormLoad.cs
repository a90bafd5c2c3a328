/*
 * Sets up the main form when it loads: it reads the local settings, maximizes the window, runs the
 * full service setup under a ten minute token, refreshes user access, then starts background jobs
 * and a loop that writes hub and server status into pnLabelMain. Any exception in the try block is
 * logged and collected in result1, which the finally block shows as one error dialog. The finally
 * block runs after success or failure, so the fiscal years list, menu search focus and delayed
 * chat load happen either way.
 */
using AccountingUi.Bazsazi;
using AccountingUi.Check.Report;
using AccountingUi.Scale;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PayamakUi.Classes;
using AccountingUi.Setting;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.Scale.Service;
using MenuStrip = System.Windows.Forms.MenuStrip;
using Utilities = PacketParser.Utilities;

// ReSharper disable BadIndentation
// ReSharper disable InconsistentIndentation
#pragma warning disable CS8618
#nullable disable

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        private async void Form1_Load(object sender, EventArgs e)
        {
            var result1 = new ReturnedSaveFuncInfo { };
            try
            {

                // Settings are read first because later steps depend on them: dialog mode, the
                // Solverene value, the Payamak start flag and the CMAWindows check state.
                var localSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                Master.IsShowDialog = localSetting.Others.ShowDialogWindow.ShowDialogWindows;

                if (WindowState != FormWindowState.Maximized)
                    WindowState = FormWindowState.Maximized;

                // Cancels any earlier source before replacing it, so modem work from a previous
                // load stops. The new token expires after ten minutes and is shared by the service
                // setup and RefreshModemAsync.
                _refreshModemToken?.Cancel();
                _refreshModemToken = new CancellationTokenSource(TimeSpan.FromMinutes(10));

                var refreshModemToken = _refreshModemToken.Token;
                await HandleIssableService.HandleIssableFullServiceAsync(ContextGuid, localSetting.Solverene, true, refreshModemToken);
                // Reached only if the full service setup returned without throwing; on an
                // exception _handelIsabel is left unset and control jumps to the catch.
                _handelIsabel.SetResult(true);

                await UpdateUserAccessAsync();

                // Started without awaiting, so the form keeps loading while the cache connects and
                // this method does not observe its exceptions.
                _ = Task.Run(() => EntityCacheConfigCommon.ConnectAsync(ContextGuid));
                AccountingDal.SZip.Zip.DeleteTemp_();

                #region WebServer

                if (localSetting.Payamak.RunAfterInitializeProgram)
                    await PayamakServiceContainter.InitializeServiceAsync(ContextGuid, this);

                #endregion

                _ = Task.Run(CreateReportGeneratorOnDesigner);
                RefreshModemAsync(EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context, refreshModemToken);

                ucSearchInMenuStrip1.ReleaseFocus();

                _ = Task.Run(() => CLSYadavariCheck.ShowAsync(ContextGuid, Access, this));

                CMAWindows.Checked = localSetting.Others.ShowDialogWindow.ShowDialogWindows;

                // Hands this form to code that obtains the main form through BazsaziDataBaje for
                // this ContextGuid.
                BazsaziDataBaje.GetMainForm(ContextGuid).TrySetResult(this);

                var service = await ScaleServiceContainer.FactoryAsync(ContextGuid, this);
                ScaleServiceFactory.RegisterService(ContextGuid, service);

                // The login event subscription and the wage update run only when the form was
                // opened from the AccountingUI source.
                if (_source == ENSource.AccountingUI)
                {
                    // رویداد لاگین در بک گراند
                    ClsCache.GetCache(ContextGuid).BufferLoggedIn += FRMMain_BufferConnected;

                    _ = Task.Run(UpdateWagesServerAsync);
                }

                // A null result gives serial 0, so the label then shows the translated prefix, a
                // colon and the translated "0".
                var lkSerial = (await EntityCache.Business.LkService.LkActivatorBaseBusiness.GetLkSerialAsync(ContextGuid))?.value ?? 0;
                lblLkSerial.Text = $"{(Utilities.GetTranslate("سریال قفل"))}:{(Utilities.GetTranslate($"{lkSerial}"))}";

                // This token expires after 60 seconds; the loop below checks it and breaks once it
                // is cancelled.
                _serverStatusReportToken?.Cancel();
                _serverStatusReportToken =
                    new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var serverStatusToken = _serverStatusReportToken.Token;
                _ = Task.Run(async () =>
                {
                    while (!IsDisposed
                           || !serverStatusToken.IsCancellationRequested)
                    {
                        try
                        {
                            // Reconnects on each pass if the hub is down, so the label can recover
                            // after a dropped connection.
                            if (!ClientHubTransmitter.ConnectionState)
                                await ClientHubTransmitter.ConnectAsync();

                            var serverStatus
                                = ClientHubTransmitter.GetConnectionId() != null
                                    ? "متصل"
                                    : "قطع";

                            try
                            {
                                var response = await SendMessageWebServer.GetServerStatus(
                                    ClientHubTransmitter.ConnectionIP,
                                    serverStatusToken);

                                // Only an error-free response with value 0, 2 or 3 adds text;
                                // value 1, any other value or HasError true gives an empty string.
                                // For example, value 2 gives " <hub state> <translated
                                // limited-internet text> ".
                                var status = response switch
                                {
                                    { HasError: false, value: 0 } => Utilities.GetTranslate("(عدم اتصال به اینترنت)"),
                                    { HasError: false, value: 1 } => "",
                                    { HasError: false, value: 2 } => Utilities.GetTranslate("(اینترنت محدود)"),
                                    { HasError: false, value: 3 } => Utilities.GetTranslate("محدود/مسدود "),
                                    _ => "",
                                };

                                status = $" {serverStatus} {status} ";

                                // BeginInvoke needs a created handle, so it is checked before
                                // posting; the disposal check is repeated inside because the form
                                // can close between posting and running.
                                if (!IsDisposed && !pnLabelMain.IsDisposed
                                                && pnLabelMain.IsHandleCreated)
                                    BeginInvoke((Action)(() =>
                                    {
                                        if (!IsDisposed && !pnLabelMain.IsDisposed)
                                        {
                                            pnLabelMain.Text = status;

                                            // Red when there is no connection id or the value-3
                                            // text is present; for example, a connected hub with
                                            // value 2 stays black.
                                            pnLabelMain.ForeColor = serverStatus.Contains("قطع")
                                                ? Color.Red
                                                : status.Contains("محدود/مسدود")
                                                        ? Color.Red
                                                        : Color.Black;
                                        }
                                    }));
                            }
                            catch (Exception exception)
                            {
                                Logger.Log(exception);
                            }

                            if (serverStatusToken.IsCancellationRequested)
                                break;

                            // Waits 100 ms between polls, so the status is refreshed about ten
                            // times a second until the token stops the loop.
                            await Task.Delay(100);
                        }
                        catch (Exception exception)
                        {
                            Logger.Log(exception);

                            if (serverStatusToken.IsCancellationRequested)
                                break;

                            await Task.Delay(100);
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                result1.AddReturnedValue(exception);
            }
            finally
            {
                // The dialog is skipped if the form was closed during loading, since showing it on
                // a disposed form would fail.
                if (!IsDisposed && result1.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(
                        result1,
                        Utilities.GetTranslate("خطا در بارگذاری صفحه اصلی نرم افزار"));

                _ = LoadMaliYearsListAsync(_current, CancellationToken.None);
                ucSearchInMenuStrip1.ReleaseFocus();

                // The chat root messages are loaded five seconds later, and only if the form is
                // still open by then.
                var token = new CancellationTokenSource().Token;
                _ = Task.Run(async () =>
                {
                    await Task.Delay(5000);
                    if (!IsDisposed && !token.IsCancellationRequested)
                    {
                        EntityCache.Business.ChatBusiness.GetRootMessages(ContextGuid,1, token: token);
                    }
                });
            }
        }
    }
}
