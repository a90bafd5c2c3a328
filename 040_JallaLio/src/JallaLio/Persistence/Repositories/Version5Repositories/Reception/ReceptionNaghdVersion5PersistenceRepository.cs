/*
 * Reads, inserts and deletes the ReceptionNaghd rows of a voucher with an int id, by running
 * stored procedures on a context from the shared ContextHolder. Each instance registers itself in
 * a static map by context Guid, and GetInstance looks it up. GetAllNaghdAsync builds
 * WebReceptionNaghd objects with LoadReceptionNaghd, and RemoveAsync deletes the listed rows by
 * ID. A context is disposed only when tranName is empty. Read errors are rethrown, while save and
 * remove errors are returned in ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public class ReceptionNaghdVersion5PersistenceRepository : IReceptionNaghdRepository
    {
        #region Constructor
        /// <summary>
        /// This map is shared across all instances and keyed by context Guid.
        /// </summary>
        private static ConcurrentDictionary<string, ReceptionNaghdVersion5PersistenceRepository> _instance =new ConcurrentDictionary<string, ReceptionNaghdVersion5PersistenceRepository>();

        public ContextHolder DatabaseContext { get; private set; }

        public ReceptionNaghdVersion5PersistenceRepository(ContextHolder dbContext)
        {
            // Because of TryAdd, the first repository built for a Guid wins, and a later
            // repository with the same Guid is never returned by GetInstance.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }
        /// <summary>
        /// Returns null when no repository exists for contextGuid.
        /// </summary>
        // Version 5 lines are kept by the voucher's int id: the members keyed by the master Guid are not supported here.
        public Task<List<ReceptionNaghdBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionNaghdBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();

        /// <summary>
        /// Returns null for an unregistered Guid. A null contextGuid throws ArgumentNullException
        /// from TryGetValue, which is logged and rethrown.
        /// </summary>
        public static ReceptionNaghdVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ReceptionNaghdVersion5PersistenceRepository res = null;
            try
            {
                _instance.TryGetValue(contextGuid, out ReceptionNaghdVersion5PersistenceRepository _item);
                res = _item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            return res;
        }
        #endregion

        #region read
        public IItemAsyncMapper<ReceptionNaghd, ReceptionNaghdBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghd> MapToDatabase { get; }

        /// <summary>
        /// Fills a WebReceptionNaghd from the current reader row, skipping DBNull columns so those
        /// properties keep their defaults. The casts expect int ID, uniqueidentifier Guid columns,
        /// decimal Price and datetime DateM. A type mismatch is logged and rethrown.
        /// </summary>
        private WebReceptionNaghd LoadReceptionNaghd(DbDataReader dr)
        {
            WebReceptionNaghd Row = new WebReceptionNaghd();
            try
            {
                if (dr["ID"] != DBNull.Value)
                {
                    Row.Id = (int)dr["ID"];
                }
                
                // The SandoghMoeinGuid and SandoghTafsilGuid columns fill the generic MoeinGuid
                // and TafsilGuid properties, the same properties SaveAsync writes back to those
                // columns.
                if (dr["SandoghMoeinGuid"] != DBNull.Value)
                {
                    Row.MoeinGuid = (Guid)dr["SandoghMoeinGuid"];
                }
                
                if (dr["SandoghTafsilGuid"] != DBNull.Value)
                {
                    Row.TafsilGuid = (Guid)dr["SandoghTafsilGuid"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    Row.Price = (decimal)dr["Price"];
                }

                if (dr["DateM"] != DBNull.Value)
                {
                    Row.DateM = (DateTime)dr["DateM"];
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    Row.Guid = (Guid)dr["GUID"];
                }
                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    Row.Description = dr["DESCRIPTION"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            return Row;
        }
        /// <summary>
        /// Runs sp_ReceptionNaghd_SelectRowsByIDSanad with the voucher id and returns one object
        /// per row, or an empty list when none match. RemoveAsync uses it to collect the IDs to
        /// delete.
        /// </summary>
        public async Task<List<WebReceptionNaghd>> GetAllNaghdAsync(int sanadId, string tranName = "")
        {
            List<WebReceptionNaghd> list = new List<WebReceptionNaghd>();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> _params = new List<SqlParameter>();
                _params.Add(new SqlParameter("@ID", sanadId));
                using (DbDataReader dr = await dbSql.ExecuteReaderAsync("sp_ReceptionNaghd_SelectRowsByIDSanad", _params, tranName))
                {
                    //Load from database
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadReceptionNaghd(dr));
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return list;
        }
        #endregion

        #region dispose
        /// <summary>
        /// Dispose only records this flag. The context stays as it was, and the instance remains in
        /// the static map.
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed { get { return _isDisposed; } }
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
        }
        #endregion

        #region save
        /// <summary>
        /// Inserts each item with sp_ReceptionNaghd_Insert under masterId and adds each outcome to
        /// res. The first exception ends the loop and is returned in res instead of being thrown,
        /// after earlier rows have already been sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<ReceptionNaghdBusiness> items, int masterId, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                foreach (var row in items)
                {
                    List<SqlParameter> _params = new List<SqlParameter>();
                    _params.Add(new SqlParameter("@DateM", row.DateM));
                    _params.Add(new SqlParameter("@IDSanad", masterId));
                    _params.Add(new SqlParameter("@SandoghTafsilGuid", row.TafsilGuid));
                    _params.Add(new SqlParameter("@SandoghMoeinGuid", row.MoeinGuid));
                    _params.Add(new SqlParameter("@Price", row.Price));
                    // A null Description is sent as an empty string, and the other values are
                    // passed as they are.
                    _params.Add(new SqlParameter("@Description", row.Description ?? string.Empty));
                    _params.Add(new SqlParameter("@GUID", row.Guid));
                    res.AddReturnedValue(await dbSql.ExecuteNoneQueryAsync("sp_ReceptionNaghd_Insert", _params, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return res;
        }
        #endregion

        #region remove
        /// <summary>
        /// Reads the voucher's rows through GetAllNaghdAsync under the same tranName, then deletes
        /// each one by ID with sp_ReceptionNaghd_DeleteRow. An empty list makes no calls. Any
        /// failure, including one rethrown by the read, is logged and returned in res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(int masterId, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var dbSql = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var list = await GetAllNaghdAsync(masterId, tranName);
                if (list != null && list.Count > 0)
                {
                    foreach (var row in list)
                    {
                        List<SqlParameter> _params = new List<SqlParameter>();
                        _params.Add(new SqlParameter("@ID", row.Id));
                        res.AddReturnedValue(await dbSql.ExecuteNoneQueryAsync("sp_ReceptionNaghd_DeleteRow", _params, tranName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbSql.DisposeAsync();
            }
            return res;
        }
        #endregion
    }
}
