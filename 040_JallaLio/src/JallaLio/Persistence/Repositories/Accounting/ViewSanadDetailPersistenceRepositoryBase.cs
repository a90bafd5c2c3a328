/*
 * Reads rows of the ViewSanadDetail view through an Acc_ModelContext and turns them into
 * ViewSanadDetailBusiness objects with one private nested mapper, which backs all three mapping
 * properties. Each query method asks dbContext for a context tied to the given transaction name,
 * runs its LINQ query, maps the rows and, in its finally block, disposes the context only when no
 * transaction name was given. Derived classes supply loading of sanad details, saving a whole
 * sanad and removing auto articles. Dispose nulls the mapper, so the mapping properties return
 * null after disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.MetaData;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Sanad;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting;

internal abstract class ViewSanadDetailPersistenceRepositoryBase
    : PersistenceSyncRepository<ViewSanadDetailBusiness, Entities.Accounting.ViewSanadDetail>, IViewSanadDetailRepository
{


    public override bool HasStatus => true;
    public override bool HasModified => true;
    /// <summary>
    /// Set once by Dispose so that later calls to Dispose return at once instead of disposing the
    /// base twice.
    /// </summary>
    public bool IsDisposed { get; private set; }


    #region mappers



    /// <summary>
    /// All three mapping properties hand out the same mapper instance, which can convert in both
    /// directions; after Dispose they return null.
    /// </summary>
    public override IItemMapper<Entities.Accounting.ViewSanadDetail, ViewSanadDetailBusiness> MapFromDatabaseNoneAsync => Mapper;


    public override IItemAsyncMapper<Entities.Accounting.ViewSanadDetail, ViewSanadDetailBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<ViewSanadDetailBusiness, Entities.Accounting.ViewSanadDetail> MapToDatabase => Mapper;
    #endregion
    private mapper Mapper { get; set; } = new();

    #region dispose
    public ViewSanadDetailPersistenceRepositoryBase(ContextHolder db)
        : base(db)
    {
    }

    /// <summary>
    /// Repeated calls are no-ops, and any exception from the base disposal is logged and swallowed,
    /// so Dispose never throws to its caller.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;

            // The flag is set before the base disposal runs, so a failing base.Dispose is not
            // retried on the next call.
            IsDisposed = true;
            Mapper = null;


            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion


    public abstract Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, CancellationToken token, string tranName = "");

    public abstract Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(SanadBusiness sanadMaster, string tranName, CancellationToken token);

    /// <summary>
    /// Computes the next sanad number as the highest SanadNo in the view plus one, never less than
    /// 2. Example: the highest number is 7, so the result is 8; the view is empty, so 0 + 1 = 1 is
    /// raised to 2.
    /// </summary>
    public async Task<int> NextSanadNoAsync(CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName, 60000, "NextSanadNoAsync", "");
        var db = (Acc_ModelContext)context;
        using var monitor = new JaegerMonitor("NextSanadNoAsync", "", 60000);
        try
        {
            // Sorting descending and taking one row fetches only the maximum; an empty view yields
            // a null row, which the null-conditional and ?? turn into 0.
            var ret = (await db.ViewSanadDetail.OrderByDescending(x => x.SanadNo).Take(1).SingleOrDefaultAsync(token))?.SanadNo ?? 0;
            ret += 1;

            // This catches the empty-view case (ret is 1) and any maximum of zero or below, e.g.
            // -5 becomes -4 and is raised to 2.
            if (ret <= 1)
                ret = 2;

            return ret;
        }
        catch (ThreadAbortException)
        {
            // Thread aborts pass through unlogged; every other exception is logged below and then
            // rethrown.
            throw;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // A context obtained for a named transaction is left open for the rest of that
            // transaction; only a context taken without a name is disposed here.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("NextSanadNoAsync", "");
        }
    }

    /// <summary>
    /// Returns the detail rows whose DateM lies strictly before startDate or strictly after
    /// endDate; both bounds count as inside the period, so a row dated exactly endDate is not
    /// returned. Returns null, not an empty sequence, when no row matches.
    /// </summary>
    public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName, 60000, "GetAllSanadOutOfFinancialPeriodAsync", "");
        var db = (Acc_ModelContext)context;
        try
        {
            var entities = db.ViewSanadDetail.Where(q => q.DateM < startDate || q.DateM > endDate);

            // Any() sends its own query to the database before ToList loads the rows, so a match
            // costs two round trips and no match costs one.
            if (entities == null || !entities.Any())
                return null;

            var entites = entities.ToList();

            // A null destination makes the mapper build a new list; each row becomes a new
            // business object tied to ContextGuid.
            var ret = await MapFromDatabase.MapListAsync(ContextGuid, entites, null, tranName, token);
            return ret;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAllSanadOutOfFinancialPeriodAsync", "");
        }
    }





    /// <summary>
    /// Loads every detail row of one sanad number and maps it to business objects; returns null
    /// when the sanad has no rows.
    /// </summary>
    public async Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(int sanadNo, CancellationToken token, string tranName)
    {
        var context = await dbContext.GetContextAsync(tranName, 60000, "GetAllAsync", "");
        var db = (Acc_ModelContext)context;
        try
        {
            // The filter is built as a query and runs on the database, first for Any() and then
            // for ToList().
            var entities = db.ViewSanadDetail.Where(q => q.SanadNo == sanadNo);

            if (entities == null || !entities.Any())
                return null;

            var entites = entities.ToList();

            var ret = await MapFromDatabase.MapListAsync(ContextGuid, entites, null, tranName, token);
            return ret;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAllAsync", "");
        }
    }


    public abstract Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAutoArticlesAsync(Document asType, Guid asGuid, string tranName, CancellationToken token);



    #region Mapper
    /// <summary>
    /// Copies the same set of view columns in both directions; no field is converted or checked, so
    /// both sides must keep matching property types.
    /// </summary>
    private class mapper : IItemAsyncMapper<ViewSanadDetailBusiness, Entities.Accounting.ViewSanadDetail>
        , IItemAsyncMapper<Entities.Accounting.ViewSanadDetail, ViewSanadDetailBusiness>
        , IItemMapper<Entities.Accounting.ViewSanadDetail, ViewSanadDetailBusiness>
    {

        /// <summary>
        /// Business-to-entity direction: a null source gives a null result, a given destination is
        /// overwritten in place, otherwise a new entity is created. All work is synchronous and the
        /// result is wrapped in a completed task.
        /// </summary>
        public Task<Entities.Accounting.ViewSanadDetail> MapAsync(string contextGuid, ViewSanadDetailBusiness source, Entities.Accounting.ViewSanadDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Reusing a passed-in destination lets a caller update an entity already tracked
                // instead of attaching a new one.
                destination ??= new Entities.Accounting.ViewSanadDetail();
                destination.Guid = source.Guid;
                destination.KolGuid = source.KolGuid;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.KolGuid = source.KolGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Serial = source.Serial;
                destination.CashierGuid = source.CashierGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;


                return Task.FromResult(destination);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The async entity-to-business overload just wraps the synchronous Map, so both give the
        /// same result.
        /// </summary>
        public Task<ViewSanadDetailBusiness> MapAsync(string contextGuid, Entities.Accounting.ViewSanadDetail source,
            ViewSanadDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            return Task.FromResult(Map(contextGuid, source, destination, tranName));

        }

        /// <summary>
        /// Entity-to-business direction: a null source gives null; when no destination is given, a
        /// new business object is built with contextGuid so it belongs to the caller's context.
        /// </summary>
        public ViewSanadDetailBusiness Map(string contextGuid, Entities.Accounting.ViewSanadDetail source, ViewSanadDetailBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new ViewSanadDetailBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.KolGuid = source.KolGuid;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.KolGuid = source.KolGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Serial = source.Serial;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;

                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }




        /// <summary>
        /// List mapping is handed to MapperUtilities, which calls back into this mapper for each
        /// item; the cancellation token is not passed on.
        /// </summary>
        public Task<List<Entities.Accounting.ViewSanadDetail>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailBusiness> source,
            List<Entities.Accounting.ViewSanadDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<ViewSanadDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ViewSanadDetail> source,
            List<ViewSanadDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }

    #endregion

}
