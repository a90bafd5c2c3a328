/*
 * Acts as a SignalR client for SMS templates, built on RetriableHubConnection. Each call first
 * awaits the base class's CheckConnectionAsync and merges its result, returning early if that
 * reports an error. It then invokes the hub method of the same name and merges the server's
 * ReturnedSaveFuncInfo into its own result. Exceptions are logged through WebErrorLog and added to
 * the result, so callers check the returned object instead of catching. InitializeConnectionAsync
 * registers nothing, so this client only makes calls and receives no server pushes.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.PayamakHubs
{
    public class SmsTemplateClientHub:RetriableHubConnection , ISmsTemplateSignalRClient
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// A new ServiceInfo with a fixed name is built on every read of this property.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("پیامک");

        public SmsTemplateClientHub(string contextGuid ,string endPointUrl , ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsTemplate>>();

            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                // The caller's token is sent to the server as a hub argument. The local invocation
                // gets CancellationToken.None, so the caller's token does not cut short the wait
                // here.
                var response = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsTemplate>>>("GetAllAsync", token, CancellationToken.None).ConfigureAwait(false);
                ret.AddReturnedValue(response);
                if (ret.HasError)
                    return ret;
                // The value is copied only after the server's errors have been merged and none
                // were found.
                ret.value = response.value;
            }
            catch (System.Exception ex)
            {
                // The exception is logged before being merged, so it is recorded even though the
                // caller only sees the result object.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>> GetAsync(int id, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>();

            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                // The id and the caller's token are both sent to the hub as arguments.
                var response = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate>>("GetAsync" , id, token, CancellationToken.None).ConfigureAwait(false);
                ret.AddReturnedValue(response);
                if (ret.HasError)
                    return ret;
                ret.value = response.value;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsTemplate item, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                // Save and delete return no payload, so only the server's status is merged into
                // ret.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync", item, token, CancellationToken.None).ConfigureAwait(false));
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteAsync", id, token, CancellationToken.None).ConfigureAwait(false));
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
