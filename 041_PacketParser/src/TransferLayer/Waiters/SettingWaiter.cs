/*
 * Waits for a settings save response on the web context found by contextGuid. The constructor
 * subscribes to the settings save event, and the handler completes a TaskCompletionSource<bool>.
 * WaitForSaveResponse races that task against a delay and reports problems as errors in a
 * ReturnedSaveFuncInfo. Dispose unsubscribes and cancels the source.
 */
using System;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace PacketParser.TransferLayer.Waiters
{
    public class SettingWaiter
    {
        private WebContextHolder _context;
        private string _settingKey;
        private TaskCompletionSource<bool> _taskCompletionSource = new TaskCompletionSource<bool>();
        public SettingWaiter(string contextGuid, string settingKey)
        {
            _context = WebContextHolder.GetWebContextHolder(contextGuid);
            _settingKey = settingKey;
            _context.WebApplicationSetting.OnSaveResponse += WebApplicationSetting_OnSaveResponse;
        }
        private async Task WebApplicationSetting_OnSaveResponse(object sender, PacketParser.EventArgs.SaveResponseEventArgs e)
        {
            try
            {
                // Any save response from this context completes the wait; the handler compares
                // neither the event arguments nor _settingKey.
                _taskCompletionSource.TrySetResult(true);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async Task<ReturnedSaveFuncInfo> WaitForSaveResponse(int timeoutMiliSeconds = 30000)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // The delay takes no cancellation token, so only a response, Dispose or the
                // timeout ends the wait; the default 30000 ms is 30 seconds.
                var timeOutTask = Task.Delay(timeoutMiliSeconds);
                var t = await Task.WhenAny(timeOutTask, _taskCompletionSource.Task);
                if (t == timeOutTask)
                {
                    return ret.AddError(EnSystem.ws, "waiter timed out. ");
                }
                else
                {
                    // If Dispose cancelled the source first, this await throws
                    // TaskCanceledException, which the catch below logs and records in ret.
                    if (await _taskCompletionSource.Task == false)
                    {
                        ret.
                            AddError(EnSystem.ws, $"error on save settings.");
                    }
                }
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public void Dispose()
        {
            try
            {
                _context.WebApplicationSetting.OnSaveResponse -= WebApplicationSetting_OnSaveResponse;
                _taskCompletionSource?.TrySetCanceled();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
    }
}
