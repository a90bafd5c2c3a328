/*
 * Stores TTMS header records and their detail rows through an Entity Framework context looked up
 * by transaction name, and reads a report list from a stored procedure. A save maps the business
 * object to an entity and upserts it. It then deletes every detail row for that Guid and writes
 * the current detail list, so details are replaced rather than merged. A read maps the entity back
 * and attaches the details loaded by the detail repository. The write methods require a
 * transaction name and never dispose the context; the read methods dispose it only when called
 * without one.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.TTMS;
using EntityCache.Core.Repository.Accounting.TTMS;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS;

internal class TTMSPersistenceRepository : PersistenceRepository<TTMSBusiness, Entities.Accounting.TTMSObject.TTMS>, ITTMSRepository
{
    /// <summary>
    /// Built from the same ContextHolder as the base class, so header and detail calls get their
    /// contexts from one holder.
    /// </summary>
    private TTMSDetailPersistenceRepository _detRepo;
    private bool _isDisposed;

    public TTMSPersistenceRepository(ContextHolder db) : base(db)
    {
        _detRepo = new TTMSDetailPersistenceRepository(db);
    }

    #region Method
    /// <summary>
    /// Returns an empty result when no header has this Guid, and then the details are not touched
    /// either.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();

        #region MyRegion
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var T = await dbcontext.TTMS.FirstOrDefaultAsync(w => w.Guid == item, token);
            if (T == null) return ret;
            // This only marks the header as deleted on the context; nothing in this method calls a
            // save on it.
            dbcontext.TTMS.Remove(T);
            // Details are removed by the header Guid; if that fails, its result is returned in
            // place of ret.
            var ret2 = await _detRepo.RemoveAsync(item, tryCount, token, tranName);
            if (ret2.HasError) return ret2;
        }

        catch (Exception ex)
        {
            // Exceptions are logged and folded into the result instead of thrown, so callers must
            // check HasError.
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        #endregion
        return ret;
    }
    public override async Task<TTMSBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        // Fetched before the try so that finally can reach it; with no tranName this call owns the
        // context and disposes it there.
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor();
        try
        {
            var m = await dbcontext.TTMS.FirstOrDefaultAsync(x => x.Guid == guid, token);
            // Returns null when no header matches; no detail lookup happens.
            if (m == null) return null;
            var T = await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);

            // Details are fetched by the mapped Guid, which equals the entity's Guid.
            var tfs = await _detRepo.GetAllAsync(T.Guid, token, tranName);
            await T.AddRangeToListSanadAsync(tfs, false);
            // Reset after the details are attached, so the freshly loaded object starts out
            // unchanged.
            T.ChangeStatus = EntityChangeSt.None;
            return T;
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await dbcontext.DisposeAsync();
            }
        }
    }
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TTMSBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();

        #region MyRegion
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            // The new Guid is written onto the caller's item before mapping, so the header entity,
            // the detail rows and the caller all share the same key.
            if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
            var T = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
            // Upsert keyed by Guid; each step's outcome accumulates in ret, and later steps still
            // run if an earlier one reported an error.
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(T, T.Guid));
            // Delete-then-save replaces the details: with 3 stored rows and a DetailList of 2,
            // only those 2 remain.
            ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));
            ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, tryCount, token, tranName));
        }
        catch (ThreadAbortException) { throw; }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        #endregion
        return ret;
    }
    /// <summary>
    /// Saves items one by one through SaveAsync within the same transaction name.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TTMSBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();

        var ret = new ReturnedSaveFuncInfo();
        try
        {
            foreach (var R in items)
            {
                ret.AddReturnedValue(await SaveAsync(R, tryCount, token, tranName));
                // Stops at the first failing item: earlier items stay applied on the context and
                // later ones are skipped.
                if (ret.HasError)
                    return ret;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // A thrown exception returns a fresh result holding only that exception, dropping the
            // values gathered in ret.
            return new ReturnedSaveFuncInfo(ex);
        }
        return ret;
    }

    public async Task<IEnumerable<TTMSReportBusiness>> GetAllReportAsync(CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var ret = new List<TTMSReportBusiness>();

            // The stored procedure is called without parameters, and each row is built by
            // LoadData.
            var dr = await dbcontext.ExecuteReaderAsync("sp_Acc_TTMS_GetAll", null, tranName, token, CommandType.StoredProcedure);
            while (await dr.ReadAsync())
            {
                ret.Add(LoadData(dr, token));
            }
            dr.Close();
            // Drops rows whose Guid is empty. The Where is deferred, so the filter runs only when
            // the caller enumerates the result.
            return ret?.Where(q => q.Guid != System.Guid.Empty);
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
                await dbcontext.DisposeAsync();
            }
        }
    }
    #endregion
    /// <summary>
    /// Maps one reader row by column name. A DBNull column is skipped and the property keeps its
    /// constructor value. The casts unbox directly, so a column's type must match exactly: Year
    /// must come back as a 16-bit value, and an int column would throw InvalidCastException, which
    /// is logged and rethrown.
    /// </summary>
    private TTMSReportBusiness LoadData(System.Data.Common.DbDataReader dr, CancellationToken token)
    {
        try
        {
            var T = new TTMSReportBusiness(ContextGuid);


            if (dr["Guid"] != DBNull.Value) T.Guid = (System.Guid)dr["Guid"];
            if (dr["DateM"] != DBNull.Value) T.DateM = (System.DateTime)dr["DateM"];
            if (dr["FilePath"] != DBNull.Value) T.FilePath = dr["FilePath"].ToString();
            if (dr["Priod"] != DBNull.Value) T.Priod = (PacketParser.Entities.EnSeason)dr["Priod"];
            if (dr["Year"] != DBNull.Value) T.Year = (short)dr["Year"];
            if (dr["State"] != DBNull.Value) T.State = (short)dr["State"];
            #region Report
            // These totals exist only in the procedure's result set; the entity mapper below does
            // not carry them.
            if (dr["SellCount"] != DBNull.Value) T.SellCount = (int)dr["SellCount"];
            if (dr["SellSum"] != DBNull.Value) T.SellSum = (decimal)dr["SellSum"];
            if (dr["BackSellCount"] != DBNull.Value) T.BackSellCount = (int)dr["BackSellCount"];
            if (dr["BackSellSum"] != DBNull.Value) T.BackSellSum = (decimal)dr["BackSellSum"];
            if (dr["BuyCount"] != DBNull.Value) T.BuyCount = (int)dr["BuyCount"];
            if (dr["BuySum"] != DBNull.Value) T.BuySum = (decimal)dr["BuySum"];
            if (dr["BackBuyCount"] != DBNull.Value) T.BackBuyCount = (int)dr["BackBuyCount"];
            if (dr["BackBuySum"] != DBNull.Value) T.BackBuySum = (decimal)dr["BackBuySum"];
            #endregion
            return T;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
    #region Prop
    /// <summary>
    /// A single instance serves both mapping directions. Dispose sets it to null, after which both
    /// map properties return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public override IItemAsyncMapper<Entities.Accounting.TTMSObject.TTMS, TTMSBusiness> MapFromDatabase { get => Mapper; }
    public override IItemAsyncMapper<TTMSBusiness, Entities.Accounting.TTMSObject.TTMS> MapToDatabase { get => Mapper; }
    public override bool HasStatus => true;
    public override bool HasModified => true;
    #endregion

    private class mapper : IItemAsyncMapper<TTMSBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS> ,
                           IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS,TTMSBusiness>
    {
        /// <summary>
        /// Maps business to entity field by field, overwriting a supplied destination. A null
        /// source yields null. Detail rows are not mapped here; SaveAsync writes them through the
        /// detail repository.
        /// </summary>
        public Task<Entities.Accounting.TTMSObject.TTMS> MapAsync(string contextGuid, TTMSBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS destination = null, string tranName = "", CancellationToken token = default)
        {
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
                destination.FilePath = source.FilePath;
                destination.Priod = source.Priod;
                destination.Year = source.Year;
                destination.State = source.State;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Maps entity to business. It creates the object with the given contextGuid when none is
        /// supplied and marks it unchanged.
        /// </summary>
        public Task<TTMSBusiness> MapAsync(string contextGuid, Entities.Accounting.TTMSObject.TTMS source, TTMSBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new TTMSBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.FilePath = source.FilePath;
                destination.Priod = source.Priod;
                destination.Year = source.Year;
                destination.State = source.State;
                destination.ChangeStatus = EntityChangeSt.None;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Both list overloads delegate to MapperUtilities with this mapper as the item mapper; the
        /// token is not passed on.
        /// </summary>
        public Task<List<Entities.Accounting.TTMSObject.TTMS>> MapListAsync(string contextGuid, IEnumerable<TTMSBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<TTMSBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject.TTMS> source, List<TTMSBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
                     MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
    #region Dispose
    /// <summary>
    /// Repeat calls are ignored through _isDisposed. It disposes the detail repository and the
    /// context holder and then nulls them, so any later method call fails on the null dbContext.
    /// Exceptions are logged, not thrown.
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
        catch (Exception ex) { Log.Error(ex, ""); }
    }
    #endregion
}
