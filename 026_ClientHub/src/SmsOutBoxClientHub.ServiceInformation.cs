/*
 * Relays outbox message operations to a SignalR hub, with each method calling the hub method of
 * the same name and returning a ReturnedSaveFuncInfo result. Every call first runs the base
 * class's CheckConnectionAsync and stops if that reports an error. It then invokes the hub through
 * the inherited Connection and merges the answer into a local result with AddReturnedValue. The
 * value is copied only when no error has been merged. Exceptions do not escape these methods: they
 * are logged to WebErrorLog and folded into the result, so callers must read HasError instead of
 * catching.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace ClientHub
{
    /// <summary>
    /// The hub connection and its CheckConnectionAsync come from RetriableHubConnection; this class
    /// only adds the remote calls and their result handling.
    /// </summary>
    public class SmsOutBoxClientHub : RetriableHubConnection, ISmsOutBoxSignalRClient , ISmsOutboxService
    {
        /// <summary>
        /// Set by the constructor and publicly writable; none of the hub invocations below send it
        /// as an argument.
        /// </summary>
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation
        {
            get
            {
                // A new ServiceInfo with a fixed label is built on every read, so two reads never
                // return the same instance.
                return new ServiceInfo("پیامک");
            }
        }

        public SmsOutBoxClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {

            ContextGuid = contextGuid;

        }

        /// <summary>
        /// No server-to-client handlers are registered on the connection, so there is nothing to
        /// set up and this completes at once.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber,
                                                                                                EnSmsSenderType _type,
                                                                                                CancellationToken token)
        {

            var res = new ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>();

            try
            {
                // Checking first means no invoke is attempted on a connection the base class
                // reports as unusable; any error it returns is merged into res and ends the call
                // here.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The string must match the server's hub method name exactly; senderNumber and
                // _type are sent as two positional arguments, and the token is not passed to the
                // invoke.
                var answer =
                    await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>>("NextMessageGsmAsync", senderNumber, _type).ConfigureAwait(false);

                res.AddReturnedValue(answer);

                // Because the answer is merged before this check, a hub-side error also ends the
                // call, and res keeps its value unset.
                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                // Covers failed invokes, dropped connections and deserialization errors alike;
                // each is logged, then recorded on res, so the caller always gets a result object
                // back.
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<int>>> SaveAsync(BaseSmsOutBox item, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<int>>();

            try
            {
                // A message containing this fixed phrase is rejected before any connection check.
                // The exception is caught below, so the caller receives an error result rather
                // than an exception. A null item skips this test and is still sent to the hub.
                if (!string.IsNullOrEmpty(item?.Message) && item.Message.Contains("تا آخرین مرحله کنار شما هستیم"))
                {
                    throw new ArgumentOutOfRangeException(item.Message ?? "");
                }

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // Casting token to object makes it a second hub argument serialized alongside
                // item, instead of the cancellation token of the invocation itself.
                var answer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<int>>>("SaveAsync", item, (object)token).ConfigureAwait(false);

                res.AddReturnedValue(answer);

                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The same object cast makes the token the only argument sent to the hub.
                var answer =
                    await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountAsync", (object)token).ConfigureAwait(false);

                res.AddReturnedValue(answer);

                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The plain ReturnedSaveFuncInfo carries no value, so the hub's answer is merged
                // directly with no separate error check or copy.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteListAsync", list, (object)token).ConfigureAwait(false));
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(int deliverySt, long refrencedId, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The hub receives deliverySt, refrencedId and the token, in that order, as three
                // positional arguments.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("UpdateDeliveryStatusAsync", deliverySt, refrencedId, (object)token).ConfigureAwait(false));
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool st = true)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>();

            try
            {

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // Hub arguments go in the order token, date1, date2, st. Either date may be null,
                // and st is true when the caller omits it.
                var answer =
                    await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>>("GetAllAsync", token, date1, date2, st).ConfigureAwait(false);

                res.AddReturnedValue(answer);

                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<string>>();

            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // No arguments are sent and the token is not passed, so it only affects the
                // connection check above.
                var answer =
                    await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<string>>>("GetAllScadulingDateShAsync").ConfigureAwait(false);

                res.AddReturnedValue(answer);

                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // As in CountAsync, the cast sends the token as the hub's single argument.
                var answer =
                    await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("SelectAccountIdAsync", (object)token).ConfigureAwait(false);

                res.AddReturnedValue(answer);

                if (res.HasError)
                {
                    return res;
                }

                res.value = answer.value;
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<BaseSmsOutBox> items, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // A null or empty list returns the fresh result untouched, without checking or
                // using the connection.
                if (items?.Any() != true)
                {
                    return res;
                }

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The whole list goes in one invocation, so the hub receives every item at once
                // and reports a single merged outcome.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveRangeAsync", items, (object)token).ConfigureAwait(false));
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                res.AddReturnedValue(er);
            }

            return res;
        }
    }
}
