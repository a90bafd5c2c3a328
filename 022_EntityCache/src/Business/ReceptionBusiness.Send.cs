using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Sending a receipt to the server, and the checks and look-ups the save path calls.
    /// </summary>
    public partial class ReceptionBusiness
    {
        Task<ReturnedSaveFuncInfo> PacketParser.Entities.Interfaces.ISyncFromClient2Server<ReceptionBusiness>.Send2ServerAsync(
            CancellationToken token, EnSystem system, Priority priority)
            => Send2ServerAsync("", "", 60000, token, priority);

        /// <summary>
        /// Sends this receipt as WebReception and stores the server's answer through
        /// SetSaveResultAsync. The answer is awaited at most timeout milliseconds; a new send cancels
        /// the pending send of the same instance. The customer's user name and password are kept
        /// for the send's log only: the company's own connection carries the packet.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(string customerUserName, string customerPassword, int timeout,
            CancellationToken token, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError("کش آنلاین نیست");
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,
                           nameof(ReceptionBusiness) + "/" + nameof(Send2ServerAsync) + "/" + customerUserName, 60000, token, _sendToken.Token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var web = await ReceptionMapper.Instance.MapAsync(ContextGuid, this, new WebReception(), "", token);
                    var req = WebReception.GenerateSaveRequest(new List<WebReception> { web });
                    using var waiter = new ReceptionWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token,
                        timeout > 0 ? timeout : 60000);
                    ret.AddReturnedValue(await cache.SendData(req, priority));
                    if (ret.HasError)
                        return ret;
                    var msg = await waiter.WaitForSaveResponse(nameof(ReceptionWaiter));
                    ret.AddReturnedValue(msg);
                    if (!ret.HasError && msg?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(msg.value, token));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sends every receipt of this context that has not reached the server yet.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> SendEntitiesToServerAsync()
            => ResendNotSentsAsync(ContextGuid, CancellationToken.None);

        /// <summary>
        /// Sends one receipt report: the stored receipt is loaded and sent, at High priority with
        /// highPriority, and waited for with await4Send. Returns the receipt's Guid with the result.
        /// </summary>
        private static async Task<(string requestBody, ReturnedSaveFuncInfo retInfo)> _SendToServer(ReceptionReportBusiness report,
            string customerUserName, CancellationToken token, bool await4Send, bool highPriority, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var reception = await GetAsync(report.ContextGuid, report.Guid, EnSystem.Client, token: token, tranName: tranName);
            if (reception == null)
                return ("", ret.AddError($"Reception({report.Guid}) is not exists"));
            var priority = highPriority ? Priority.High : Priority.Normal;
            if (!await4Send)
            {
                _ = Task.Run(() => reception.Send2ServerAsync(customerUserName, "", 60000, token, priority));
                return (report.Guid.ToString(), ret);
            }
            ret.AddReturnedValue(await reception.Send2ServerAsync(customerUserName, "", 60000, token, priority));
            return (report.Guid.ToString(), ret);
        }

        /// <summary>
        /// The payer's customer record.
        /// </summary>
        private Task<CusCompactBusiness> CusInfoAsync(EnSystem system, string tranName, CancellationToken token)
            => CusCompactBusiness.GetAsync(ContextGuid, system, TafsilGuid, null, tranName, token);

        /// <summary>
        /// Same rules as the cheque check, applied to the bank rows.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationBankAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in ListBank ?? new List<ReceptionHavaleBusiness>())
                {
                    if (item == null)
                    {
                        res.AddError(system, "در لیست دریافتی های بانکی مقدار نال موجود میباشد.", "",
                            nameof(CheckValidationBankAsync), MasterFile);
                        continue;
                    }
                    res.AddReturnedValue(await item.CheckValidationAsync(system, token, tranName), ReturnedState.Successful,
                        nameof(CheckValidationBankAsync), MasterFile);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "", nameof(CheckValidationBankAsync), MasterFile);
            }
            return res;
        }
    }
}
