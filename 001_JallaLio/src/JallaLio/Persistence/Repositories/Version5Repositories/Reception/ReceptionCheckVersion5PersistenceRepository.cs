/*
 * Reads reception-check rows through stored procedures and turns each row into a
 * WebReceptionCheck, which some methods then map to ReceptionCheckBusiness through
 * ReceptionCheckMapper. Each read method gets a database context from DatabaseContext using
 * tranName, runs one procedure, and builds each row with LoadReceptionCheckAsync. The method
 * disposes that context itself only when tranName is null or empty; with a named transaction the
 * context stays open for the caller. Instances register themselves by context guid in a shared
 * static dictionary so GetInstance can find them. Row loading also calls
 * ReceptionVersion5PersistenceRepository.GetInstance(ContextGuid), so that repository must already
 * exist for the same context. Every failure is logged through WebErrorLog and rethrown.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public class ReceptionCheckVersion5PersistenceRepository : IReceptionCheckRepository
    {
        /// <summary>
        /// Static registry shared by all threads, with one repository per context guid. The shown
        /// code adds entries and never removes them.
        /// </summary>
        private static ConcurrentDictionary<string, ReceptionCheckVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, ReceptionCheckVersion5PersistenceRepository>();

        protected ContextHolder DatabaseContext { get; private set; }

        public WebContextHolder Context
        {
            get
            {
                return DatabaseContext.Context;
            }
        }

        public string ContextGuid
        {
            get
            {
                return Context.Guid;
            }
        }

        public ReceptionCheckVersion5PersistenceRepository(ContextHolder dbContext)
        {
            // TryAdd does not overwrite an existing entry, so if a second instance is built for
            // the same guid, GetInstance keeps returning the first one. A null dbContext throws
            // here, before DatabaseContext is set.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }

        public static ReceptionCheckVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ReceptionCheckVersion5PersistenceRepository res = null;
            try
            {
                // An unknown guid leaves instance null, so the method returns null. A null
                // contextGuid makes the dictionary throw, and that exception is logged and
                // rethrown.
                _instance.TryGetValue(contextGuid, out ReceptionCheckVersion5PersistenceRepository instance);
                res = instance;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }

        public IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase { get; }

        public IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck> MapToDatabase { get; }

        public Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string search, CancellationToken token, ENUMCheck? status, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Looks up the check by its guid. The guid is first turned into the integer ID through
        /// Guid_To_IdAsync, using the same tranName. If no row comes back, res keeps the empty
        /// WebReceptionCheck it was created with, and that empty object is still passed to the
        /// mapper, unlike the int overload, which returns null.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            WebReceptionCheck res = new WebReceptionCheck();

            // With an empty tranName this context belongs to this call and is disposed in the
            // finally block. Otherwise it is tied to the named transaction and is left open.
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // Guid_To_IdAsync returns 0 when the scalar is null, so an unmatched guid queries
                // the procedure with ID 0.
                parameters.Add(new SqlParameter("@ID", await Guid_To_IdAsync(guid, tranName).ConfigureAwait(false)));
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRow", parameters, tranName).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                        res = await LoadReceptionCheckAsync(dr, token, tranName).ConfigureAwait(false);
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
                // Only contexts this method opened for itself are disposed. Disposing a
                // transaction's context here would close it before the caller commits.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            // Mapping runs after the finally block, so when tranName is empty it happens after
            // this method's own context has been disposed. ContextGuid tells the mapper which
            // context to work in.
            return await ReceptionCheckMapper.Instance.MapAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
        }

        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(ENUMCheck? status, CancellationToken token, string tranName)
        {
            var res = new List<WebReceptionCheck>();

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                if (status.HasValue)
                    parameters.Add(new SqlParameter("@CheckStatus", (short)status.Value));
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_GetAll", parameters, tranName).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(await LoadReceptionCheckAsync(dr, token, tranName).ConfigureAwait(false));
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
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            // The list is mapped only after all rows have been read and the reader is closed. No
            // rows give an empty list to the mapper.
            return await ReceptionCheckMapper.Instance.MapListAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Same flow as the status-only overload, but it calls a different procedure.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string number, ENUMCheck? status, CancellationToken token, string tranName)
        {
            var res = new List<WebReceptionCheck>();

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // This procedure's parameter names differ from the status-only query: @number is
                // always sent, even when number is null, and the status goes in @st.
                List<SqlParameter> parameters = new List<SqlParameter>() { new SqlParameter("@number", number)};
                if (status.HasValue)
                    parameters.Add(new SqlParameter("@st", (short)status.Value));
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_GetByNumber", parameters, tranName).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(await LoadReceptionCheckAsync(dr, token, tranName).ConfigureAwait(false));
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
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return await ReceptionCheckMapper.Instance.MapListAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the row the reader is positioned on into a new WebReceptionCheck, so callers must
        /// call it only after ReadAsync returns true. A column is copied only when it is not
        /// DBNull; otherwise the property keeps its default. The casts are direct unboxing, so each
        /// column's database type must match exactly (ID int, Price decimal, Date DateTime, GUID
        /// uniqueidentifier). A mismatch throws InvalidCastException, which is logged and rethrown.
        /// </summary>
        private async Task<WebReceptionCheck> LoadReceptionCheckAsync(DbDataReader dr, CancellationToken token, string tranName)
        {
            WebReceptionCheck resCheck = new WebReceptionCheck();
            try
            {
                if (dr["ID"] != DBNull.Value)
                    resCheck.Id = (int)dr["ID"];
                if (dr["IDSanad"] != DBNull.Value)
                    resCheck.SanadId = (int)dr["IDSanad"];
                if (dr["Aval2re"] != DBNull.Value)
                    resCheck.Aval2re = (bool)dr["Aval2re"];
                if (dr["Number"] != DBNull.Value)
                    resCheck.Number = dr["Number"].ToString();
                if (dr["BankName"] != DBNull.Value)
                    resCheck.BankName = dr["BankName"].ToString();
                if (dr["Price"] != DBNull.Value)
                    resCheck.Price = (decimal)dr["Price"];
                if (dr["Personal"] != DBNull.Value)
                    resCheck.Personal = (bool)dr["Personal"];
                if (dr["Date"] != DBNull.Value)
                    resCheck.Date = (DateTime)dr["Date"];
                // Status is unboxed as a short first and then converted, so the read works
                // whatever the underlying type of ENUMCheck is. This requires the column to hold a
                // short.
                if (dr["Status"] != DBNull.Value)
                    resCheck.Status = (ENUMCheck)(short)dr["Status"];
                if (dr["HesabNum"] != DBNull.Value)
                    resCheck.HesabNum = dr["HesabNum"].ToString();
                // PoshtNomreh goes through ToString before parsing, so a stored string and a
                // stored number both end up as a long.
                if (dr["PoshtNomreh"] != DBNull.Value)
                    resCheck.PoshtNomreh = dr["PoshtNomreh"].ToString().ParseToLong();
                if (dr["DESCRIPTION"] != DBNull.Value)
                    resCheck.Description = dr["DESCRIPTION"].ToString();
                if (dr["Modified"] != DBNull.Value)
                    resCheck.Modified = (DateTime)dr["Modified"];
                if (dr["GUID"] != DBNull.Value)
                    resCheck.Guid = (Guid)dr["GUID"];
                if (dr["A2reReceptionDate"] != DBNull.Value)
                    resCheck.A2re_ReceptionDate = (DateTime)dr["A2reReceptionDate"];
                if (dr["A2reTafsilGuid"] != DBNull.Value)
                    resCheck.A2re_PardazandeTafsilGuid = (Guid)dr["A2reTafsilGuid"];
                if (dr["A2reMoeinGuid"] != DBNull.Value)
                    resCheck.A2re_PardazandeMoeinGuid = (Guid)dr["A2reMoeinGuid"];
                if (dr["DebitTafsilGuid"] != DBNull.Value)
                    resCheck.DebitTafsilGuid = (Guid)dr["DebitTafsilGuid"];
                if (dr["DebitMoeinGuid"] != DBNull.Value)
                    resCheck.DebitMoeinGuid = (Guid)dr["DebitMoeinGuid"];
                // Resolves the parent's guid from SanadId with one extra lookup per row, made
                // while the reader is still open. If IDSanad was null, SanadId keeps its default
                // and that value is looked up. If no ReceptionVersion5PersistenceRepository is
                // registered for ContextGuid, GetInstance returns null and this line throws.
                resCheck.MasterGuid = await ReceptionVersion5PersistenceRepository.GetInstance(ContextGuid).Id_To_GuidAsync(resCheck.SanadId, token, tranName).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return resCheck;
        }

        /// <summary>
        /// Returns all checks belonging to one sanad as unmapped WebReceptionCheck objects, or an
        /// empty list when there are none. The default tranName of "" makes the method open and
        /// dispose its own context.
        /// </summary>
        public async Task<List<WebReceptionCheck>> GetAllChecksAsync(int sanadId, CancellationToken token, string tranName = "")
        {
            var res = new List<WebReceptionCheck>();
            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // Here @ID carries the sanad id, not a check id.
                parameters.Add(new SqlParameter("@ID", sanadId));
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRowsWithIDSanad", parameters, tranName).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(await LoadReceptionCheckAsync(dr, token, tranName).ConfigureAwait(false));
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
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Reads one check by integer ID without mapping it. Returns null when no row matches.
        /// </summary>
        public async Task<WebReceptionCheck> GetAsync(int id, CancellationToken token, string tranName = "")
        {
            WebReceptionCheck res = null;

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@ID", id));
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRow", parameters, tranName).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                        res = await LoadReceptionCheckAsync(dr, token, tranName).ConfigureAwait(false);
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
                    await context.DisposeAsync().ConfigureAwait(false);
            }

            return res;
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// tryCount is not used; the call goes to the overload without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(MasterGuid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<ReceptionCheckBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Turns a guid into its integer ID through sp_Guid_To_Id, passing the fixed type code 49
        /// alongside it. Returns 0 when the procedure yields null. The scalar is converted through
        /// its string form, so any numeric type the procedure returns is accepted.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, string tranName = "")
        {
            int id = 0;

            var context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@AsGuid", guid));
                parameters.Add(new SqlParameter("@AsType", (short)49));
                object scalar = await context.ExecuteScalarAsync<object>("sp_Guid_To_Id", parameters, tranName, default, 30, "Guid_To_IdAsync", "ReceptionCheckVersion5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if (scalar != null)
                    id = scalar.ToString().ParseToInt();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return id;
        }

        public Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReceptionCheckBusiness> GetAsync(string number, CancellationToken token, ENUMCheck? status, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// tryCount is not used; the call goes to the overload without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, Guid MasterGuid, short tryCount, CancellationToken token, string tranName) => SaveAsync(items, MasterGuid, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, Guid MasterGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
    }
}
