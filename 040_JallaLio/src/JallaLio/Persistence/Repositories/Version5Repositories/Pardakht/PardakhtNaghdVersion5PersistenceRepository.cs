/*
 * Writes, reads and deletes WebPardakhtNaghd rows linked to a document id through stored
 * procedures on a context obtained from ContextHolder by transaction name. Each constructed
 * instance registers itself under its context's Guid, and GetInstance looks it up there.
 * LoadPardakhtNaghd turns each reader row into an item for GetAllAsync. The list SaveAsync calls
 * the single-item SaveAsync in order. Save and delete failures come back inside
 * ReturnedSaveFuncInfo, while read failures are rethrown.
 */
using JallaLio.Entities.Details;
using JallaLio.Exceptions;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    internal class PardakhtNaghdVersion5PersistenceRepository : PersistenceMasterRepository<PardakhtNaghdBusiness, PardakhtNaghd>, IPardakhtNaghdRepository
    {
        /// <summary>
        /// Registry shared by all instances, keyed by context Guid; it holds at most one repository
        /// per key.
        /// </summary>
        private static ConcurrentDictionary<string, PardakhtNaghdVersion5PersistenceRepository> _instance =
            new ConcurrentDictionary<string, PardakhtNaghdVersion5PersistenceRepository>();
        #region Properties
        public ContextHolder DatabaseContext { get; private set; }
        #endregion

        #region Constructors
        public PardakhtNaghdVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
            // TryAdd does not replace an existing entry, so if a second repository is built for
            // the same context Guid, the first one stays registered.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }

        public static PardakhtNaghdVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtNaghdVersion5PersistenceRepository ret = null;
            try
            {
                // An unknown Guid leaves value null, so the caller gets null. A null key makes
                // TryGetValue throw, and that exception is logged and rethrown.
                _instance.TryGetValue(contextGuid, out PardakhtNaghdVersion5PersistenceRepository value);
                ret = value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }
        #endregion

        #region Implementations

        public override IItemAsyncMapper<PardakhtNaghd, PardakhtNaghdBusiness> MapFromDatabase => null;

        public override IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghd> MapToDatabase => null;

        private WebPardakhtNaghd LoadPardakhtNaghd(DbDataReader dr)
        {
            WebPardakhtNaghd item = new WebPardakhtNaghd();
            try
            {
                // Each column is copied only when it is not DBNull, so a null column leaves the
                // property at its default. A column whose type differs from the cast throws and is
                // rethrown.
                if (dr["ID"] != DBNull.Value)
                    item.ID = (int)dr["ID"];
                if (dr["Price"] != DBNull.Value)
                    item.Price = (decimal)dr["Price"];
                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];
                // The Sandogh columns go to the item's TafsilGuid and MoeinGuid, the same names
                // SaveAsync sends back as parameters.
                if (dr["SandoghTafsilGuid"] != DBNull.Value)
                    item.TafsilGuid = (Guid)dr["SandoghTafsilGuid"];
                if (dr["SandoghMoeinGuid"] != DBNull.Value)
                    item.MoeinGuid = (Guid)dr["SandoghMoeinGuid"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
           
            return item;
        }

       
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid guid, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The context is fetched outside the try, so a failure here propagates instead of
            // being recorded in res.
            var db = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var prms = new List<SqlParameter>() { new SqlParameter("@PardakhtGuid", guid) };
                await db.ExecuteNoneQueryAsync("sp_PardakhtNaghd_DeleteRowBySanadID", prms, tranName, CancellationToken.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Errors are recorded in the result rather than thrown, so callers must check it.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebPardakhtNaghd item, int pardakhtId, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                // The generated Guid is written back to the item, so the caller sees the value
                // that was inserted.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                var prms = new List<SqlParameter>()
                {
                    new SqlParameter("@IDSanad",pardakhtId),
                    new SqlParameter("@SandoghMoeinGuid",item.MoeinGuid),
                    new SqlParameter("@SandoghTafsilGuid",item.TafsilGuid),
                    new SqlParameter("@Price",item.Price),
                    new SqlParameter("@GUID",item.Guid)
                };
                await db.ExecuteNoneQueryAsync("sp_PardakhtNaghd_Insert", prms, tranName, CancellationToken.None);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }

        
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebPardakhtNaghd> item, int pardakhtId, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var cItem in item)
                {
                    // Items are saved one by one. If the second of three fails, the third is never
                    // attempted and the error is returned. Rows saved before the failure are not
                    // removed here.
                    ret.AddReturnedValue(await SaveAsync(cItem, pardakhtId, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null list throws inside foreach and ends up here as a recorded error.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }

        public async Task<IEnumerable<WebPardakhtNaghd>> GetAllAsync(int sanadId, string tranName = "")
        {
            List<WebPardakhtNaghd> items = new List<WebPardakhtNaghd>();
            var db = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var prms = new List<SqlParameter>() { new SqlParameter("@ID", sanadId) };
                using (var dr = await db.ExecuteReaderAsync("sp_PardakhtNaghd_SelectWithIDSanad", prms, tranName, CancellationToken.None))
                {
                    while (await dr.ReadAsync())
                    {
                        var item = LoadPardakhtNaghd(dr);
                        // A row with an empty Guid gets a fresh one that is not stored, so
                        // repeated reads give that row a different Guid each time.
                        if (item.Guid == Guid.Empty)
                            item.Guid = Guid.NewGuid();
                        items.Add(item);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. With a name,
                // the context is left open.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            return items;
        }
        #endregion
    }
}
