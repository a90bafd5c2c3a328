/*
 * Declares the tax repository on ISyncRepository and IEditableDelivery, adding report queries by
 * status, name and slug.
 */
using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities.Interfaces;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Tax
{
    public interface ITaxRepository:ISyncRepository<TaxBusiness>,IEditableDelivery
    {
        /// <summary>
        /// The status is a nullable bool, so null is a third accepted value alongside true and
        /// false.
        /// </summary>
        Task<IEnumerable<TaxReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName = null);
        /// <summary>
        /// Here tranName has no default value, so every caller must pass it explicitly.
        /// </summary>
        Task<TaxReportBusiness> GetAsync(string name, CancellationToken token, string tranName);
        Task<TaxReportBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName = null);
    }
}
