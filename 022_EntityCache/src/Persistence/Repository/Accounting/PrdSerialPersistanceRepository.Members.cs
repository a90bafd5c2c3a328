using EntityCache.Business.Accounting;
using EntityCache.Business.Products.ProductSerial;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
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
    /// report rows, and the send state of each serial (as PersistenceSyncRepository keeps it).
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

        public async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PrdSerial>().Where(x =>
                x.ServerStatus != ServerStatusForClient.Success && x.ServerStatus != ServerStatusForClient.GoServer &&
                x.ServerStatus != ServerStatusForClient.Cancelled && x.ServerStatus != ServerStatusForClient.ServerSuccess).ToListAsync();
            return rows.Select(q => q.Guid).ToList();
        }

        /// <summary>
        /// Loads one serial row, lets change fill it and writes it back under the database semaphore.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ChangeRowAsync(Guid guid, Action<PrdSerial> change, CancellationToken token)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    var row = await AsyncConnection.Table<PrdSerial>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                    if (row == null)
                        return ret;
                    change(row);
                    await AsyncConnection.InsertOrReplaceAsync(row);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => ChangeRowAsync(item.Guid, row =>
            {
                row.HostRefrenced = item.HostRefrenced;
                row.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerSuccess : ServerStatusForClient.ServerFail;
                row.DeliveryMessage = item.Message;
                row.DeliveryShortMessage = item.Shortmessage;
            }, token);

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
            => ChangeRowAsync(del.Guid, row =>
            {
                row.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Success : ServerStatusForClient.Fail;
                row.DeliveryDate = DateTime.Now;
                row.DeliveryId = del.DeliveryId;
                row.DeliveryMessage = del.Message;
                row.DeliveryShortMessage = del.ShortMessage;
            }, token);

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
            => ChangeRowAsync(guid, row => row.ServerStatus = status, token);
    }
}
