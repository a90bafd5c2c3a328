/*
 * Contract for SanadStatusReportBusiness rows on the sync and editable-delivery bases. It offers
 * lookup by int id, lists by optional Document type and status, the next id, error-time rows and
 * their minimum, and force-update rows from a date.
 */
using EntityCache.Business.Report;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ISanadStatusReportRepository : ISyncRepository<SanadStatusReportBusiness>,IEditableDelivery
    {
        Task<SanadStatusReportBusiness> GetAsync(int id, CancellationToken token, string tranName);
        Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName);
        Task<int> GetNextIdAsync(CancellationToken token, string tranName);
        Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(CancellationToken token,
            string tranName);

        /// <summary>
        /// Returns a single int, paired with the list of error-time models above.
        /// </summary>
        Task<int> GetMinErrorTimeAsync(CancellationToken token, string tranName);
        /// <summary>
        /// Takes one required dateMoasser and returns SanadStatusReportForceUpdateModel items.
        /// </summary>
        Task<IEnumerable<PacketParser.BusinessLayer.Models.Sanad.SanadStatusReportForceUpdateModel>> GetAllForceUpdateAsync(System.DateTime dateMoasser, CancellationToken token, string tranName);
    }
}
