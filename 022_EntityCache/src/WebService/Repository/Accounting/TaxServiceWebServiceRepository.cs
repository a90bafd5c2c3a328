/*
 * Turns tax-service events from the cache context into notifications for subscribers and keeps
 * invoice tax state up to date. The constructor subscribes four handlers and Dispose removes them.
 * A login response produces a success or error notification. For the Dolphin source, a login also
 * starts a background loop that polls sale invoices waiting on the tax system, plus a one-off
 * economic code request. Invoice results, tracking results and economic code records are each
 * saved through the business layer. Only failures, or the outcome of a tracking pass, are reported
 * back through OnTaxResponse.
 */
using System;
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
using Serilog;

namespace EntityCache.WebService.Repository.Accounting
{
    /// <summary>
    /// Bridges tax-service events from the cache context to OnTaxResponse (logins: OnTaxLoginResponse).
    /// After a successful login it starts invoice tracking and an economic code check. Dispose
    /// unsubscribes the handlers that the constructor attaches.
    /// </summary>
    public class TaxServiceWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose, after which Context and ContextGuid throw; background work that
        /// still uses them ends in its own catch.
        /// </summary>
        protected ClsCache Cache;

        /// <summary>
        /// Replaced on every Dolphin login, with the previous source cancelled first, so at most
        /// one tracking loop is meant to keep running per repository.
        /// </summary>
        private CancellationTokenSource _trackingTaxOrderToken;

        public event Func<object, TaxServiceResponse, Task> OnTaxResponse;
        public event Func<object, TaxServiceResponse, Task> OnTaxLoginResponse;
        /// <summary>
        /// Assigned only inside the branches that have an OnTaxLoginResponse subscriber, so it
        /// stays unchanged when nobody listens.
        /// </summary>
        public TaxServiceResponse LastLoginResponse { get; private set; }
        public bool IsDisposed { get; set; }

        public WebContextHolder Context
        {
            get
            {
                return Cache.Context;
            }
        }

        public string ContextGuid => Context.Guid;

        /// <summary>
        /// Any failure while subscribing, such as a null cache, is logged and swallowed, leaving a
        /// partly wired object.
        /// </summary>
        public TaxServiceWebServiceRepository(ClsCache cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.TaxLogin.OnLoginResponse += TaxServiceInstance_OnLoginResponse;
                Cache.Context.WebOrder.OnSendToTaxServiceResponse += TaxServiceInstance_OnInvoiceResult;
                Cache.Context.WebOrder.OnTaxServiceTrackResponse += TaxServiceInstance_OnInvoiceTrackedResult;
                Cache.Context.WebOrder.OnTaxEconomicCodeStateResponse += WebOrder_OnTaxEconomicCodeStateResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Synchronous handler that returns a completed task. An empty or missing token means the
        /// login failed, and the method stops before any tracking starts.
        /// </summary>
        private Task TaxServiceInstance_OnLoginResponse(object sender, TaxLoginEventArgs response)
        {
            try
            {
                if (string.IsNullOrEmpty(response?.Token))
                {
                    if (OnTaxLoginResponse != null)
                    {
                        TaxServiceResponse res = LastLoginResponse = new TaxServiceResponse()
                        {
                            Message = string.IsNullOrEmpty(response?.Message) ? PacketParser.Utilities.GetTranslate("خطا در برقراری ارتباط") : response.Message,
                            Title = PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"),
                            Type = EnNotification.Error
                        };

                        PacketParser.Utilities.RaiseEvent(OnTaxLoginResponse, this, res);
                    }

                    return Task.CompletedTask;
                }

                // TimeOutExpire is read as Unix milliseconds. FromUnixTimeMilliseconds gives a
                // zero offset, so Hour and Minute are UTC. Minutes are not zero-padded, so 5 past
                // 9 shows as "9:5".
                DateTimeOffset dt = DateTimeOffset.FromUnixTimeMilliseconds((response.TimeOutExpire));
                string time = $"{dt.Hour}:{dt.Minute}";

                if (OnTaxLoginResponse != null)
                {
                    TaxServiceResponse res = LastLoginResponse = new TaxServiceResponse()
                    {
                        Message = "ارتباط با موفقیت برقرار شد \r\n توکن در ساعت " + time + " منقضی خواهد شد",
                        Title = PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"),
                        Type = EnNotification.Success
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxLoginResponse, this, res);
                }

                // Source is read from a fresh ClsCache lookup by GUID rather than from the Cache
                // field.
                ENSource source = ClsCache.GetCache(ContextGuid).Source;
                if (source == ENSource.Dolphin)
                {
                    _trackingTaxOrderToken?.Cancel();
                    // This source is cancelled only by the next login. The loop waits 30 s, then
                    // makes a pass every 120 s until cancelled or disposed.
                    _trackingTaxOrderToken = new CancellationTokenSource();
                    CancellationToken taxToken = _trackingTaxOrderToken.Token;
                    // Fire-and-forget: neither task is awaited, so each one logs its own
                    // exceptions. The token is copied into a local so the loop keeps its own
                    // source even if a later login replaces the field.
                    Task.Run(() => TrackingTaxOrdersAsync(taxToken));
                    // Runs once per successful Dolphin login, alongside the tracking loop.
                    Task.Run(CheckEconomicCodeStateAsync);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Saves a single invoice submission result. A null argument returns early; the finally
        /// block still runs but finds no error, so nothing is raised.
        /// </summary>
        private async Task TaxServiceInstance_OnInvoiceResult(object sender, TaxInvoiceResultEventArgs res)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                if (res == null)
                    return;

                // The saved outcome is collected in result, so that either a failed save or an
                // exception reaches the error notification in finally.
                result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, res, EnSystem.Dolphin), ReturnedState.Normal);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                result.AddReturnedValue(e);
            }
            finally
            {
                // Subscribers hear about this invoice only when saving fails. Success stays
                // silent.
                if (result.HasError && OnTaxResponse != null)
                {
                    TaxServiceResponse msg = new TaxServiceResponse()
                    {
                        Message = result.ErrorMessage,
                        Title = PacketParser.Utilities.GetTranslate("خطا در ارسال صورتحساب"),
                        Type = EnNotification.Error
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, msg);
                }
            }
        }
        /// <summary>
        /// The setting is checked once at start, so turning the tax service off later does not stop
        /// a loop that is already running.
        /// </summary>
        private async Task TrackingTaxOrdersAsync(CancellationToken token)
        {
            try
            {
                var taxInfo = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (taxInfo?.TaxService?.TaxServiceEnable != true)
                {
                    return;
                }

                int delay = 120000; //2 Min
                // This wait, like the 120 s waits, is not given the token, so cancellation is
                // noticed only after the delay ends.
                await Task.Delay(30000);

                while (!token.IsCancellationRequested)
                {
                    // Looks for sale invoices still marked as referred to the tax system, dated
                    // within the last 700 days up to now.
                    OrderFilter filter = new OrderFilter
                    {
                        TaxResult = EnTaxResult.ReferredToTaxSystem,
                        FactorType = Document.SaleFactor,
                        DateTo = DateTime.Now,
                        DateFrom = DateTime.Now.AddDays(-700),
                    };
                    var orderList = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.None, filter);
                    // Checked right after the fetch so that a pass started before Dispose or a new
                    // login does not go on to send tracking requests.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    if (orderList == null || !orderList.Any())
                    {
                        await Task.Delay(delay);
                        continue;
                    }
                    await OrderBusiness.TrackingTaxOrderAsync(ContextGuid, orderList);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    await Task.Delay(delay);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reports on a tracking pass. An empty or null list means no invoice has been settled yet
        /// and produces a "still under review" notice of type Success, with nothing saved.
        /// </summary>
        private async Task TaxServiceInstance_OnInvoiceTrackedResult(object sender, List<TaxInvoiceTrackingEventArgs> res)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                if (res?.Any() != true)
                {
                    if (OnTaxResponse != null)
                    {
                        TaxServiceResponse msg = new TaxServiceResponse()
                        {
                            Message = PacketParser.Utilities.GetTranslate("صورت حساب (های) مورد نظر کماکان در حال بررسی می باشند. لطفا منتظر پاسخ از سمت سامانه مودیان بمانید"),
                            Title = PacketParser.Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"),
                            Type = EnNotification.Success
                        };
                        PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, msg);
                    } 
                    return;
                }
                // This count notice is raised before the save. If the save then fails, subscribers
                // get this notice and then an error notice. For example, three entries produce a
                // message with 3.
                if (OnTaxResponse != null)
                {
                    TaxServiceResponse msg =  new TaxServiceResponse()
                    {
                        Message = PacketParser.Utilities.GetTranslate($"تعداد {res.Count()} صورت حساب تعیین تکلیف شدند. جهت مشاهده نتیجه، به صفحه لیست فاکتورها مراجعه نمایید"),
                        Title = PacketParser.Utilities.GetTranslate("اتمام رهگیری صورت حساب ها"),
                        Type = EnNotification.Success
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, msg);
                }

                // Unlike the single-invoice save, this overload gets the whole list plus a default
                // fourth argument.
                result.AddReturnedValue(await OrderBusiness.SetTaxResultAsync(ContextGuid, res, EnSystem.Dolphin, default), ReturnedState.Normal);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                result.AddReturnedValue(e);
            }
            finally
            {
                if (result.HasError && OnTaxResponse != null)
                {
                    TaxServiceResponse msg = new TaxServiceResponse()
                    {
                        Message = result.ErrorMessage,
                        Title = PacketParser.Utilities.GetTranslate("خطا در بروزرسانی وضعیت صورتحساب ها"),
                        Type = EnNotification.Error
                    };
                    PacketParser.Utilities.RaiseEvent(OnTaxResponse, this, msg);
                }
            }
        }

        /// <summary>
        /// Idempotent through IsDisposed. The flag is set before unsubscribing, and the tracking
        /// loop checks it between steps to stop. The cancellation source is not cancelled here.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                Cache.Context.TaxLogin.OnLoginResponse -= TaxServiceInstance_OnLoginResponse;
                Cache.Context.WebOrder.OnSendToTaxServiceResponse -= TaxServiceInstance_OnInvoiceResult;
                Cache.Context.WebOrder.OnTaxServiceTrackResponse -= TaxServiceInstance_OnInvoiceTrackedResult;
                Cache.Context.WebOrder.OnTaxEconomicCodeStateResponse -= WebOrder_OnTaxEconomicCodeStateResponse;

                Cache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends the economic code state request once, built from the configured ClientId, through
        /// the cache's SendData. It does nothing when the tax service is disabled in settings.
        /// </summary>
        private async Task CheckEconomicCodeStateAsync()
        {
            try
            {
                AccGlobalSettings taxInfo = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (taxInfo?.TaxService?.TaxServiceEnable != true)
                {
                    return;
                }
                Packet pr = WebOrder.GenerateTaxEconomicCodeStateRequest(new TaxEconomicCodeRecord(taxInfo.TaxService.ClientId));
                await ClsCache.GetCache(ContextGuid).SendData(pr, Priority.Normal);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores the economic code record delivered by the OnTaxEconomicCodeStateResponse event in
        /// local settings. Failures are logged only.
        /// </summary>
        private async Task WebOrder_OnTaxEconomicCodeStateResponse(object sender, TaxEconomicCodeRecord e)
        {
            try
            {
                await LocalSettingBusiness.SetTaxEconomicCodeRecordAsync(ContextGuid, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
