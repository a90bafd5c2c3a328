using EntityCache.Business.Accounting;
using EntityCache.Business.Products.ProductSerial;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Members of the newer IPrdSerialRepository contract over the PrdSerial table: filtered reads,
    /// report rows (the send state of each serial comes from PersistenceSyncRepository).
    /// </summary>
    internal partial class PrdSerialPersistanceRepository
    {
        /// <summary>
        /// Serials by product, detail line, serial text, status and document type; an empty guid,
        /// empty text or null status leaves that part off, and Count above zero caps the rows.
        /// </summary>
        public async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            filter = filter ?? new ProductSerialFilter();
            var rows = (await AsyncConnection.Table<PrdSerial>().ToListAsync()).AsEnumerable();
            if (filter.ProductGuid != Guid.Empty) rows = rows.Where(x => x.GetPrdGuid() == filter.ProductGuid);
            if (filter.DetailGuid != Guid.Empty) rows = rows.Where(x => x.DetailGuid == filter.DetailGuid);
            if (!string.IsNullOrWhiteSpace(filter.Serial)) rows = rows.Where(x => (x.Serial ?? "").Contains(filter.Serial.Trim()));
            if (filter.Status.HasValue) rows = rows.Where(x => x.Status == filter.Status.Value);
            if (filter.AsType != default(Document)) rows = rows.Where(x => x.DetailType == filter.AsType);
            if (filter.Count > 0) rows = rows.Take(filter.Count);
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.ToList(), null, tranName, token);
        }

        /// <summary>
        /// Report rows of the serials whose number contains the text (all serials for an empty text).
        /// </summary>
        public async Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = (await AsyncConnection.Table<PrdSerial>().ToListAsync()).AsEnumerable();
            if (!string.IsNullOrWhiteSpace(serial)) rows = rows.Where(x => (x.Serial ?? "").Contains(serial.Trim()));
            return rows.Select(x => new PrdSerialReportBusiness
            {
                Guid = x.Guid,
                Status = x.Status,
                ProductGuid = x.GetPrdGuid(),
                Serial = x.Serial,
                GarrantyCode = x.GarrantyCode,
                StartDate = x.StartDate,
                EndDate = x.EndDate,
                IsMojod = !x.IsKhoroj,
                ServerStatus = x.ServerStatus
            }).ToList();
        }

        /// <summary>
        /// Every serial with its own fields only; no detail line is attached.
        /// </summary>
        public async Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PrdSerial>().ToListAsync();
            var list = await MapFromDatabase.MapListAsync(ContextGuid, rows, null, tranName, token);
            list?.ForEach(q => q.ClearDetList());
            return list;
        }
    }
}
