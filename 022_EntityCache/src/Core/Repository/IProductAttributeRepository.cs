/*
 * Declares the contract for product attributes, combining the IRepository and INoGuidRepository
 * bases with report-shaped reads and an ordinal counter.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.ProductAttrebutes;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// ویژیگی های محصول
    /// </summary>
    public interface IProductAttributeRepository : IRepository<ProductAttributeBusiness>, INoGuidRepository<ProductAttributeBusiness>, IDisposable
    {
        /// <summary>
        /// status defaults to null, so callers can omit it. Results come back as
        /// ProductAttributeReportBusiness, not ProductAttributeBusiness.
        /// </summary>
        Task<IEnumerable<ProductAttributeReportBusiness>> GetAllModelAsync(bool? status = null,
            CancellationToken token = default, string tranName = "");
        /// <summary>
        /// واکشی مقدارهای ثبت شده همتمام ویژگی ها
        /// </summary>
        Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(CancellationToken token = default,
            string tranName = "");
        
        /// <summary>
        /// The next ordinal is returned as a short, so it cannot go past 32767.
        /// </summary>
        Task<short>GetNextOrdinalAsync(CancellationToken token = default, string tranName = "");
    }
}
