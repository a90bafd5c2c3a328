/*
 * Wraps one day's logs (TaradodsCurrentDay, CoupleTaradodCurrentDay) as a bindable row. It
 * computes TaradodStatusName, Hozor, EzafeKar and KasreKar through the Get* methods and raises
 * PropertyChanged for each on the UI thread. ForceToLoadDataAsync_ runs the four loads in
 * sequence, each under its own freshly replaced CancellationTokenSource, so a newer call cancels
 * the matching step of an older one. Each load's finally block marks its task field and calls
 * CheckFinishedAllTasks, which completes LoadDataFinished once all four have run. V1Time's setter
 * turns an edited first-log time into a delete, insert or update of that log.
 */
using PacketParser.Assistance;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public class TaradodFullDetView : TaradodFullDet, INotifyPropertyChanged, IDisposable
    {
        #region
        /// <summary>
        /// Each is null until its Load* method has run once, then holds a completed task. They
        /// serve only as has-run markers for CheckFinishedAllTasks and are set even when the load
        /// returned early or failed.
        /// </summary>
        private Task _loadHozorTask = null;
        private Task _loadEkTask = null;
        private Task _loadKkTask = null;
        private Task _loadStatusTask = null;
        /// <summary>
        /// One source per load step. ForceToLoadDataAsync_ cancels the previous one before
        /// replacing it, so only the latest call's step keeps running; Dispose cancels and clears
        /// all four.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource_loadTaradodSt = null;
        private CancellationTokenSource _cancellationTokenSource_ek = null;
        private CancellationTokenSource _cancellationTokenSource_kk = null;
        private CancellationTokenSource _cancellationTokenSource_hozor = null;
        private string _taradodStatusName = null;
        [Newtonsoft.Json.JsonIgnore]
        public TaskCompletionSource<bool> LoadDataFinished { get; private set; } = new TaskCompletionSource<bool>();
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region
        /// <summary>
        /// Loads the four values one after another. Errors are logged and swallowed, so callers
        /// never see an exception from this method.
        /// </summary>
        public async Task ForceToLoadDataAsync_(CancellationToken token)
        {
            try
            {
                // Cancelling the old source first stops a load still running from an earlier call,
                // so its stale PropertyChanged is never raised.
                _cancellationTokenSource_loadTaradodSt?.Cancel();
                _cancellationTokenSource_loadTaradodSt = new CancellationTokenSource();
                CancellationToken tokenStatus = _cancellationTokenSource_loadTaradodSt.Token;
                await LoadStatusTaradodAsync(tokenStatus);

                // The caller's token is checked only here. The later steps run under their own
                // sources, so cancelling it after this point does not stop them.
                if (token.IsCancellationRequested) return;

                CheckValidationVorodAndKHoroj(CoupleTaradodCurrentDay, token);

                _cancellationTokenSource_hozor?.Cancel();
                _cancellationTokenSource_hozor = new CancellationTokenSource();
                CancellationToken tokenLoadHozor = _cancellationTokenSource_hozor.Token;
                await LoadHozorAsync(tokenLoadHozor);

                _cancellationTokenSource_ek?.Cancel();
                _cancellationTokenSource_ek = new CancellationTokenSource();
                CancellationToken tokenEzafeKar = _cancellationTokenSource_ek.Token;
                await LoadEzafeKarAsync(tokenEzafeKar);

                _cancellationTokenSource_kk?.Cancel();
                _cancellationTokenSource_kk = new CancellationTokenSource();
                CancellationToken tokenKasreKar = _cancellationTokenSource_kk.Token;
                await LoadKasreKarAsync(tokenKasreKar);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Runs the same four Get* calculations under the caller's token, but raises no
        /// PropertyChanged and leaves the task markers and LoadDataFinished untouched. Cancellation
        /// propagates unchanged; other errors are logged and then rethrown.
        /// </summary>
        public async Task CalcEk_Kk_DataAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested) return;

                await GetStatuseTaradodAsync(token);

                if (token.IsCancellationRequested) return;

                await GetKarkardAsync(token);

                if (token.IsCancellationRequested) return;

                await GetEzafeKarAsync(token);

                if (token.IsCancellationRequested) return;

                await GetKasrKarAsync(token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// TrySetResult and TrySetCanceled have no effect once the source has completed, so
        /// repeated calls from each finally block leave the first outcome in place.
        /// </summary>
        private void CheckFinishedAllTasks()
        {
            try
            {
                // All four markers set means every load has run, whatever its result. Otherwise, a
                // disposed row cancels the wait instead of leaving it pending.
                if (_loadStatusTask != null && _loadEkTask != null && _loadKkTask != null && _loadHozorTask != null)
                    LoadDataFinished?.TrySetResult(true);

                else if (IsDisposed)
                    LoadDataFinished?.TrySetCanceled();
            }
            catch (Exception e) { Log.Error(e, ""); }
        }
        public bool IsChecked { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Pattern shared by all four Load* methods. It returns if cancelled or disposed, awaits
        /// the Get* calculation, then checks again so a stale or disposed row raises no event.
        /// Last, it posts PropertyChanged for one property through UiInvokerHolder; IsFromUi false
        /// skips the event. The finally block runs on every path, including early returns.
        /// </summary>
        private async Task LoadEzafeKarAsync(CancellationToken token, bool IsFromUi = true)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed) return;

                await GetEzafeKarAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                // With no subscribers, nothing is posted to the UI thread.
                if (IsFromUi && PropertyChanged != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EzafeKar))); }
                            catch (Exception e) { Log.Error(e, ""); }
                        }, "LoadEzafeKarAsync");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally { _loadEkTask = Task.FromResult(true); CheckFinishedAllTasks(); }
        }
        /// <summary>
        /// Same pattern as LoadEzafeKarAsync, using GetKasrKarAsync and the KasreKar property.
        /// </summary>
        private async Task LoadKasreKarAsync(CancellationToken token, bool IsFromUi = true)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed) return;
                await GetKasrKarAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                if (IsFromUi && PropertyChanged != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(KasreKar))); }
                            catch (Exception e) { Log.Error(e, ""); }
                        }, "LoadKasreKarAsync");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally { _loadKkTask = Task.FromResult(true); CheckFinishedAllTasks(); }
        }
        /// <summary>
        /// Same pattern, using GetKarkardAsync and the Hozor property.
        /// </summary>
        private async Task LoadHozorAsync(CancellationToken token, bool IsFromUi = true)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed) return;
                await GetKarkardAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                if (IsFromUi && PropertyChanged != null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Hozor))); }
                            catch (Exception e) { Log.Error(e, ""); }
                        }, "LoadHozorAsync");
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally { _loadHozorTask = Task.FromResult(true); CheckFinishedAllTasks(); }
        }
        /// <summary>
        /// Same pattern, using GetStatuseTaradodAsync and the TaradodStatusName property.
        /// </summary>
        private async Task LoadStatusTaradodAsync(CancellationToken token, bool IsFromUi = true)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed) return;
                await GetStatuseTaradodAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                if (IsFromUi && PropertyChanged != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                        {
                            try { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TaradodStatusName))); }
                            catch (Exception e) { Log.Error(e, ""); }
                        }, "LoadStatusTaradodAsync");
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            finally { _loadStatusTask = Task.FromResult(true); CheckFinishedAllTasks(); }
        }

        #endregion

        /// <summary>
        /// Reads the first entry of TaradodsCurrentDay and returns TimeSpan.Zero when the list is
        /// null or empty. ApplyChangeAsync also treats zero as meaning no log.
        /// </summary>
        public TimeSpan V1Time
        {
            get
            {
                return TaradodsCurrentDay?.Count > 0 ? TaradodsCurrentDay[0].DateTimeLogM.TimeOfDay : new();
            }
            set
            {

                if (!TimeValueIsValid(value))
                    return;

                TimeSpan oldTime = TaradodsCurrentDay?.Count > 0 ? TaradodsCurrentDay[0].DateTimeLogM.TimeOfDay : new();

                // ApplyChangeAsync is not awaited, so the setter returns at once. Its bool result
                // is discarded, and errors are only logged inside it.
                _ = ApplyChangeAsync(oldTime, value);
            }
        }
        /// <summary>
        /// Rejects any value past 1439 minutes, that is 23:59, and shows a notification.
        /// TotalMinutes is fractional, so 23:59:30 gives 1439.5 and is rejected, while 23:59:00
        /// passes. Only the upper bound is checked.
        /// </summary>
        private bool TimeValueIsValid(TimeSpan timeValue)
        {
            try
            {
                if (timeValue.TotalMinutes > 1439)
                {
                    Utility.Utility.MessageBoxShowByNotif(true, PacketParser.Entities.NotificationEnum.Exclamtion, "داده نامعتبر");
                    return false;
                }
                else
                    return true;
            }
            catch (Exception e) { Log.Error(e, ""); }
            return false;
        }
        /// <summary>
        /// Compares the new time with the first log's current time, where zero stands for no log,
        /// and picks one of three persistence actions. Returns true after an action; returns false
        /// when nothing changed or an error was logged.
        /// </summary>
        private async Task<bool> ApplyChangeAsync(TimeSpan oldTime, TimeSpan newTime)
        {
            try
            {
                TimeSpan TaradodsCurrentDayTime = new TimeSpan(0);
                TimeSpan oldTimeValue = TaradodsCurrentDayTime;
                // The device fields stay 0 when the list is empty. Otherwise they come from the
                // first entry, so a newly inserted log inherits them.
                int DeviceId = 0, DeviceNo = 0;
                if (TaradodsCurrentDay?.Any() == true)
                {
                    oldTimeValue = TaradodsCurrentDay[0]?.DateTimeLogM.TimeOfDay ?? new TimeSpan(0);
                    DeviceId = TaradodsCurrentDay[0]?.DeviceId_ ?? 0;
                    DeviceNo = TaradodsCurrentDay[0]?.DeviceNo ?? 0;
                }
                // Covers zero to zero as well, so clearing an already empty slot does nothing.
                if (newTime == oldTimeValue)
                {
                    return false;
                }
                else if (newTime == TaradodsCurrentDayTime && oldTimeValue > TaradodsCurrentDayTime)
                {
                    // Cleared to zero from a real time: the first log is deleted.
                    TaradodsCurrentDay[0].DeleteAsync();
                }
                else if (newTime > TaradodsCurrentDayTime && oldTimeValue == TaradodsCurrentDayTime)
                {
                    // Zero before and nonzero now: a new log is built on DateM's date. For 08:15,
                    // TotalMinutes is 495, so DateTimeLogM becomes that date at 08:15.
                    LogOnPersonel saveCmd = new LogOnPersonel(ContextGuid, DateM.Date)
                        { DateTimeLogM = DateM.Date.AddMinutes(newTime.TotalMinutes) };
                    saveCmd.TypeTaradod = TypeTaradodEnumType.Sayer;
                    saveCmd.IsVirtual = SavedTaradodEnumType.MainLog;
                    saveCmd.PersonId = PersonInfo.Id;
                    // PersonNo comes from the first hardware code, or 0 if there is none. A
                    // non-numeric code makes int.Parse throw, which lands in the catch and returns
                    // false.
                    saveCmd.PersonNo = int.Parse(PersonHardwareCodes?.FirstOrDefault()?.HardwareCode ?? "0");
                    saveCmd.DeviceNo = DeviceNo;
                    saveCmd.DeviceId_ = DeviceId;
                    await saveCmd.SaveAsync("TaradodFullDetView.ApplyChange");
                }
                else if (newTime > TaradodsCurrentDayTime && oldTimeValue > TaradodsCurrentDayTime)
                {
                    // Both nonzero: the first log is moved to the new time on its own date and
                    // marked ChangedVirtual before saving.
                    var cmd = TaradodsCurrentDay[0];
                    cmd.DateTimeLogM = TaradodsCurrentDay[0].DateTimeLogM.Date.AddMinutes(newTime.TotalMinutes);
                    cmd.IsVirtual = SavedTaradodEnumType.ChangedVirtual;
                    await TaradodsCurrentDay[0].SaveAsync("taradodFUllDetView.applyChange2");
                }
                else
                {
                    // Only a negative newTime reaches this branch, since TimeOfDay is never
                    // negative. The throw is caught below and yields false.
                    throw new("وضعیت داده مشخص نشد");
                }
                return true;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return false;
        }


        #region
        /// <summary>
        /// V2Time to V8Time read the Vtaradod time of CoupleTaradodCurrentDay entries 1 to 7.
        /// Unlike V1Time, they index directly with no count check, so the collection must hold
        /// enough entries when these are read.
        /// </summary>
        public TimeSpan V2Time { get => CoupleTaradodCurrentDay[1].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[1].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V3Time { get => CoupleTaradodCurrentDay[2].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[2].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V4Time { get => CoupleTaradodCurrentDay[3].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[3].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V5Time { get => CoupleTaradodCurrentDay[4].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[4].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V6Time { get => CoupleTaradodCurrentDay[5].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[5].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V7Time { get => CoupleTaradodCurrentDay[6].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[6].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan V8Time { get => CoupleTaradodCurrentDay[7].Vtaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[7].Vtaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }

        /// <summary>
        /// K1Time to K8Time read the Ktaradod time of entries 0 to 7. V1Time reads
        /// TaradodsCurrentDay instead, so no V getter uses entry 0.
        /// </summary>
        public TimeSpan K1Time { get => CoupleTaradodCurrentDay[0].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[0].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K2Time { get => CoupleTaradodCurrentDay[1].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[1].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K3Time { get => CoupleTaradodCurrentDay[2].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[2].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K4Time { get => CoupleTaradodCurrentDay[3].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[3].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K5Time { get => CoupleTaradodCurrentDay[4].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[4].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K6Time { get => CoupleTaradodCurrentDay[5].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[5].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K7Time { get => CoupleTaradodCurrentDay[6].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[6].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        public TimeSpan K8Time { get => CoupleTaradodCurrentDay[7].Ktaradod.DateTimeLogM.TimeOfDay; set { DateTime dte = CoupleTaradodCurrentDay[7].Ktaradod.DateTimeLogM; dte = dte.Date; dte.AddSeconds(value.Seconds); } }
        #endregion

        #region
        public bool IsDisposed { get => _isDisposed; }
        private bool _isDisposed = false;

        /// <summary>
        /// Later calls return at once because of _isDisposed. Setting the flag first makes running
        /// Load* methods return at their next check.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Each source is cancelled, disposed and cleared in turn, so pending Get* calls
                // that honour their tokens can stop.
                _cancellationTokenSource_loadTaradodSt?.Cancel();
                _cancellationTokenSource_loadTaradodSt?.Dispose();
                _cancellationTokenSource_loadTaradodSt = null;

                _cancellationTokenSource_ek?.Cancel();
                _cancellationTokenSource_ek?.Dispose();
                _cancellationTokenSource_ek = null;

                _cancellationTokenSource_kk?.Cancel();
                _cancellationTokenSource_kk?.Dispose();
                _cancellationTokenSource_kk = null;

                _cancellationTokenSource_hozor?.Cancel();
                _cancellationTokenSource_hozor?.Dispose();
                _cancellationTokenSource_hozor = null;

                // Cancelling lets callers awaiting LoadDataFinished stop waiting. Nulling it makes
                // later CheckFinishedAllTasks calls from finishing loads do nothing.
                LoadDataFinished?.TrySetCanceled();
                LoadDataFinished = null;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        #endregion
    }
}
