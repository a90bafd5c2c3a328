/*
 * Sends a single product to the server through the cache's send buffer and waits for the server's
 * save response. Sends of the same product are serialized by a per-product lock, and each new call
 * cancels the previous call's 60-second token so that only the latest send goes ahead. The file
 * also defines small holder classes: product attribute names with their value Guids,
 * attribute-to-value relations, and a sync record that carries an entity's serialized data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using Serilog;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment, IProductMicro
    {
        #region [-Send2Server-]
        /// <summary>
        /// Problems are reported in the returned ReturnedSaveFuncInfo. Exceptions raised inside the
        /// try block, including cancellations, are stored in the result rather than propagated.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, string customerUserName = "", string customerPassword = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var sb = new StringBuilder(100000);
            using var jwM = new PacketParser.Entities.JaegerMonitor();
            // Cancelling the earlier source aborts any previous send of this product that is still
            // waiting for the lock or guard. The new source cancels itself after 60000 ms.
            _send2ServerToken?.Cancel();
            _send2ServerToken = new CancellationTokenSource(60000);
            var token2 = _send2ServerToken.Token;
            // The lock item is keyed by this product's Guid string, so sends of different products
            // can run in parallel while sends of the same product wait their turn.
            var lockItem = await _send2ServerSemaphores.GetItemAsync(Guid.ToString(), "", ClsCache.GetCache(ContextGuid)?.BufferCancellationToken ?? default, token, token2);
            try
            {
                var cls = ClsCache.GetCache(ContextGuid);
                // Nothing is sent unless buffering is enabled and the login succeeded; otherwise
                // the call returns a cancellation error.
                if (!(cls.BufferEnable && cls.BufferLoginState.Status == EnLoginResult.Success))
                    return ret.AddErrorTokenIsCancelled();
                // The call continues only when both customer credentials are empty. Otherwise the
                // exception is caught below and becomes an error in the result.
                if (!(string.IsNullOrEmpty(customerPassword) && string.IsNullOrEmpty(customerUserName)))
                    throw new Exception("ارسال با بافر کاستومر فعلا غیر فعال شده است.");
                // From here on, the caller's token is replaced by the lock item's token.
                token = lockItem.Token;
                using var guard = await lockItem.Semaphore.GaurdAsync(true, "ProductBusiness/Send2ServerAsync", 60000, token, _send2ServerToken.Token);
                var userInfo = await UserInformationBusiness.GetAsync(ContextGuid, "");
                // After the guard is acquired, token2 follows the guard's token instead of the
                // 60-second source.
                token2 = guard.Token;
                if (token2.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                sb.AppendLine($"#DepId{userInfo?.DepId ?? -1}_{Name}");
                sb.AppendLine($"StartTime:{DateTime.Now}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var lstCSResult = new List<WebProduct>();
                lstCSResult.Add(await ToWebItemAsync(token, ""));
                // The request is built from a one-element list that holds this product's web form.
                var lstData = WebProduct.GenerateSaveRequest(lstCSResult, 0, true);
                sb.AppendLine($"StartTime:{DateTime.Now}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    // The waiter is created before SendData, so it is already listening when the
                    // response comes back. It waits up to 120000 ms.
                    using var waiter = new ProductWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, token, 120000);
                    ClsCache.GetCache(ContextGuid).SendData(lstData, Priority.High);
                    var saveWaiterResult = await waiter.WaitForSaveResponse("ProductBusinessWaiter");
                    ret.AddReturnedValue(saveWaiterResult, ReturnedState.None);
                    if (saveWaiterResult.HasError)
                        ret.AddError("product send waiter contains error!");
                    // The Sent status is recorded only when no error has built up so far and the
                    // cache's source is the server.
                    if (!ret.HasError && ClsCache.GetCache(ContextGuid).Source == ENSource.Server)
                    {
                        await UpdateServerStatusAsync(ContextGuid, new List<Guid> { Guid },
                            ServerStatusForClient.Sent, token);
                    }
                }

                sb.AppendLine("message:" + ret.Messages);
                sb.AppendLine("error:" + ret.GetErrorMessage());
            }
            catch (OperationCanceledException e)
            {
                // Cancellations are stored without logging, while other exceptions are also
                // written to the log.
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
                // Because this is a finally block, the end time is appended to the trace even on
                // the early returns above.
                sb.AppendLine($"endTime:{DateTime.Now}");
            }
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// Holds one attribute value: its name, value Guid and ordinal. These are fixed once
    /// constructed.
    /// </summary>
    internal class clsProductAttribute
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

    internal class clsProductAttributeName
    {
        public string Name { get; private set; }
        /// <summary>
        /// The constructor stores the caller's list reference, so later changes to that list show
        /// up here.
        /// </summary>
        public List<Guid> AttributeValueGuidList { get; private set; }

        public clsProductAttributeName(string name, List<Guid> guidList)
        {
            Name = name;
            AttributeValueGuidList = guidList;
        }
    }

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

    /// <summary>
    /// Holds an entity's sync state together with its serialized payload. Only ContextGuid is set
    /// by the constructor; the other properties keep their defaults until assigned.
    /// </summary>
    public class SyncEntityBusiness : IHasJustGuid, IHasContext
    {
        public Guid Guid { get; set; }
        public EntityPart Type { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime Modified { get; set; }
        public byte[] SerializedData { get; set; }
        public string ContextGuid { get; set; }

        public SyncEntityBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
