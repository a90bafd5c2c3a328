/*
 * Client-side proxy for a remote SignalR hub that stores and queries sent SMS records. Each public
 * method first checks the connection through the RetriableHubConnection base, then invokes a hub
 * method by name. The connection status, the server's own result and any caught exception are all
 * merged into one ReturnedSaveFuncInfo-style object, so callers test HasError instead of catching
 * exceptions. No server-to-client handlers are registered, so every exchange here is a request
 * that the client starts.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class SmsSentClientHub : RetriableHubConnection, ISmsSentSignalRClient
    {

        public string ContextGuid { get; set; }
        /// <summary>
        /// Builds a new ServiceInfo with a fixed label on every read.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("پیامک");

        /// <summary>
        /// The endpoint and logger go to the base class, which owns Connection; the guid is only
        /// stored.
        /// </summary>
        public SmsSentClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl,
                                                                                               logger)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Nothing is registered because this hub is only called and never pushes messages. The
        /// method finishes synchronously with a completed task.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Looks up one sent record by id. The token guards only the connection check; the hub call
        /// receives just the id. If CheckConnectionAsync reports an error, the method returns at
        /// once and res.value is never assigned. If the server's reply carries an error, that error
        /// is merged and value is again left unassigned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsSent>> GetAsync(int id,
                                                                               CancellationToken token)
        {
            // The result is created before the try so the catch can still record an exception into
            // it and return it.
            var res = new ReturnedSaveFuncInfoWithValue<BaseSmsSent>();
            try
            {
                // The connection check's outcome is merged first, so a failed connection stops the
                // method before the hub is contacted.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsSent>>("GetAsync",
                                                                                                    id)
                                           .ConfigureAwait(false);
                // The server's wrapped result is merged so that the next HasError check also
                // covers errors reported by the server.
                res.AddReturnedValue(info);

                if (res.HasError)
                    return res;

                // The value is copied only after both checks pass, so a failed call never exposes
                // a partial value.
                res.value = info.value;

            }
            catch (Exception exe)
            {
                // The exception is logged and also recorded in the result, so the caller sees a
                // failed result instead of an exception.
                WebErrorLog.Instance.StartLog(exe);
                res.AddReturnedValue(exe);
            }
            return res;
        }

        /// <summary>
        /// Same flow as GetAsync, for the full unfiltered list; the hub call takes no arguments.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>>("GetAllAsync")
                                           .ConfigureAwait(false);
                res.AddReturnedValue(info);

                if (res.HasError)
                    return res;

                res.value = info.value;

            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                res.AddReturnedValue(exe);
            }
            return res;
        }
        /// <summary>
        /// Unlike the other queries, the hub returns a bare dictionary rather than a wrapped
        /// result, so there is no server error to merge. The reply goes straight into value, and
        /// only connection failures or exceptions mark the result as failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Dictionary<short, long>>> GetAllCountDeliverStatus(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<Dictionary<short, long>>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                // The cast to object makes overload resolution treat the token as a hub method
                // argument, not as the invocation's cancellation parameter.
                res.value = await Connection.InvokeAsync<Dictionary<short, long>>("GetAllCountDeliverStatus", (object)token)
                                           .ConfigureAwait(false);


            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                res.AddReturnedValue(exe);
            }
            return res;
        }
        /// <summary>
        /// Filtered variant of GetAllAsync. It invokes a hub method under a distinct name, so the
        /// server never has to choose between two hub methods that share one name. Any filter left
        /// null is sent as null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(string number,
                                                                                        DeliveryStatus? deliverySt,
                                                                                        string message,
                                                                                        string senderNumber,
                                                                                        DateTime? date1,
                                                                                        DateTime? date2,
                                                                                        CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                // Hub arguments are positional, so their order must match the server method's
                // parameter list.
                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>>("GetAllAsyncWithNumber",
                                                                                                           number,
                                                                                                           deliverySt,
                                                                                                           message,
                                                                                                           senderNumber,
                                                                                                           date1,
                                                                                                           date2)
                                           .ConfigureAwait(false);
                res.AddReturnedValue(info);

                if (res.HasError)
                    return res;

                res.value = info.value;

            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                res.AddReturnedValue(exe);
            }
            return res;
        }
        /// <summary>
        /// Saves one record. There is no value to copy, so the server's result is merged directly
        /// and its errors become the caller's.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsSent item,
                                                          CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                // As in GetAllCountDeliverStatus, the cast sends the token as a second hub
                // argument after item.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync",
                                                                                         item,
                                                                                         (object)token)
                                                           .ConfigureAwait(false));



            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }
        /// <summary>
        /// Deletes the records whose ids are in list, in one hub call. The list is sent as is, with
        /// no null or empty check on this side.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list,
                                                           CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token)
                                          .ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteListAsync",
                                                                                         list,
                                                                                         (object)token)
                                                           .ConfigureAwait(false));



            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }
        /// <summary>
        /// Returns the total count from the server's wrapped reply. On any failure, value is not
        /// assigned here, so callers must rely on HasError and not on the number.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync(token)
                                          .ConfigureAwait(false));
                if (ret.HasError)
                    return ret;
                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountAsync",
                                                                                             (object)token)
                                           .ConfigureAwait(false);

                ret.AddReturnedValue(info);
                if (ret.HasError)
                    return ret;
                ret.value = info.value;


            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }
        /// <summary>
        /// Counts today's messages for one sender number. Only senderNumber and the token are sent,
        /// so the server decides which day counts as today.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync(token)
                                          .ConfigureAwait(false));
                if (ret.HasError)
                    return ret;
                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountSentTodayMessagesAsync",
                                                                                            senderNumber,
                                                                                            (object)token)
                                           .ConfigureAwait(false);

                ret.AddReturnedValue(info);
                if (ret.HasError)
                    return ret;
                ret.value = info.value;


            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }

        /// <summary>
        /// Fetches a list of long ids for accid, with count passed through. The token guards only
        /// the connection check and is not sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<long>>> GetRefrensedIdsAsync(int accid,
                                                                                          int count,
                                                                                          CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<long>>();
            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token)
                                          .ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<long>>>("GetRefrensedIdsAsync", accid, count)
                                           .ConfigureAwait(false);
                ret.AddReturnedValue(info);
                if (ret.HasError)
                    return ret;
                ret.value = info.value;

            }
            catch (Exception exe)
            {
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }
        /// <summary>
        /// Fetches every sent record tied to refrenceGuid. The guid is the only hub argument.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllByRefrenceGuidAsync(System.Guid refrenceGuid,
                                                                                                        CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();
            try
            {

                ret.AddReturnedValue(await CheckConnectionAsync(token)
                                          .ConfigureAwait(false));
                if (ret.HasError)
                    return ret;

                var info = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>>("GetAllByRefrenceGuidAsync", refrenceGuid)
                                           .ConfigureAwait(false);
                ret.AddReturnedValue(info);
                if (ret.HasError)
                    return ret;
                ret.value = info.value;

            }
            catch (Exception exe)
            {
                // As in the other methods, the exception is logged and folded into ret instead of
                // propagating to the caller.
                WebErrorLog.Instance.StartLog(exe);
                ret.AddReturnedValue(exe);
            }
            return ret;
        }
    }
}
