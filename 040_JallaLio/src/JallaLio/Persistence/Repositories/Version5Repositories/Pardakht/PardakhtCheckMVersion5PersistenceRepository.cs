/*
 * Links check rows to a parent record by its integer ID and reads them back, running each
 * operation as a stored procedure on a context that the shared ContextHolder supplies for a
 * transaction name. The constructor registers each instance in a static dictionary keyed by the
 * context's Guid, which GetInstance uses to look it up. The constructor also creates a
 * ReceptionCheckVersion5PersistenceRepository on the same holder. Saving a list inserts each check
 * and then runs the check-status update for it. Reading fetches each check's price through the
 * reception-check repository and then drops rows that repeat a GuidCheck. Save and delete failures
 * are logged and returned in a ReturnedSaveFuncInfo, while constructor and read failures are
 * logged and rethrown.
 */
using JallaLio.Entities.Details;
using JallaLio.Entities.General;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Version5Repositories.Reception;
using EntityCache.Business;
using EntityCache.Core.Classes;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Extensions.Collection;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using EntityCache.ViewModels;
using System.Linq;
using Newtonsoft.Json;

namespace  JallaLio.Persistence.Repositories.Version5Repositories.Pardakht
{
    internal class PardakhtCheckMVersion5PersistenceRepository : PersistenceMasterRepository<PardakhtCheckMBusiness, PardakhtCheckM>, Core.Repository.IPardakhtCheckMRepository
    {
        /// <summary>
        /// Used only while loading rows, to read each check's Price by its IdCheck within the same
        /// transaction name.
        /// </summary>
        private ReceptionCheckVersion5PersistenceRepository _receptionCheck;

        protected ContextHolder DbContext { get; private set; }
        public PardakhtCheckMVersion5PersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // TryAdd keeps the first registration, so a second repository built on a
                    // context with the same Guid is not stored and GetInstance keeps returning the
                    // first one.
                    _instance.TryAdd(dbContext.Context.Guid, this);
                    DbContext = dbContext;
                    _receptionCheck = new ReceptionCheckVersion5PersistenceRepository(dbContext);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, string.Empty);
                    throw;
                }
            }

        }

        /// <summary>
        /// Returns null when no repository was registered for contextGuid; a null key makes
        /// TryGetValue throw, which is logged and rethrown.
        /// </summary>
        public static PardakhtCheckMVersion5PersistenceRepository GetInstance(string contextGuid)
        {
            PardakhtCheckMVersion5PersistenceRepository res = null;

            try
            {
                _instance.TryGetValue(contextGuid, out var instance);
                res = instance;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }

            return res;
        }


        private static ConcurrentDictionary<string, PardakhtCheckMVersion5PersistenceRepository> _instance = new ConcurrentDictionary<string, PardakhtCheckMVersion5PersistenceRepository>();

        
        public override IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness> MapFromDatabase { get;}
        public override IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM> MapToDatabase { get;}

      



        /// <summary>
        /// Reads one row of the select procedure. If IDCheck is DBNull the row is returned with
        /// every field left at its default, and no reception-check lookup is made.
        /// </summary>
        private async Task<WebPardakhtCheckM> LoadPardakhtCheckMAsync(DbDataReader dr, CancellationToken token, string tranName)
        {
            var res = new WebPardakhtCheckM();
            try
            {
                if (dr["IDCheck"] != DBNull.Value)
                {
                    res.IdCheck = (int)dr["IDCheck"];
                    
                    if (dr["GuidCheck"] != DBNull.Value)
                    {
                        res.GuidCheck = (Guid)dr["GuidCheck"];

                    }

                    // This issues one more database call per row, so reading n rows costs n extra
                    // queries on the same transaction.
                    var check = await _receptionCheck.GetAsync(res.IdCheck, token, tranName);
                    res.Price = check.Price;
                    // A fresh Guid is generated on every load, so reading the same row twice
                    // yields two different Guid values.
                    res.Guid = Guid.NewGuid();

                }

            
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }

            return res;

        }


        public async Task<ReturnedSaveFuncInfo> DeleteAsync(Guid guid, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            // The context is obtained outside the try, so a failure here propagates as an
            // exception instead of being returned in the result.
            var dbContext = await DbContext.GetContextAsync(tranName);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new("@pardakhtGuid",guid)
                };

                await dbContext.ExecuteNoneQueryAsync("sp_PardakhtCheckM_DeleteRowBySanadID", param, tranName,
                    CancellationToken.None, "", CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Inserts one check under pardakhtId. Database errors are returned in the result rather
        /// than thrown, so callers must check HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebPardakhtCheckM item, int pardakhtId, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var dbContext = await DbContext.GetContextAsync(tranName);
            try
            {
                // The credit Moein and Tafsil guids sent to the insert come from the Reception
                // debit entries of the check coding setting read for this repository's
                // ContextGuid.
                var setting = LocalSettingBusiness.GetSetting(ContextGuid);
                var param = new List<SqlParameter>()
                {
                    new("@IDSanad",pardakhtId),
                    new("@GuidCheck",item.GuidCheck),
                    new ("@CreditMoeinGuid",setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception),
                    new ("@CreditTafsilGuid",setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception),

                };
                await dbContext.ExecuteNoneQueryAsync("sp_PardakhtCheckM_Insert", param, tranName,
                    CancellationToken.None, "", CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, string.Empty);

            }

            return ret;


        }

        /// <summary>
        /// Runs the check-status procedure for one GuidCheck. Callers invoke it only after that
        /// check's insert succeeded.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateCheckStatusAsync(Guid checkGuid, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {

                var dbContext = await DbContext.GetContextAsync(tranName);


                var param = new List<SqlParameter>()
                {
                    new("@GuidCheck",checkGuid),
                };

                await dbContext.ExecuteNoneQueryAsync("sp_ReceptionCheck_UpdateCheckStatus", param, tranName,
                    CancellationToken.None, "", CommandType.StoredProcedure);
            }
            catch (Exception exception)
            {
                Log.Error(exception, string.Empty);
                res.AddReturnedValue(exception);
            }

            return res;
        }

        /// <summary>
        /// An empty list saves nothing and returns an empty result. A null list throws inside the
        /// try and is returned as an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebPardakhtCheckM> item, int pardakhtId, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                
                foreach (var checkM in item)
                {
                    var saveRes = await SaveAsync(checkM, pardakhtId, tranName);
                    ret.AddReturnedValue(saveRes);
                    // Only the result of this insert is checked, so the first failed insert
                    // stops the whole list and leaves earlier cheques saved.
                    if (saveRes.HasError)
                    {
                        return ret;
                    }
                    // A failed status update is only recorded in ret, and the loop goes on. For
                    // example, with three checks whose second status update fails, all three are
                    // inserted and the error for the second one is reported.
                    ret.AddReturnedValue(await UpdateCheckStatusAsync(checkM.GuidCheck, tranName));
                    
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, string.Empty);
            }

            return ret;

        }

        

        /// <summary>
        /// The token is passed only to the per-row price lookups, while the reader itself runs with
        /// CancellationToken.None.
        /// </summary>
        public async Task<IEnumerable<WebPardakhtCheckM>> GetAllAsync(int sanadId, CancellationToken token, string tranName = "")
        {
            IEnumerable<WebPardakhtCheckM> res = new List<WebPardakhtCheckM>();
            var dbContext = await DbContext.GetContextAsync(tranName);
            try
            {
                var param = new List<SqlParameter>()
                {
                    new("@ID",sanadId)
                };

                using var dr = await dbContext.ExecuteReaderAsync("sp_PardakhtCheckM_SelectWithIDSanad", param, tranName,
                    CancellationToken.None, CommandType.StoredProcedure);

                List<WebPardakhtCheckM> list = new List<WebPardakhtCheckM>();
                while (await dr.ReadAsync())
                {
                    list.Add(await LoadPardakhtCheckMAsync(dr, token, tranName));
                }

                // The reader is closed before the result is built and before the context may be
                // disposed in finally.
                dr.Close();

                // Keeps the first row seen for each GuidCheck. For example, rows A, B, A in reader
                // order give A, B. The projection is lazy LINQ over the already filled list.
                res = list?.GroupBy(customer => customer.GuidCheck).Select(@group => @group.First());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here; with a name
                // it stays open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync();
                }
            }
            

            return res;



        }


    }
}
