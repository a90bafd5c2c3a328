/*
 * Exposes reads, saves and deletes of SMS templates as SignalR hub methods. Each method forwards
 * to a static SmsTemplate data call, using the connection string captured at construction. Every
 * method calls SetServer(this) before it touches data. No exception escapes: each one is logged
 * and added to the returned result object, so clients always get a reply and must check it for
 * failure.
 */
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;
using Microsoft.AspNetCore.SignalR;
using PayamakService;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using System;
using PacketParser.Issabel;
using static PayamakService.SmsHub;
using System.Threading;

namespace LordaZo.SignalR.Hubs
{
    public class SmsTemplateHub : BaseHub<BaseConnectionInfo>
    {
        /// <summary>
        /// Set once from the Default entry of the injected options, and used by all four
        /// operations.
        /// </summary>
        private readonly string connectionString;

        public SmsTemplateHub(ConnectionStringOptions conProvider)
        {
            this.connectionString = conProvider.Default;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsTemplate?>> GetAsync(int id, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<BaseSmsTemplate?>();
            try
            {
                SetServer(this);
                // If the lookup throws, value is left unset and the error is recorded on the
                // result instead.
                res.value = await SmsTemplate.GetAsync(connectionString, id, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // The exception is recorded on the result rather than rethrown, so the hub call
                // still completes normally.
                res.AddReturnedValue(ex);
            }
            return res;
        }


        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<BaseSmsTemplate>>();
            try
            {
                SetServer(this);
                // On failure no list is assigned, so clients should check the result's error state
                // before they read value.
                res.value = await SmsTemplate.GetAllAsync(connectionString, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsTemplate item, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                // The data layer's own result is merged into the hub's result, so its errors reach
                // clients the same way as caught exceptions.
                res.AddReturnedValue(await SmsTemplate.SaveAsync(connectionString, item, token).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                // As with saving, the delete outcome is merged into the result rather than
                // returned on its own.
                res.AddReturnedValue(await SmsTemplate.DeleteAsync(connectionString, id, token).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

}
