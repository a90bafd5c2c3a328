/*
 * Contract for PrdSerialBusiness rows on the sync and editable-delivery bases. It offers lookup by
 * serial number string, removal by product Guid with a tryCount, filtered lists, and report rows
 * by serial.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using EntityCache.Business.Products.ProductSerial;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IPrdSerialRepository : ISyncRepository<PrdSerialBusiness>,IEditableDelivery
	{
        Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName);
		Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(System.Guid prdGuid, short tryCount, CancellationToken token, string tranName);
		Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter,
			CancellationToken token, string tranName);
		/// <summary>
		/// This overload returns PrdSerialReportBusiness rows rather than business records.
		/// </summary>
		Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName);
		/// <summary>
		/// Lists records without their detail.
		/// </summary>
		Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName);
    }
}
