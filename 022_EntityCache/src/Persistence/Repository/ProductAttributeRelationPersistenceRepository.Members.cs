using EntityCache.Business;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer IProductAttributeRelationRepository contract, over the same table.
    /// </summary>
    public partial class ProductAttributeRelationPersistenceRepository
    {
        /// <summary>
        /// The attribute links of one product (empty for an unknown product).
        /// </summary>
        public async Task<IEnumerable<ProductAttributeRelationBusiness>> GetAllAsync(Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<ProductAttributeRelation>().Where(x => x.ProductGuid == productGuid).ToListAsync();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, new List<ProductAttributeRelationBusiness>(), tranName, token);
        }

        /// <summary>
        /// Deletes every attribute link of the product.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    await AsyncConnection.Table<ProductAttributeRelation>().DeleteAsync(x => x.ProductGuid == productGuid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// The attribute links of one product as flat models. Each stored attribute row holds both
        /// its name and its value, so its Guid is given as the attribute and as the value Guid.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.ProductAttributeRelationModel>> GetAllModelAsync(Guid productGuid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new List<PacketParser.BusinessLayer.Models.ProductAttributeRelationModel>();
            var rows = await AsyncConnection.Table<ProductAttributeRelation>().Where(x => x.ProductGuid == productGuid).ToListAsync();
            foreach (var row in rows)
            {
                var attributeGuid = row.AttributeGuid;
                var attribute = await AsyncConnection.Table<ProductAttribute>().FirstOrDefaultAsync(x => x.Guid == attributeGuid);
                ret.Add(new PacketParser.BusinessLayer.Models.ProductAttributeRelationModel
                {
                    ProductGuid = row.ProductGuid,
                    AttributeGuid = row.AttributeGuid,
                    AttributeValueGuid = row.AttributeGuid,
                    AttributeValue = attribute?.Value
                });
            }
            return ret;
        }
    }
}
