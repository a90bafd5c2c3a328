/*
 * Reads the cheque lines of a version 5 payment. GetAllAsync runs
 * sp_PardakhtCheckM_SelectWithIDSanad for a sanadId, and LoadPardakhtCheckMAsync builds a
 * WebPardakhtCheckM from each row. For each row it fetches that cheque's price through a
 * ReceptionCheckVersion5PersistenceRepository that shares this repository's ContextHolder. Rows
 * for the same cheque are then collapsed to one. Each instance registers in a static map under its
 * context Guid, which GetInstance reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    internal class PardakhtCheckMVersion5PersistenceRepository : PersistenceMasterRepository<PardakhtCheckMBusiness, PardakhtCheckM>, Core.Repository.IPardakhtCheckMRepository
    {
        private static ConcurrentDictionary<string, PardakhtCheckMVersion5PersistenceRepository> _instance =
            new ConcurrentDictionary<string, PardakhtCheckMVersion5PersistenceRepository>();

        private ReceptionCheckVersion5PersistenceRepository _receptionCheck;

        protected ContextHolder DbContext { get; private set; }

        /// <summary>
        /// An earlier instance registered under the same context Guid stays in the map, and this
        /// one is not added. The ContextHolder is passed to the base class and also kept in
        /// DbContext.
        /// </summary>
        public PardakhtCheckMVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    _instance.TryAdd(dbContext.Context.Guid, this);

                    DbContext = dbContext;
                    // The reception check repository gets the same ContextHolder, so the price
                    // lookups in LoadPardakhtCheckMAsync go through this context with the
                    // transaction name passed to them.
                    _receptionCheck = new ReceptionCheckVersion5PersistenceRepository(dbContext);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public static PardakhtCheckMVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtCheckMVersion5PersistenceRepository item = null;
            try
            {
                _instance.TryGetValue(contextGuid, out item);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        public override IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness> MapFromDatabase { get; }
        public override IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM> MapToDatabase { get; }

        /// <summary>
        /// Builds one item per row. A row without IDCheck yields an item with default values and no
        /// lookup. Otherwise the price is read from the reception cheque with that id, at one extra
        /// query per row. Guid gets a fresh random value, so it differs between calls for the same
        /// row.
        /// </summary>
        private async Task<WebPardakhtCheckM> LoadPardakhtCheckMAsync(DbDataReader dr, CancellationToken token, string tranName)
        {
            WebPardakhtCheckM item = new WebPardakhtCheckM();
            try
            {
                if (dr["IDCheck"] != DBNull.Value)
                {
                    int ID = (int)dr["IDCheck"];
                    if (dr["GuidCheck"] != DBNull.Value)
                    {
                        item.GuidCheck = (Guid)dr["GuidCheck"];
                    }

                    var webCheck = await _receptionCheck.GetAsync(ID, token, tranName).ConfigureAwait(false);
                    item.Price = webCheck.Price;
                    item.Guid = Guid.NewGuid();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }

        public async Task<IEnumerable<WebPardakhtCheckM>> GetAllAsync(int sanadId, CancellationToken token, string tranName = "")
        {
            List<WebPardakhtCheckM> list = new List<WebPardakhtCheckM>();

            var db = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                using var dr =
                    await db.ExecuteReaderAsync("sp_PardakhtCheckM_SelectWithIDSanad",
                                new List<SqlParameter> { new SqlParameter("@ID", sanadId) }
                                , tranName, default
                                , CommandType.StoredProcedure)
                            .ConfigureAwait(false);

                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Each row's price lookup is awaited before the next row is read, so rows are
                    // processed one at a time.
                    list.Add(await LoadPardakhtCheckMAsync(dr, token, tranName).ConfigureAwait(false));
                }

                dr.Close();

                // Keeps the first item read for each GuidCheck, in order of first appearance: rows
                // for cheques A, A, B give two items, A from the first row and B. The query is
                // deferred, but list is already filled, so enumerating it after the context is
                // disposed still works; each enumeration regroups.
                return list?
                    .GroupBy(customer => customer.GuidCheck)
                    .Select(group => group.First());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            finally
            {
                // Only a call without a transaction name disposes the context; one tied to a named
                // transaction is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        // Version 5 payments are read only: the members that write, or that read by Guid, are not supported here.
        public Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, PardakhtBusiness masterItem, EnSystem system, short trycount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
    }
}
