/*
 * Answers single user-account lookups arriving on a hub connection. The "OnGetItem" handler passes
 * a Guid to GetAsync. GetAsync checks the connection, loads the account with UserAccBusiness under
 * ContextGuid, maps it to a WebUserAcc, and sends it as "GetResponse". Exceptions are logged with
 * Serilog's static logger and stored in the returned object.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs
{
    public class UserAccClientHub : RetriableHubConnection, IUserAccSignalRClient
    {
        public string ContextGuid { get; set; }

        public UserAccClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The handler ignores GetAsync's return value, so the reply exists only if the
                // "GetResponse" send is reached.
                Connection.On<Guid, CancellationToken, string>("OnGetItem", async delegate (Guid guid, CancellationToken token, string tranName)
                {
                    try
                    {
                        await GetAsync(guid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex2)
            {
                Log.Error(ex2, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebUserAcc>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebUserAcc> ret = new ReturnedSaveFuncInfoWithValue<WebUserAcc>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // Both the load and the mapping use the same ContextGuid and transaction name that
                // arrived with the request.
                UserAccBusiness userAccBusiness = await UserAccBusiness.GetAsync(ContextGuid, guid, token, tranName);

                var item = await UserAccMapper.Instance.MapAsync(ContextGuid, userAccBusiness, new WebUserAcc(), tranName, token);

                // The mapped account is sent but not stored in ret. The send uses
                // default(CancellationToken) rather than the incoming token.
                await Connection.SendAsync("GetResponse", item, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(GetAsync));
            }
            return ret;
        }
    }
}
