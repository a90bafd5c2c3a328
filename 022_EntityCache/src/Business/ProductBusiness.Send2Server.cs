/*
 * Sends one product to the server over the context's buffer connection and gathers the outcome in
 * a ReturnedSaveFuncInfo. Send2ServerAsync takes a shared per-product lock, cancels any earlier
 * send on the same instance, and links the buffer, caller and per-send tokens so that any of them
 * stops the work. The product becomes a WebProduct and is packed into save packets, and a
 * ProductWaiter awaits the save response. Holder classes for attribute values, names and relations
 * follow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Serilog;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IFileAttachment
    {
        /// <summary>
        /// Static, so all ProductBusiness instances share one lock table; items are keyed by
        /// product Guid, so sends of the same product contend for the same item.
        /// </summary>
        private static readonly BaseLocks _send2ServerSemaphores = new BaseLocks(60);
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, string customerPassword = null, string customerUserName = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var business = this;
            var sb= new StringBuilder();
            using (var t = new JaegerMonitor())
            {
                // Cancelling the old source stops an earlier send on this instance that still uses
                // it; the new source cancels itself after 60000 ms.
                _send2ServerToken?.Cancel();
                _send2ServerToken = new CancellationTokenSource(60000);
                var tokenInternal = _send2ServerToken.Token;

                var lockItem = await _send2ServerSemaphores.GetItemAsync(business.Guid.ToString(), "",
                    ClsCache.GetCache(ContextGuid)?.BufferCancellationToken ?? new CancellationToken(),
                    token, tokenInternal);
                try
                {
                    var cache = ClsCache.GetCache(ContextGuid);
                    // Without an enabled buffer and a successful login there is no channel to send
                    // on, so the call returns a cancelled-token error instead of throwing.
                    if (!cache.BufferEnable || cache.BufferLoginState.Status != EnLoginResult.Success)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Sending with customer credentials is rejected; the exception is caught
                    // below, logged and returned in ret.
                    if (!string.IsNullOrEmpty(customerPassword) || !string.IsNullOrEmpty(customerUserName))
                    {
                        throw new Exception(
                            "ارسال با بافر کاستومر فعلا غیر فعال شده است.");
                    }
                    // From here on a token linked from the buffer's, the caller's and this send's
                    // tokens (those the lock item was asked with) replaces the caller's.
                    token = CancellationTokenSource.CreateLinkedTokenSource(ClsCache.GetCache(ContextGuid)?.BufferCancellationToken ?? new CancellationToken(), token, tokenInternal).Token;
                    // Enters the lock item's semaphore with a 60000 ms timeout, and the using
                    // block scopes the guard to the send steps below.
                    using (var guard = await PacketParser.Utilities.GaurdAsync(lockItem.Semaphore, true,
                               $"{nameof(ProductBusiness)}/{nameof(Send2ServerAsync)}", 60000,
                               token, _send2ServerToken.Token))
                    {
                        var res = await UserInformationBusiness.GetAsync(this.ContextGuid, "");
                        if (guard.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        sb.AppendLine($"#DepId{res?.DepId ?? -1}_{this.Name}");
                        sb.AppendLine($"StartTime:{DateTime.Now}");

                        // Cancellation is checked again after each await, so a stopped send does
                        // not go on to build or send packets.
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        var items = new List<WebProduct>();
                        items.Add(await ToWebItemAsync(token));
                        var packets =
                            WebProduct.GenerateSaveRequest(items, 0, true);
                        sb.AppendLine($"StartTime:{DateTime.Now}");
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Buffer state is read again here because it can change during the awaits
                        // above.
                        if (ClsCache.GetCache(this.ContextGuid).BufferEnable)
                        {
                            // The waiter is built before SendData, so it exists before any
                            // response to these packets can arrive; it waits up to 120000 ms for
                            // this product's Guid.
                            using var waiter = new ProductWaiter(
                                WebContextHolder.GetWebContextHolder(this.ContextGuid), this.Guid, token, 120000);

                            ClsCache.GetCache(ContextGuid).SendData(packets);

                            var waiterResult =
                                await waiter.WaitForSaveResponse(nameof(ProductBusiness) + "Waiter");
                            ret.AddReturnedValue(waiterResult);
                            if (waiterResult.HasError)
                                ret.AddError("product send waiter contains error!");
                            if (!ret.HasError)
                            {
                                // Only when the source is Cash is the server status set to
                                // SendProcced, and only after both the send and the waiter report
                                // no error.
                                if (ClsCache.GetCache(this.ContextGuid).Source == ENSource.Cash)
                                {
                                    await UpdateServerStatusAsync(this.ContextGuid,
                                        this.Guid,
                                        ServerStatusForClient.SendProcced, token);
                                }
                            }
                        }
                        sb.AppendLine("message:" + ret.GetInformationMessage());
                        sb.AppendLine("error:" + ret.GetErrorMessage());
                    }
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation is stored in the result without being logged, unlike the other
                    // exceptions below.
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    sb.AppendLine(e.Message);
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // Runs on every exit path, including the early returns, so the end time is
                    // always stamped.
                    sb.AppendLine($"endTime:{DateTime.Now}");
                }

                return ret;
            }
        }
    }
    /// <summary>
    /// One attribute value of a product, with its name, value Guid and ordinal, set only through
    /// the constructor.
    /// </summary>
    public class clsProductAttribute
    {
        public string Name { get; private set; }
        public Guid AttributeValueGuid { get; private set; }
        public short Ordinal { get; private set; }

        public clsProductAttribute(string name, Guid guid, short index)
        {
            Name = name;
            AttributeValueGuid = guid;
            Ordinal = index;
        }
    }
    /// <summary>
    /// Pairs an attribute name with the Guids of its values; the list passed in is stored as given,
    /// not copied.
    /// </summary>
    public class clsProductAttributeName
    {
        public string Name { get; private set; }
        public List<Guid> AttributeValueGuidList { get; private set; }
        public clsProductAttributeName(string name, List<Guid> guidList)
        {
            Name = name;
            AttributeValueGuidList = guidList;

        }
    }
    /// <summary>
    /// Links an attribute Guid to one of its value Guids.
    /// </summary>
    public class clsProductAttributeRelation
    {
        public Guid AttributeGuid { get; private set; }
        public Guid AttributeValueGuid { get; private set; }

        public clsProductAttributeRelation(Guid attributeGuid, Guid attributeValueGuid)
        {
            AttributeGuid = attributeGuid;
            AttributeValueGuid = attributeValueGuid;
        }
    }
}
