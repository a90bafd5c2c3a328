/*
 * Reads and writes reception check rows through stored procedures and turns each reader row into a
 * WebReceptionCheck, which ReceptionCheckMapper then maps to ReceptionCheckBusiness. Each instance
 * registers itself in a static dictionary keyed by its context guid, and GetInstance looks it up
 * by that guid. Every database method gets a context from DatabaseContext using the transaction
 * name. It disposes that context only when the name is null or empty. Read methods log errors and
 * rethrow them, while save and status methods log errors and return them inside
 * ReturnedSaveFuncInfo. The row loader also resolves each row's master guid through the
 * ReceptionVersion5PersistenceRepository registered under the same context guid.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Entities;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Reception
{
    public class ReceptionCheckVersion5PersistenceRepository : IReceptionCheckRepository
    {
        /// <summary>
        /// Source of database contexts for every method here; set once by the constructor and
        /// exposed through Context and ContextGuid.
        /// </summary>
        protected ContextHolder DatabaseContext { get; private set; }
        public WebContextHolder Context => DatabaseContext.Context;
        public string ContextGuid => Context.Guid;
        /// <summary>
        /// Shared by every instance in the process and keyed by context guid. Because the
        /// constructor uses TryAdd, the first repository built for a guid stays registered, and
        /// later ones with the same guid are not stored.
        /// </summary>
        static ConcurrentDictionary<string, ReceptionCheckVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, ReceptionCheckVersion5PersistenceRepository>();
        public ReceptionCheckVersion5PersistenceRepository(ContextHolder dbContext)
        {
            // Registration happens before DatabaseContext is assigned, so a lookup on another
            // thread could briefly see an instance whose DatabaseContext is still null.
            _instance.TryAdd(dbContext.Context.Guid, this);
            DatabaseContext = dbContext;
        }
        /// <summary>
        /// Returns null when no repository has been constructed for the guid. A null guid makes
        /// TryGetValue throw ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static ReceptionCheckVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            ReceptionCheckVersion5PersistenceRepository rp = null;
            try
            {
                _instance.TryGetValue(contextGuid, out rp);
                return rp;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public IItemAsyncMapper<JallaLio.Entities.Details.ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase { get; }

        public IItemAsyncMapper<ReceptionCheckBusiness, JallaLio.Entities.Details.ReceptionCheck> MapToDatabase { get; }

        /// <summary>
        /// Runs sp_ReceptionCheck_NextPoshtNomre with no parameters and returns the scalar as text.
        /// When the procedure yields null, the result is the empty string.
        /// </summary>
        public async Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            var res = "";
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var data = await context.ExecuteScalarAsync<object>("sp_ReceptionCheck_NextPoshtNomre", null, tranName);
                if (data != null)
                {
                    res = data.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context fetched for a named transaction is left open here; only a context
                // obtained without a transaction name is disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Loads every row from sp_ReceptionCheck_GetAll, or only the rows of one status when
        /// status has a value, and then maps the whole list to business objects.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(ENUMCheck? status, CancellationToken token, string tranName)
        {
            var tmpChecks = new List<WebReceptionCheck>();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter>();

                if (status.HasValue)
                {
                    // The enum is sent as a short, matching the smallint unboxing in
                    // LoadReceptionCheckAsync. A null status adds no parameter at all.
                    parameters.Add(new SqlParameter("@CheckStatus", (short)status.Value));
                }

                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_GetAll", parameters, tranName))
                {
                    while (await dr.ReadAsync())
                    {
                        tmpChecks.Add(await LoadReceptionCheckAsync(dr, token, tranName));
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
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            // Mapping runs after the finally block, so by this point the context may already be
            // disposed; it uses only the rows already loaded into tmpChecks.
            var data = await ReceptionCheckMapper.Instance.MapListAsync(ContextGuid, tmpChecks, null, tranName, token);
            return data;
        }
        public async Task<IEnumerable<ReceptionCheckBusiness>> GetAllAsync(string number, ENUMCheck? status, CancellationToken token, string tranName)
        {
            var tmpChecks = new List<WebReceptionCheck>();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter> { new SqlParameter("@number", number) };

                if (status.HasValue)
                {
                    parameters.Add(new SqlParameter("@st", (short)status.Value));
                }

                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_GetByNumber", parameters, tranName))
                {
                    while (await dr.ReadAsync())
                    {
                        tmpChecks.Add(await LoadReceptionCheckAsync(dr, token, tranName));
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
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            var data = await ReceptionCheckMapper.Instance.MapListAsync(ContextGuid, tmpChecks, null, tranName, token);

            return data;
        }
        /// <summary>
        /// Copies one current reader row into a new model, skipping DBNull columns so those
        /// properties keep their defaults. It then asks the reception repository to turn SanadId
        /// into MasterGuid inside the same transaction, while the reader is still open.
        /// </summary>
        private async Task<WebReceptionCheck> LoadReceptionCheckAsync(DbDataReader dr, CancellationToken token, string tranName)
        {
            var model = new WebReceptionCheck();
            try
            {
                // Each cast unboxes the column's exact runtime type: ID must arrive as int and
                // Price as decimal. Any other stored type throws InvalidCastException, which is
                // logged and rethrown.
                if (dr["ID"] != DBNull.Value) model.Id = (int)dr["ID"];
                if (dr["IDSanad"] != DBNull.Value) model.SanadId = (int)dr["IDSanad"];
                if (dr["Aval2re"] != DBNull.Value) model.Aval2re = (bool)dr["Aval2re"];
                if (dr["Number"] != DBNull.Value) model.Number = dr["Number"].ToString();
                if (dr["BankName"] != DBNull.Value) model.BankName = dr["BankName"].ToString();
                if (dr["Price"] != DBNull.Value) model.Price = (decimal)dr["Price"];
                if (dr["Personal"] != DBNull.Value) model.Personal = (bool)dr["Personal"];
                if (dr["Date"] != DBNull.Value) model.Date = (DateTime)dr["Date"];
                // Unboxed as short first and only then converted to ENUMCheck, so the Status
                // column must come back as a smallint.
                if (dr["Status"] != DBNull.Value) model.Status = (ENUMCheck)(short)dr["Status"];
                if (dr["HesabNum"] != DBNull.Value) model.HesabNum = dr["HesabNum"].ToString();
                if (dr["PoshtNomreh"] != DBNull.Value) model.PoshtNomreh = dr["PoshtNomreh"].ToString().ParseToLong(0);
                if (dr["DESCRIPTION"] != DBNull.Value) model.Description = dr["DESCRIPTION"].ToString();
                if (dr["Modified"] != DBNull.Value) model.Modified = (DateTime)dr["Modified"];
                if (dr["GUID"] != DBNull.Value) model.Guid = (Guid)dr["GUID"];
                if (dr["A2reReceptionDate"] != DBNull.Value) model.A2re_ReceptionDate = (DateTime)dr["A2reReceptionDate"];
                if (dr["A2reTafsilGuid"] != DBNull.Value) model.A2re_PardazandeTafsilGuid = (Guid)dr["A2reTafsilGuid"];
                if (dr["A2reMoeinGuid"] != DBNull.Value) model.A2re_PardazandeMoeinGuid = (Guid)dr["A2reMoeinGuid"];
                if (dr["DebitTafsilGuid"] != DBNull.Value) model.DebitTafsilGuid = (Guid)dr["DebitTafsilGuid"];
                if (dr["DebitMoeinGuid"] != DBNull.Value) model.DebitMoeinGuid = (Guid)dr["DebitMoeinGuid"];
                // If SanadId was DBNull, the lookup below still runs, using whatever default value
                // the model holds for SanadId.
                var repository = ReceptionVersion5PersistenceRepository.GetInstance(ContextGuid);
                model.MasterGuid = await repository.Id_To_GuidAsync(model.SanadId, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return model;
        }

        /// <summary>
        /// Returns the raw WebReceptionCheck models, not business objects, for every row whose
        /// IDSanad equals sanadId. If nothing matches, the list is empty.
        /// </summary>
        public async Task<List<WebReceptionCheck>> GetAllChecksAsync(int sanadId, CancellationToken token, string tranName = "")
        {
            List<WebReceptionCheck> list = new List<WebReceptionCheck>();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter> { new SqlParameter("@ID", sanadId) };
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRowsWithIDSanad", parameters, tranName))
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(await LoadReceptionCheckAsync(dr, token, tranName));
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
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return list;
        }

        /// <summary>
        /// Returns null when sp_ReceptionCheck_SelectRow yields no row for the id; only the first
        /// row is read.
        /// </summary>
        public async Task<WebReceptionCheck> GetAsync(int id, CancellationToken token, string tranName = "")
        {
            WebReceptionCheck? res = null;
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter> { new SqlParameter("@ID", id) };
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRow", parameters, tranName))
                {
                    if (await dr.ReadAsync())
                    {
                        res = await LoadReceptionCheckAsync(dr, token, tranName);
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
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Converts the guid to an id first and then reads the row through
        /// sp_ReceptionCheck_SelectRow.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // Starts as an empty model rather than null, so an unknown guid still produces a
            // mapped object built from default values.
            WebReceptionCheck? res = new WebReceptionCheck();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                // Guid_To_IdAsync gets its own context for the same transaction name; for an
                // unknown guid it returns 0, which is what gets sent as @ID.
                var parameters = new List<SqlParameter> { new SqlParameter("@ID", await Guid_To_IdAsync(guid, tranName)) };
                using (var dr = await context.ExecuteReaderAsync("sp_ReceptionCheck_SelectRow", parameters, tranName))
                {
                    if (await dr.ReadAsync())
                    {
                        res = await LoadReceptionCheckAsync(dr, token, tranName);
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
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return await ReceptionCheckMapper.Instance.MapAsync(ContextGuid, res, null, tranName, token);
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// Returns an empty result without touching the database when items is null or empty.
        /// Otherwise it loads the master reception by guid, or creates one with defaults, and then
        /// delegates to the per-item save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfo();
            if (items?.Any() != true)
            {
                return result;
            }
            try
            {
                var masterRow = await ReceptionBusiness.GetAsync(ContextGuid, masterGuid, returnNullIfNotExists: true, token: token, tranName: tranName);
                if (masterRow == null)
                {
                    // The new master is generated with an empty transaction name rather than
                    // tranName.
                    masterRow = await ReceptionBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, masterGuid: masterGuid, token: token, tranName: "");
                }
                // Only the first item is checked. When it carries an A2re_PardazandeTafsilGuid,
                // the master's tafsil is set to Guid.Empty and its moein to CLSMoein15.
                if (items?.FirstOrDefault()?.A2re_PardazandeTafsilGuid != null)
                {
                    await masterRow.SetTafsilGuidAsync(Guid.Empty, EnSystem.Accounting, token, tranName);
                    masterRow.MoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein15;
                }
                // Passes null for masterId, so @IDSanad is never sent from this path. Any
                // exception is stored in the result instead of being thrown.
                result.AddReturnedValue(await SaveAsync(items, masterRow, null, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            return result;
        }
        /// <summary>
        /// Sends the guid and the status, as a short, to sp_ViewCheckM_UpdateServerStatus. Failures
        /// are logged and returned in the result rather than rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient serverStatus, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter> {
                new SqlParameter("@Guid", guid),
                new SqlParameter("@st", (short)serverStatus)
                };
                await context.ExecuteNoneQueryAsync("sp_ViewCheckM_UpdateServerStatus", parameters, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return res;
        }
        /// <summary>
        /// Calls sp_ReceptionCheck_Save once per item on one shared context. An exception ends the
        /// loop after the items already sent, and it is returned in the result instead of being
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, ReceptionBusiness master, int? masterId, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                foreach (var item in items)
                {

                    var parameters = new List<SqlParameter> {
                    new SqlParameter("@Number", item.Number),
                    new SqlParameter("@BankName", item.BankName),
                    new SqlParameter("@Price", item.Price),
                    new SqlParameter("@Personal", item.Personal),
                    new SqlParameter("@Date", item.Date),
                    new SqlParameter("@HesabNum", item.HesabNum),
                    new SqlParameter("@PoshtNomreh", item.PoshtNomreh),
                    new SqlParameter("@Description", item.Description),
                    new SqlParameter("@CreditMoeinGuid", master.MoeinGuid),
                    new SqlParameter("@DebitMoeinGuid", LocalSettingBusiness.GetSetting(ContextGuid, CancellationToken.None).CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception),
                    new SqlParameter("@DebitTafsilGuid", LocalSettingBusiness.GetSetting(ContextGuid, CancellationToken.None).CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception),
                    new SqlParameter("@Aval2re", item.Aval2re),
                    new SqlParameter("@GUID", item.Guid),
                    new SqlParameter("@CashierGuid", master.UserGuid)
                };
                    // @CreditTafsilGuid is left out when the master's tafsil is Guid.Empty, which
                    // is what the guid-based SaveAsync requests when the first item has an
                    // A2re_PardazandeTafsilGuid.
                    if (master.TafsilGuid != Guid.Empty)
                    {
                        parameters.Add(new SqlParameter("@CreditTafsilGuid", master.TafsilGuid));
                    }
                    // Optional values are only added when present, so a null masterId or null A2re
                    // fields send no parameter at all rather than a database null.
                    if (masterId != null)
                    {
                        parameters.Add(new SqlParameter("@IDSanad", masterId));
                    }
                    if (item.A2re_ReceptionDate != null)
                    {
                        parameters.Add(new SqlParameter("@A2re_ReceptionDate", item.A2re_ReceptionDate));
                    }
                    if (item.A2re_PardazandeMoeinGuid != null)
                    {
                        parameters.Add(new SqlParameter("@A2reMoeinGuid", item.A2re_PardazandeMoeinGuid));
                    }
                    if (item.A2re_PardazandeTafsilGuid != null)
                    {
                        parameters.Add(new SqlParameter("@A2reTafsilGuid", item.A2re_PardazandeTafsilGuid));
                    }
                    await context.ExecuteNoneQueryAsync("sp_ReceptionCheck_Save", parameters, tranName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Resolves a check guid to its numeric id through sp_Guid_To_Id, tagging the lookup with
        /// TableName.ReceptionCheck cast to short. The result is 0 when the procedure returns null.
        /// </summary>
        public async Task<int> Guid_To_IdAsync(Guid guid, string tranName = "")
        {
            int id = 0;
            var context = await DatabaseContext.GetContextAsync(tranName);
            try
            {
                var parameters = new List<SqlParameter> { new SqlParameter("@AsGuid", guid), new SqlParameter("@AsType", (short)TableName.ReceptionCheck) };
                var res = await context.ExecuteScalarAsync<object>("sp_Guid_To_Id", parameters, tranName);
                if (res != null)
                {
                    // The scalar is turned into text and parsed with ParseToInt rather than
                    // unboxed, so the column type returned by the procedure does not need to be
                    // int.
                    id = res.ToString().ParseToInt();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return id;
        }
    }
}
