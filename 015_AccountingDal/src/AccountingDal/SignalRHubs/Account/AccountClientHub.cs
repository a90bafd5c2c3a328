/*
 * Lets the server ask this client for an account sum. InitializeConnectionAsync registers a
 * handler for OnGetAccountSumAsync on the inherited Connection. That handler calls
 * GetAccountSumAsync, which totals the accounts through AccountBusiness for the stored ContextGuid
 * and sends the total back as GetAccountSumResponseAsync. The handler logs and swallows any
 * exception, so a failure sends nothing back to the server.
 */
using ClientHub;
using ClientHub;
using EntityCache.Business.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Account;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Account
{
    public class AccountClientHub : RetriableHubConnection, IAccountSignalRClient
    {
        public string ContextGuid { get; set; }
        public AccountClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {

            try // For Catch Unhandled Exception When SignalR Method Is Called
            {
                // The five type arguments must match the order and types of the arguments the
                // server sends with OnGetAccountSumAsync. The handler discards the result object;
                // only the SendAsync inside GetAccountSumAsync reaches the server.
                Connection.On<List<Guid>, List<Guid>, bool?, CancellationToken, string>("OnGetAccountSumAsync", async (List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName) =>
                {
                    try // For Catch Unhandled Exception When SignalR Method Is Called
                    {
                        await GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;

        }
        public async Task<ReturnedSaveFuncInfoWithValue<decimal>> GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, 
            bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                // The sum is computed before the connection check below. When CheckConnection
                // reports an error, the computed sum is dropped: value stays unset and nothing is
                // sent.
                var result = await AccountBusiness.GetAccountSumAsync(ContextGuid, moeinGuidList, tafsilGuidList, status, tranName, token);
               
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                res.value = result;
                await Connection.SendAsync("GetAccountSumResponseAsync", result);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrown after logging, so a direct caller sees the failure. When the call comes
                // from the handler, the same exception is logged a second time there.
                throw;
            }
            return res;
        }

    }
}
