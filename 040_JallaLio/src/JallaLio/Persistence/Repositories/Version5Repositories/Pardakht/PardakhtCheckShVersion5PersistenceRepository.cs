/*
 * Reads and writes cheque rows through stored procedures on contexts taken from a ContextHolder.
 * LoadData turns each reader row into a WebPardakhtCheckSh, and the business-facing methods then
 * map those rows to PardakhtCheckShBusiness through PardakhtCheckShMapper. Every database method
 * gets a context for tranName and disposes it only when tranName is null or empty, so a caller
 * working inside a named transaction keeps that context open. Saving a business list can first
 * fill A2re_MoeinGuid on the first item from its tafsil group. The list is then mapped and each
 * cheque is saved one by one, choosing insert or update by looking the row up by guid. Read
 * methods log and rethrow errors, while save and status methods log them and hand them back in
 * ReturnedSaveFuncInfo.
 */
using JallaLio.Entities.Details;
using JallaLio.Persistence.Repositories.Version5Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    /// <summary>
    /// Each instance is bound to the single ContextHolder given at construction and registers
    /// itself so GetInstance can find it later by that holder's context guid.
    /// </summary>
    public class PardakhtCheckShVersion5PersistenceRepository : Core.Repository.IPardakhtCheckShRepository, IPersistenceMasterRepository<PardakhtCheckShBusiness>, IDisposable
    {
        /// <summary>
        /// Assigned once in the constructor and used by every method to obtain a context for a
        /// transaction name.
        /// </summary>
        protected ContextHolder? DbContext { get; private set; }
        /// <summary>
        /// Shared by all instances, keyed by context guid; because entries are added with TryAdd,
        /// the first instance registered for a guid stays registered and later ones for the same
        /// guid are not stored.
        /// </summary>
        static private ConcurrentDictionary<string, PardakhtCheckShVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtCheckShVersion5PersistenceRepository>();
        /// <summary>
        /// Dereferences DbContext, so it depends on the constructor having set it.
        /// </summary>
        public WebContextHolder Context
        {
            get { return DbContext.Context; }
        }

        /// <summary>
        /// This guid keys the registry and is passed to the mapper, local settings and tafsil
        /// lookups so they resolve data for the same context.
        /// </summary>
        public string ContextGuid { get { return Context.Guid; } }

        public PardakhtCheckShVersion5PersistenceRepository(ContextHolder dbContext)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Registration happens before DbContext is assigned; a null dbContext fails
                    // here, so nothing is stored. A duplicate guid makes TryAdd return false, and
                    // this instance then works but cannot be reached through GetInstance.
                    _instance.TryAdd(dbContext.Context.Guid, this);
                    this.DbContext = dbContext;
                }
                catch (System.Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no repository was registered for the guid; a null key makes
        /// ConcurrentDictionary throw, and that exception is logged and rethrown.
        /// </summary>
        public static PardakhtCheckShVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtCheckShVersion5PersistenceRepository res = null;
            try
            {
                _instance.TryGetValue(contextGuid, out PardakhtCheckShVersion5PersistenceRepository obj);
                res = obj;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return res;
        }


        public IItemAsyncMapper<PardakhtCheckSh, PardakhtCheckShBusiness> MapFromDatabase { get; }

        public IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckSh> MapToDatabase { get; }
        /// <summary>
        /// Loads all rows that the procedure returns for the given guid and number, then maps them
        /// to business objects.
        /// </summary>
        public async Task<List<PardakhtCheckShBusiness>> GetAllAsync(System.Guid guid, string number, string tranName)
        {
            List<WebPardakhtCheckSh> res = new List<WebPardakhtCheckSh>();
            // The context is obtained outside the try so the finally block can dispose it; if
            // obtaining it fails there is nothing to dispose.
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                var condition = new List<SqlParameter>()
                {
                  new SqlParameter("@Guid",guid)
                  ,new SqlParameter("@number",number??"")
                  };
                using (var dr = await cntx.ExecuteReaderAsync(sql: "sp_PardakhtCheckSH_GetAllByNumber",
                                                  parameterValue: condition,
                                                  tranName: tranName,
                                                  commandType: CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        res.Add(LoadData(dr));
                    }
                    dr.Close();
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                // Only contexts opened for this call (no transaction name) are disposed; a named
                // transaction's context must stay open for the caller's later commands and commit.
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            // Mapping runs after the finally block, so for a call without a transaction the
            // database context is already disposed; the mapper receives tranName to do its own
            // lookups.
            return await PardakhtCheckShMapper.Instance.MapListAsync(this.ContextGuid, res, tranName: tranName);
        }

        public Task<List<PardakhtCheckShBusiness>> GetAllAsync(string search, System.Threading.CancellationToken token, short? Status, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the enum as a short through the procedure; failures are not thrown but returned
        /// inside the result, so callers must check it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(System.Guid guid, ServerStatusForClient serverStatus, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                var parms = new List<SqlParameter>()
                {
                  new SqlParameter("@Guid",guid)
                  ,new SqlParameter("@st",(short)serverStatus)
                  };
                await cntx.ExecuteNoneQueryAsync(storProcName: "sp_ViewCheckSh_UpdateServerStatus",
                                                                       parameterValue: parms,
                                                                       tranName: tranName);
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Resolves the guid to an integer id first, then reads the single row by that id and maps
        /// it; when no row is found the mapper is given null.
        /// </summary>
        public async Task<PardakhtCheckShBusiness> GetAsync(System.Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            WebPardakhtCheckSh res = null;
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                // Guid_To_IdAsync acquires its own context for the same tranName, and disposes it
                // itself when tranName is empty. An unknown guid yields id 0.
                var id = await Guid_To_IdAsync(guid, tranName);
                var condition = new List<SqlParameter>() { new SqlParameter("@ID", id) };
                using (var dr = await cntx.ExecuteReaderAsync(sql: "sp_PardakhtCheckSH_SelectRow",
                                                  parameterValue: condition,
                                                  tranName: tranName,
                                                  commandType: CommandType.StoredProcedure, token: token))
                {
                    // Only the first row is read; any further rows returned by the procedure are
                    // ignored.
                    if (await dr.ReadAsync())
                    {
                        res = LoadData(dr);
                    }
                    dr.Close();
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return await PardakhtCheckShMapper.Instance.MapAsync(this.ContextGuid, res, tranName: tranName, token: token);
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so absent values keep whatever a new
        /// WebPardakhtCheckSh already holds. The casts unbox directly, so a column whose database
        /// type differs (for example ID not int or Statuse not smallint) throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private WebPardakhtCheckSh LoadData(DbDataReader dr)
        {
            WebPardakhtCheckSh res = new WebPardakhtCheckSh();
            try
            {
                if (dr["ID"] != DBNull.Value)
                {
                    res.Id = (int)dr["ID"];
                }

                if (dr["IDSanad"] != DBNull.Value)
                {
                    res.IDSanad = (int)dr["IDSanad"];
                }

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
                    res.BankTafsilGuid = (System.Guid)dr["BankTafsilGuid"];
                }
                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    res.CreditMoeinGuid = (System.Guid)dr["CreditMoeinGuid"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    res.Price = (decimal)dr["Price"];
                }

                // The column is spelled Statuse in the result set but fills the Status property.
                if (dr["Statuse"] != DBNull.Value)
                {
                    res.Status = (short)dr["Statuse"];
                }

                if (dr["DateSarresid"] != DBNull.Value)
                {
                    res.DateSaresid = (System.DateTime)dr["DateSarresid"];
                }

                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    res.Description = dr["DESCRIPTION"].ToString();
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    res.Modified = (System.DateTime)dr["Modified"];
                }

                if (dr["GUID"] != DBNull.Value)
                {
                    res.Guid = (System.Guid)dr["GUID"];
                }

                if (dr["PardakhtDate"] != DBNull.Value)
                {
                    res.PardakhtDate = (System.DateTime)dr["PardakhtDate"];
                }

                if (dr["MasterGuid"] != DBNull.Value)
                {
                    res.MasterGuid = (System.Guid)dr["MasterGuid"];
                }
                // The same two Girandeh columns land in different properties depending on Aval2re,
                // which is why Aval2re must be read earlier in this method. For example, a row
                // with Aval2re = 1 fills A2re_TafsilGuid and A2re_MoeinGuid, while Aval2re = 0
                // fills DebitTafsilGuid and DebitMoeinGuid. A null Aval2re column leaves the
                // branch to the object's initial value.
                if (res.Aval2re)
                {
                    if (dr["GirandehTafsilGuid"] != DBNull.Value)
                    {
                        res.A2re_TafsilGuid = (System.Guid)dr["GirandehTafsilGuid"];
                    }

                    if (dr["GirandehMoeinGuid"] != DBNull.Value)
                    {
                        res.A2re_MoeinGuid = (System.Guid)dr["GirandehMoeinGuid"];
                    }
                }
                else
                {
                    if (dr["GirandehTafsilGuid"] != DBNull.Value)
                    {
                        res.DebitTafsilGuid = (System.Guid)dr["GirandehTafsilGuid"];
                    }

                    if (dr["GirandehMoeinGuid"] != DBNull.Value)
                    {
                        res.DebitMoeinGuid = (System.Guid)dr["GirandehMoeinGuid"];
                    }
                }

                // These two columns are copied whatever the Aval2re value; note that
                // DebitA2reTafsiGuid is the property name as it stands.
                if (dr["A2reDebitMoeinGuid"] != DBNull.Value)
                {
                    res.DebitA2reMoeinGuid = (System.Guid)dr["A2reDebitMoeinGuid"];
                }

                if (dr["A2reDebitTafsilGuid"] != DBNull.Value)
                {
                    res.DebitA2reTafsiGuid = (System.Guid)dr["A2reDebitTafsilGuid"];
                }

            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return res;
        }
        /// <summary>
        /// Same procedure as the guid-based GetAsync but keyed directly by id, and it returns the
        /// raw row without mapping; null when no row exists.
        /// </summary>
        public async Task<WebPardakhtCheckSh> GetAsync(int id, string connectionString, string tranName = "")
        {
            WebPardakhtCheckSh res = null;
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                var condition = new List<SqlParameter>() { new SqlParameter("@ID", id) };
                using (var dr = await cntx.ExecuteReaderAsync(sql: "sp_PardakhtCheckSH_SelectRow",
                                                  parameterValue: condition,
                                                  tranName: tranName,
                                                  commandType: CommandType.StoredProcedure))
                {
                    if (await dr.ReadAsync())
                    {
                        res = LoadData(dr);
                    }
                    dr.Close();
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return res;
        }
        public async Task<List<WebPardakhtCheckSh>> GetAllWithSanadIdAsync(int sanadId, string tranName = "")
        {
            List<WebPardakhtCheckSh> list = new List<WebPardakhtCheckSh>();
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                var condition = new List<SqlParameter>() { new SqlParameter("@ID", sanadId) };
                using (var dr = await cntx.ExecuteReaderAsync(sql: "sp_PardakhtCheckSH_SelectWithIDSanad",
                                                  parameterValue: condition,
                                                  tranName: tranName,
                                                  commandType: CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadData(dr));
                    }
                    dr.Close();
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return list;
        }

        /// <summary>
        /// Stamps every cheque with pardakhtId (null included, which clears IDSanad) before saving,
        /// all under the same tranName. It stops at the first failed save, so cheques already
        /// written remain unless the caller's transaction is rolled back. An empty list returns an
        /// empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebPardakhtCheckSh> item, int? pardakhtId, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (WebPardakhtCheckSh chequ in item)
                {
                    chequ.IDSanad = pardakhtId;
                    res.AddReturnedValue(await SaveAsync(chequ, tranName));
                    if (res.HasError)
                        return res;
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            return res;
        }
        /// <summary>
        /// Acquires its context first, then checks whether a row with the item's guid exists to
        /// decide between the insert and update procedures.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebPardakhtCheckSh item, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var cntx = await this.DbContext.GetContextAsync(tranName);
            try
            {
                // This lookup runs through the guid-to-id conversion and a row read, each
                // acquiring its own context for tranName.
                PardakhtCheckShBusiness db = await this.GetAsync(item.Guid, default(System.Threading.CancellationToken), tranName: tranName);
                string storeProcName = "";
                // Mutates the caller's item: a cheque with Aval2re set and no debit Moein gets
                // MoeinCoding.CLSMoein15 before parameters are built.
                if (item.Aval2re == true && item.DebitMoeinGuid == Guid.Empty)
                    item.DebitMoeinGuid = MoeinCoding.CLSMoein15;
                var parms = new List<SqlParameter>()
                             {
                                 new SqlParameter("@Number",item.Number),
                                 new SqlParameter("@BankTafsilGuid",item.BankTafsilGuid),
                                 new SqlParameter("@Price",item.Price),
                                 new SqlParameter("@DateSarresid",item.DateSaresid),
                                 new SqlParameter("@PardakhtDate",item.PardakhtDate),
                                 new SqlParameter("@DebitMoeinGuid",item.DebitMoeinGuid),
                                 new SqlParameter("@DebitTafsilGuid",item.DebitTafsilGuid),
                                 new SqlParameter("@CreditMoeinGuid",LocalSettingBusiness.GetSetting(this.ContextGuid, default(System.Threading.CancellationToken)).CodeSetting.CheckSHCoding.Debit_MoeinGuid_Pardakht),
                                 new SqlParameter("@CreditTafsilGuid",LocalSettingBusiness.GetSetting(this.ContextGuid, default(System.Threading.CancellationToken)).CodeSetting.CheckSHCoding.Debit_TafsilGuid_Pardakht)
                             };
                // The A2re parameters are added only when set, so a null value is omitted rather
                // than sent as a database null.
                if (item.A2re_MoeinGuid.HasValue)
                {
                    parms.Add(new SqlParameter("@A2reMoeinGuid", item.A2re_MoeinGuid));
                }
                if (item.A2re_TafsilGuid.HasValue)
                {
                    parms.Add(new SqlParameter("@A2reTafsilGuid", item.A2re_TafsilGuid));
                }
                // No existing row means insert, which alone passes IDSanad (when set) and Aval2re;
                // the update branch passes neither, so neither is sent to the update procedure.
                if (db == null)
                {
                    parms.Add(new SqlParameter("@GUID", item.Guid));
                    if (item.IDSanad.HasValue)
                    {
                        parms.Add(new SqlParameter("@IDSanad", item.IDSanad));
                    }
                    parms.Add(new SqlParameter("@Aval2re", item.Aval2re));
                    storeProcName = "[sp_PardakhtCheckSH_Insert]";
                }
                else
                {
                    parms.Add(new SqlParameter("@Guid", item.Guid));
                    storeProcName = "[sp_PardakhtCheckSH_Update]";
                }

                // Any failure here, including from the preceding lookup, is captured in ret rather
                // than thrown.
                await cntx.ExecuteNoneQueryAsync(storeProcName, parameterValue: parms
                                       , tranName: tranName);
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Releases nothing; the registry entry and DbContext are left as they are.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// A null or empty sequence returns an empty result without touching the database. Only the
        /// first item is enriched; the whole sequence is then mapped to WebPardakhtCheckSh and
        /// saved through the list overload.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckShBusiness>? items, System.Guid masterGuid,
                                                          short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (items == null || !items.Any())
                    return res;
                var item = items.FirstOrDefault();
                // When A2re_MoeinGuid is missing or Guid.Empty but a tafsil guid exists, the Moein
                // comes from that tafsil's group, MoeinPardakhtGuid. A missing tafsil or group
                // throws, and the exception is caught below and returned in the result.
                if (!item.A2re_MoeinGuid.HasValue || item.A2re_MoeinGuid.Value.Equals(Guid.Empty))
                {
                    if (item.A2re_TafsilGuid.HasValue)
                    {
                        // The tafsil lookup is made with an empty transaction name, while the
                        // group lookup that follows uses tranName.
                        var tafsil = await TafsilBusiness.GetAsync(this.ContextGuid, default(EnSystem), item.A2re_TafsilGuid.Value, "", token);
                        if (tafsil == null)
                            throw new NullReferenceException("Tafsil is null!!");
                        var tafsilGroup = await tafsil.GetTafsilGroupAsync(token, tranName: tranName);
                        if (tafsilGroup == null)
                            throw new NullReferenceException("tafsilGroup is null!!");
                        item.A2re_MoeinGuid = tafsilGroup.MoeinPardakhtGuid;
                    }
                }

                // Passing default(int?) means the list overload sets IDSanad to null on every
                // cheque before saving.
                res.AddReturnedValue(await SaveAsync(await PardakhtCheckShMapper.Instance.MapListAsync(
                                                                                   this.ContextGuid,
                                                                                   items,
                                                                                   new List<WebPardakhtCheckSh>(),
                                                                                   tranName: tranName,
                                                                                   token: token)
                                                                                , default(int?), tranName: tranName));
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<List<PardakhtCheckShBusiness>> GetAllAsync(Guid MasterGuid, System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns 0 when the procedure yields no value; otherwise the scalar's text is parsed to
        /// an int with ParseToInt. Errors are logged and rethrown, and the context is disposed only
        /// outside a named transaction.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(System.Guid guid, string tranName = "")
        {
            int id = 0;
            var cntx = await DbContext.GetContextAsync(tranName);
            try
            {
                var condition = new List<SqlParameter>() { new SqlParameter("@AsGuid", guid)
                                                         ,new SqlParameter("@AsType",(short)102) };
                var scalar = await cntx.ExecuteScalarAsync<object>(sql: "sp_Guid_To_Id",
                                                           parameterValue: condition,
                                                           tranName: tranName);
                if (scalar != null)
                    id = scalar.ToString().ParseToInt();
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await cntx.DisposeAsync();
            }
            return id;
        }

        public Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
    }
}
