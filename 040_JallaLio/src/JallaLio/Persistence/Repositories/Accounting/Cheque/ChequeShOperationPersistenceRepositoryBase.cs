/*
 * Reads and writes cheque operation rows through an Entity Framework context taken from the shared
 * ContextHolder. One private mapper converts between the ChequeShOperation entity and
 * ChequeShOperationBusiness objects in both directions. Every method looks up its context by
 * transaction name. Read methods dispose that context only when no name is given, while write
 * methods require a name and leave the context open for the holder of that transaction. Read
 * failures are logged and rethrown; write failures are logged and returned inside
 * ReturnedSaveFuncInfo.
 */
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Model;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Cheque;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Database;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MessageReceivedBusinessModel;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque;

/// <summary>
///  ریپازیتوری با امکان ذخیره غیر همزمان-طبقه پایه کلاس
/// </summary>
internal abstract class ChequeShOperationPersistenceRepositoryBase : PersistenceSyncRepository<ChequeShOperationBusiness, ChequeShOperation>, IChequeShOperationRepository
{
    #region Property
    /// <summary>
    /// Set by Dispose before anything is released, so a repeated call returns at once instead of
    /// releasing twice.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// تبدیل به روز
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public override bool HasStatus => true;
    public override bool HasModified => true;
    /// <summary>
    /// Left to derived classes; this class gives no query for it.
    /// </summary>
    public abstract Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(DateTime dateM, CancellationToken token, string tranName);
    #endregion

    #region Constructor and Distructor
    internal ChequeShOperationPersistenceRepositoryBase(ContextHolder db) : base(db)
    {
    }

    public override void Dispose()
    {
        try
        {
            // The guard makes Dispose idempotent: the first call sets the flag and releases, and
            // any later call does nothing.
            if (IsDisposed) return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Failures during disposal are only logged, so Dispose never throws to its caller.
            Log.Error(ex, "");
        }

    }
    #endregion

    #region Select
    /// <summary>
    /// روش صحیح دریافت اطلاعات
    /// </summary>
    public async Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(ChequeShOperationFilter filter, CancellationToken token, string tranName)
    {
        // The context comes from the holder by transaction name, so inside a named transaction
        // this query sees that transaction's pending work.
        var scope = await dbContext.GetContextAsync(tranName, 60000);
        var dbcontext = (Acc_ModelContext)scope;
        try
        {
            // Filters are stacked onto this queryable, and none runs against the database until
            // ToList below.
            IQueryable<ChequeShOperation> query = dbcontext.ChequeShOperation;
            #region Filter
            if (filter != null)
            {
                // ChequeGuid is nullable, so both null and Guid.Empty mean "any cheque" and add no
                // condition.
                if (filter.ChequeGuid is not null && filter.ChequeGuid != Guid.Empty)
                    query = query?.Where(q => q.ChequeGuid == filter.ChequeGuid);
                // LastStatus is matched against NewState, the state the cheque moved into with the
                // operation.
                if (filter.LastStatus != null)
                    query = query?.Where(q => q.NewState == filter.LastStatus);
                // DateFrom and DateTo are both inclusive; if they are equal, only rows whose DateM
                // equals that exact value are returned.
                if (filter.DateFrom != null)
                    query = query?.Where(q => q.DateM >= filter.DateFrom);
                if (filter.DateTo != null)
                    query = query?.Where(q => q.DateM <= filter.DateTo);
            }
            #endregion

            // The rows are read here, then the mapper turns each entity into a business object. A
            // null filter returns every row in the table.
            var lstBase = query?.ToList();
            //کارهای پایانی و برگشت نتیجه
            return await MapFromDatabase.MapListAsync(ContextGuid, lstBase, null, tranName, token);
        }
        catch (Exception p)
        {
            Log.Error(p, "");
            throw;
        }
        finally
        {
            // A context fetched for a named transaction belongs to that transaction and stays
            // open; only an unnamed, one-off context is disposed here.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbcontext.DisposeAsync("GetAllAsync");
            }
        }
    }

    #endregion

    #region Save
    /// <summary>
    /// Sets only SanadNo on one existing row found by primary key, then writes it back through
    /// AddOrUpdateAsync inside the named transaction.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(System.Guid guid, int sanadNo, CancellationToken token, string tranName)
    {
        // A transaction name is required because the change is made on the transaction's context,
        // which is not disposed here.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor(nameof(SetSanadNoAsync));
        var ret = new ReturnedSaveFuncInfo();

        try
        {
            var scope = await dbContext.GetContextAsync(tranName, 60000);
            var dbcontext = (Acc_ModelContext)scope;

            // FindAsync first checks entities already tracked by the context, so an unsaved row
            // added earlier in the same transaction can be found.
            var item = await dbcontext.ChequeShOperation.FindAsync(guid);
            item.SanadNo = sanadNo;
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, guid));
        }
        catch (System.Threading.ThreadAbortException)
        {
            // ThreadAbortException is rethrown so it is not folded into the returned result like
            // other errors.
            throw;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // The exception becomes part of the result, so callers must check the returned info
            // rather than rely on a throw.
            ret.AddReturnedValue(e);
        }
        return ret;
    }

    /// <inheritdoc cref="IChequeShOperationRepository.RemoveByChequeGuidAsync(Guid, short, CancellationToken, string)"/>
    public async Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid, short tryCount, CancellationToken token, string tranName)
    {
        // Like the other write methods, this one needs a named transaction to supply the context.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(TranName));

        var ret = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor(nameof(RemoveByChequeGuidAsync));
        // Records the last step reached, so the log tag shows where a failure happened; for
        // example, a failure inside Any() is logged as #Line_2.
        int line = 0;

        try
        {
            var scope = await this.dbContext.GetContextAsync(tranName, 60000);
            var dbcontext = (Acc_ModelContext)scope;

            line = 1;
            // Builds a query for every operation of the cheque; nothing is read yet.
            var removingItems = dbcontext.Set<ChequeShOperation>().Where(p => p.ChequeGuid == chequeGuid);

            line = 2;
            // Any() runs one query to test for matches, and RemoveRange then loads the matched
            // rows to mark them.
            if (removingItems != null && removingItems.Any())
            {
                line = 3;
                // RemoveRange marks the rows as Deleted on the transaction's context; Entity
                // Framework deletes them when that context saves its changes.
                dbcontext.Set<ChequeShOperation>().RemoveRange(removingItems);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with the step marker and returned, not thrown.
            Log.Error(ex, $"#Line_{line}");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <inheritdoc cref="PersistenceSyncRepository{TBusiness, TDatabase}.SaveAsync(TBusiness, short, CancellationToken, string)"/>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(ChequeShOperationBusiness item, short tryCount, CancellationToken token,
        string tranName)
    {
        // A named transaction is required, just as for the other write methods.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(TranName));
        using var monitor = new JaegerMonitor(nameof(SaveAsync));
        var ret = new ReturnedSaveFuncInfo();

        try
        {
            var scope = await dbContext.GetContextAsync(tranName, 60000);
            var dbcontext = (Acc_ModelContext)scope;

            // Mapping happens before the Guid check, and record.Guid is copied from item.Guid, so
            // the check also guards the key passed to AddOrUpdateAsync.
            var record = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);

#pragma warning disable S2583 // Conditionally executed code should be reachable
            // An empty Guid throws here, but the catch below turns it into a returned error. For
            // example, an item with Guid.Empty produces a result holding this exception and
            // nothing is written.
            if (item.Guid == Guid.Empty)
                throw new Exception($"Guid is empty. item type:{item.GetType()}");
#pragma warning restore S2583 // Conditionally executed code should be reachable

            // AddOrUpdateAsync takes the entity and its key, so a Guid already in the table
            // updates that row and a new one inserts a row.
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(record, record.Guid));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }

        return ret;
    }

    #endregion

    #region Report
    /// <summary>
    /// روش صحیح دریافت اطلاعات برای گزارش گیری
    /// </summary>
    public async Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid, CancellationToken token,
        string tranName)
    {
        // Same rule as GetAllAsync: the context is disposed in finally only when it is not bound
        // to a named transaction.
        var scope = await dbContext.GetContextAsync(tranName, 60000);
        var dbcontext = (Acc_ModelContext)scope;
        try
        {
            // Selects the operations of a single cheque; related data is read through navigation
            // properties in the projection below.
            var query = dbcontext.ChequeShOperation.Where(q => q.ChequeGuid == chequeGuid);

            // When the cheque has no operations this returns null, not an empty list, so callers
            // must check for null.
            if (query == null || !query.Any()) return null;

            // The projection is translated to SQL, so the Cashier and Cheque navigations become
            // joins and are not loaded as entities.
            var lstBase = query.Select(q => new ChequeShOperationReportBusiness
            {
                CashierGuid = q.CashierGuid,
                CashierName = q.Cashier.Name,
                DateM = q.DateM,
                Guid = q.Guid,
                GuidCheque = q.ChequeGuid,
                NewState = q.NewState,
                Number = q.Cheque.Number,
                OldState = q.OldState,
                Ordinal = q.Ordinal,
                Price = q.Cheque.Price,
                SanadNO = q.SanadNo,
                TafsilName = q.Cheque.Aval2re ? q.Cheque.DebitA2reTafsil.Name : q.Cheque.PardakhtItem.FullName,
                CreditMoeinGuid = q.CreditMoeinGuid,
                CreditTafsilGuid = q.CreditTafsilGuid,
                DebitMoeinGuid = q.DebitMoeinGuid,
                DebitTafsilGuid = q.DebitTafsilGuid
            }).ToList();

            return lstBase;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        finally
        {
            // Disposes only an unnamed, one-off context, as in GetAllAsync.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbcontext.DisposeAsync("GetAllReportAsync");
            }
        }
    }

    #endregion

    #region Mapping
    /// <summary>
    /// All three mapping properties return the same private mapper instance.
    /// </summary>
    public override IItemMapper<ChequeShOperation, ChequeShOperationBusiness> MapFromDatabaseNoneAsync => Mapper;
    public override IItemAsyncMapper<ChequeShOperation, ChequeShOperationBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperation> MapToDatabase => Mapper;

    /// <summary>
    /// One class implements both directions. Map and the business-to-database MapAsync copy the
    /// same fields in the same order, so a field added to one must be added to the other or it will
    /// be lost on a round trip.
    /// </summary>
    private class mapper : IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperation>, IItemAsyncMapper<ChequeShOperation, ChequeShOperationBusiness>, IItemMapper<ChequeShOperation, ChequeShOperationBusiness>
    {
        #region Database to Business
        public ChequeShOperationBusiness Map(string contextGuid, ChequeShOperation source, ChequeShOperationBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source always gives null, even when a destination object was passed in.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A supplied destination is overwritten in place; otherwise a new business object
                // is created for the given contextGuid.
                if (destination == null)
                    destination = new ChequeShOperationBusiness(contextGuid);

                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.SanadSt = source.SanadSt;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.Ordinal = source.Ordinal;
                destination.OldState = source.OldState;
                destination.NewState = source.NewState;
                destination.SanadNo = source.SanadNo;
                destination.ChequeGuid = source.ChequeGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.StatusId = source.StatusId;

            }
            catch (Exception e)
            {
                // Mapping errors are logged and rethrown, so they reach the caller of the
                // repository method.
                Log.Error(e, "");
                throw;
            }

            return destination;
        }
        #endregion

        #region Business To Database
        public Task<ChequeShOperation> MapAsync(string contextGuid, ChequeShOperationBusiness source, ChequeShOperation destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Null in gives null out, as in Map.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When an existing entity is supplied, for example one tracked by the context, its
                // fields are overwritten rather than a new entity being created.
                if (destination == null)
                    destination = new ChequeShOperation();

                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.SanadSt = source.SanadSt;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                destination.DebitMoeinGuid = source.DebitMoeinGuid;
                destination.DebitTafsilGuid = source.DebitTafsilGuid;
                destination.Ordinal = source.Ordinal;
                destination.OldState = source.OldState;
                destination.NewState = source.NewState;
                destination.SanadNo = source.SanadNo;
                destination.ChequeGuid = source.ChequeGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.StatusId = source.StatusId;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            // The work is synchronous; the result is wrapped in a completed task to fit the
            // asynchronous mapper interface.
            return Task.FromResult(destination);
        }
        #endregion
        /// <summary>
        /// The database-to-business async form just wraps the synchronous Map in a completed task.
        /// </summary>
        public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, ChequeShOperation source, ChequeShOperationBusiness destination = null,
            string tranName = "", CancellationToken token = default) => Task.FromResult(this.Map(contextGuid, source, destination, tranName));

        public Task<List<ChequeShOperation>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperationBusiness> source, List<ChequeShOperation> destination = null
            , string tranName = "", CancellationToken token = default)
        {
            // List mapping is handed to MapperUtilities with this mapper as the per-item
            // converter, in the business-to-database direction.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperation> source, List<ChequeShOperationBusiness> destination = null
            , string tranName = "", CancellationToken token = default)
        {
            // The same helper in the database-to-business direction; GetAllAsync uses this
            // overload through MapFromDatabase.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
    #endregion
}
