using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Filters;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// The members of the newer IProductCompactRepository contract, over the same Product table.
    /// </summary>
    public partial class ProductCompactPersistenceRepository
    {
        public async Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, Document Type, CancellationToken token, ProductCompactFilter filter, string tranName = "")
        {
            filter = filter ?? new ProductCompactFilter();
            var list = await GetAllAsync(depotGuid, guid, filter.SearchText, Type, token, filter.Order, filter.GroupGuids, filter.Status,
                filter.SearchLocation, filter.ProductSearchOption, filter.Sort, tranName, null);
            return list?.ToList();
        }

        public async Task<ProductCompactBusiness> GetAsync(Guid guid, bool? status, CancellationToken token = default, string tranName = "")
        {
            var item = await GetAsync(guid, tranName);
            return item == null || (status != null && item.Status != status) ? null : item;
        }

        /// <summary>
        /// The depot is ignored, as in the form without status; the lookup is by guid.
        /// </summary>
        public Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, bool? status, CancellationToken token = default, string tranName = "")
            => GetAsync(guid, status, token, tranName);

        /// <summary>
        /// As the other price setters of this repository: prices are set on the server side and
        /// the local copy receives them through the sync.
        /// </summary>
        public Task<int> SetPricesAsync(ProductSetSellPrices sellPrices, int refrenceId, short tryCount = 0, CancellationToken token = default, string tranName = "")
            => throw new NotSupportedException("Prices are set on the server.");

        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token = default, string tranName = "")
            => QueryProductsAsync("WHERE Product.Slug IS NULL OR Product.Slug = ''", token);

        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token = default, string tranName = "")
            => QueryProductsAsync("WHERE Product.Sku IS NULL OR Product.Sku = ''", token);

        public Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token = default, string tranName = "")
            => QueryProductsAsync("WHERE Product.Sku IS NULL OR Product.Sku = '' OR Product.Slug IS NULL OR Product.Slug = ''", token);

        /// <summary>
        /// The WordPress send log is kept by the accounting database only; the local copy holds
        /// none, so it reads as empty here.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>> GetAllWordPressLogAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult<IEnumerable<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>>(new List<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>());

        /// <summary>
        /// The kardex is kept by the accounting database only; the local copy holds none, so no
        /// product is found at fault here.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult<IEnumerable<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>>(new List<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>());

        /// <summary>
        /// The active products whose last change has not reached the server.
        /// </summary>
        public Task<IEnumerable<ProductCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token = default, string tranName = "")
            => QueryProductsAsync("WHERE Product.Status = 1 AND Product.ServerStatus <> ?", token, (int)ServerStatusForClient.Delivered);

        /// <summary>
        /// The Guids of lst that stand in the Product table.
        /// </summary>
        public async Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var ret = new List<Guid>();
            if (lst == null || lst.Count == 0) return ret;
            try
            {
                var wanted = new HashSet<Guid>(lst);
                var rows = await AsyncConnection.QueryAsync<Product>("SELECT Guid FROM Product");
                ret.AddRange(rows.Select(x => x.Guid).Where(wanted.Contains));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        public async Task<ProductInfoModel> GetPrdInfoModelAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            try
            {
                var x = await AsyncConnection.Table<Product>().Where(q => q.Guid == guid).FirstOrDefaultAsync();
                if (x == null) return null;
                return new ProductInfoModel
                {
                    ScaleSt = x.ScaleSt,
                    BPercent1 = x.BPercent1,
                    BPercent2 = x.BPercent2,
                    BPercent3 = x.BPercent3,
                    BPercent4 = x.BPercent4,
                    Buy1 = x.Buy1,
                    Buy2 = x.Buy2,
                    Buy3 = x.Buy3,
                    IsSerial = x.IsSerial,
                    V3Qt = x.V3Qt,
                    V4Qt = x.V4Qt,
                    V3Guid = x.V3Guid,
                    V4Guid = x.V4Guid,
                    Mojodi = x.Mojodi,
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        private async Task<IEnumerable<ProductCompactBusiness>> QueryProductsAsync(string where, CancellationToken token, params object[] args)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            string sqlQuery = query() + where;
            try
            {
                token.ThrowIfCancellationRequested();
                return await AsyncConnection.QueryAsync<ProductCompactBusinessWithEmptyConstructor>(sqlQuery, args);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, sqlQuery);
                return new List<ProductCompactBusiness>();
            }
        }
    }
}
