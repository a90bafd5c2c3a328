/*
 * Wraps a SignalR hub connection as a client for sent-SMS records. Each public method checks the
 * connection inherited from RetriableHubConnection, calls the hub method of matching name with its
 * arguments, and hands back the server's reply. Most methods return a ReturnedSaveFuncInfo result.
 * If the connection is disconnected, that result carries an error with a fixed message. Otherwise
 * the server reply is folded in, and its value is copied only when no error was raised. Exceptions
 * are logged through Serilog's static Log and folded into the result, not thrown.
 * GetAllCountDeliverStatus differs: it returns the raw dictionary and rethrows.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClientHub
{
    /// <summary>
    /// همدیگر SignalR ارسالی با کلاینت هاب مربوط به ارتباطات 
    /// يعنی همین سامانه وب سرویس SignalR این کلاینت هاب مربوط به ارتباطات 
    /// SignalR Client
    /// </summary>
    public class SmsSentClientHub : RetriableHubConnection, ISmsSentSignalRClient
    {
        #region properties
        /// <summary>
        /// مجموعه کلیدها
        /// در حال حاضر مقدار آیدی حساب کاربری ذخیره میشود تا در وب سرویس بتوانیم با چک کردن نام ادرس آیپی و مقدار جی یو آی دی مطمئن شویم کاربر همان است که ادعا می کند و درخواستشون را لاگ کنیم
        /// در صورتی که جی یو آی در اینجا کلید خوانده شود کافی می باشد و نیازی به نام اکسترنال و ادرس آی پی نمی باشد
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// endPointUrl and logger go straight to RetriableHubConnection, and contextGuid is stored
        /// as given with no check for null or format.
        /// </summary>
        public SmsSentClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region overrides
        /// <summary>
        /// راه اندازی اتصال
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            // Registers no handlers for messages pushed by the server, so every method in this
            // class is a request sent from the client.
            return Task.CompletedTask;
        }
        #endregion

        #region implementations
        #region generic
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsSent>> GetAsync(int id)
        {
            // The result object is created up front so that each exit path below returns the same
            // instance, whether it holds an error, an exception or the server's value.
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsSent>();
            try
            {
                // Only the Disconnected state short-circuits here; a connection that is Connecting
                // or Reconnecting falls through to InvokeAsync, and any exception it throws lands
                // in the catch below.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    // The connection is stopped and the error result is returned without
                    // contacting the server.
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsSent>>("GetAsync", id);
                ret.AddReturnedValue(fromServer);
                // AddReturnedValue has just taken in the server's reply; if HasError is now set,
                // ret goes back without fromServer.value, so callers must check HasError before
                // reading value.
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = fromServer.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception is folded into ret rather than rethrown, so callers of this method
                // learn of failures only through the returned result.
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Select data from database
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // Same flow as GetAsync, but the hub method takes no arguments and the value is
                // the whole list the server sends back.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>>("GetAllAsync");
                ret.AddReturnedValue(fromServer);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = fromServer.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public async Task<Dictionary<short, long>> GetAllCountDeliverStatus(System.Threading.CancellationToken token)
        {
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    // Unlike the other methods, this check does not return after StopAsync, so
                    // execution continues to InvokeAsync on the stopped connection. SignalR
                    // rejects invocations on a connection that is not started, so that case ends
                    // in the catch.
                    await Connection.StopAsync();
                }

                // The token is passed with the invocation, and the server's dictionary is returned
                // as it comes, with no wrapper object.
                return await Connection.InvokeAsync<Dictionary<short, long>>("GetAllCountDeliverStatus", token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Rethrows after logging, so callers get no result object and must handle
                // exceptions themselves, unlike every other method here.
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(string number, DeliveryStatus deliverySt, string message, string senderNumber, DateTime? date1, DateTime? date2)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // Calls the hub method GetAllAsyncWithNumber, which keeps this filtered query
                // apart from the parameterless GetAllAsync on the server. All six filters are sent
                // as given, and null dates travel as null.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>>("GetAllAsyncWithNumber", number, deliverySt, message, senderNumber, date1, date2);
                ret.AddReturnedValue(fromServer);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = fromServer.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsSent item,System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // A save returns no value to copy, so the server's reply is folded into ret
                // directly; the token goes along with the invocation.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SaveAsync", item, token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List< int> list, System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // The whole id list goes to the server in one invocation; an empty list is sent as
                // is, with no local check.
                ret.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("DeleteListAsync", list,token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion

        #region custome 
        /// <summary>
        /// اقدام به دریافت تعداد 
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(
            System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }



                // The server's count is copied into ret.value only when the folded reply carries
                // no error; otherwise value keeps whatever the new result object started with.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountAsync", token);
                ret.AddReturnedValue(fromServer);
                if (ret.HasError) { return ret; }
                ret.value = fromServer.value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// اقدام به دریافت تعداد پیغام های ارسال شده امروز
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountSentTodayMessagesAsync(
            string senderNumber, System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }



                // Only senderNumber is sent, with no date, so where today begins and ends is left
                // to the server method.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<int>>("CountSentTodayMessagesAsync", senderNumber,token);
                ret.AddReturnedValue(fromServer);
                if (ret.HasError) { return ret; }
                ret.value = fromServer.value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// اقدام به دریافت شناسه های ارجاع شده
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<long>>> GetRefrensedIdsAsync(int accid, int count)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<long>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }



                // accid and count are passed through without local range checks, so zero or
                // negative values reach the server unchanged.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<long>>>("GetRefrensedIdsAsync", accid,count);
                ret.AddReturnedValue(fromServer);
                if (ret.HasError) { return ret; }
                ret.value = fromServer.value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// اقدام به دریافت همه رکورد های مربوط به شماره مورد نظر و با کلید رفرنس معین
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List< BaseSmsSent>>> GetAllByRefrenceGuidAsync (Guid refrenceGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsSent>>();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }



                // The reference key is the only argument, and the matching records come back as
                // one list whose value is copied only on success.
                var fromServer = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<BaseSmsSent>>>("GetAllByRefrenceGuidAsync", refrenceGuid);
                ret.AddReturnedValue(fromServer);
                if (ret.HasError) { return ret; }
                ret.value = fromServer.value;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion        
        #endregion
    }
}
