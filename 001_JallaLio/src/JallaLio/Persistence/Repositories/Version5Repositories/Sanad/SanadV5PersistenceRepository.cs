/*
 * Reads accounting Sanad headers, their detail rows, and Gardesh, Rozname, Moein and Tafsil
 * reports from a SQL Server database through stored procedures. It also runs a few update, delete,
 * sort and status procedures for one database context. Most database methods get a context from
 * DatabaseContext with the caller's tranName, run a procedure, map the rows with a private Load
 * helper, log exceptions through WebErrorLog, and dispose the context in finally only when
 * tranName is null or empty. Read methods rethrow after logging, while the methods that return
 * ReturnedSaveFuncInfo put the exception into that result instead. Instances register in a static
 * dictionary keyed by context guid, which GetInstance reads and Dispose cleans up. Gardesh reports
 * run one query per Kol, Moein or Tafsil account, keep a bounded number of queries pending, and
 * merge rows as each one finishes.
 */
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Sanad;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using PacketParser;
using System.Linq;
using System.Runtime.CompilerServices;

using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using EntityCache.Business.Accounting;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Sanad
{
    /// <summary>
    /// One instance serves one ContextHolder. The ContextGuid from that holder is both the registry
    /// key and the context id handed to every business object, mapper and lookup this class
    /// creates.
    /// </summary>
    public class SanadV5PersistenceRepository : ISanadRepository
    {
        /// <summary>
        /// Registry shared by every instance in the process, keyed by context guid. The constructor
        /// uses TryAdd, so when a second repository is built for a guid that is already present,
        /// the first one stays registered and GetInstance keeps returning it. Dispose removes only
        /// entries whose value is the instance being disposed.
        /// </summary>
        private static ConcurrentDictionary<string, SanadV5PersistenceRepository> _instance = new ConcurrentDictionary<string, SanadV5PersistenceRepository>();


        /// <summary>
        /// Set once by Dispose, which makes any later Dispose call return at once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Detail repository built on the same ContextHolder. LoadDataAsync reads detail rows
        /// through it when details are requested. GetAsync(int) and IsVSanadDetailAsync instead use
        /// the detail repository registered for ContextGuid.
        /// </summary>
        private SanadDetailV5PersistenceRepository _manualArticles;
        private GardeshTafsil_ViewPersistenceRepository _autoArticles;
        private SanadDetailV5PersistenceRepository sanadDetRepo;

        /// <summary>
        /// Null-safe on Context only. After Dispose sets DatabaseContext to null, reading Context,
        /// and so ContextGuid, throws NullReferenceException.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        public WebContextHolder Context => DatabaseContext.Context;

        public ContextHolder DatabaseContext { get; private set; }


        /// <summary>
        /// Registers the instance before assigning anything else. db and db.Context must be
        /// non-null here, and the guid must not be null because ConcurrentDictionary rejects null
        /// keys; otherwise the constructor throws and nothing is registered.
        /// </summary>
        public SanadV5PersistenceRepository(ContextHolder db)
        {
            _instance.TryAdd(db.Context.Guid, this);
            DatabaseContext = db;

            _manualArticles = new SanadDetailV5PersistenceRepository(db);
            _autoArticles = new GardeshTafsil_ViewPersistenceRepository(db);
        }
        /// <summary>
        /// Returns the repository registered for the guid, or null when there is none, because
        /// TryGetValue leaves item at its default. A null contextGuid makes TryGetValue throw
        /// ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static SanadV5PersistenceRepository GetInstance(string contextGuid)
        {
            SanadV5PersistenceRepository res=null;
            try
            {
                SanadV5PersistenceRepository item;
                _instance.TryGetValue(contextGuid, out item);
                res = item;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

            return res;
        }



        public IItemAsyncMapper<Sanads, EntityCache.Business.SanadBusiness> MapFromDatabase { get; }
        public IItemAsyncMapper<EntityCache.Business.SanadBusiness, Sanads> MapToDatabase { get; }
        public bool HasStatus { get; }
        public bool HasModified { get; }


        /// <summary>
        /// Loads one Sanad by number. The header row from sp_Sanad_SelectRow_SanadNO is mapped with
        /// its details by LoadDataAsync. When no header row exists, a Sanad is rebuilt from the
        /// detail rows for that number. Returns null only when neither a header nor any detail
        /// exists. Errors are logged and rethrown.
        /// </summary>
        public async Task<EntityCache.Business.SanadBusiness> GetAsync(int sanadNo, CancellationToken token, string tranName)
        {

            EntityCache.Business.SanadBusiness res = null;

            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 74).ConfigureAwait(false);

            try
            {
              
                var sp_param = new List<SqlParameter>()
                {
                     new SqlParameter("@SanadNO", sanadNo)

                };
                string query = "sp_Sanad_SelectRow_SanadNO";

                using (DbDataReader dr =await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    // Only the first row is used; if the procedure returns several rows for one
                    // number, the rest are ignored.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res = await LoadDataAsync(dr,true,token,tranName).ConfigureAwait(false);
                   
                      
                     }

                    // Closed inside the using block, so the reader is no longer open while the
                    // fallback below awaits further queries.
                    dr.Close();

                    if (res == null)
                    {

                        // Fallback path. The details come from whatever
                        // SanadDetailV5PersistenceRepository is registered under ContextGuid, not
                        // from _manualArticles.
                        var sanaDetails=await SanadDetailV5PersistenceRepository.GetInstance(ContextGuid).GetAllSanadDetailsAsync(sanadNo,tranName,token).ConfigureAwait(false);
                        if (sanaDetails != null && sanaDetails.Any())
                        {
                            var firstSanadDetail = sanaDetails.FirstOrDefault();
                            // Header fields are copied from the first detail row. Status is forced
                            // to true and Modified to the current local time, because no stored
                            // header exists to supply them.
                            res = new EntityCache.Business.SanadBusiness(ContextGuid, firstSanadDetail.SanadNo)
                            {
                                Description = firstSanadDetail?.Description,
                                Status = true,
                                DateM = firstSanadDetail.DateM,
                                SanadSt = firstSanadDetail.SanadST,
                                Modified = DateTime.Now,
                                UserGuid = firstSanadDetail.CashierGuid

                            };
                            // When the first detail carries an AsGuid, it becomes the Sanad guid,
                            // so a rebuilt Sanad gets the same guid on every load. Otherwise a new
                            // guid is made, and it differs on each call.
                            if ((firstSanadDetail?.AsGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                res.Guid = firstSanadDetail.AsGuid;
                            }
                            else
                            {
                                res.Guid = Guid.NewGuid();
                            }
                            // ChangeStatus becomes NotChanged only when the first detail's number
                            // is non-zero and no detail has AsType VorodBazEstefade. In every
                            // other case it keeps the value the constructor set. Example: three
                            // details numbered 15 with other AsType values give NotChanged, but a
                            // single VorodBazEstefade row among them leaves the constructor's
                            // value.
                            if (firstSanadDetail.SanadNo != 0)
                            {
                                if (sanaDetails != null && !sanaDetails.Any(q => q.AsType == Document.VorodBazEstefade))
                                {
                                    res.ChangeStatus = EntityChangeSt.NotChanged;
                                }

                            }
                            

                            // The requested number overrides the first detail's SanadNo given to
                            // the constructor. All detail rows are then mapped to
                            // Sanad_DetBusiness and added under EnSystem.Acc.
                            res.SanadNo = sanadNo;
                            await res.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, sanaDetails, new List<EntityCache.Business.Sanad_DetBusiness>(),tranName, token).ConfigureAwait(false), EnSystem.Acc, false, token).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                // When tranName names a transaction, the context is left open for that
                // transaction. Without a name, the context was obtained for this call alone and is
                // released here, on success and on error alike. Every method below follows the
                // same rule.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }


            return res;
        }

        /// <summary>
        /// Reads the status of one Sanad by number. The scalar is turned into text and parsed with
        /// Utilities.ParseToShort before the enum cast, so any numeric column type works. A null or
        /// empty result leaves the default 0.
        /// </summary>
        public async Task<SanadSt> GetSanadStBySanadNoAsync(int SanadNO, CancellationToken token, string tranName)
        {
            SanadSt res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetSanadStBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 124).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                     new SqlParameter("@SanadNo", SanadNO)

                };
                string query = "sp_Sanad_GetSanadStBySanadNo";
                var dbres=await db.ExecuteScalarAsync<object>(query, sp_param, tranName, token, 30, "GetSanadStBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                // DBNull.ToString() gives an empty string, so a database NULL ends the same way as
                // no row: the result stays 0.
                if (dbres != null && !string.IsNullOrEmpty(dbres.ToString()))
                {
                    res = (SanadSt)Utilities.ParseToShort(dbres.ToString());
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetSanadStBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;
        }

        /// <summary>
        /// Overload that ignores tryCount and runs the version below once; this class does no
        /// retrying.
        /// </summary>
        public Task<int> UpdateVSanadDetailAsync(short mode, Guid guid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, CancellationToken token, string tranName) => UpdateVSanadDetailAsync(mode, guid, sanadNo, oldSanadNo, oldDateSh, cashierGuid, token, tranName);
        /// <summary>
        /// Runs SP_Sanad_Update_50_Manual with the mode, guid, new and old number, old date text
        /// and cashier, and returns the procedure's scalar. Unlike the methods that return
        /// ReturnedSaveFuncInfo, this one logs and rethrows its errors.
        /// </summary>
        public async Task<int> UpdateVSanadDetailAsync(short mode, Guid guid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, CancellationToken token, string tranName)
        {
            int res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "UpdateVSanadDetailAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 147).ConfigureAwait(false);
            try
            {


                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@ModifiedMode", mode),
                    new SqlParameter("@Guid", guid),
                    new SqlParameter("@SanadNO", sanadNo),
                    new SqlParameter("@OLDSanadNO", oldSanadNo),
                    new SqlParameter("@cashierGuid", cashierGuid),

                    new SqlParameter("@OLDDateSH", oldDateSh)

                };
                string query = $"SP_Sanad_Update_50_Manual";

                var x=await db.ExecuteScalarAsync<object>(query, sp_param, tranName, token, 30, "UpdateVSanadDetailAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                // A null scalar returns 0. A non-null scalar must be a boxed int, because (int)x
                // unboxes rather than converts; a DBNull or a decimal would throw
                // InvalidCastException here, which is then logged and rethrown.
                if(x!=null) 
                    res = (int)x;


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("UpdateVSanadDetailAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;

        }

        /// <summary>
        /// Runs SP_Sanad_Update_24_AnbarGardani with the mode cast to its short value. The result
        /// of ExecuteNoneQueryAsync, or the caught exception, is added to the returned
        /// ReturnedSaveFuncInfo. Nothing is thrown from inside the try, so callers must inspect the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateVSanadDetailAsync_AnbarGardani(OrderMode mode, Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "UpdateVSanadDetailAsync_AnbarGardani", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 178).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@ModifiedMode", (short)mode),
                    new SqlParameter("@Guid", guid),
                    new SqlParameter("@SanadNO", sanadNo)

                };
                string query = "SP_Sanad_Update_24_AnbarGardani";

                var ret=await db.ExecuteNoneQueryAsync(query, sp_param, tranName, token, "", CommandType.StoredProcedure, 30, "UpdateVSanadDetailAsync_AnbarGardani","D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
                res.AddReturnedValue(ret);

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("UpdateVSanadDetailAsync_AnbarGardani", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;
        }

        /// <summary>
        /// Runs SP_Sanad_Sort with a null parameter list. The outcome or the exception goes into
        /// the result rather than being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName)
        {
            // GetContextAsync runs before the try, here and in every method of this class. If
            // getting a context fails, the exception reaches the caller unlogged, and for the
            // ReturnedSaveFuncInfo methods it is thrown rather than returned.
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "SanadSortAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 204).ConfigureAwait(false);

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {


                string query = $"SP_Sanad_Sort";

                res.AddReturnedValue(await db.ExecuteNoneQueryAsync(query, null, tranName, token, "", CommandType.StoredProcedure, 30, "SanadSortAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false));


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("SanadSortAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;
        }

        /// <summary>
        /// Returns the next number that sp_Sanad_NextSanadNO supplies, as an int. LoadDataAsync
        /// also calls this for headers stored with a number of 0 or less, passing the same
        /// tranName.
        /// </summary>
        public async Task<int> NextIdAsync(CancellationToken token, string tranName)
        {

            int res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "NextIdAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 225).ConfigureAwait(false);
            try
            {
                string query = $"sp_Sanad_NextSanadNO";

                res = await db.ExecuteScalarAsync<int>(query, null, tranName, token, 30, "NextIdAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("NextIdAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;


        }

        /// <summary>
        /// True when the detail repository registered for ContextGuid returns at least one detail
        /// row for the number. No context is opened here; the detail repository handles its own
        /// database access.
        /// </summary>
        public async Task<bool> IsVSanadDetailAsync(int sanadNo, CancellationToken token, string tranName)
        {
            try
            {
                return (await SanadDetailV5PersistenceRepository.GetInstance(ContextGuid).GetAllSanadDetailsAsync(sanadNo, tranName, token).ConfigureAwait(false)).Count > 0;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
        }

        /// <summary>
        /// Status by Sanad guid and document type. The value is parsed the same way as in
        /// GetSanadStBySanadNoAsync, and the method returns 0 when the procedure gives null or
        /// empty text.
        /// </summary>
        public async Task<SanadSt> GetSanadStByGuidTypeAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
        {
            SanadSt res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetSanadStByGuidTypeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 259).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                     new SqlParameter("@SanadGuid", sanadGuid),
                    new SqlParameter("@SanadType", sanadType)
                };
                string query = "sp_Sanad_GetSanadStById";
                var sanadSt = await db.ExecuteScalarAsync<object>(query, sp_param, tranName, token, 30, "GetSanadStByGuidTypeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                // As with the number lookup, a DBNull result has empty text, so it is skipped and
                // 0 is returned.
                if (sanadSt != null && !string.IsNullOrEmpty(sanadSt.ToString()))
                    res = (SanadSt)Utilities.ParseToShort(sanadSt.ToString());

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetSanadStByGuidTypeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return res;
        }

        /// <summary>
        /// Loads the Sanad of a source document by its guid and type. Detail rows are read first
        /// from sp_VSanadDetail_GetByGuidType, and their number is then used to read the header
        /// through sp_Sanad_SelectRow_SanadNO. Returns null when the document has no detail rows.
        /// </summary>
        public async Task<EntityCache.Business.SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName)
        {

            EntityCache.Business.SanadBusiness item = null;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 287).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                     new SqlParameter("@AsGuid", SanadGuid),
                    new SqlParameter("@AsType",(short)SanadType)
                };
                string query = "sp_VSanadDetail_GetByGuidType";

                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetAsync","D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {

                   
                    // Rows become details in reader order, numbered by ordinal from 0. cashierGuid
                    // and date keep the first non-null value across rows, while sanadNo takes the
                    // value from the last row that has one. Example: SanadNO values 12, null, 12
                    // give 12; values 12 then 13 give 13.
                    List<EntityCache.Business.Sanad_DetBusiness> DetList = new List<EntityCache.Business.Sanad_DetBusiness>();
                    Guid cashierGuid = Guid.Empty;
                    DateTime? date = null;



                    int sanadNo=0;

                    var ordinal = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        
                        if ((dr["CashierGuid"] != DBNull.Value) && (cashierGuid == Guid.Empty))
                        {
                            cashierGuid = (Guid)dr["CashierGuid"];
                    
       

                        }
                        if ((dr["Date"] != DBNull.Value)&&(!date.HasValue))
                        {
                            date = (DateTime)dr["Date"];

                        }
                        DetList.Add(await LoadDataVSanadDetail(dr, SanadGuid, SanadType, ordinal++, token, tranName).ConfigureAwait(false));



                        if (dr["SanadNO"] != DBNull.Value)
                        {
                            sanadNo = (int)dr["SanadNO"];

                        }
                        
                        
                    }

                    dr.Close();

                    // Returning here still runs finally, so the context is disposed when tranName
                    // is empty.
                    if (DetList.Count <= 0)
                    {
                        return item;
                    }
                    // The first detail supplies the description of a header built below.
                    var det = DetList.FirstOrDefault();
                    var sp_param2 = new List<SqlParameter>()
                    {
                     new SqlParameter("@SanadNO", sanadNo)

                    };
                    string Sanadquery = "sp_Sanad_SelectRow_SanadNO";
                    using (DbDataReader Sanaddr = await db.ExecuteReaderAsync(Sanadquery, sp_param2, tranName, token, CommandType.StoredProcedure, 30, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                    {

                        if (await Sanaddr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // isLoadDets is false, so LoadDataAsync does not read the details a
                            // second time. The rows already in DetList are attached at the end
                            // instead.
                            item = await LoadDataAsync(Sanaddr,false, token, tranName).ConfigureAwait(false);

                        }
                        Sanaddr.Close();
                        if (item == null)
                        {
                            // No stored header, so one is built from the details. date.Value needs
                            // at least one detail row with a non-null Date; otherwise it throws
                            // InvalidOperationException, which is logged and rethrown. A new guid
                            // is generated on every call.
                            item = new EntityCache.Business.SanadBusiness(ContextGuid, sanadNo)
                            {
                                Guid = Guid.NewGuid(),
                                       Description = det?.RowDesc,
                                       Status = true,
                                       Modified = DateTime.Now,
                                       DateM = date.Value,
                                       UserGuid = cashierGuid
                            };
                            // Number 0 means no row carried a SanadNO, and the built header is
                            // marked New. Any other number gives NotChanged.
                            if (sanadNo != 0)  item.ChangeStatus = EntityChangeSt.NotChanged;  else  item.ChangeStatus= EntityChangeSt.New;
                            item.SanadNo = sanadNo;
                        }



                     

                       // Details are mapped and added both when the header was loaded and when it
                       // was built, so the result always carries the rows read above.
                       await item.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, DetList, new List<EntityCache.Business.Sanad_DetBusiness>(), tranName, token).ConfigureAwait(false), EnSystem.Acc, false, token).ConfigureAwait(false);

                    }
                }
             


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }
            return item;

          
        }

        /// <summary>
        /// Delegates to GetAsync(Guid, token, tranName), which looks up the header by guid and
        /// loads its details.
        /// </summary>
        public Task<EntityCache.Business.SanadBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid,token,tranName);
        }

        /// <summary>
        /// Filters Sanads through sp_Sanad_Auto_Filter. The number, sum, description, debit,
        /// credit, row description and code parameters are always sent, whatever their filter
        /// values. Other parameters are added only when set, and only those rows are mapped into
        /// SanadReportBusiness.
        /// </summary>
        public async Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName)
        {

            var ret = new List<SanadReportBusiness>();

            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 352).ConfigureAwait(false);
            try
            {

                var sp_param = new List<SqlParameter>()
                { new SqlParameter("@Number_1", filter.NumberFrom),
                    new SqlParameter("@Number_2", filter.NumberTo),
                    new SqlParameter("@Sum1", filter.SumFrom),
                    new SqlParameter("@Sum2", filter.SumTo),
                    new SqlParameter("@Description", filter.Description),
                    new SqlParameter("@Debit_Min", filter.DebitFrom),
                    new SqlParameter("@Debit_Max", filter.DebitTo),
                    new SqlParameter("@Credit_Min", filter.CreditFrom),
                    new SqlParameter("@Credit_Max", filter.CreditTo),
                    new SqlParameter("@RowDescription", filter.RowDescription),
                    new SqlParameter("@HesabCode1", filter.MoeinCodeFrom),
                    new SqlParameter("@HesabCode2", filter.MoeinCodeTo),
                    new SqlParameter("@HesabFullCode1", filter.TafsilCodeFrom),
                    new SqlParameter("@HesabFullCode2", filter.TafsilCodeTo),
                };

                // A cashier, Moein or Tafsil guid that is set but equal to Guid.Empty counts as no
                // filter, so its parameter is left out.
                if (filter.CashierGuid.HasValue && filter.CashierGuid != Guid.Empty)
                    sp_param.Add(new SqlParameter("@cashierGuid", filter.CashierGuid));
                if (filter.MoeinGuid.HasValue && filter.MoeinGuid != Guid.Empty)
                    sp_param.Add(new SqlParameter("@MoeinGuid", filter.MoeinGuid));
                if (filter.TafsilGuid.HasValue && filter.TafsilGuid != Guid.Empty)
                    sp_param.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));
                if (filter.DateFrom.HasValue)
                    sp_param.Add(new SqlParameter("@Date1", filter.DateFrom));
                if (filter.DateTo.HasValue)
                    sp_param.Add(new SqlParameter("@Date2", filter.DateTo));
                if (filter.SanadStatus != null)
                    sp_param.Add(new SqlParameter("@SanadST", filter.SanadStatus));

                string query = "sp_Sanad_Auto_Filter";
                using (var dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30,"GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        ret.Add(LoadSanadReportBusiness(dr));
                    }
                    dr.Close();
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }

            return ret;
        }
        /// <summary>
        /// Maps only SANADNO, SANADST and SANADID. Each is unboxed directly, so the number and id
        /// columns must come back as int. SANADST must come back as the SanadSt enum's underlying
        /// type, because unboxing to an enum accepts only that type.
        /// </summary>
        private SanadReportBusiness LoadSanadReportBusiness(DbDataReader dr)
        {
            SanadReportBusiness item = new SanadReportBusiness(ContextGuid);
            try
            {

                if (dr["SANADNO"] != DBNull.Value)
                    item.SanadNo = (int)dr["SANADNO"];
                if (dr["SANADST"] != DBNull.Value)
                    item.SanadSt = (SanadSt)dr["SANADST"];
                if (dr["SANADID"] != DBNull.Value)
                    item.SanadId = (int)dr["SANADID"];
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Convenience overload: both dates go into a RoznameFilter and the filter overload does
        /// the work.
        /// </summary>
        public Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
            => GetAllRoznameSanadDetAsync(new RoznameFilter { DateFrom = date1, DateTo = date2 }, tranName, token);

        /// <summary>
        /// Reads Rozname detail rows between two dates with sp_VRozname_SelectByDate. A null
        /// filter, or a null date on it, is replaced by fixed wide bounds in the code, so a caller
        /// can leave either end open. Rows are mapped by LoadDataReportAsync.
        /// </summary>
        public async Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(RoznameFilter filter, string tranName, CancellationToken token)
        {
            var ret = new List<SanadDetReportBusiness>();

            var monitor = new JaegerMonitor("GetAllRoznameSanadDetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 60000);
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAllRoznameSanadDetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 430).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>();

                sp_param.Add(new SqlParameter("@D1", filter?.DateFrom ?? new DateTime(1995, 1, 1, 0, 0, 0)));
                sp_param.Add(new SqlParameter("@D2", filter?.DateTo ?? new DateTime(2050, 12, 29, 23, 59, 59)));

                string query = "sp_VRozname_SelectByDate";
                 using (var dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetAllRoznameSanadDetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    int index = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {

                        // ++index makes the first RowIndex 1. No Kol, Moein or Tafsil fallback is
                        // passed and isFromGardesh is false, so only the credit-side or debit-side
                        // account columns of each row are read.
                        ret.Add(await this.LoadDataReportAsync(ContextGuid, dr, ++index, null, null, null, false, token).ConfigureAwait(false));

                    }

                    dr.Close();
                }

            }
            catch (Exception exp)
            {
               

                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAllRoznameSanadDetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
                // The monitor created before the context is disposed last, whether the read
                // succeeded or failed.
                monitor?.Dispose();
            }
            return ret;
        }


        /// <summary>
        /// Version 5 totals the day book per day (or per month) only; the date range is read per day.
        /// </summary>
        public Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
            => GetAllSanadDetRoznameKolAsync(EnDaftarRoznameReportType.Tajmiee_Days, date1, date2, tranName, token);

        /// <summary>
        /// Chooses the procedure by report type: Tajmiee_Days and Tajmiee_Month each have one. Each
        /// row is mapped by LoadDataRoznameKol. Cancellation propagates without being logged, while
        /// other errors are logged and rethrown.
        /// </summary>
        public async Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(EnDaftarRoznameReportType type, DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            var ret = new List<SanadDetRoznameKolBusiness>();
            var monitor = new JaegerMonitor("GetAllSanadDetRoznameKolAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 60000);
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAllSanadDetRoznameKolAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 461).ConfigureAwait(false);
            try
            {
                string sp_Name = "";
                switch (type)
                {
                    case EnDaftarRoznameReportType.Tajmiee_Days:
                        sp_Name = "sp_RoznameKOL_Tajmiee_Days";
                        break;
                    case EnDaftarRoznameReportType.Tajmiee_Month:
                        sp_Name = "sp_RoznameKOL_Tajmiee_Month";
                        break;

                    default:
                        break;
                }
                // Any other report type returns null rather than an empty list. finally still
                // runs, disposing the context and the monitor.
                if (string.IsNullOrEmpty(sp_Name))
                    return null;
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2)
                };

                using (var dr = await db.ExecuteReaderAsync(sp_Name, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetAllSanadDetRoznameKolAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Checked per row as well as by ReadAsync, so a long result set stops
                        // between rows once the token is cancelled.
                        token.ThrowIfCancellationRequested();
                        ret.Add(LoadDataRoznameKol(ContextGuid, dr));
                    }

                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAllSanadDetRoznameKolAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
                monitor?.Dispose();

            }
            return ret;
        }

        /// <summary>
        /// Moein-to-Tafsil report for one Moein between two dates through SP_RPT_Moein2Tafsils. The
        /// rows must carry every column that LoadDataMoeinTafsilReport reads, because asking the
        /// reader for a missing column name throws.
        /// </summary>
        public async Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid, string tranName, CancellationToken token)
        {
            var ret = new List<MoeinTafsilReportModel>();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetMoein2TafsilsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 502).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@MoeinGuid", moeinGuid),
                };

                string query = "SP_RPT_Moein2Tafsils";

                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30,"GetMoein2TafsilsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(LoadDataMoeinTafsilReport(dr));
                    }

                    dr.Close();
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetMoein2TafsilsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return ret;
        }

        /// <summary>
        /// Counterpart of GetMoein2TafsilsRptAsync keyed by a Tafsil guid, using
        /// SP_RPT_Tafsil2Moeins. It shares the same row mapper, so both procedures must return the
        /// same column set.
        /// </summary>
        public async Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            var ret = new List<MoeinTafsilReportModel>();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetTafsil2MoeinsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 536).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                };

                string query = "SP_RPT_Tafsil2Moeins";

                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30,"GetTafsil2MoeinsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(LoadDataMoeinTafsilReport(dr));
                    }

                    dr.Close();
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetTafsil2MoeinsRptAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return ret;
        }

        /// <summary>
        /// Reads the result of sp_Hesab_Select_AzTaraz for one date and maps rows with
        /// LoadDataRoznameKol. This procedure's rows must therefore have the KolName, CodeKol,
        /// Debit, Credit and SanadNO columns that the mapper reads.
        /// </summary>
        public async Task<List<EntityCache.Business.Accounting.SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token)
        {
            var ret = new List<EntityCache.Business.Accounting.SanadDetRoznameKolBusiness>();
            var monitor = new JaegerMonitor("GetTestTarazNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 60000);
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetTestTarazNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 570).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@Date", date)
                };

                string query = "sp_Hesab_Select_AzTaraz";
                using (var dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetTestTarazNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(LoadDataRoznameKol(ContextGuid, dr));
                    }

                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetTestTarazNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
                monitor?.Dispose();

            }
            return ret;

        }

        /// <summary>
        /// Guid-and-type lookup with details requested; forwards to GetAsync(Guid, Document, bool,
        /// ...).
        /// </summary>
        public Task<EntityCache.Business.SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
        {
            return GetAsync(sanadGuid, sanadType, true, token, tranName);
        }

        /// <summary>
        /// Dispatches a Gardesh report by account level. Each branch resolves the accounts in the
        /// code range and then runs one report query per account. codeMoein only matters for Tafsil
        /// and kolGuid only for Moein. Any other level returns the empty list. No context is opened
        /// here, because each per-account query gets its own through GetReportAsync.
        /// </summary>
        public async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token)
        {
            List<EntityCache.Business.Accounting.SanadDetReportBusiness> res = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();

            var monitor = new JaegerMonitor("GetAllGardeshSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 60000);
            try
            {
                switch (level)
                {
                    case ENHesabLevel.Kol:

                        res = await GetKolGardeshAsync(code1, code2, date1, date2, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                        break;

                    case ENHesabLevel.Moein:

                        res = await GetMoeinGardeshAsync(code1, code2, date1, date2, kolGuid, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                        break;

                    case ENHesabLevel.Tafsil:

                        res = await GetTafsilGardeshAsync(code1, code2, codeMoein, date1, date2, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                        break;

                    default:
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            finally
            {
                monitor?.Dispose();
            }

            return res;
        }

        /// <summary>
        /// Ignores tryCount and makes one attempt.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName) => RemoveAsync(asGuid, asType, token, tranName);
        /// <summary>
        /// Deletes rows by document guid and type through sp_Sanad_DeleteRowsByAsGuid_AsType. Once
        /// the context is obtained, nothing is thrown: the result holds the outcome or the caught
        /// exception. The context is released with the parameterless DisposeAsync overload.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "RemoveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 626).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@AsGuid", asGuid),
                    new SqlParameter("@AsType",asType),

                };



                string query = $"sp_Sanad_DeleteRowsByAsGuid_AsType";

                res.AddReturnedValue(await db.ExecuteNoneQueryAsync(query, sp_param, tranName, token, "", CommandType.StoredProcedure, 30, "RemoveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false));


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Tafsil Tajmee report between two dates, limited by Moein and Tafsil code ranges passed
        /// as strings. There is no separate OperationCanceledException catch here, so a
        /// cancellation is logged like any other error before it is rethrown.
        /// </summary>
        public async Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName)
        {
            var ret = new List<MoeinTafsilReportModel>();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetTafsilTajmeeReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 646).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@CodeTafsil1", tafsilCode1),
                    new SqlParameter("@CodeTafsil2", tafsilCode2),
                    new SqlParameter("@CodeMoein1", moeinCode1),
                    new SqlParameter("@CodeMoein2", moeinCode2),
                };

                string query = "SP_RPT_TajmieTafsili";


                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30,"GetTafsilTajmeeReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {

                        ret.Add(LoadDataMoeinTafsilReport(dr));
                    }

                    dr.Close();
                }



            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetTafsilTajmeeReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return ret;
        }

        /// <summary>
        /// Reads Gardesh rows for one Tafsil across a Moein code range with
        /// sp_HesabTafsilMoeins_FillAll_New. isFromGardesh true makes the mapper also read the
        /// MoeinGuid, TafsilGuid and AsGuid columns, so the procedure must return them. tafsilGuid
        /// serves as the fallback Tafsil for rows without one.
        /// </summary>
        public async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token)
        {
            List<EntityCache.Business.Accounting.SanadDetReportBusiness> res = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();

            var monitor = new JaegerMonitor("GetMoeinTafsilGardeshAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 60000);
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetMoeinTafsilGardeshAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 678).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>() { 

                    new SqlParameter("@Date1", d1) , 
                    new SqlParameter("@Date2", d2),
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@CodeMoein1", moeinCode1),
                    new SqlParameter("@CodeMoein2", moeinCode2)
                };
                string query = "sp_HesabTafsilMoeins_FillAll_New";
                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetMoeinTafsilGardeshAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    int index = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {

                        // tranName is passed as an empty string here, so the Moein and Tafsil
                        // lookups inside the mapper do not get the caller's transaction name even
                        // when one is set.
                        res.Add(await LoadDataReportAsync(ContextGuid, dr, ++index, null, null, tafsilGuid, true, token, "").ConfigureAwait(false));
                        
                    }

                    dr.Close();
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetMoeinTafsilGardeshAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

                monitor?.Dispose();
            }

            return res;

       
        }

        /// <summary>
        /// Maps a document's int id and type to its guid through sp_Id_To_Guid, and returns
        /// Guid.Empty when nothing usable comes back.
        /// </summary>
        public async Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, CancellationToken token, string tranName)
        {
            Guid asGuid = Guid.Empty;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "AsId_To_AsGuidAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 710).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@AsId", asId),
                    new SqlParameter("@AsType",asType)
                };

                string query = "sp_Id_To_Guid";
                object x = await db.ExecuteScalarAsync<object>(query, sp_param, tranName, token, 30, "AsId_To_AsGuidAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                // Null and DBNull both fail this check (DBNull has empty text) and leave
                // Guid.Empty. Any other value must be a boxed Guid, because (Guid)x unboxes rather
                // than parses text.
                if (x != null && !string.IsNullOrEmpty(x.ToString()))
                {
                    asGuid = (Guid)x;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("AsId_To_AsGuidAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }
            return asGuid;
        }

        /// <summary>
        /// Renumbers Sanads. The old numbers are first saved through StimulQueryBusiness, pending
        /// changes on db are saved, and then sp_Sanad_ChangeSanadNO runs with the new number,
        /// description, date and current cashier. Any failure inside the try is logged and returned
        /// in the result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "ChangeSanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 737).ConfigureAwait(false);
            try
            {

                var retstimul = await StimulQueryBusiness.SaveAsync(ContextGuid, oldSanadNo, token, tranName).ConfigureAwait(false);
                // The value returned by that save becomes @refId; when the save result is null, 0
                // is sent.
                var refId = retstimul?.value ?? 0;

                await db.SaveChangesAsync(token).ConfigureAwait(false);

                List<SqlParameter> sp_param = new List<SqlParameter>();
                sp_param.Add(new SqlParameter("@refId", refId));
                sp_param.Add(new SqlParameter("@SanadNO", newSanadNo));
                sp_param.Add(new SqlParameter("@Description", description));
                sp_param.Add(new SqlParameter("@DateM", date));
                // A null current cashier makes the next line throw NullReferenceException, which
                // the catch turns into a failed result.
                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);

                sp_param.Add(new SqlParameter("@CashierGuid", cashier.Guid));
                string query = "sp_Sanad_ChangeSanadNO";
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync(query, sp_param, tranName, token, "", CommandType.StoredProcedure, 30,"ChangeSanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false));


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }
        /// <summary>
        /// Maps one Moein/Tafsil report row, whose FD, TD and ED groups each have a debit, a credit
        /// and a count. Amounts and accounts are unboxed directly, so they must come back as
        /// decimal, and codes must come back as bigint for the long casts. Counts go through
        /// ToString and ParseToInt, so any numeric type is accepted.
        /// </summary>
        private MoeinTafsilReportModel LoadDataMoeinTafsilReport(DbDataReader dr)
        {
            MoeinTafsilReportModel item = new MoeinTafsilReportModel();
            try
            {
                if (dr["MoeinGuid"] != DBNull.Value)
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["Debit_FD"] != DBNull.Value)
                    item.Debit_FD = (decimal)dr["Debit_FD"];
                if (dr["Credit_FD"] != DBNull.Value)
                    item.Credit_FD = (decimal)dr["Credit_FD"];
                if (dr["Count_FD"] != DBNull.Value)
                    item.Count_FD = Utilities.ParseToInt(dr["Count_FD"].ToString());

                if (dr["Debit_TD"] != DBNull.Value)
                    item.Debit_TD = (decimal)dr["Debit_TD"];
                if (dr["Credit_TD"] != DBNull.Value)
                    item.Credit_TD = (decimal)dr["Credit_TD"];
                if (dr["Count_TD"] != DBNull.Value)
                    item.Count_TD = Utilities.ParseToInt(dr["Count_TD"].ToString());

                if (dr["Debit_ED"] != DBNull.Value)
                    item.Debit_ED = (decimal)dr["Debit_ED"];
                if (dr["Credit_ED"] != DBNull.Value)
                    item.Credit_ED = (decimal)dr["Credit_ED"];
                if (dr["Count_ED"] != DBNull.Value)
                    item.Count_ED = Utilities.ParseToInt(dr["Count_ED"].ToString());

                if (dr["Moein_Code"] != DBNull.Value)
                    item.MoeinCode = (long)dr["Moein_Code"];
                if (dr["Moein_Name"] != DBNull.Value)
                    item.MoeinName = dr["Moein_Name"].ToString();
                if (dr["Moein_Account"] != DBNull.Value)
                    item.MoeinAccount = (decimal)dr["Moein_Account"];

                if (dr["Tafsil_Code"] != DBNull.Value)
                    item.TafsilCode = (long)dr["Tafsil_Code"];
                if (dr["Tafsil_Name"] != DBNull.Value)
                    item.TafsilName = dr["Tafsil_Name"].ToString();
                if (dr["Tafsil_Account"] != DBNull.Value)
                    item.TafsilAccount = (decimal)dr["Tafsil_Account"];
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Maps one report row to a SanadDetReportBusiness. Each row gets a newly generated Guid
        /// rather than a stored one, so the same row read twice has different guids. Kol, Moein and
        /// Tafsil guids from the caller act only as fallbacks at the end.
        /// </summary>
        private async Task<EntityCache.Business.Accounting.SanadDetReportBusiness> LoadDataReportAsync(string contextGuid, DbDataReader dr, int index, Guid? kolGuid, Guid? moeinGuid, Guid? tafsilGuid,bool isFromGardesh, CancellationToken token, string tranName = "")
        {
            EntityCache.Business.Accounting.SanadDetReportBusiness item = new EntityCache.Business.Accounting.SanadDetReportBusiness(contextGuid);
            try
            {
                token.ThrowIfCancellationRequested();
                item.RowIndex = index;
                item.Guid = Guid.NewGuid();
                if (dr["AsGuid"] != DBNull.Value)
                    item.AsGuid = (Guid)dr["AsGuid"];
                // AsType is read through its text form, so both smallint and int columns parse.
                if (dr["AsType"] != DBNull.Value)
                    item.AsType = Utilities.ParseToShort(dr["AsType"].ToString());
                if (dr["Credit"] != DBNull.Value)
                    item.Credit = (decimal)dr["Credit"];
                if (dr["Debit"] != DBNull.Value)
                    item.Debit = (decimal)dr["Debit"];
                if (dr["Date"] != DBNull.Value)
                    item.DateM = (DateTime)dr["Date"];
                if (dr["DecimalGuid"] != DBNull.Value)
                    item.DecimalGuid = (Guid)dr["DecimalGuid"];
                if (dr["SanadDesc"] != DBNull.Value)
                    item.Description = dr["SanadDesc"].ToString();
                // Qt is also read through its text form into a float, so any numeric column type
                // parses.
                if (dr["Qt"] != DBNull.Value)
                   
                     item.Qt =Utilities.ParseTofloat(dr["Qt"].ToString());
                
                   
                // SanadNo is stored as text, and only when the int column is positive; 0 or a
                // negative number leaves it unset. The (int) cast requires the column to come back
                // as int.
                if (dr["SanadNo"] != DBNull.Value && (int)dr["SanadNo"] >0 )
                    item.SanadNo = dr["SanadNo"].ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    item.UserGuid = (Guid)dr["CashierGuid"];

                // The account side follows the amounts. A positive Credit uses the credit Tafsil
                // and Moein columns, otherwise the debit ones, including rows whose Credit is 0.
                // Example: Credit 0 and Debit 500 reads DebitTafsilGuid and DebitMoeinGuid.
                if (item.Credit > 0)
                {
                    if (dr["CreditTafsilGuid"] != DBNull.Value)
                        item.SetTafsilAsync(EnSystem.Acc,(Guid)dr["CreditTafsilGuid"], tranName, token).ConfigureAwait(false);
                    if (dr["CreditMoeinGuid"] != DBNull.Value)
                        item.SetMoeinAsync((Guid)dr["CreditMoeinGuid"], tranName, token).ConfigureAwait(false);
                }
                else
                {
                    if (dr["DebitTafsilGuid"] != DBNull.Value)
                        item.SetTafsilAsync(EnSystem.Acc, (Guid)dr["DebitTafsilGuid"], tranName, token).ConfigureAwait(false);
                    if (dr["DebitMoeinGuid"] != DBNull.Value)
                        item.SetMoeinAsync((Guid)dr["DebitMoeinGuid"], tranName, token).ConfigureAwait(false);
                }

                // Gardesh rows carry their own MoeinGuid and TafsilGuid columns. They are applied
                // after the side-based ones, and AsGuid is assigned again from the same column.
                if(isFromGardesh)
                {
                    if (dr["MoeinGuid"] != DBNull.Value)
                        item.SetMoeinAsync((Guid)dr["MoeinGuid"], tranName, token).ConfigureAwait(false);
                    if (dr["TafsilGuid"] != DBNull.Value)
                        item.SetTafsilAsync(EnSystem.Acc, (Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);
                    if (dr["AsGuid"] != DBNull.Value)
                        item.AsGuid = (Guid)dr["AsGuid"];
                }
               
                // Fallback accounts: when MoeinGuid or TafsilGuid is still Guid.Empty at this
                // point and the caller passed a guid, the account is loaded by that guid. Example:
                // GetReportAsync for one Moein passes its guid, so a row without Moein columns
                // still shows the queried Moein. Kol is never filled this way.
                if (item.MoeinGuid == Guid.Empty && moeinGuid.HasValue)
                {
                   item.Moein = await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(contextGuid, moeinGuid.Value, token, tranName).ConfigureAwait(false);
                }
                if (item.TafsilGuid == Guid.Empty && tafsilGuid.HasValue)
                {
                    item.Tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(contextGuid,EnSystem.All, tafsilGuid.Value, token, tranName).ConfigureAwait(false);
                }
            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

            return item;
        }

        /// <summary>
        /// Maps KolName, CodeKol, Debit, Credit and SanadNO. CodeKol goes through text to long, so
        /// text and numeric columns both parse, while Debit, Credit and SanadNO must already be
        /// decimal and int.
        /// </summary>
        private EntityCache.Business.Accounting.SanadDetRoznameKolBusiness LoadDataRoznameKol(string contextGuid, DbDataReader dr)
        {
            EntityCache.Business.Accounting.SanadDetRoznameKolBusiness item = new EntityCache.Business.Accounting.SanadDetRoznameKolBusiness(contextGuid);
            try
            {


                if (dr["KolName"] != DBNull.Value)
                    item.KolName = dr["KolName"].ToString();
                if (dr["CodeKol"] != DBNull.Value)
                    item.CodeKol = Utilities.ParseToLong(dr["CodeKol"].ToString());
                if (dr["Debit"] != DBNull.Value)
                    item.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value)
                    item.Credit = (decimal)dr["Credit"];
                if (dr["SanadNO"] != DBNull.Value)
                    item.SanadNo = (int)dr["SanadNO"];
                
                
            

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

            return item;
        }
        /// <summary>
        /// Resolves every Kol whose code lies between the two codes and runs GetReportAsync once
        /// per Kol, with its guid as kolGuid. Rows are appended in the order the queries finish,
        /// not in code order. An empty code range gives no queries and an empty list.
        /// </summary>
        private async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetKolGardeshAsync(long? kolCode1, long? kolCode2, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<EntityCache.Business.Accounting.SanadDetReportBusiness> res = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();
            try
            {
                List<Guid> guidList = new List<Guid>();

                // The lookup gets token: default, so cancelling the caller's token does not stop
                // it; only the per-account queries observe that token.
                var kollist = (await EntityCache.Business.Accounting.KolBusiness.GetAllBetweenCodesAsync(ContextGuid, kolCode1, kolCode2, token: default).ConfigureAwait(false)).ToList();
                if (kollist.Count > 0)
                    guidList.AddRange(kollist.Select(q => q.Guid));

                List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>> tasks = new List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>>();

                foreach (var item in guidList)
                {
                    tasks.Add(GetReportAsync(null, null, item, date1, date2, maxCount, tranName, token));

                    // Throttle: once more than maxParalelThreads queries are pending, the first
                    // one to finish is awaited and its rows appended. Example with
                    // maxParalelThreads 2 and five Kols: the third add makes 3 pending, one is
                    // awaited, leaving 2, and the same happens at the fourth and fifth adds. So up
                    // to maxParalelThreads + 1 queries run at once, and with 0 each query finishes
                    // before the next starts.
                    if (tasks.Count > maxParalelThreads)
                    {
                        var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(finished);

                        // Awaiting the finished task rethrows its exception. The other pending
                        // tasks are then no longer awaited by this method.
                        var ret = await finished.ConfigureAwait(false);
                        res.AddRange(ret);
                    }

                }
                // Drains whatever is still pending, again in finish order.
                while (tasks.Any())
                {
                    var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finished);

                    var ret = await finished.ConfigureAwait(false);
                    res.AddRange(ret);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
           
            return res;

        }
        /// <summary>
        /// Same throttled fan-out as GetKolGardeshAsync, over the Moeins in the code range, each
        /// passed to GetReportAsync as moeinGuid. When kolGuid is set and not Guid.Empty, only
        /// Moeins whose KolGuid equals it are queried.
        /// </summary>
        private async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetMoeinGardeshAsync(long? moeinCode1, long? moeinCode2, DateTime? date1, DateTime? date2, Guid? kolGuid, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<EntityCache.Business.Accounting.SanadDetReportBusiness> res = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();
            try
            {
                List<Guid> guidList = new List<Guid>();

                var moeinList = (await EntityCache.Business.Accounting.MoeinBusiness.GetAllBetweenCodesAsync(ContextGuid, moeinCode1, moeinCode2, token: default).ConfigureAwait(false))?.ToList();
                if (moeinList.Count > 0)
                {
                    if (kolGuid.HasValue && kolGuid != Guid.Empty)
                        moeinList = moeinList?.Where(q => q.KolGuid == kolGuid)?.ToList();

                    guidList.AddRange(moeinList?.Select(q => q.Guid));
                }

                List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>> tasks = new List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>>();

                foreach (var item in guidList)
                {
                    tasks.Add(GetReportAsync(null, item, null, date1, date2, maxCount, tranName, token));

                    if (tasks.Count > maxParalelThreads)
                    {
                        var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(finished);

                        var ret = await finished.ConfigureAwait(false);
                        res.AddRange(ret);
                    }

                }
                while (tasks.Any())
                {
                    var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finished);

                    var ret = await finished.ConfigureAwait(false);
                    res.AddRange(ret);
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }

            return res;
        }
        /// <summary>
        /// Fan-out over the Tafsils in the code range for EnSystem.Acc, with the same throttling as
        /// GetKolGardeshAsync. When no Tafsil matches, no query runs and the list is empty.
        /// </summary>
        private async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetTafsilGardeshAsync(long? tafsilCode1, long? tafsilCode2, long? moeinCode, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<EntityCache.Business.Accounting.SanadDetReportBusiness> res = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();
            try
            {
                List<Guid> tafsilGuidList = new List<Guid>();
                Guid? moeinGuid = null;

                var tafsillist = await EntityCache.Business.Accounting.TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Acc,new TafsilFilter() { StartCode = tafsilCode1, EndCode = tafsilCode2 }, default, "").ConfigureAwait(false);
                if (tafsillist != null && tafsillist.Any())
                {

                    tafsilGuidList.AddRange(tafsillist.Select(q => q.Guid));
     
                }

                // A non-null, non-zero moeinCode is resolved once to a Moein guid that every
                // per-Tafsil query shares. If moeinCode is 0 or null, or no Moein has that code,
                // the queries run without @MoeinGuid.
                if (moeinCode != null && moeinCode != 0)
                {
                    moeinGuid = (await MoeinBusiness.GetAsync(ContextGuid, (long)moeinCode, default, "").ConfigureAwait(false))?.Guid;

                }

                List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>> tasks = new List<Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>>>();

                foreach (var item in tafsilGuidList)
                {
                    tasks.Add(GetReportAsync(item, moeinGuid, null, date1, date2, maxCount, tranName, token));

                    if (tasks.Count > maxParalelThreads)
                    {
                        var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(finished);

                        var ret = await finished.ConfigureAwait(false);
                        res.AddRange(ret);
                    }

                }
                while (tasks.Any())
                {
                    var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finished);

                    var ret = await finished.ConfigureAwait(false);
                    res.AddRange(ret);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
           
            return res;

        }
        /// <summary>
        /// Runs sp_GardeshTafsil_GetAllFromWebVeiw for one account. Each call requests its own
        /// context from DatabaseContext. The same Kol, Moein and Tafsil guids are passed to the row
        /// mapper as fallbacks.
        /// </summary>
        private async Task<List<EntityCache.Business.Accounting.SanadDetReportBusiness>> GetReportAsync(Guid? tafsilGuid, Guid? moeinGuid, Guid? kolGuid, DateTime? date1, DateTime? date2, int? maxCount, string tranName, CancellationToken token)
        {

            List<EntityCache.Business.Accounting.SanadDetReportBusiness> ret = new List<EntityCache.Business.Accounting.SanadDetReportBusiness>();


            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 973).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                };

                // Only arguments that have values become parameters, so the procedure sees unset
                // ones at its own defaults.
                if (tafsilGuid.HasValue)
                    sp_param.Add(new SqlParameter("@TafsilGuid", tafsilGuid));
                if (moeinGuid.HasValue)
                    sp_param.Add(new SqlParameter("@MoeinGuid", moeinGuid));
                if (kolGuid.HasValue)
                    sp_param.Add(new SqlParameter("@KolGuid", kolGuid));
                if (date1.HasValue)
                    sp_param.Add(new SqlParameter("@Date1", date1));
                if (date2.HasValue)
                    sp_param.Add(new SqlParameter("@Date2", date2));
                if (maxCount.HasValue)
                    sp_param.Add(new SqlParameter("@MaxCount", maxCount));

                string query = "sp_GardeshTafsil_GetAllFromWebVeiw";

                // The execute step gets CancellationToken.None, so cancellation is observed only
                // by ReadAsync and the per-row check while rows are being read.
                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, CancellationToken.None, CommandType.StoredProcedure, 30, "GetReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {

                    var index = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();

                        ret.Add(await this.LoadDataReportAsync(ContextGuid, dr, ++index, kolGuid, moeinGuid, tafsilGuid, false, token).ConfigureAwait(false));


                    }

                    dr.Close();

                }



            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetReportAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }

          

            
            
            return ret;

        }

        /// <summary>
        /// Maps the current header row to a SanadBusiness. Fields other than the number are copied
        /// only when not DBNull. When isLoadDets is set, details are read through _manualArticles
        /// for the item's number and added under EnSystem.Acc.
        /// </summary>
        private async Task<EntityCache.Business.SanadBusiness> LoadDataAsync(DbDataReader dr,bool isLoadDets, CancellationToken token, string tranName = "")
        {
            EntityCache.Business.SanadBusiness item = null;
            try
            {
                // The SanadNo column must be a non-null int, because it is unboxed before any
                // DBNull check. A number of 0 or less is replaced by one from NextIdAsync, run
                // with the same tranName. Example: a stored 0 becomes whatever
                // sp_Sanad_NextSanadNO returns.
                int sanadNo = (int)dr["SanadNo"];
                if (sanadNo <= 0)
                    sanadNo = await NextIdAsync(token, tranName).ConfigureAwait(false);
                item = new EntityCache.Business.SanadBusiness(ContextGuid, sanadNo);
                if (dr["SanadNo"] != DBNull.Value)
                    item.SanadNo = sanadNo;
                
                if (dr["SanadST"] != DBNull.Value)
                    item.SanadSt = (SanadSt)dr["SanadST"];

                if (dr["Date"] != DBNull.Value)
                    item.DateM = (DateTime)dr["Date"];
                   
                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();
                
                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                
                if (dr["CashierGuid"] != DBNull.Value)
                    item.UserGuid = (Guid)dr["CashierGuid"];
                
                // Type is unboxed as short before the enum cast, so the column must come back as
                // smallint.
                if (dr["Type"] != DBNull.Value)
                    item.SanadType = (SanadType)(short)dr["Type"];

                // A loaded header is always reported as NotChanged, including when its number was
                // just replaced above.
                item.ChangeStatus = EntityChangeSt.NotChanged;
                if (isLoadDets)
                {
                    // The number is read back from the item rather than taken from the local
                    // sanadNo, so the details follow whatever number the item holds.
                    var the_sanadno = await item.GetSanadNoAsync(token, tranName).ConfigureAwait(false);
                    var listSanadDets = await _manualArticles.GetAllSanadDetailsAsync(the_sanadno, tranName, token).ConfigureAwait(false);

                    
                    await item.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, listSanadDets, new List<EntityCache.Business.Sanad_DetBusiness>(), tranName, token).ConfigureAwait(false),EnSystem.Acc, false, token).ConfigureAwait(false);

                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }

            return item;
        }

        /// <summary>
        /// Builds one detail from a sp_VSanadDetail_GetByGuidType row. The owning document's guid
        /// and type, plus the ordinal, go into the constructor. Moein and Tafsil are set through
        /// their async setters, awaited in that order.
        /// </summary>
        private async Task<EntityCache.Business.Sanad_DetBusiness> LoadDataVSanadDetail(DbDataReader dr,Guid asGuid,Document asType,int ordinal, CancellationToken token, string tranName)
        {
            EntityCache.Business.Sanad_DetBusiness item = new EntityCache.Business.Sanad_DetBusiness(ContextGuid, EnSystem.Acc, asGuid, asType, ordinal);
            try
            {
                if (dr["Description"] != DBNull.Value)
                    item.RowDesc = dr["Description"].ToString();
                
                if (dr["Debit"] != DBNull.Value)
                    item.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value)
                    item.Credit = (decimal)dr["Credit"];
                if(dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                
                // QT must be a float column: it is unboxed as double and then converted to
                // decimal.
                if (dr["QT"] != DBNull.Value)
                    item.Qt =(decimal)(double)dr["QT"];
                if (dr["DecimalGuid"] != DBNull.Value)
                    item.DecimalGuid =(Guid)dr["DecimalGuid"];
                if (dr["MoeinGuid"] != DBNull.Value)
                    await item.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName).ConfigureAwait(false);
                if (dr["TafsilGuid"] != DBNull.Value)
                    await item.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            return item;

        }

        /// <summary>
        /// Deletes by int id through SP_Sanad_DeleteWithID. As with the other deletes, the result
        /// holds the outcome or the caught exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(int id, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "RemoveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1058).ConfigureAwait(false);

            try
            {
                var sp_param = new List<SqlParameter>()
                {
                   new SqlParameter("@ID", id)

                };


                string query = $"SP_Sanad_DeleteWithID";

                res.AddReturnedValue(await db.ExecuteNoneQueryAsync(query, sp_param, tranName, token, "", CommandType.StoredProcedure, 30, "RemoveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false));


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Drops tryCount and runs once.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName) => ChangeSanadStatusAsync(sansdNos, st, token, tranName);
        /// <summary>
        /// Sets status st on the Sanads listed in sansdNos, one string handed unchanged to
        /// SP_Change_SanadST, whose parsing of the string decides which numbers are affected. The
        /// result holds the outcome or the caught exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "ChangeSanadStatusAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1074).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNOs", sansdNos),
                   new SqlParameter("@ST", st)

                };


                string query = $"SP_Change_SanadST";

                res.AddReturnedValue(await db.ExecuteNoneQueryAsync(query, sp_param, tranName, token, "", CommandType.StoredProcedure, 30, "ChangeSanadStatusAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false));


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        #region Dispose


        /// <summary>
        /// Loads the whole Sanad, details included, only to read its number. Returns 0 when no
        /// Sanad has that guid.
        /// </summary>
        public async Task<int> GetSanadNoByGuidAsync(Guid guid, CancellationToken token, string tranName)
            => (await GetAsync(guid, token, tranName).ConfigureAwait(false))?.SanadNo ?? 0;

        // Version 5 vouchers are read for the move to version 6: the members that write, sync,
        // or read what version 5 does not keep are not supported here.
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName) => throw new NotSupportedException();
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<IEnumerable<EntityCache.Business.SanadBusiness>> GetAllAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<IEnumerable<EntityCache.Business.SanadBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.SanadBusiness item, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.SanadBusiness item, EnSystem system, int oldSanadNo, CancellationToken token, string tranName, IEnumerable<EntityCache.Business.Accounting.Sanad.ViewSanadDetailCoverBusiness> lst, params Tuple<Document, Guid>[] autoSanadItemsForSave) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.SanadBusiness> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => throw new NotSupportedException();
        public EntityCache.Business.SanadBusiness Get(Guid guid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<EntityCache.Business.SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<List<EntityCache.Business.Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<List<EntityCache.Business.Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName) => throw new NotSupportedException();

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Runs once; later calls return at the first check. After this, members that touch
        /// DatabaseContext throw NullReferenceException. Errors here are logged and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // ConcurrentDictionary allows removal while it is being enumerated. The
                // ICollection Remove overload deletes a pair only when both key and value still
                // match, so an entry held by another instance under the same guid is left alone.
                foreach (var entry in _instance)
                    if (entry.Value == this)
                        ((ICollection<KeyValuePair<string, SanadV5PersistenceRepository>>)_instance).Remove(entry);

                // The context holder is disposed and cleared only after the registry entry is
                // gone, so GetInstance no longer returns this instance.
                DatabaseContext?.Dispose();
                DatabaseContext = null;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
       
     
        #endregion


        #region ===================================

        /// <summary>
        /// Loads a Sanad header by guid through sp_Sanad_SelectRow and maps it with its details.
        /// Returns null when no row matches; unlike GetAsync(int), there is no rebuild from detail
        /// rows.
        /// </summary>
        public async Task<EntityCache.Business.SanadBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            EntityCache.Business.SanadBusiness res=null;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1233).ConfigureAwait(false);
            try
            {
              var sp_param = new List<SqlParameter>()
                    {
                         new SqlParameter("@Guid", guid)

                    };
                string query = "sp_Sanad_SelectRow";

                using (DbDataReader dr = await db.ExecuteReaderAsync(query, sp_param, tranName, token, CommandType.StoredProcedure, 30, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false))
                {
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {

                        res = await LoadDataAsync(dr, true, token, tranName).ConfigureAwait(false);

                     }

                    dr.Close();


                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);
            }


            return res;
        }

        /// <summary>
        /// Same as GetFromDbAsync(Guid): forwards to GetAsync(Guid).
        /// </summary>
        public Task<EntityCache.Business.SanadBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Returns the count from sp_Sanad_CountOFAutoSanadWithDiffrentDate for a number, a date
        /// and two document guid/type pairs. A null scalar gives 0; anything else is parsed from
        /// its text.
        /// </summary>
        public async Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName)
        {
            int res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "CountOfAutoSanadWithDiffrentDateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1262).ConfigureAwait(false);
            try
            {
                // SqlParameter infers SQL datetime for a DateTime value, and that type cannot hold
                // the earliest .NET dates. An unset DateTime is therefore answered with 0 without
                // calling the procedure, and finally still disposes the context obtained above.
                if (dateM < new DateTime(1900, 1, 1))
                    return res;

                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNO", sanadNo),
                    new SqlParameter("@DateM", dateM),
                    new SqlParameter("@AsGuid1", asGuid1),
                    new SqlParameter("@ASType1", asType1),
                    new SqlParameter("@AsGuid2", asGuid2),
                    new SqlParameter("@ASType2", asType2),

                };
                string sp_name = "sp_Sanad_CountOFAutoSanadWithDiffrentDate";
                var x=await db.ExecuteScalarAsync<object>(sp_name, sp_param, tranName, token, 30, "CountOfAutoSanadWithDiffrentDateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if (x == null)
                    return res;
                res = Utilities.ParseToInt(x.ToString());


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("CountOfAutoSanadWithDiffrentDateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return res;
        }

        /// <summary>
        /// Returns the result of sp_Sanad_CheckGhest for a Sanad guid. A null scalar gives false;
        /// anything else goes through ParseToBoolean on its text.
        /// </summary>
        public async Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
        {
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "CheckGhestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1293).ConfigureAwait(false);
            bool res = false;
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadGuid", sanadGuid),
                

                };
                string sp_name = "sp_Sanad_CheckGhest";
                var x = await db.ExecuteScalarAsync<object>(sp_name, sp_param, tranName, token, 30, "CheckGhestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if (x == null)
                    return false;
                res = Utilities.ParseToBoolean(x.ToString());


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("CheckGhestAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return res;
        }
     

        /// <summary>
        /// Returns the amount from sp_GetBeforeAccount for a Tafsil and a document, parsed from
        /// text to decimal. Returns 0 when the procedure gives null.
        /// </summary>
        public async Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            decimal res = 0;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetBeforeAccountAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1379).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                   new SqlParameter("@AsGuid", asGuid),
                   new SqlParameter("@AsType", (short)asType)

                };
                string sp_name = "sp_GetBeforeAccount";
                var x= await db.ExecuteScalarAsync<object>(sp_name, sp_param, tranName, token, 30, "GetBeforeAccountAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if(x!=null)
                    res = Utilities.ParseToDecimal(x.ToString());


            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetBeforeAccountAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);


            }
            return res;
        }

        /// <summary>
        /// Guid of the Sanad with this number from sp_Sanad_GetGuidBySanadNo. The value is parsed
        /// from text, so a uniqueidentifier and a string column both work. Null, empty or
        /// unparsable results give Guid.Empty.
        /// </summary>
        public async Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
        {
            Guid res = Guid.Empty;
            var db = await DatabaseContext.GetContextAsync(tranName, 60000, "GetGuidBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", 1408).ConfigureAwait(false);
            try
            {
                var sp_param = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNo", sanadNo)

                };
                string sp_name = "sp_Sanad_GetGuidBySanadNo";
                var x=await db.ExecuteScalarAsync<object>(sp_name, sp_param, tranName, token, 30, "GetGuidBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if (x!=null && !string.IsNullOrEmpty(x.ToString()) && Guid.TryParse(x.ToString(), out Guid guid))
                {
                    res = Guid.Parse(x.ToString());
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetGuidBySanadNoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccV5SqlServerPersistence\\Version5Repositories\\Sanad\\SanadV5PersistenceRepository.cs").ConfigureAwait(false);

            }
            return res;
        }


        #endregion
    }
}
