/*
 * Provides client-side access to scale information records held behind a SignalR hub, plus one
 * in-memory filter. Each async method first checks the hub connection State inherited from
 * BaseScaleService. When that State is not Connected, it returns the base class's CheckConnection
 * result without calling the server. Otherwise it invokes the named hub method and returns the
 * server's result object unchanged. A cancelled invocation becomes an error result tagged with the
 * client-scale system and the method name, while other exceptions reach the caller. Search filters
 * a list the caller already holds, for example one fetched by GetAllAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ClientHub;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services.Core;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using SignalRConnectionFactory;
using ILogger = Serilog.ILogger;

namespace ScaleUi_CSharp.Services
{
    /// <summary>
    /// Binds to the ScaleInfo hub through the base constructor, so every hub.Connection call below
    /// targets that hub.
    /// </summary>
    public class ScaleInfoService : BaseScaleService
    {
        private readonly ILogger logger;
        public ScaleInfoService(ISignalRConnectionFactory<SignalRHub> connectionFactory)
            : base(connectionFactory, SignalRHub.ScaleInfo)
        {
            // Reads Serilog's static logger once, at construction time, and only Search uses it to
            // record failures.
            logger = Log.Logger;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetAsync(int id)//برای کاربر
        {
            try
            {
                // The state check skips an invocation on a hub that is not connected and returns
                // the CheckConnection result instead.
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<ScaleInfo>();

                // The string must match the server hub method name exactly, and id is sent as its
                // only argument. The generic type is what the server's reply is deserialized into.
                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<ScaleInfo>>("Get", id);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                // Cancellation becomes an error result, so callers handle it like a
                // server-reported failure instead of catching an exception.
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.ClientScale, exception.Message, "GetAsync");
            }
        }

        /// <summary>
        /// Looks a scale up by its IP address string through the server's GetByIp method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetByIpAsync(string ip)
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<ScaleInfo>();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<ScaleInfo>>("GetByIp", ip);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.ClientScale, exception.Message, "GetByIpAsync");
            }
        }

        /// <summary>
        /// This overload differs from GetAsync(int) only in parameter type, so a call with a string
        /// reaches GetByScaleNumber on the server instead of Get.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ScaleInfo>> GetAsync(string scaleNumber)//برای داخل باسکول
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<ScaleInfo>();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<ScaleInfo>>("GetByScaleNumber", scaleNumber);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfoWithValue<ScaleInfo>().AddError(EnSystem.ClientScale, exception.Message, "GetAsync");
            }
        }

        /// <summary>
        /// Sends the whole item rather than an id, so the server receives whatever the IScaleInfo
        /// implementation serializes to.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(IScaleInfo item)
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfo>("Delete", item);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                // The non-generic AddError takes an extra empty argument before the method name,
                // unlike the generic result's AddError.
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientScale, exception.Message, "", "DeleteAsync");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>> GetAllAsync()
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<List<ScaleInfo>>();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>>("GetAll");

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>().AddError(EnSystem.ClientScale, exception.Message, "GetAllAsync"); ;
            }
        }

        /// <summary>
        /// Passes the item to the server's CheckValidation method and returns its verdict as a
        /// result that carries no value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(IScaleInfo item)
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfo>("CheckValidation", item);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientScale, exception.Message, "", "CheckValidationAsync");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>> GetAllKarinsAsync()//کارین ها و کامیون های داخل باسکول
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<List<ScaleInfo>>();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>>("GetAllKarins");

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfoWithValue<List<ScaleInfo>>().AddError(EnSystem.ClientScale, exception.Message, "GetAllKarinsAsync"); ;
            }
        }

        /// <summary>
        /// Applies one filter per search token, so an item must match every token. A token matches
        /// when Name contains the trimmed token, or when ScaleId or Id equals the token parsed as a
        /// short. For example, searching "north 12" keeps only items that match "north" and also
        /// match "12".
        /// </summary>
        public IEnumerable<IScaleInfo> Search(IEnumerable<IScaleInfo> ScaleList, string SearchText)
        {
            // A null ScaleList stays null through the ?. below, so in that case the method returns
            // null.
            IEnumerable<IScaleInfo> EnumerableScaleList = ScaleList;
            try
            {
                var ListFindChars = SearchText
                     .SplitString()
                     .ToList();

                // Each pass wraps the previous query. The foreach variable is fresh on each
                // iteration, so each lambda keeps its own token.
                foreach (var FindText in ListFindChars)
                {
                    EnumerableScaleList = EnumerableScaleList?.Where(p => p.Name.Contains(FindText.Trim())
                    || p.ScaleId == FindText.ParseToShort() || p.Id == FindText.ParseToShort());
                }
                // The result is a deferred query, so the filtering runs when the caller enumerates
                // it, not here.
                return EnumerableScaleList;
            }
            catch (Exception e)
            {
                logger?.Error(e, "");
                // On an exception the caller gets null rather than an empty sequence.
                return null;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleInfo info)
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfo>("Save", info);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfo().AddError(EnSystem.ClientScale, exception.Message, "", "SaveAsync");
            }
        }

        /// <summary>
        /// Returns the bool from the server's GetStatus for the given scale. When the hub is not
        /// connected, the result comes from CheckConnection&lt;bool&gt; instead.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> GetStatus(IScaleInfo info)
        {
            try
            {
                if (State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
                    return CheckConnection<bool>();

                var result = await hub.Connection.InvokeAsync
                    <ReturnedSaveFuncInfoWithValue<bool>>("GetStatus", info);

                return result;
            }
            catch (OperationCanceledException exception)
            {
                return new ReturnedSaveFuncInfoWithValue<bool>().AddError(EnSystem.ClientScale, exception.Message, "GetStatus");
            }
        }
    }
}
