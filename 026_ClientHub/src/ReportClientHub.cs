/*
 * Wraps a retriable SignalR hub connection for call-center work: the constructor stores the login
 * payload and starts a background login, InitializeConnectionAsync turns server pushes of
 * SaveResponseSendToAllClient into OnNotifToClient events, and the other methods send requests to
 * the hub. Every request method first merges the result of CheckConnectionAsync and returns early
 * when that result holds an error. Requests go out with SendAsync, which does not wait for any hub
 * reply. Exceptions are logged and added to the returned result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;

namespace ClientHub
{
    public class ReportClientHub : RetriableHubConnection, IReportSignalRClient
    {
        #region P

        /// <summary>
        /// Each GetCallCenterSetting call sets this field anew; an earlier call that is still
        /// waiting keeps its own local reference, not this field.
        /// </summary>
        private TaskCompletionSource<List<SolvereneCallCenterBase>> _setting;
        private LoginCallCenterToIssabel _login;

        public string ContextGuid { get; set; }
        #endregion
        #region Events

        /// <summary>
        /// Raised for each non-null WebCallingLog the server pushes; the returned task is not
        /// awaited, so only exceptions thrown before a handler's first await reach the catch that
        /// logs to WebErrorLog.
        /// </summary>
        public event Func<WebCallingLog, Task> OnNotifToClient;


        #endregion

        #region C

    
      
        public ReportClientHub(string contextGuid, string endPointUrl, ILogger logger, LoginCallCenterToIssabel login) :
            base(endPointUrl, logger)
        {
            try
            {
                _login = login;
                ContextGuid = contextGuid;
                // Task.Run starts the login without waiting, so the constructor returns before the
                // connection check and the send finish; LoginAsync catches its own exceptions, and
                // this try only guards starting the task.
                Task.Run(LoginAsync);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion


        #region M

        public override Task InitializeConnectionAsync()
        {
            try
            {
                 
                Connection.On<WebCallingLog>("SaveResponseSendToAllClient", call =>
                {
                    try
                    {
                        if (call!=null)
                        {
                            OnNotifToClient?.Invoke(call);
                        }
                        
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.Instance.StartLog(e);
                    } 

                    
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }


        
        /// <summary>
        /// The result reports only a failed connection check or a failed send, since SendAsync gets
        /// no answer from the hub method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> LoginAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }
                await base.Connection.SendAsync("LoginAsync", _login);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// If the token is cancelled, TrySetCanceled makes the await throw, and the catch turns
        /// that into an error in res with no value assigned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>> GetCallCenterSetting( CancellationToken token=default)
      {
            var res= new ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }
                // The completion source exists before the request is sent, so a quick reply finds it.
                var setting = new TaskCompletionSource<List<SolvereneCallCenterBase>>();
                _setting = setting;
                // Without an object cast, the token binds to SendAsync's cancellation parameter.
                // The hub method then receives no arguments.
                await base.Connection.SendAsync("GetCallCenterSetting",token);
                // Nothing in this class sets the result of _setting, so this await ends when something
                // outside it sets the result or when the token is cancelled.
                using (token.Register(() => setting.TrySetCanceled()))
                    res.value = await setting.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// The token is SendAsync's cancellation parameter, so it can cancel the send, but the hub
        /// receives only callInfo1.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1,
            CancellationToken token=default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }
                await base.Connection.SendAsync("MakeInternalCall", callInfo1, token);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Same flow as MakeInternalCall: a connection check, then one send of callInfo with no
        /// reply awaited.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(
            MakeOutGoingCallEventArgs callInfo, CancellationToken token=default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }
                await base.Connection.SendAsync("MakeOutGoinglCall", callInfo,token);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion
    }

    }
