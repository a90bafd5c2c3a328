/*
 * Serves user-information requests arriving on a hub connection. The single "OnGetItem" handler
 * takes no identifier, only a token and a transaction name. The record is therefore selected by
 * ContextGuid alone. GetAsync checks the connection, loads through UserInformationBusiness, maps
 * to WebUserInformation, and sends the result as "GetUserInformationResponse".
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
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
    public class UserInformationClientHub : RetriableHubConnection, IUserInfoSignalRClient
    {
        public string ContextGuid { get; set; }

        public UserInformationClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Unlike the other hubs' "OnGetItem" handlers, this one has no Guid argument; the
                // server must send exactly a CancellationToken and a string.
                Connection.On<CancellationToken, string>("OnGetItem", async delegate (CancellationToken token, string tranName)
                {
                    try
                    {
                        await GetAsync(token, tranName);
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

        public async Task<ReturnedSaveFuncInfoWithValue<WebUserInformation>> GetAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebUserInformation> ret = new ReturnedSaveFuncInfoWithValue<WebUserInformation>();
            try
            {
                ret.AddReturnedValue(CheckConnection(), ReturnedState.Normal);
                if (ret.HasError)
                {
                    return ret;
                }

                // The business call receives no cancellation token, so the incoming token is used
                // only by the mapper.
                UserInformationBusiness userInformation = await UserInformationBusiness.GetAsync(ContextGuid, tranName);

                var item = await UserInformationMapper.Instance.MapAsync(ContextGuid, userInformation, new WebUserInformation(), tranName, token);

                // The response name is "GetUserInformationResponse", not "GetResponse" as in the
                // other single-item hubs, so the server must listen for this name.
                await Connection.SendAsync("GetUserInformationResponse", item, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // On an exception nothing is sent; ret records the exception, but the handler
                // discards it.
                ret.AddReturnedValue(ex, "", nameof(GetAsync));
            }
            return ret;
        }
    }
}
