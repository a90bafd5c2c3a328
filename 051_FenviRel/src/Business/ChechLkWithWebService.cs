/*
 * Runs one background loop that resolves an LK serial, refreshes LK info from a web service when
 * online, and then refreshes lock information and cleans activation codes when expiry is within a
 * day or the result is marked failed. CheckLKWithWebServiceAsync starts the loop on its first
 * call. After each pass, the loop sleeps up to an hour unless CheckLKWithWebService completes the
 * shared TaskCompletionSource to wake it early. Each pass is awaited for at most two minutes
 * before the loop moves on to that wait.
 */
using PacketParser.Assistance.Net;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Entities;

namespace FenviRel.Business
{
    public class ChechLkWithWebService
    {
        /// <summary>
        /// Wake-up signal shared by the two public methods: completed by CheckLKWithWebService,
        /// awaited in the loop's finally block, and replaced after each use. The loop waits on the
        /// task but never reads the package it carries.
        /// </summary>
        static TaskCompletionSource<PacketParser.Entities.Package> _newRequset = new TaskCompletionSource<PacketParser.Entities.Package>();
        /// <summary>
        /// Set on the first call so that later calls to CheckLKWithWebServiceAsync return at once
        /// instead of starting another loop.
        /// </summary>
        static bool _initialized = false;

        public static void CheckLKWithWebService(PacketParser.Entities.Package package)
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Only a pending source is completed, which wakes the loop from its hourly
                    // wait.
                    if (_newRequset?.Task is not null && !_newRequset.Task.IsCompleted)
                    {
                        _newRequset?.TrySetResult(package);
                    }

                    // Replaced right away so the next call signals a fresh source; the loop also
                    // replaces it after waking.
                    _newRequset = new TaskCompletionSource<PacketParser.Entities.Package>();

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public static async Task CheckLKWithWebServiceAsync(PacketParser.Entities.Package? package = null,  CancellationToken token = default)
        {
            try
            {
                if (_initialized)
                    return;

                _initialized = true;

                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // WhenAny stops waiting after 120000 ms even if the check is still
                        // running; this does not cancel the check, and any exception it throws is
                        // not rethrown here.
                        await Task.WhenAny(
                            CheckLKWithWebServiceAsync_(package, token),
                            Task.Delay(120000, token)
                        ).ConfigureAwait(false);
                    }
                    finally
                    {
                        // Waits 3600000 ms or until a signal arrives; this delay takes no token,
                        // so cancellation is noticed only when the while condition is next
                        // checked.
                        await Task.WhenAny(Task.Delay(3600000), _newRequset.Task).ConfigureAwait(false);
                        _newRequset = new TaskCompletionSource<PacketParser.Entities.Package>();
                    }

                }
            }
            catch (OperationCanceledException)
            {
                // graceful stop
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private static async Task CheckLKWithWebServiceAsync_(PacketParser.Entities.Package? package, CancellationToken token)
        {
            try
            {
                using var jaegerMonitor = new PacketParser.Entities.JaegerMonitor();

                WebLkInfo? webserviceResult = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);

                // The serial comes from the cached web info first; if that is 0, it falls back to
                // GetLkSerialAsync.
                long lkSerial = webserviceResult?.LKSerial ?? 0;

                if (lkSerial == 0)
                    lkSerial = await EnvironmentBusiness.GetLkSerialAsync(token).ConfigureAwait(false);

                long lkSeriallock = await EnvironmentBusiness.GetLkSerialAsync(token).ConfigureAwait(false);

                if (lkSerial <= 0)//اگر کلاینت حتی فایل دسترسی هم نداشت
                    lkSerial = webserviceResult?.LKSerial ?? 0;

                if (lkSerial <= 0)
                    lkSerial = lkSeriallock;

                // A nonzero serial from GetLkSerialAsync overrides the web-info serial: web 500
                // and lock 700 give 700, while lock 0 keeps 500; if both are 0 the server is not
                // contacted.
                if (lkSeriallock != 0 && lkSeriallock != lkSerial)
                    lkSerial = lkSeriallock;

                if (lkSerial > 0)//اگر کلاینت حتی فایل دسترسی هم نداشت
                {
                    if (await NetworkAssistance.CheckIntenetAccessAsync().ConfigureAwait(false))
                    {
                        // A non-null value is stored via SetLkInfo and replaces the info used by
                        // the expiry check below; a null value keeps the cached info.
                        var webserviceResult_ = await LkClient.GetLkAsync(lkSerial, true, token).ConfigureAwait(false);

                        if (webserviceResult_?.value != null)
                        {
                            EnvironmentBusiness.SetLkInfo(webserviceResult_.value);
                            webserviceResult = webserviceResult_.value;
                        }
                        else
                        {
                            Log.Warning("***webserviceResult is Null");
                        }

                        // Logged whenever the internet check passed, whether or not a value came
                        // back.
                        Log.Warning("***Connect To Server And Set LkInfo");
                    }
                    else
                    {
                        Log.Warning("***NotInterNetAccess");
                    }
                }


                // Example: with expiry tomorrow at 10:00 and now today at 12:00, now plus one day
                // is later than expiry, so this runs unless today is Friday. A failed result also
                // takes this branch even when a package was given, touching None and Unknown.
                if ((package == null && webserviceResult != null && DateTime.Now.AddDays(1) > webserviceResult.EffectiveExpireDate && DateTime.Now.DayOfWeek != DayOfWeek.Friday) || (webserviceResult?.IsFailed ?? false))
                {
                    await EnvironmentBusiness.GetLockInformationAsync(PacketParser.Entities.Package.None, token).ConfigureAwait(false);
                    await EnvironmentBusiness.CleanActivationCodesAsync(PacketParser.Entities.Package.None, token).ConfigureAwait(false);
                    await EnvironmentBusiness.GetLockInformationAsync(PacketParser.Entities.Package.Unknown, token).ConfigureAwait(false);
                    await EnvironmentBusiness.CleanActivationCodesAsync(PacketParser.Entities.Package.Unknown, token).ConfigureAwait(false);

                }
                else if (package != null && webserviceResult != null && DateTime.Now.AddDays(1) > webserviceResult.EffectiveExpireDate && DateTime.Now.DayOfWeek != DayOfWeek.Friday || (webserviceResult?.IsFailed ?? false))
                {
                    // Only the given package is refreshed and cleaned here.
                    await EnvironmentBusiness.GetLockInformationAsync(package.Value, token).ConfigureAwait(false);
                    await EnvironmentBusiness.CleanActivationCodesAsync(package.Value, token).ConfigureAwait(false);

                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown without logging so that cancellation is not recorded as an error.
                throw; // IMPORTANT
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }


    }
}
