using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    /// <summary>
    /// Sending an invoice to the server after its save.
    /// </summary>
    public partial class OrderBusiness
    {
        /// <summary>
        /// Sends this invoice as WebOrder (a temp invoice as a temp save). With await4sent the
        /// server's answer is awaited at most timeout milliseconds and stored through the
        /// repository's SetSaveResultAsync; otherwise the answer arrives through
        /// OrderWebServiceRepository. The customer's user name and password are kept for the
        /// send's log only: the company's own connection carries the packet.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sed2ServerAsync(bool sendToServer, bool isTemp, bool await4sent, string customerUserName,
            string customerPassword, int timeout, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!sendToServer)
                return ret;
            var cache = ClsCache.GetCache(ContextGuid);
            if (cache == null || !cache.BufferEnable)
                return ret.AddError("کش آنلاین نیست");
            var tcs = new TaskCompletionSource<SaveResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            Task OnSaveResponse(object sender, SaveResponseEventArgs e)
            {
                var response = e?.SaveResponses?.FirstOrDefault(q => q.Guid == Guid);
                if (response != null)
                    tcs.TrySetResult(response);
                return Task.CompletedTask;
            }
            var webOrder = cache.Context?.WebOrder;
            try
            {
                var web = await OrderMapper.Instance.MapAsync(ContextGuid, this, new WebOrder(), tranName, token);
                var packets = isTemp
                    ? WebOrder.GenerateSaveTempRequest(new List<WebOrder> { web })
                    : WebOrder.GenerateSaveRequest(new List<WebOrder> { web });
                if (!await4sent || webOrder == null)
                    return ret.AddReturnedValue(await cache.SendData(packets, Priority.Normal));

                webOrder.OnSaveResponse += OnSaveResponse;
                ret.AddReturnedValue(await cache.SendData(packets, Priority.Urgent));
                if (ret.HasError)
                    return ret;
                var done = await Task.WhenAny(tcs.Task, Task.Delay(timeout > 0 ? timeout : 60000, token));
                if (done != tcs.Task)
                    return ret.AddError($"Order({Guid}) of {customerUserName}: no answer from the server");
                ret.AddReturnedValue(await ((IEntityRepository<OrderBusiness, OrderReportBusiness>)cache.CacheRepository.IOrder)
                    .SetSaveResultAsync(tcs.Task.Result, token, 10, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (webOrder != null)
                    webOrder.OnSaveResponse -= OnSaveResponse;
            }
            return ret;
        }

        /// <summary>
        /// Sends every invoice of this context that has not reached the server yet.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            var repository = (IEntityRepository<OrderBusiness, OrderReportBusiness>)ClsCache.GetCache(contextGuid)?.CacheRepository?.IOrder;
            if (repository == null)
                return ret;
            foreach (var item in await repository.GetAllNotSentAsync(token) ?? new List<OrderBusiness>())
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.Sed2ServerAsync(true, false, false, "", "", 60000, "", token));
            }
            return ret;
        }

        /// <summary>
        /// The customer's SMS after a sale, return of sale or pre-invoice, as the Payamak settings
        /// say: sent only with SendAfterSell and its insert/update switch, to the customer's
        /// numbers, with [نام مشتری] filled. Other invoice kinds send nothing.
        /// </summary>
        private async Task SendMessageAsync(EnSystem system, EntityChangeSt changeSt, PacketParser.BusinessLayer.Interfaces.IMessageSender messageSender,
            List<ProductsChanges> changes, CancellationToken token)
        {
            try
            {
                var payamak = (await LocalSettingBusiness.GetSettingAsync(ContextGuid, token))?.Payamak;
                if (payamak == null || !payamak.SendAfterSell || system == EnSystem.Bindar)
                    return;
                if ((changeSt == EntityChangeSt.New && !payamak.SendAfterSell_Insert) || (changeSt == EntityChangeSt.Edited && !payamak.SendAfterSell_Update))
                    return;
                PayamakSendStatus status;
                switch (FactorType)
                {
                    case Document.Sell: status = payamak.SellAccountStatus; break;
                    case Document.BackSell: status = payamak.BackSellAccountStatus; break;
                    case Document.PishFactor: status = payamak.PishFactorAccountStatus; break;
                    default: return;
                }
                if (status == PayamakSendStatus.Disable)
                    return;
                var message = payamak.SellMessage.Replace("[نام مشتری]", CustName ?? "");
                var mobiles = string.Join(",", (await TafsilNumberBusiness.GetAsync(ContextGuid, TafsilGuid, token))?.Select(p => p.NumberForDisplay())
                                               ?? Enumerable.Empty<string>());
                if (string.IsNullOrEmpty(mobiles))
                    return;
                await messageSender.SendSmsAsync(status, payamak.Account_ID, message, mobiles, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends the accounts waiting in the buffer that the invoice's voucher may name.
        /// </summary>
        private async Task SendEntitiesToServerAsync(CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(SendEntitiesToServerAsync));
            try
            {
                // The short delay lets the save's own send start first.
                await Task.Delay(500);
                await Task.WhenAll(KolBusiness.ResendNotSents(ContextGuid, token), MoeinBusiness.ResendNotSentsAsync(ContextGuid, token),
                    TafsilBusiness.ResendNotSentsAsync(ContextGuid, token), AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.None, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
