/*
 * Connects one client context's tax-service events to this repository's notification events and to
 * order and setting storage. The constructor subscribes four handlers on the context's TaxLogin
 * and WebOrder objects, and Dispose removes them and clears Cache. A login reply with a token
 * raises a success notice showing the expiry time. For a Web source it also starts a background
 * invoice-tracking loop and an economic-code state request. Invoice send and tracking results are
 * saved through OrderBusiness, and failures are reported through OnTaxResponse.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.TaxService;
using PacketParser.Filters;
using PacketParser.Records.TaxService;
using PacketParser.Settings.Accounting;
using PacketParser.WebData;
using ClientHub;
using EntityCache.ClientHub;
using Newtonsoft.Json;
// ReSharper disable LocalizableElement
namespace EntityCache.WebService.Repository.Accounting;
public class TaxServiceWebServiceRepository: IDisposable
{
    /// <summary>
    /// Set by Dispose; the tracking loop checks it after each awaited query or tracking call and
    /// returns once it is true.
    /// </summary>
    public bool IsDisposed { get; set; }
    /// <summary>
    /// Raised for invoice send failures and for tracking outcomes, both success notices and save
    /// errors.
    /// </summary>
    public event Func<object, TaxServiceResponse, Task> OnTaxResponse;
    /// <summary>
    /// Raised for failed and successful logins; no response object is built when nothing is
    /// subscribed.
    /// </summary>
    public event Func<object, TaxServiceResponse, Task> OnTaxLoginResponse;
    protected ClsCache Cache;
    /// <summary>
    /// Source for the tracking loop of the latest Web login; each such login replaces it.
    /// </summary>
    private CancellationTokenSource _trackingTaxOrderToken;
    public WebContextHolder Context => Cache.Context;
    public string ContextGuid => Context.Guid;
    /// <summary>
    /// Latest login notice built for subscribers; excluded from JSON and left unchanged when
    /// OnTaxLoginResponse has no subscriber.
    /// </summary>
    [JsonIgnore] public TaxServiceResponse LastLoginResponse { get; private set; }
    /// <summary>
    /// Any exception while subscribing is logged and swallowed, so construction never throws.
    /// </summary>
    public TaxServiceWebServiceRepository(ClsCache cache)
    {
        try
        {
            Cache = cache;
            cache.Context.TaxLogin.OnLoginResponse += TaxServiceInstance_OnLoginResponse;
            cache.Context.WebOrder.OnSendToTaxServiceResponse += TaxServiceInstance_OnInvoiceResult;
            cache.Context.WebOrder.OnTaxServiceTrackResponse += TaxServiceInstance_OnInvoiceTrackedResult;
            cache.Context.WebOrder.OnTaxEconomicCodeStateResponse += WebOrder_OnTaxEconomicCodeStateResponse;
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
        }
    }
    private Task TaxServiceInstance_OnLoginResponse(object sender, TaxLoginEventArgs response)
    {
        try
        {
            // The null-conditional also treats a null reply as a failed login.
            if (string.IsNullOrEmpty(response?.Token))
            {
                if (OnTaxLoginResponse != null)
                {
                    // Uses the reply's own message when present, otherwise a translated generic
                    // error text.
                    LastLoginResponse = new TaxServiceResponse
                    {
                        Message = string.IsNullOrEmpty(response?.Message)
                            ? PacketParser.Utilities.GetTranslate("خطا در برقراری ارتباط")
                            : response.Message,
                        Title = PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"),
                        Type = EnNotification.Error
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxLoginResponse, this, LastLoginResponse);
                }
                // The failure path returns before any tracking or economic-code work starts.
                return Task.CompletedTask;
            }

            // TimeOutExpire is Unix time in milliseconds, read as UTC; for example 90000000 ms is
            // 25 hours after the epoch, so expireTime becomes "1:0", because minutes are not
            // zero-padded.
            var timeOut = DateTimeOffset.FromUnixTimeMilliseconds(response.TimeOutExpire);
            var expireTime = $"{timeOut.Hour}:{timeOut.Minute}";
            if (OnTaxLoginResponse != null)
            {
                LastLoginResponse = new TaxServiceResponse
                {
                    Message = PacketParser.Utilities.GetTranslate("ارتباط با موفقیت برقرار شد ") + "\r\n " + PacketParser.Utilities.GetTranslate("توکن در ساعت ") + " " + PacketParser.Utilities.GetTranslate(expireTime + " ") + " " + PacketParser.Utilities.GetTranslate("منقضی خواهد شد"),
                    Title = PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"),
                    Type = EnNotification.Success
                };
                PacketParser.Utilities.RaiseEvent(OnTaxLoginResponse, this, LastLoginResponse);
            }

            //شروع رهگیری فاکتور های فروش داخلی
            if (ClsCache.GetCache(ContextGuid).Source == ENSource.Web)
            {
                _trackingTaxOrderToken?.Cancel();
                // The source is cancelled only by the next login, so the tracking loop keeps
                // polling; cancelling the previous source first keeps a repeated login from
                // running two loops at once.
                _trackingTaxOrderToken = new CancellationTokenSource();
                // The token is copied into a local, so the loop keeps this login's token even
                // after a later login replaces the field.
                var taxToken = _trackingTaxOrderToken.Token;
                // Started without awaiting, so the login handler returns at once while polling
                // continues in the background.
                SafeTask.Run(() => TrackingTaxOrdersAsync(taxToken));
                
                //بروز رسانی اطلاعات شناسه مالیاتی اقتصادی
                SafeTask.Run(CheckEconomicCodeStateAsync);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and the handler still completes normally.
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }
    private async Task TaxServiceInstance_OnInvoiceResult(object sender, TaxInvoiceResultEventArgs res)
    {
        // Collects either the save result or the caught exception, so the finally block can decide
        // whether to notify.
        var result = new ReturnedSaveFuncInfo();
        try
        {
            // A null result returns before anything is saved.
            if (res == null)
                return;

            result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, EnSystem.Web, res).ConfigureAwait(false));
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
            result.AddReturnedValue(exception);
        }
        finally
        {
            // Only failures are announced here; a successful save raises nothing.
            if (result.HasError && OnTaxResponse != null)
            {
                var type = new TaxServiceResponse
                {
                    Message = result.ErrorMessage,
                    Title = PacketParser.Utilities.GetTranslate("خطا در ارسال صورتحساب"),
                    Type = EnNotification.Error
                };
                PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, type);
            }
        }
    }
    private async Task TrackingTaxOrdersAsync(CancellationToken token)
    {
        try
        {
            // The setting is read once per loop; later passes do not re-check TaxServiceEnable.
            var accSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false);
            if (accSetting?.TaxService?.TaxServiceEnable != true)
                return;

            // 120000 ms equals two minutes between passes.
            var delay = 120000;
            // The first query waits 30 seconds after login; then a pass runs every two minutes
            // until the next login cancels the token or the repository is disposed.
            await Task.Delay(30000).ConfigureAwait(false);
            while (!token.IsCancellationRequested)
            {
                // Selects invoices still at TaxVerify from the last 700 days up to now; the filter
                // is rebuilt on every pass, so the window moves with the clock.
                var filter = new OrderFilter
                {
                    TaxResult = EnTaxResult.TaxVerify,
                    FactorType = Document.Factor,
                    DateTo = DateTime.Now,
                    DateFrom = DateTime.Now.AddDays(-700),
                };
                // Queries EnSystem.All, while the result handlers save under EnSystem.Web.
                var invoices = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.All, filter).ConfigureAwait(false);
                // Checked after the await because a dispose or a new login may have happened
                // during the query.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // A null or empty result skips tracking and waits a full delay before the next
                // pass.
                if (invoices == null || !invoices.Any())
                {
                    await Task.Delay(delay).ConfigureAwait(false);
                    continue;
                }

                await OrderBusiness.TrackingTaxOrderAsync(ContextGuid, invoices).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                await Task.Delay(delay).ConfigureAwait(false);//هر دو دقیقه یک بار
            }
        }
        catch (Exception exception)
        {
            // Because the catch is outside the while, any exception ends this loop for good; only
            // a new login starts another.
            WebErrorLog.Instance.StartLog(exception);
        }
    }
    private async Task TaxServiceInstance_OnInvoiceTrackedResult(object sender, List<TaxInvoiceTrackingEventArgs> res)
    {
        var result = new ReturnedSaveFuncInfo();
        try
        {
            // A null or empty list means nothing has been settled yet: it raises a success-type
            // notice and skips saving.
            if (res?.Any() != true)
            {
                if (OnTaxResponse != null)
                {
                    var type = new TaxServiceResponse
                    {
                        Message = PacketParser.Utilities.GetTranslate("صورت حساب (های) مورد نظر کماکان در حال بررسی می باشند. لطفا منتظر پاسخ از سمت سامانه مودیان بمانید"),
                        Title = PacketParser.Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"),
                        Type = EnNotification.Success
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, type);
                }
                return;
            }

            // The count is placed between the translated parts; three results give " 3 ". The
            // notice is raised before saving, so a later save failure adds a second, error notice.
            if (OnTaxResponse != null)
            {
                var type = new TaxServiceResponse
                {
                    Message = PacketParser.Utilities.GetTranslate("تعداد") + " " + string.Format(" {0} ", res.Count()) + " " + PacketParser.Utilities.GetTranslate("صورت حساب تعیین تکلیف شدند. جهت مشاهده نتیجه، به صفحه لیست فاکتورها مراجعه نمایید"),
                    Title = PacketParser.Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"),
                    Type = EnNotification.Success
                };
                PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, type);
            }
            // Persists the tracked outcomes for the Web system.
            result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, EnSystem.Web, res).ConfigureAwait(false));
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
            result.AddReturnedValue(exception);
        }
        finally
        {
            // A failed save or any exception raises an error notice after the earlier success
            // notice.
            if (result.HasError && OnTaxResponse != null)
            {
                var type = new TaxServiceResponse
                {
                    Message = result.ErrorMessage,
                    Title = PacketParser.Utilities.GetTranslate("خطا در بروزرسانی وضعیت صورتحساب ها"),
                    Type = EnNotification.Error
                };
                PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, type);
            }
        }
    }
    /// <summary>
    /// Can be called more than once: it unsubscribes the four handlers and clears Cache. A running
    /// tracking loop sees IsDisposed after its next awaited call.
    /// </summary>
    public void Dispose()
    {
        try
        {
            // Repeated calls stop here, so handlers are never removed twice.
            if (IsDisposed)
                return;
            // Set before unsubscribing, so the loop sees disposal even if a later step throws.
            IsDisposed = true;
            Cache.Context.TaxLogin.OnLoginResponse -= TaxServiceInstance_OnLoginResponse;
            Cache.Context.WebOrder.OnSendToTaxServiceResponse -= TaxServiceInstance_OnInvoiceResult;
            Cache.Context.WebOrder.OnTaxServiceTrackResponse -= TaxServiceInstance_OnInvoiceTrackedResult;
            Cache.Context.WebOrder.OnTaxEconomicCodeStateResponse -= WebOrder_OnTaxEconomicCodeStateResponse;
            // Cleared last because the unsubscribe lines above read Cache.Context.
            Cache = null;
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
        }
    }
    /// <summary>
    /// بروزرسانی شناسه مالیاتی اقتصادی
    /// </summary>
    /// <returns></returns>
    private async Task CheckEconomicCodeStateAsync()
    {
        try
        {
            // Does nothing when the tax service is disabled or the setting is missing.
            var accSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false);
            if (accSetting?.TaxService?.TaxServiceEnable != true)
                return;
            // Builds the state request from the configured ClientId and sends it through the cache
            // registered for this context.
            var packet = WebTaxEconomicCode.GenerateTaxEconomicCodeStateRequest(new WebTaxEconomicCode(accSetting.TaxService.ClientId));
            await ClsCache.GetCache(ContextGuid).SendData(packet).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    private async Task WebOrder_OnTaxEconomicCodeStateResponse(object sender, WebTaxEconomicCode e)
    {
        try
        {
            // Stores the received economic-code record in this context's local settings; failures
            // are only logged.
            await LocalSettingBusiness.SetTaxEconomicCodeRecordAsync(ContextGuid, e).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
}
