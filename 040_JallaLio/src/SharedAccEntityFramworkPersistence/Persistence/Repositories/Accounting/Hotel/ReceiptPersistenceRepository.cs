/*
 * Stores and loads hotel receipts through Entity Framework, together with their detail lines and
 * customer relations, which two child repositories handle on the same ContextHolder. Reads either
 * take the context of a named transaction or get one of their own and dispose it in finally. Save
 * and remove need a transaction name and return a ReturnedSaveFuncInfo that collects errors
 * instead of throwing. The nested mapper turns a ReceiptBusiness into a Receipt row and back, with
 * MetaData kept as a JSON string in the row. GetNextNumberRecipt and the filtered GetAllAsync
 * build the next receipt number and the report rows.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel;

using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using Serilog;

internal class ReceiptPersistenceRepository : PersistenceRepository<ReceiptBusiness, Receipt>, IReceiptRepository
{

    private bool _isDisposed;
    /// <summary>
    /// Created from the same ContextHolder as this repository, so its calls can use the same
    /// transaction name as the receipt row.
    /// </summary>
    private ReceiptDetailPersistenceRepository _detRepo;
    private CustomerReceiptRelationPersistenceRepository _customerRepo;
    /// <summary>
    /// Only async mapping is offered; reaching for the synchronous mapper throws at once.
    /// </summary>
    public override IItemMapper<Receipt, ReceiptBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
    public override IItemAsyncMapper<Receipt, ReceiptBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<ReceiptBusiness, Receipt> MapToDatabase => Mapper;
    /// <summary>
    /// Both flags are true, and the mapper copies Status and Modified in each direction.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;

    /// <summary>
    /// One instance serves both mapping directions; Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    public ReceiptPersistenceRepository(ContextHolder db) : base(db)
    {
        // A failure here is logged and swallowed, so either child field can stay null; Dispose
        // uses null-conditional calls to cope with that.
        try
        {
            _detRepo = new(db);
            _customerRepo = new(db);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }
    public override void Dispose()
    {
        try
        {
            #region prevent Multi Dispose
            // Stops a second call from disposing the child repositories and the base twice.
            if (_isDisposed)
                return;

            _isDisposed = true; ;
            #endregion


            Mapper = null;

            // The child repositories are disposed before base.Dispose.
            _detRepo?.Dispose();
            _detRepo = null;

            _customerRepo?.Dispose();
            _customerRepo = null;

            base.Dispose();
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }
    public override async Task<ReceiptBusiness> GetAsync(Guid guid, CancellationToken token, string? tranName)
    {
        // With no tranName this gets a context of its own, which the finally block disposes; a
        // named transaction's context is left open for its owner.
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 10 * 100);
        try
        {
            var entity = await context.Receipt.FindAsync(guid);

            // A missing receipt gives null, not an exception.
            if (entity == null)
                return null;

            var mappedData = await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token);


            // Customer relations are added only when the list has entries, so a receipt with none
            // keeps the CustomerList set up by the mapper.
            var customerList = await _customerRepo.GetAllAsync(guid, token, tranName);
            if (customerList?.Any() == true)
                await mappedData.AddRangeToCustomerListAsync(customerList);


            // The return value is not used; the detail repository is given mappedData itself.
            await _detRepo.GetAllAsync(mappedData, token, tranName);

            return mappedData;

        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceiptBusiness recipt, short tryCount, CancellationToken token, string? tranName)
    {

        // Saving only works inside a named transaction and for a receipt with a Guid. Either case
        // missing throws ArgumentNullException.
        if (string.IsNullOrEmpty(tranName) || recipt.Guid == Guid.Empty)
            throw new ArgumentNullException(nameof(tranName));

        var res = new ReturnedSaveFuncInfo();

        using var monitor = new JaegerMonitor();
        try
        {
            var context = await dbContext.GetContextAsync(tranName, 60 * 10 * 100);
            var dbcontext = (Acc_ModelContext)context;


            var mappedData = await MapToDatabase.MapAsync(ContextGuid, recipt, null, tranName, token);

            // Inserts or updates the header row by its Guid. If that reports an error, the
            // children are not touched.
            res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(mappedData, mappedData.Guid));
            if (res.HasError)
                return res;

            // Old detail lines and customer relations are removed first and saved again below, so
            // the stored children always end up equal to the lists on recipt rather than being
            // merged with them.
            res.AddReturnedValue(await _detRepo.RemoveAsync(recipt.Guid, tryCount, token, tranName));
            res.AddReturnedValue(await _customerRepo.RemoveRangeAsync(recipt.Guid, token, tranName));

            // The header change and the removals are flushed before the new children are written.
            // An error from either removal stops the save here, after the flush.
            await dbcontext.SaveChangesAsync(token);
            if (res.HasError)
                return res;

            // A null ReceiptDetailList or CustomerList passes null to the child repository.
            res.AddReturnedValue(await _detRepo.SaveAsync(recipt.ReceiptDetailList?.ToList(), recipt.Guid, tryCount, token, tranName));
            res.AddReturnedValue(await _customerRepo.SaveRangeAsync(recipt.CustomerList?.ToList(), tryCount, token, tranName));


        }
        catch (ThreadAbortException)
        {
            // ThreadAbortException is rethrown. Any other exception is logged and returned inside
            // res, so callers must check HasError.
            throw;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            res.AddReturnedValue(exp);
        }
        return res;
    }
    /// <summary>
    /// Deletes a receipt and its children inside the named transaction. An unknown guid gives an
    /// empty, error-free result.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string? tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));


        var res = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor();
        try
        {
            var context = await dbContext.GetContextAsync(tranName, 60 * 10 * 100);
            var dbcontext = (Acc_ModelContext)context;

            var recipt = await dbcontext.Receipt.FindAsync(guid);

            if (recipt == null)
                return res;

            // Children are removed before the header, and a failure in either leaves the header
            // row in place.
            res.AddReturnedValue(await _detRepo.RemoveAsync(guid, tryCount, token, tranName));
            res.AddReturnedValue(await _customerRepo.RemoveRangeAsync(recipt.Guid, token, tranName));

            if (res.HasError)
                return res;

            // This only marks the row as deleted on the shared context; no SaveChangesAsync is
            // called in this method.
            dbcontext.Receipt.Remove(recipt);

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            res.AddReturnedValue(exp);
        }
        return res;

    }
    /// <summary>
    /// Gives the highest stored Number plus one: if the largest is 41 it returns 42, and an empty
    /// table gives 0 + 1 = 1.
    /// </summary>
    public async Task<int> GetNextNumberRecipt(CancellationToken token, string? tranName)
    {
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 10 * 100);
        using var monitor = new JaegerMonitor();
        try
        {
            // Sorting by Number descending and taking one row lets the database find the maximum
            // without loading every receipt.
            var entity = await context.Receipt.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token);
            return (entity?.Number ?? 0) + 1;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }
    /// <summary>
    /// Builds report rows for receipts. The filter's date bounds and customer are optional and both
    /// date bounds are inclusive. A null filter returns every receipt.
    /// </summary>
    public async Task<IEnumerable<ReceiptReportBusiness>> GetAllAsync(ReceiptFilter filter, CancellationToken token, string? tranName)
    {

        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 10 * 100);
        using var monitor = new JaegerMonitor();
        try
        {
            // The query stays as an IQueryable so each filter adds a Where clause and everything
            // runs as one SQL statement at ToListAsync.
            var recipt = context.Receipt as IQueryable<Receipt>;

            if (filter != null)
            {
                if (filter.DateFrom.HasValue)
                    recipt = recipt?.Where(q => q.DateM >= filter.DateFrom);

                if (filter.DateTo.HasValue)
                    recipt = recipt?.Where(q => q.DateM <= filter.DateTo);

                if (filter.CustomerGuid.HasValue)
                    recipt = recipt?.Where(q => q.CustomerGuid == filter.CustomerGuid);
            }

            // Any() runs its own query first. When nothing matches, the method returns null and
            // not an empty list.
            if (recipt == null || !recipt.Any())
                return null;

            // TotalPrice is the sum of the detail lines' TotalPrice, and PeopleCount counts the
            // CustomerReceipt relations. The names come from navigation properties inside the
            // projection.
            return await recipt.Select(q => new ReceiptReportBusiness
            {
                CustomerName = q.Tafsil.Name,
                DateM = q.DateM,
                Description = q.Description,
                Discount = q.Discount,
                Guid = q.Guid,
                Number = q.Number,
                ProsenterName = q.PresenterTafsil.Name,
                TotalPrice = q.ReceiptDetails.Sum(p => p.TotalPrice),
                UserName = q.Order.CashierItem.Name,
                TafsilGuid = q.CustomerGuid,
                PeopleCount = q.CustomerReceipt.Count()
            }).ToListAsync(token);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
    }

    private class mapper : IItemAsyncMapper<ReceiptBusiness, Receipt>, IItemAsyncMapper<Receipt, ReceiptBusiness>
    {

        /// <summary>
        /// Business to row direction. A null source gives null; otherwise the given destination is
        /// filled, or a new Receipt when none is given.
        /// </summary>
        public Task<Receipt> MapAsync(string contextGuid, ReceiptBusiness source, Receipt destination = null, string? tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new Receipt();

                destination.Guid = source.Guid;
                destination.PresenterGuid = source.PresenterGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Number = source.Number;
                destination.Discount = source.Discount;
                destination.Penalty = source.Penalty;
                destination.PepolCount = source.PepolCount;
                destination.DateM = source.DateM;
                // MetaData is stored as a JSON string produced by Json.ToStringJson.
                destination.MetaData = Json.ToStringJson(source.MetaData);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Row to business direction. A new object gets contextGuid from its constructor, and
        /// ContextGuid is also set on a destination that is passed in.
        /// </summary>
        public Task<ReceiptBusiness> MapAsync(string contextGuid, Receipt source, ReceiptBusiness destination = null, string? tranName = "", CancellationToken token = default)
        {

            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new ReceiptBusiness(contextGuid);


                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.PresenterGuid = source.PresenterGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Number = source.Number;
                destination.Discount = source.Discount;
                destination.PepolCount = source.PepolCount;
                destination.DateM = source.DateM;
                // A loaded receipt is marked Edited, since it already exists in the database.
                destination.ChangeStatus = EntityChangeSt.Edited;
                // An empty or null MetaData column leaves the destination's MetaData as it was
                // instead of parsing it.
                if (!string.IsNullOrEmpty(source.MetaData))
                    destination.MetaData = Json.FromJson<PacketParser.Entities.MetaData.Hotel.ReceiptMetaData>(source.MetaData);

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<Receipt>> MapListAsync(string contextGuid, IEnumerable<ReceiptBusiness> source, List<Receipt> destination = null, string? tranName = "", CancellationToken token = default)
        {
            // Both list overloads hand the work to MapperUtilities, passing this mapper so each
            // item goes through the matching single-item MapAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<ReceiptBusiness>> MapListAsync(string contextGuid, IEnumerable<Receipt> source, List<ReceiptBusiness> destination = null, string? tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

}
