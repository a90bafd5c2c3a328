/*
 * Stores and loads cheque-book rows through Entity Framework Core, converting between the
 * ChequeBook table entity and ChequeBookBusiness objects with a single nested mapper that serves
 * both directions. Every method first obtains an Acc_ModelContext for the given transaction name
 * from the inherited dbContext holder. Read methods work with or without a transaction name and
 * dispose the context themselves only when no name was given. Write and remove methods demand a
 * name, only stage changes on that context, and report failures through ReturnedSaveFuncInfo. Each
 * call is wrapped in a JaegerMonitor scope, and unexpected exceptions go to WebErrorLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser;
using PacketParser.Entities;
using JallaLio.Model;
using JallaLio.Entities.Accounting.Cheque;
using PacketParser.BusinessLayer;
using System.Threading;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repository.Accounting.Cheque
{
    internal class ChequeBookPersistanceRepository : PersistenceRepository<ChequeBookBusiness, ChequeBook>, IChequeBookRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping properties return the same mapper instance, so after Dispose sets Mapper to
        /// null they return null as well.
        /// </summary>
        public override IItemAsyncMapper<ChequeBook, ChequeBookBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<ChequeBookBusiness, ChequeBook> MapToDatabase { get => Mapper; }
        private mapper Mapper { get; set; }
        internal ChequeBookPersistanceRepository(ContextHolder db) : base(db)
        {
            Mapper = new mapper();
        }

        public override void Dispose()
        {
            try
            {
                // The IsDisposed flag makes a second Dispose call return at once, so base.Dispose
                // runs at most once.
                if (IsDisposed)
                    return;//پیشگیری تکرار

                IsDisposed = true;

                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                // Exceptions thrown while disposing are logged and swallowed, so Dispose never
                // throws to its caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }



        public async Task<List<ChequeBookBusiness>> GetAllAsync(Guid? bankGuid, CancellationToken token, string tranName)
        {
            // The context is fetched before the monitor scope so that the finally block below can
            // dispose it.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var j = new JaegerMonitor())
            {
                try
                {
                    var q = dbcontext.ChequeBook.AsQueryable();
                    // A null or empty bankGuid applies no filter, so every cheque book of every
                    // bank is returned.
                    if (bankGuid != null && bankGuid != Guid.Empty)
                        q = q.Where(x => x.BankGuid == bankGuid);
                    // The query runs synchronously through ToList, and the whole list is then
                    // handed to the mapper's MapListAsync, which turns rows into
                    // ChequeBookBusiness objects bound to ContextGuid.
                    return await MapFromDatabase.MapListAsync(ContextGuid, q?.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    // Provider errors whose text reports a user cancel or a closed connection are
                    // rethrown as OperationCanceledException, so callers see them as cancellation
                    // rather than as failures to log.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context fetched without a transaction name is disposed here; one
                    // fetched for a named transaction is left open.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public async Task<ChequeBookBusiness> GetAsync(string serialNumber, Guid bankGuid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var j = new JaegerMonitor())
            {
                try
                {
                    // Serial number and bank must both match. When no row matches, chequebook is
                    // null, and the mapper turns a null source into a null result, so the method
                    // returns null.
                    ChequeBook chequebook = await dbcontext.ChequeBook.FirstOrDefaultAsync(p => p.SerialNumber == serialNumber && p.BankGuid == bankGuid, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, chequebook, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// The overload taking tryCount forwards to the overload without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid, short tryCount, CancellationToken token, string tranName) => RemoveAllAsync(bankGuid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required because the removal is only staged on that
            // transaction's context.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");
            using (var j = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The filter also takes rows with a null or empty BankGuid, whichever bankGuid
                    // is passed. RemoveRange only marks the rows as deleted on the context, and
                    // nothing in this method calls SaveChanges. Errors are logged and returned in
                    // ret instead of thrown.
                    dbcontext.ChequeBook.RemoveRange(dbcontext.ChequeBook.Where(q => q.BankGuid == null || q.BankGuid == Guid.Empty || q.BankGuid == bankGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        public async Task<string> NextSerialAsync(Guid bankGuid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var j = new JaegerMonitor())
            {
                try
                {
                    // Among this bank's rows whose IsSaderShode is false, this takes the smallest
                    // SerialNumber. Because SerialNumber is a string, Min compares text, so "10"
                    // comes before "9".
                    var maxserial = dbcontext.ChequeBook.Where(p => p.BankGuid == bankGuid && p.IsSaderShode == false).Min(p => p.SerialNumber);
                    // When the serial parses to 0, "1" is returned.
                    if (maxserial.ParseToInt() == 0) return "1";
                    // Otherwise the parsed number is turned back into text, so a serial such as
                    // "0042" comes back as "42".
                    maxserial = (maxserial.ParseToInt()).ToString();
                    return maxserial;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ChequeBookBusiness> items, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            using (var j = new JaegerMonitor())
            {
                try
                {
                    // A null or empty sequence yields an empty result without touching the
                    // database.
                    if (items != null && items.Any())
                    {
                        // Items are saved one at a time in order. SaveAsync rethrows on failure,
                        // so the first failing item stops the loop, and the catch below records
                        // that exception in res. Results for items already saved stay in res, and
                        // their rows stay staged. A missing tranName also lands here, because
                        // SaveAsync's ArgumentNullException is caught rather than passed on.
                        foreach (var item in items)
                            res.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ChequeBookBusiness item, CancellationToken token, string tranName)
        {
            using (var j = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The business object is mapped to a new ChequeBook entity, and
                    // AddOrUpdateAsync is keyed by item.Guid, so an existing row with that Guid is
                    // updated rather than duplicated.
                    var data = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(data, item.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The exception is logged and added to ret, but it is then rethrown, so on
                    // failure the caller gets the exception and never sees ret.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");
            using (var j = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var entity = await dbcontext.ChequeBook.FirstOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
                    // A Guid with no matching row is not an error and returns an empty result.
                    if (entity == null) return ret;
                    // Remove only marks the entity as deleted on the transaction's context.
                    dbcontext.ChequeBook.Remove(entity);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// The overload taking tryCount forwards to the overload without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid, bool isSadershode, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(number1, number2, bankGuid, isSadershode, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid, bool isSadershode, CancellationToken token, string tranName)
        {
            using (var j = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // One row is staged for each number from number1 to number2 inclusive. For
                    // example, 100 to 102 gives the serials "100", "101" and "102". When number1
                    // is greater than number2, nothing is added.
                    for (long i = number1; i <= number2; i++)
                    {
                        // Each new row is created with IsSaderShode set to false and tied to
                        // bankGuid.
                        var data = new ChequeBook
                        {
                            SerialNumber = i.ToString(),
                            IsSaderShode = false,
                            BankGuid = bankGuid
                        };
                        // A newly built entity gets a fresh Guid here whenever its Guid is still
                        // empty, so AddOrUpdateAsync treats each number as a separate row.
                        if (data.Guid == Guid.Empty)
                            data.Guid = Guid.NewGuid();
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(data, data.Guid).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // An exception stops the loop, and rows added before it remain staged on the
                    // context.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Maps in both directions, copying Guid, Modified, SerialNumber, BankGuid and IsSaderShode
        /// field by field. Its work is synchronous, so results are wrapped in Task.FromResult.
        /// </summary>
        private class mapper : IItemAsyncMapper<ChequeBookBusiness, ChequeBook>, IItemAsyncMapper<ChequeBook, ChequeBookBusiness>
        {
            public Task<ChequeBook> MapAsync(string contextGuid, ChequeBookBusiness source, ChequeBook destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var j = new JaegerMonitor())
                {
                    try
                    {
                        // A null source gives a null result, even when a destination object was
                        // passed in.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A destination passed in is overwritten in place; otherwise a new entity
                        // is created.
                        if (destination == null)
                            destination = new ChequeBook();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.SerialNumber = source.SerialNumber;
                        destination.BankGuid = source.BankGuid;
                        destination.IsSaderShode = source.IsSaderShode;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            public Task<ChequeBookBusiness> MapAsync(string contextGuid, ChequeBook source, ChequeBookBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var j = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A new business object is built with contextGuid. ContextGuid is then set
                        // again below, so a destination passed in is also rebound to the given
                        // context.
                        if (destination == null)
                            destination = new ChequeBookBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.SerialNumber = source.SerialNumber;
                        destination.BankGuid = source.BankGuid;
                        destination.IsSaderShode = source.IsSaderShode;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // This uses the same message check as the repository methods, turning
                        // cancel and closed-connection errors into OperationCanceledException.
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }
            public Task<List<ChequeBook>> MapListAsync(string contextGuid, IEnumerable<ChequeBookBusiness> source, List<ChequeBook> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities with this mapper as the per-item
                // mapper. The token parameter is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeBook> source, List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
