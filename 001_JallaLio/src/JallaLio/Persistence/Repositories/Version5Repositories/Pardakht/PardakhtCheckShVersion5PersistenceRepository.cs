/*
 * Reads cheque payment rows from a version 5 database through stored procedures and builds one
 * WebPardakhtCheckSh per reader row in LoadData. Each instance registers itself in a static
 * dictionary keyed by its context Guid, so GetInstance can find it later from that Guid alone.
 * Every query asks DbContext for a BaseModelContext for the given tranName, and disposes it
 * afterwards only when tranName is null or empty, so a named transaction keeps its context open
 * for later calls. GetAllAsync by number and GetAsync by Guid pass the raw rows through
 * PardakhtCheckShMapper to get business objects, while the int ID and sanad lookups return the raw
 * rows. Every failure is logged through WebErrorLog and rethrown.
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
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    public class PardakhtCheckShVersion5PersistenceRepository : Core.Repository.IPardakhtCheckShRepository
    {
        /// <summary>
        /// Set once in the constructor; it supplies the per-call BaseModelContext and the Context
        /// whose Guid keys the instance dictionary.
        /// </summary>
        protected ContextHolder DbContext { get; private set; }
        public WebContextHolder Context => DbContext.Context;
        public string ContextGuid => Context.Guid;
        /// <summary>
        /// Passes this repository's DbContext and the caller's chequeGuid, token and tranName
        /// unchanged to ChequeShReport.UpdateAsync.
        /// </summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(System.Guid chequeGuid, System.Threading.CancellationToken token, string tranName = null) =>
            JallaLio.Persistence.Repositories.Accounting.Cheque.ChequeShReport.UpdateAsync(DbContext, chequeGuid, token, tranName);

        // Version 5 payments are read only: the members that write, or that read by Guid, are not supported here.
        public Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<List<PardakhtCheckShBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckShBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();

        /// <summary>
        /// The repository registers itself before DbContext is assigned; a null dbContext throws on
        /// dbContext.Context, which is logged and rethrown.
        /// </summary>
        public PardakhtCheckShVersion5PersistenceRepository(ContextHolder dbContext)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // TryAdd leaves an existing entry in place, so if two repositories are built
                    // for the same context Guid, GetInstance keeps returning the first one.
                    _instance.TryAdd(dbContext.Context.Guid, this);
                    DbContext = dbContext;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no repository was constructed for contextGuid; a null contextGuid
        /// makes TryGetValue throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static PardakhtCheckShVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtCheckShVersion5PersistenceRepository instance = null;
            try
            {
                _instance.TryGetValue(contextGuid, out PardakhtCheckShVersion5PersistenceRepository v);
                instance = v;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return instance;
        }

        /// <summary>
        /// Shared by every instance across all contexts; nothing in this class removes an entry,
        /// and Dispose does not either.
        /// </summary>
        static ConcurrentDictionary<string, PardakhtCheckShVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtCheckShVersion5PersistenceRepository>();
        /// <summary>
        /// Neither mapper property has a setter or is assigned in this class, so both stay null;
        /// mapping goes through PardakhtCheckShMapper.Instance instead.
        /// </summary>
        public IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase { get; }

        /// <summary>
        /// Looks rows up by Guid and number with sp_PardakhtCheckSH_GetAllByNumber; a null number
        /// is sent as an empty string rather than as a null parameter.
        /// </summary>
        public async Task<List<PardakhtCheckShBusiness>> GetAllAsync(Guid guid, string number,
           string tranName, CancellationToken token)
        {
            List<WebPardakhtCheckSh> listRet = new List<WebPardakhtCheckSh>();
            BaseModelContext dataContext = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> listParam = new List<SqlParameter>()
                {
                    new SqlParameter("@Guid",guid),
                    new SqlParameter("@number",number??""),
                };
                using (DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_PardakhtCheckSH_GetAllByNumber",
                    listParam, tranName,
                    timeOut: 30).ConfigureAwait(false))
                {
                    // The token is checked on each row read, not on the command itself; no rows
                    // gives an empty list, which still goes to the mapper.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        listRet.Add(LoadData(dr));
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

            // Mapping runs after the reader is closed and, without a tranName, after the context
            // is disposed, so it works only on the already loaded list; it is given
            // default(CancellationToken), not the caller's token.
            return await PardakhtCheckShMapper.Instance.MapListAsync(ContextGuid,
                listRet, null, tranName, default(CancellationToken)).ConfigureAwait(false);
        }

        public async Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            WebPardakhtCheckSh resp = null;
            BaseModelContext dataContext = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var id = await Guid_To_IdAsync(guid, tranName).ConfigureAwait(false);
                List<SqlParameter> listParam = new List<SqlParameter>()
                {
                    new SqlParameter("@ID", id)
                };
                using (DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_PardakhtCheckSH_SelectRow",
                    listParam, tranName, token,
                    timeOut: 30).ConfigureAwait(false))
                {
                    // Only the first row is read; any further rows are ignored.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        resp = LoadData(dr);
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

            return await PardakhtCheckShMapper.Instance.MapAsync(ContextGuid,
                resp, null, tranName, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the row column by column, skipping any column that is DBNull, so a NULL leaves
        /// the property at its default (false, null, Guid.Empty, 0). The casts unbox directly, so a
        /// column whose SQL type does not match exactly, for example an int instead of a smallint
        /// in Statuse, throws InvalidCastException, which is logged and rethrown. Reader column
        /// Statuse fills Status and DateSarresid fills DateSaresid.
        /// </summary>
        private WebPardakhtCheckSh LoadData(DbDataReader dr)
        {
            WebPardakhtCheckSh res = new WebPardakhtCheckSh();
            try
            {
                if (dr["Aval2re"] != DBNull.Value)
                {
                    res.Aval2re = (bool)dr["Aval2re"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    res.Number = dr["Number"].ToString();
                }

                if (dr["BankTafsilGuid"] != DBNull.Value)
                {
                    res.BankTafsilGuid = (Guid)dr["BankTafsilGuid"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    res.CreditMoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    res.Price = (decimal)dr["Price"];
                }

                if (dr["Statuse"] != DBNull.Value)
                {
                    res.Status = (short)dr["Statuse"];
                }

                if (dr["DateSarresid"] != DBNull.Value)
                {
                    res.DateSaresid = (DateTime)dr["DateSarresid"];
                }

                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    res.Description = dr["DESCRIPTION"].ToString();
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    res.Modified = (DateTime)dr["Modified"];
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    res.Guid = (Guid)dr["GUID"];
                }

                if (dr["PardakhtDate"] != DBNull.Value)
                {
                    res.PardakhtDate = (DateTime)dr["PardakhtDate"];
                }
                if (dr["MasterGuid"] != DBNull.Value)
                {
                    res.MasterGuid = (Guid)dr["MasterGuid"];
                }

                // Aval2re is read first because it decides where the two Girandeh columns go: when
                // it is true they fill A2re_TafsilGuid and A2re_MoeinGuid, otherwise
                // DebitTafsilGuid and DebitMoeinGuid, and the other pair stays Guid.Empty. A NULL
                // Aval2re counts as false, so those Guids land in the Debit pair.
                if (res.Aval2re)
                {
                    if (dr["GirandehTafsilGuid"] != DBNull.Value)
                    {
                        res.A2re_TafsilGuid = (Guid)dr["GirandehTafsilGuid"];
                    }

                    if (dr["GirandehMoeinGuid"] != DBNull.Value)
                    {
                        res.A2re_MoeinGuid = (Guid)dr["GirandehMoeinGuid"];
                    }
                }
                else
                {
                    if (dr["GirandehTafsilGuid"] != DBNull.Value)
                    {
                        res.DebitTafsilGuid = (Guid)dr["GirandehTafsilGuid"];
                    }

                    if (dr["GirandehMoeinGuid"] != DBNull.Value)
                    {
                        res.DebitMoeinGuid = (Guid)dr["GirandehMoeinGuid"];
                    }
                }

                // The A2reDebit columns are copied whatever Aval2re holds.
                if (dr["A2reDebitMoeinGuid"] != DBNull.Value)
                {
                    res.DebitA2reMoeinGuid = (Guid)dr["A2reDebitMoeinGuid"];
                }

                if (dr["A2reDebitTafsilGuid"] != DBNull.Value)
                {
                    res.DebitA2reTafsiGuid = (Guid)dr["A2reDebitTafsilGuid"];
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return res;
        }

        /// <summary>
        /// Runs the same sp_PardakhtCheckSH_SelectRow query as GetAsync by Guid, but takes the int
        /// ID directly and returns the unmapped row, or null when no row comes back.
        /// </summary>
        public async Task<WebPardakhtCheckSh> GetAsync(int id, string connectionString, string tranName, CancellationToken token)
        {
            WebPardakhtCheckSh resp = null;
            BaseModelContext dataContext = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> listParam = new List<SqlParameter>()
                {
                    new SqlParameter("@ID", id)
                };
                using (DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_PardakhtCheckSH_SelectRow",
                    listParam, tranName,
                    timeOut: 30).ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        resp = LoadData(dr);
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

            return resp;
        }

        public async Task<List<WebPardakhtCheckSh>> GetAllWithSanadIdAsync(int sanadId, string tranName, CancellationToken token)
        {
            List<WebPardakhtCheckSh> res = new List<WebPardakhtCheckSh>();
            BaseModelContext dataContext = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> listParam = new List<SqlParameter>()
                {
                    new SqlParameter("@ID", sanadId)
                };
                using (DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_PardakhtCheckSH_SelectWithIDSanad",
                    listParam, tranName,
                    timeOut: 30).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadData(dr));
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

            return res;
        }

        /// <summary>
        /// Does nothing: the instance stays in the static dictionary and DbContext is not disposed.
        /// </summary>
        public void Dispose()
        {
        }

        public async Task<int> Guid_To_IdAsync(Guid guid, string tranName = "")
        {
            int id = 0;
            BaseModelContext dataContext = await DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> param = new List<SqlParameter>
                {
                    new SqlParameter("@AsGuid", guid),
                    new SqlParameter("@AsType", (short)102)
                };
                var val = await dataContext.ExecuteScalarAsync<object>("sp_Guid_To_Id",
                    param, tranName).ConfigureAwait(false);
                if (val != null)
                {
                    id = val.ToString().ParseToInt();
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

            return id;
        }
    }
}
