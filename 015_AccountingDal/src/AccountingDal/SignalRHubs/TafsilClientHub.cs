/*
 * Exposes tafsil lookups and saves to a SignalR hub. InitializeConnectionAsync binds six
 * server-invoked methods, each to a handler that forwards its arguments to the matching public
 * method and logs any exception. Most reads go through TafsilBusiness, then TafsilMapper into
 * WebTafsil, then SendAsync to a fixed response method. SaveAsync runs the mapper the other way,
 * turning a WebTafsil into a TafsilBusiness before saving. GetAsync, GetAllAsync and
 * NextCodeInGroupAsync test Connection.State directly, while the rest gate on CheckConnection and
 * return early when it reports an error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;

namespace AccountingDal.SignalRHubs
{
    public class TafsilClientHub : RetriableHubConnection, ITafsilSignalRClient
    {
        /// <summary>
        /// Context key passed into every TafsilBusiness call, every mapper call and the
        /// TafsilBusiness instance built in SaveAsync.
        /// </summary>
        public string ContextGuid { get; set; }
        public TafsilClientHub(string contextGuid,  string endPointUrl, ILogger logger): base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// This only attaches handlers; it starts nothing and returns an already completed task.
        /// Registering handlers with On does not require the connection to be started yet.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each subscription is discarded, so all six handlers stay bound for the
                // connection's lifetime. The results the methods return are dropped here, and the
                // hub learns outcomes only through the responses those methods send.
                _ = Connection.On<Guid, CancellationToken, string>("OnGetTafsil", async (Guid guid, CancellationToken token, string tranName) =>
                {
                   try
                   {
                       await GetAsync (guid, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
                // Unlike the other reads, the system here comes from the hub message instead of
                // being fixed to EnSystem.Primary.
                _ = Connection.On<EnSystem, TafsilFilter, CancellationToken, string>("OnGetAllItems", async (EnSystem system, TafsilFilter filter, CancellationToken token, string tranName) =>
                {
                   try
                   {
                       await GetAllAsync (system, filter, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
                _ = Connection.On<Guid, EnSuggestionType, CancellationToken, string>("OnNextCodeInGroupAsync", async (Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tanName) =>
                {
                   try
                   {
                       await NextCodeInGroupAsync (tfGuid, suggestionMode, token, tanName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
                _ = Connection.On<HesabType, long, CancellationToken, string>("OnGetByTypeAndCodeAsync", async (HesabType hesabType, long code, CancellationToken token, string tranName) =>
                {
                   try
                   {
                       await GetByTypeAndCodeAsync (hesabType, code, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
                _ = Connection.On<long, CancellationToken, string>("OnGetByCodeAsync", async (long tafsilCode, CancellationToken token, string tranName) =>
                {
                   try
                   {
                       await GetByCodeAsync (tafsilCode, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
                // updateAccount and the short tryCount arrive from the hub and are passed
                // unchanged to TafsilBusiness.SaveAsync.
                _ = Connection.On<WebTafsil, bool, short, CancellationToken, string>("OnSaveAsync", async (WebTafsil tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName) =>
                {
                   try
                   {
                       await SaveAsync (tafsil, updateAccount, tryCount, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
            }
            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetAsync (Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> ret = new ReturnedSaveFuncInfoWithValue<WebTafsil> ();
            try
            {
                // There is no early return here. When the state is Disconnected, the connection is
                // stopped with the caller's token and the method goes on to the lookup and the
                // send. An error from either step ends up in the catch.
                if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync (token);
                }
                // This lookup is pinned to EnSystem.Primary, and this overload takes tranName
                // before token, the reverse of GetAllAsync's business call.
                var actualVal = await TafsilBusiness.GetAsync (ContextGuid, EnSystem.Primary, guid, tranName, token);
                var mapped = await TafsilMapper.Instance.MapAsync(ContextGuid, actualVal, new WebTafsil(), tranName, token);
                // The mapped WebTafsil goes to GetTafsilResponse. ret itself never receives the
                // value, only a caught exception.
                await Connection.SendAsync ("GetTafsilResponse", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                ret.AddReturnedValue (ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsil>>> GetAllAsync (EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebTafsil>> ret = new ReturnedSaveFuncInfoWithValue<List<WebTafsil>> ();
            try
            {
                if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync (token);
                }
                var actualVal = await TafsilBusiness.GetAllAsync (ContextGuid, system, filter, token, tranName);
                // MapListAsync fills a new List<WebTafsil> from the business results, and that
                // list is what GetAllTafsilResponse receives.
                var mapped = await TafsilMapper.Instance.MapListAsync(ContextGuid, actualVal, new List<WebTafsil>(), tranName, token);
                await Connection.SendAsync ("GetAllTafsilResponse", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                ret.AddReturnedValue (ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync (Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tanName)
        {
            ReturnedSaveFuncInfoWithValue<long> res = new ReturnedSaveFuncInfoWithValue<long> ();
            try
            {
                if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync (token);
                }
                var validate = await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Primary, tfGuid, token, tanName);
                // The computed code is sent exactly as TafsilBusiness returned it, with no mapping
                // step, under NextCodeInGroupResponseAsync.
                await Connection.SendAsync ("NextCodeInGroupResponseAsync", validate, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                res.AddReturnedValue (ex);
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetByTypeAndCodeAsync (HesabType hesabType, long code, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> res = new ReturnedSaveFuncInfoWithValue<WebTafsil>();
            try
            {
                // CheckConnection's outcome is merged into res. On error the method returns before
                // touching the business layer, so no response is sent.
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                    return res;

                // Looks up a record by account type and numeric code, with the system fixed to
                // EnSystem.Primary.
                var actual = await TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid, EnSystem.Primary, hesabType, code, tranName, token);
                var mapped = await TafsilMapper.Instance.MapAsync(ContextGuid, actual, new WebTafsil(), tranName, token);
                await Connection.SendAsync("GetByTypeAndCodeResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetByCodeAsync (long tafsilCode, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> res = new ReturnedSaveFuncInfoWithValue<WebTafsil>();
            try
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                    return res;

                // This uses the same GetAsync name as the GUID lookup. The long tafsilCode
                // argument selects the code-based overload.
                var actual = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Primary, tafsilCode, tranName, token);
                var mapped = await TafsilMapper.Instance.MapAsync(ContextGuid, actual, new WebTafsil(), tranName, token);
                await Connection.SendAsync("GetByCodeResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync (WebTafsil tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo ();
            try
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                    return res;

                // Mapping runs from the web model into a new TafsilBusiness bound to ContextGuid,
                // the reverse of the read methods. The save then works on that business object.
                var mapped = await TafsilMapper.Instance.MapAsync(ContextGuid, tafsil, new TafsilBusiness(ContextGuid), tranName, token);
                var saved =  await TafsilBusiness.SaveAsync(ContextGuid, mapped, updateAccount, tryCount, token, tranName);
                // The hub receives the save result from TafsilBusiness.SaveAsync, while res
                // carries only connection or exception errors.
                await Connection.SendAsync ("SaveResponseAsync", saved, default(CancellationToken));
            }
            catch (Exception ex)
            {
                // An exception here is logged and recorded in the returned result.
                Log.Error (ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
