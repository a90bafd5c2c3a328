/*
 * Stores and reads cheque book rows in the accounting database through the base persistence
 * repository. It converts between the ChequeBook entity and ChequeBookBusiness with a nested
 * two-way mapper. Each operation gets an Acc_ModelContext from the shared context holder by
 * transaction name. Reads accept an empty name and then dispose that context themselves, while
 * saves and removals require a name and leave the context open. Reads log and rethrow errors,
 * whereas writes log them and add them to the returned ReturnedSaveFuncInfo. Dispose clears the
 * mapper, so both mapping properties return null after it.
 */
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Cheque;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Handler;
using JallaLio.Model;
using Serilog;

namespace JallaLio.Persistence.Repository.Accounting.Cheque;

internal class ChequeBookPersistanceRepository : PersistenceRepository<ChequeBookBusiness, ChequeBook>,IChequeBookRepository
{
    #region Fields

    public override bool HasStatus => true;
    public override bool HasModified => true;

    public bool IsDisposed { get; private set; }

    #endregion

    #region Builder

    internal ChequeBookPersistanceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Repeated calls return early once IsDisposed is set, and any exception during teardown is
    /// logged rather than thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            Mapper = null!;
            base.Dispose();
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

    #endregion

    #region Properties
    public override IItemAsyncMapper<ChequeBook, ChequeBookBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<ChequeBookBusiness, ChequeBook> MapToDatabase => Mapper;

    /// <summary>
    /// Only async mapping is offered; callers of the synchronous path get NotSupportedException.
    /// </summary>
    public override IItemMapper<ChequeBook, ChequeBookBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

    /// <summary>
    /// One mapper instance serves both directions, and both MapFromDatabase and MapToDatabase hand
    /// out this same object.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    #endregion

    #region Methods

    /// <summary>
    /// A null or empty bankGuid returns every cheque book row; any other value keeps only rows of
    /// that bank. The filtered query is materialised with ToList before the list is mapped into
    /// business objects.
    /// </summary>
    public async Task<List<ChequeBookBusiness>> GetAllAsync(Guid? bankGuid,CancellationToken token,string tranName)
    {
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        try
        {
            var query = context.ChequeBook as IQueryable<ChequeBook>;
            if (bankGuid.HasValue && bankGuid != Guid.Empty)
                query = query.Where(x => x.BankGuid == bankGuid);

            return await MapFromDatabase.MapListAsync
            (
                ContextGuid,
                query?.ToList(),
                null,
                tranName,
                token
            );
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            // A context fetched without a transaction name belongs to this call alone and is
            // disposed here; one tied to a named transaction is left open.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        }
    }
    /// <summary>
    /// Both the serial text and the bank must match exactly; when no row matches, the mapper turns
    /// the null entity into a null result.
    /// </summary>
    public async Task<ChequeBookBusiness> GetAsync(string serialNumber, Guid bankGuid,CancellationToken token, string tranName)
    {

        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        try
        {
            var result = await context.ChequeBook.FirstOrDefaultAsync(p => p.SerialNumber == serialNumber && p.BankGuid == bankGuid, token);
            return await MapFromDatabase.MapAsync(ContextGuid, result, null, tranName, token);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        }
    }
    /// <summary>
    /// Rows of the given bank are marked for removal in the transaction's context together with
    /// rows that have no bank (null or Guid.Empty). With bankGuid null, only the bankless rows
    /// match. Errors are returned in the result, but a missing transaction name throws before the
    /// try block.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var cont = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            // RemoveRange only marks the rows as deleted in the tracked context; no save is issued
            // in this method.
            cont.ChequeBook.RemoveRange(cont.ChequeBook.Where(q=>q.BankGuid==null||q.BankGuid==Guid.Empty||q.BankGuid==bankGuid));
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            res.AddReturnedValue(exp);
        }
        return res;
    }
    /// <summary>
    /// Looks for the smallest serial among this bank's rows whose IsSaderShode flag is false and
    /// returns it as a plain number. For example, a minimum of "0042" parses to 42 and comes back
    /// as "42". When parsing yields 0, "1" is returned instead.
    /// </summary>
    public async Task<string> NextSerialAsync(Guid bankGuid, CancellationToken token, string tranName)
    {
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        try
        {
            // Min runs on the serial strings, so the comparison is textual, not numeric.
            var sep = context.ChequeBook.Where(p => p.BankGuid == bankGuid && !p.IsSaderShode)?.Min(p => p.SerialNumber);
            var num = Utilities.ParseToInt(sep);
            if (num == 0)
                return "1";
            else
                sep = Utilities.ParseToInt(sep).ToString();
            return sep;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        }
    }

    #region Interface

    /// <summary>
    /// Items are saved one after another through SaveAsync, and each result is merged into one
    /// ReturnedSaveFuncInfo; null or empty input gives an empty result. SaveAsync throws
    /// ArgumentNullException for a missing transaction name inside this try, so here it is logged
    /// and added to the result instead of escaping.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ChequeBookBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        try
        {
            if (items != null && items.Any())
                foreach (var p in items)
                    res.AddReturnedValue(await SaveAsync(p, tryCount, token, tranName), ReturnedState.Inserted);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            res.AddReturnedValue(exp);
        }
        return res;
    }
    /// <summary>
    /// The business item is mapped to a new entity and passed to AddOrUpdateAsync keyed by
    /// item.Guid, so an existing row with that Guid is updated rather than duplicated.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(ChequeBookBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        try
        {
            var context = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)context;
            var mapItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(mapItem, item.Guid), ReturnedState.Inserted);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            ret.AddReturnedValue(exp);
        }
        return ret;
    }
    /// <summary>
    /// An unknown guid returns an empty result without error; a found row is only marked for
    /// removal in the transaction's context.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var context = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)context;
            var ret1=await dbcontext.ChequeBook.FirstOrDefaultAsync(q => q.Guid == guid,token);
            if(ret1 == null) 
                return ret;
            dbcontext.ChequeBook.Remove(ret1);
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            ret.AddReturnedValue(exp);
        }
        return ret;
    }
    #endregion



    /// <summary>
    /// Creates one cheque row per number from number1 to number2 inclusive, each with a new Guid,
    /// the given bank and IsSaderShode false. For example, 100 to 102 adds the serials "100", "101"
    /// and "102". When number1 is greater than number2, nothing is added.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid, bool isSadershode, short tryCount, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
        var ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        try
        {
            var context = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)context;
            // The loop stops at the first failing AddOrUpdateAsync; rows added before it stay in
            // the context, and the exception goes into the result.
            for (long i = number1; i <= number2; i++)
            {
                var newitem = new ChequeBook();
                newitem.SerialNumber = i.ToString();
                newitem.IsSaderShode = false;
                newitem.BankGuid = bankGuid;
                // A Guid is assigned only when the new entity does not already carry one, so every
                // generated row has a non-empty key before AddOrUpdateAsync uses it.
                if (newitem.Guid == Guid.Empty)
                    newitem.Guid = Guid.NewGuid();
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newitem, newitem.Guid), ReturnedState.Inserted);
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            ret.AddReturnedValue(exp);
        }
        return ret;
    }

    #endregion

    #region Mappers

    /// <summary>
    /// Copies Guid, Modified, SerialNumber, BankGuid and IsSaderShode field by field in both
    /// directions. A null source yields a null result, and a supplied destination is filled in
    /// place instead of a new object being created.
    /// </summary>
    class mapper : IItemAsyncMapper<ChequeBookBusiness, ChequeBook>,
        IItemAsyncMapper<ChequeBook, ChequeBookBusiness>
    {

        public Task<ChequeBook> MapAsync(string contextGuid, ChequeBookBusiness source, ChequeBook destination = null,
            string tranName = "", CancellationToken token = new CancellationToken())
        {
            using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new ChequeBook();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<ChequeBookBusiness> MapAsync(string contextGuid, ChequeBook source, ChequeBookBusiness destination = null,
            string tranName = "", CancellationToken token = new CancellationToken())
        {
            using var monitor = new JaegerMonitor($"{System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The business object is built with the caller's context guid, and ContextGuid is
                // assigned again so that a reused destination also gets it.
                if (destination is null)
                    destination = new ChequeBookBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// List mapping delegates to MapperUtilities, with an explicit cast that picks which of the
        /// two implemented interfaces is used.
        /// </summary>
        public Task<List<ChequeBook>> MapListAsync(string contextGuid, IEnumerable<ChequeBookBusiness> source,
            List<ChequeBook> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) =>
            MapperUtilities.MapListAsync(source, contextGuid, this as IItemAsyncMapper<ChequeBookBusiness, ChequeBook>, destination, tranName);

        public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeBook> source,
            List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) =>
            MapperUtilities.MapListAsync(source,contextGuid,this as IItemAsyncMapper<ChequeBook, ChequeBookBusiness>,destination,tranName);
    }

    #endregion
}
