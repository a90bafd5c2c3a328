/*
 * Reads the cash payment rows of a version 5 sanad through sp_PardakhtNaghd_SelectWithIDSanad and
 * returns them as WebPardakhtNaghd objects. As in the cheque repository, each instance registers
 * itself in a static dictionary keyed by context Guid for GetInstance. The query disposes its
 * BaseModelContext only when no tranName is given, so a named transaction keeps it open. The base
 * PersistenceMasterRepository gets the same ContextHolder. Both of its mapper properties return
 * null here, so rows are built by LoadPardakhtNaghd and returned unmapped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    class PardakhtNaghdVersion5PersistenceRepository : PersistenceMasterRepository<PardakhtNaghdBusiness, PardakhtNaghd>,
        IPardakhtNaghdRepository
    {
        /// <summary>
        /// Holds the same ContextHolder given to the base constructor; GetAllAsync takes its
        /// context from this property.
        /// </summary>
        public ContextHolder DatabaseContext { get; private set; }
        /// <summary>
        /// The base constructor runs before registration. TryAdd leaves an existing entry in place,
        /// so a second repository for the same context Guid is not stored and GetInstance keeps
        /// returning the first one.
        /// </summary>
        public PardakhtNaghdVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }

        static ConcurrentDictionary<string, PardakhtNaghdVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtNaghdVersion5PersistenceRepository>();

        /// <summary>
        /// Returns null when no repository exists for contextGuid; a null key throws
        /// ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static PardakhtNaghdVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtNaghdVersion5PersistenceRepository instance = null;
            try
            {
                _instance.TryGetValue(contextGuid, out PardakhtNaghdVersion5PersistenceRepository v);
                instance = v;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return instance;
        }
        public override IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness> MapFromDatabase => null;
        public override IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd> MapToDatabase => null;

        /// <summary>
        /// Copies only four columns, skipping DBNull ones so they keep their defaults;
        /// SandoghTafsilGuid fills TafsilGuid and SandoghMoeinGuid fills MoeinGuid. The direct
        /// unboxing casts need exact SQL types, so a mismatch throws and is logged and rethrown.
        /// </summary>
        private WebPardakhtNaghd LoadPardakhtNaghd(DbDataReader dr)
        {
            var res = new WebPardakhtNaghd();
            try
            {
                if (dr["Price"] != DBNull.Value)
                {
                    res.Price = (decimal)dr["Price"];
                }

                if (dr["Guid"] != DBNull.Value)
                {
                    res.Guid = (Guid)dr["Guid"];
                }
                if (dr["SandoghTafsilGuid"] != DBNull.Value)
                {
                    res.TafsilGuid = (Guid)dr["SandoghTafsilGuid"];
                }
                if (dr["SandoghMoeinGuid"] != DBNull.Value)
                {
                    res.MoeinGuid = (Guid)dr["SandoghMoeinGuid"];
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return res;
        }


        public async Task<IEnumerable<WebPardakhtNaghd>> GetAllAsync(int sanadId, string tranName, CancellationToken token)
        {
            List<WebPardakhtNaghd> listRes = new List<WebPardakhtNaghd>();
            var dataContext = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> listParam = new List<SqlParameter>()
                {
                    new SqlParameter("@ID", sanadId)
                };
                using (DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_PardakhtNaghd_SelectWithIDSanad",
                    listParam, tranName,
                    timeOut: 30).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        var pardakhtNaghdRow = LoadPardakhtNaghd(dr);
                        // A row with a NULL or empty Guid gets a fresh random Guid, so every
                        // returned item has a non-empty Guid. That Guid differs on each call and
                        // is not written back by this method.
                        if (pardakhtNaghdRow.Guid == Guid.Empty)
                        {
                            pardakhtNaghdRow.Guid = Guid.NewGuid();
                        }
                        listRes.Add(pardakhtNaghdRow);
                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dataContext.DisposeAsync().ConfigureAwait(false);
                }
            }

            return listRes;
        }
    }
}
