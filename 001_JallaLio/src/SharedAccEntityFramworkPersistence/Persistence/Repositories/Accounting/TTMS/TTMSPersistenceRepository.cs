/*
 * Persists tax-report headers and their detail rows through Entity Framework, inside a transaction
 * the caller names with tranName. Reads load a header by Guid, map it to a business object, then
 * fetch its details through the detail repository and attach them. Saves upsert the header and
 * replace its whole detail set by deleting the stored rows and inserting the current list. A
 * report method runs a stored procedure and builds report objects row by row. A nested mapper
 * copies the shared columns in both directions, and Dispose releases the mapper, detail repository
 * and context holder once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.TTMS;
using EntityCache.Core.Repository.Accounting.TTMS;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS
{
    /// <summary>
    /// HasStatus and HasModified both return true, which matches the mapper copying Status and
    /// Modified in each direction.
    /// </summary>
    internal class TTMSPersistenceRepository : PersistenceRepository<TTMSBusiness, Entities.Accounting.TTMSObject.TTMS>, ITTMSRepository
    {
        /// <summary>
        /// Built on the same ContextHolder as this repository, so detail operations called with the
        /// same tranName run in the same transaction context as the header.
        /// </summary>
        private TTMSDetailPersistenceRepository _detRepo;
        private bool _isDisposed;
        /// <summary>
        /// One mapper instance serves both directions; MapFromDatabase and MapToDatabase both
        /// return it.
        /// </summary>
        private mapper Mapper { get; set; }=new mapper();
        public override IItemAsyncMapper<Entities.Accounting.TTMSObject.TTMS, TTMSBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TTMSBusiness, Entities.Accounting.TTMSObject.TTMS> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public TTMSPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new TTMSDetailPersistenceRepository(db);
        }

        #region Metods

        /// <summary>
        /// Needs a non-empty tranName and throws ArgumentNullException otherwise. If no header has
        /// this Guid, an empty result comes back and details are left alone. The header is only
        /// marked removed in the tracked context, since this method never calls SaveChanges.
        /// Exceptions are logged and folded into the returned result rather than thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var firstPocket =
                    await dbcontext.TTMS.FirstOrDefaultAsync(w => w.Guid == item, token)
                        .ConfigureAwait(false);
                if (firstPocket == null) return ret;
                dbcontext.TTMS.Remove(firstPocket);


                // Details are removed by the header's Guid. When that call reports an error, its
                // result is returned in place of ret.
                var ret2 = await _detRepo.RemoveAsync(item, token, tranName).ConfigureAwait(false);
                if (ret2.HasError) return ret2;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Unlike the save methods, tranName may be empty here. The context is fetched before the
        /// try block so that the finally block can reach it.
        /// </summary>
        public override async Task<TTMSBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var j = new JaegerMonitor();
            try
            {
                var firstPocket =
                    await dbcontext.TTMS.FirstOrDefaultAsync(x => x.Guid == guid, token)
                        .ConfigureAwait(false);
                // A missing header gives null, not an exception.
                if (firstPocket == null) return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, firstPocket, tranName: tranName, token: token).ConfigureAwait(false);
                var list = await _detRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                await ret.AddRangeToListSanadAsync(list, false).ConfigureAwait(false);
                // Reset after the details are attached, so the returned object reports NotChanged
                // no matter what attaching did to its status.
                ret.ChangeStatus = EntityChangeSt.NotChanged;
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Two provider messages are matched as text and turned into
                // OperationCanceledException, so callers see a closed connection or user cancel as
                // cancellation. Every other error is logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call alone and is disposed.
                // With a name, it is left open for the rest of the transaction.
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TTMSBusiness item, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The caller's item gets a fresh Guid before mapping, so the header row and its
                // detail rows share one key.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                var dbitem = await MapToDatabase.MapAsync(ContextGuid,item, tranName: tranName, token: token).ConfigureAwait(false);
                // Upsert keyed by Guid: an existing row is updated, otherwise one is added.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbitem, dbitem.Guid).ConfigureAwait(false));

                // Details are replaced wholesale, with the delete running before the insert. In
                // the other order the newly saved rows would be deleted too. When DetailList is
                // null, null is passed on to the detail save.
                ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The exception is added to ret and also rethrown, so the caller gets the
                // exception and never sees ret on this path.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }

            return ret;
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TTMSBusiness> items,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Items are saved one at a time in the same transaction, and saving stops at the
                // first error result. For three items where the second fails, the first stays
                // saved, the second's error is returned and the third is never tried. An empty
                // sequence returns an empty result.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by SaveAsync land here and come back as a result object
                // rather than an exception. The two cancellation messages are the exception: they
                // become OperationCanceledException. A null items sequence fails in the loop and
                // is reported the same way.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }

        #endregion

        #region Report

        #region OrderByYear

        /// <summary>
        ///     گزارشی از مشخصات مودیان مالیاتی برای سال ها و فصل های مختلف
        /// </summary>
        public async Task<IEnumerable<TTMSReportBusiness>> GetAllReportAsync(CancellationToken token, string tranName)
        {
            // The context is used uncast here because only its raw reader helper is needed.
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = new List<TTMSReportBusiness>();

                // The stored procedure takes no parameters and returns every report row.
                var dr = await dbcontext.ExecuteReaderAsync("sp_Acc_TTMS_GetAll", null, tranName, token,
                    CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    var ret = LoadData(dr, token);
                    list.Add(ret);
                }

                dr.Close();

                // Rows whose Guid column is null keep Guid.Empty and are filtered out. The filter
                // is deferred LINQ, so it runs each time the result is enumerated.
                return list?.Where(q => q.Guid != Guid.Empty);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads columns by name; a DBNull column leaves its property at its default. Each cast is
        /// a direct unbox, so column types must match exactly: Year and State must come back as
        /// short, the counts as int and the sums as decimal. Priod is unboxed straight to EnSeason,
        /// which works only if the boxed value's type is the enum's underlying type. A mismatch
        /// throws InvalidCastException, which is logged and rethrown.
        /// </summary>
        private TTMSReportBusiness LoadData(System.Data.Common.DbDataReader dr, CancellationToken token)
        {
            try
            {
                var ret = new TTMSReportBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                    ret.Guid = (Guid)dr["Guid"];
                if (dr["DateM"] != DBNull.Value)
                    ret.DateM = (DateTime)dr["DateM"];
                if (dr["FilePath"] != DBNull.Value)
                    ret.FilePath = dr["FilePath"].ToString();
                if (dr["Priod"] != DBNull.Value)
                    ret.Priod = (EnSeason)dr["Priod"];
                if (dr["Year"] != DBNull.Value)
                    ret.Year = (short)dr["Year"];
                if (dr["State"] != DBNull.Value)
                    ret.State = (short)dr["State"];
                if (dr["SellCount"] != DBNull.Value)
                    ret.SellCount = (int)dr["SellCount"];
                if (dr["SellSum"] != DBNull.Value)
                    ret.SellSum = (decimal)dr["SellSum"];
                if (dr["BackSellCount"] != DBNull.Value)
                    ret.BackSellCount = (int)dr["BackSellCount"];
                if (dr["BackSellSum"] != DBNull.Value)
                    ret.BackSellSum = (decimal)dr["BackSellSum"];
                if (dr["BuyCount"] != DBNull.Value)
                    ret.BuyCount = (int)dr["BuyCount"];
                if (dr["BuySum"] != DBNull.Value)
                    ret.BuySum = (decimal)dr["BuySum"];
                if (dr["BackBuyCount"] != DBNull.Value)
                    ret.BackBuyCount = (int)dr["BackBuyCount"];
                if (dr["BackBuySum"] != DBNull.Value)
                    ret.BackBuySum = (decimal)dr["BackBuySum"];

                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #endregion


        #region Dispose

        /// <summary>
        /// The flag is set before anything is released, so a second call returns at once, even if
        /// the first call failed partway. The detail repository, which holds the same
        /// ContextHolder, and the holder itself are both disposed. Errors are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                _detRepo?.Dispose();
                _detRepo = null;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        #region classes

        /// <summary>
        /// Copies Guid, Modified, Status, DateM, FilePath, Priod, Year and State. The report totals
        /// are not part of this entity. A null source maps to null. A supplied destination is
        /// filled in place; otherwise a new object is created.
        /// </summary>
        private class mapper:IItemAsyncMapper<TTMSBusiness, Entities.Accounting.TTMSObject.TTMS>, IItemAsyncMapper<Entities.Accounting.TTMSObject.TTMS, TTMSBusiness>
        {
            public Task<Entities.Accounting.TTMSObject.TTMS > MapAsync(
                string 
                 contextGuid, TTMSBusiness source, Entities.Accounting.TTMSObject.TTMS destination=null, string tranName="", CancellationToken token=default ) {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Entities.Accounting.TTMSObject.TTMS();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;


                    destination.DateM = source.DateM;
                    destination.FilePath =source.FilePath;
                    destination.Priod = source.Priod;
                    destination.Year = source.Year;
                    destination.State = source.State;
                    

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch(Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<TTMSBusiness> MapAsync(string contextGuid, Entities.Accounting.TTMSObject.TTMS source, TTMSBusiness destination=null, string tranName="", CancellationToken token=default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The business object is created with the caller's contextGuid.
                    destination ??= new TTMSBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.DateM = source.DateM;
                    destination.FilePath =source.FilePath; 
                    destination.Priod = source.Priod;
                    destination.Year = source.Year;
                    destination.State = source.State;
                    // Only the entity-to-business direction sets ChangeStatus, so freshly mapped
                    // objects start out unchanged.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Entities.Accounting.TTMSObject.TTMS>> MapListAsync(string contextGuid, IEnumerable<TTMSBusiness> source, List<Entities.Accounting.TTMSObject.TTMS> destination=null, string tranName="", CancellationToken token=default ) {
                // Both list overloads pass this mapper to MapperUtilities for the per-item work,
                // along with the destination list and tranName.
                return MapperUtilities.MapListAsync(source, contextGuid, this,destination, tranName, 20);
            }

            public Task<List<TTMSBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.TTMSObject.TTMS> source, List<TTMSBusiness> destination=null, string tranName="", CancellationToken token=default )
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,destination,tranName, 20);
            }
        }

        #endregion
    }
}
