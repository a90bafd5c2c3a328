/*
 * Reads and updates customer rows in an Acc_ModelContext through EF Core and raw SQL, converting
 * between the database Customer entity, the CusBusiness business object and incoming WebCus
 * records with the nested mapper. Methods obtain their context from dbContext.GetContextAsync by
 * tranName; the lookup methods dispose that context in finally when tranName is null or empty,
 * while the write methods leave it open and several of them reject an empty tranName up front.
 * Lookups rethrow failures, turning two provider message texts into OperationCanceledException,
 * whereas most writes log the exception and hand it back inside a ReturnedSaveFuncInfo. Bulk
 * updates over a guid list first store the guids with StimulQueryBusiness.SaveAsync, save changes,
 * then run SQL that joins StimulQuery on the returned RefrencedId.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Core.Repository;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Customer repository on top of PersistenceDetailRepository; the base works with CusBusiness
    /// items and Customer rows and gets its conversions from the two Map properties below, both
    /// backed by one nested mapper instance.
    /// </summary>
    internal class CustomerPersistenceRepository : PersistenceDetailRepository<CusBusiness, Customer>
            , ICustomerRepository
    {
        /// <summary>
        /// One mapper object serves all three conversion directions because it implements all three
        /// interfaces; Dispose sets it to null, after which both Map properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        // The database holds no cache of its own, so there is nothing to reset here; the cache layer resets its copy.
        public void ResetCache(System.Threading.CancellationToken token, string tranName) { }
        /// <summary>
        /// Set at the start of Dispose so a second Dispose call returns at once instead of running
        /// base.Dispose again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Returns the shared mapper viewed as its Customer-to-CusBusiness interface; every lookup
        /// below maps its query result through this property.
        /// </summary>
        public override IItemAsyncMapper<Customer, CusBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// Same mapper viewed as its CusBusiness-to-Customer interface, used by SaveAsync before
        /// handing the entity to AddOrUpdateAsync.
        /// </summary>
        public override IItemAsyncMapper<CusBusiness, Customer> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// The ContextHolder goes to the base class; dbContext and ContextGuid used throughout are
        /// not declared in this class and are inherited.
        /// </summary>
        internal CustomerPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Finds a customer whose Name and Family both match while excluding the row with the given
        /// guid, so passing the guid of the customer being edited ignores that customer's own
        /// record; returns null when nothing matches.
        /// </summary>
        public async Task<CusBusiness> GetByNameAsync(string firstName, string lastName, Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // passed through the message check below, and the finally block is not reached.
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    // Example: customers X and Y both named "A B"; calling with X's guid returns
                    // Y, calling with a guid matching neither returns whichever of the two the
                    // query yields first.
                    var model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.Name == firstName && x.Family == lastName && x.Guid != guid, token).ConfigureAwait(false);
                    // The Customer-to-CusBusiness mapper turns a null model into a null result, so
                    // no match arrives as null rather than an exception.
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    // Caught first so genuine cancellation skips the logging branch below and
                    // reaches the caller unchanged.
                    throw;
                } catch (Exception ex) {
                    // These two provider messages are reclassified as cancellation by text match;
                    // they are then thrown as a new OperationCanceledException without being
                    // logged, and the original exception is not attached.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    // Any other failure is logged and rethrown with its original stack, so callers
                    // of lookups must handle exceptions rather than inspect a result object.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    // Only a context fetched without a tranName is disposed here; with a tranName
                    // the context stays open after this method returns.
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Returns true when the user name is free for the given customer: no other row (Guid
        /// differing from guid) has User equal to userName. If customer X already holds user name
        /// u, calling with X's guid returns true and with any other guid returns false.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(Guid guid, string userName, System.Threading.CancellationToken token, string tranName)
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    var model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.User == userName && x.Guid != guid, token).ConfigureAwait(false);
                    // The row itself is discarded; only its absence matters, and nothing is
                    // mapped.
                    return model == null;
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Matches Email exactly with no guid exclusion and returns the first hit mapped to
        /// CusBusiness, or null.
        /// </summary>
        public async Task<CusBusiness> GetByEmailAsync(string email, System.Threading.CancellationToken token, string tranName)
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    // Both inbound mappers store an empty Email as null, so searching with an
                    // empty string does not find customers saved through them.
                    var model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.Email == email, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Looks a customer up by the long Code of its Tafsil record rather than by the customer's
        /// own fields.
        /// </summary>
        public async Task<CusBusiness> GetAsync(long code, System.Threading.CancellationToken token, string tranName)
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    // The predicate on x.Tafsil.Code is translated into a join; Include
                    // additionally loads Tafsil onto the entity, though the mapper to CusBusiness
                    // copies no Tafsil field.
                    var model = await dbcontext.Customers.Include(p => p.Tafsil)
                                            .FirstOrDefaultAsync(x => x.Tafsil.Code == code, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads the customer with the given Guid straight from the context, returning null when no
        /// row has it.
        /// </summary>
        public async Task<CusBusiness> GetFromDatabaseAsync(Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    var model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps one CusBusiness to a Customer and adds or updates it under item.Guid inside the
        /// named transaction; no SaveChangesAsync is called here, and the outcome of
        /// AddOrUpdateAsync is what ret carries.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CusBusiness item, System.Threading.CancellationToken token, string tranName)
        {
            // An empty tranName is rejected with ArgumentNullException before any context is
            // fetched, so this check throws rather than filling ret.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                try {

                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Acc_ModelContext dbcontext = baseDbContext as Acc_ModelContext;
                    // This direction awaits GetVisitorGuidAsync inside the mapper, which is why
                    // the mapping is awaited with the same tranName and token.
                    Customer model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // Overwrites the Modified value the mapper copied from the item, so the stored
                    // timestamp is the local time of the save rather than the caller's value.
                    model.Modified = DateTime.Now;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, item.Guid).ConfigureAwait(false));
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;

            }

        }

        /// <summary>
        /// Saves items one at a time through SaveAsync in enumeration order and stops at the first
        /// failure, returning ret with that error; items before it remain added to the context. An
        /// empty sequence returns an empty ret.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusBusiness> items, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            var ret = new ReturnedSaveFuncInfo();
            try {

                foreach (var item in items) {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    // SaveAsync reports failures inside its result rather than throwing, so this
                    // HasError check after each merge is what halts the loop.
                    if (ret.HasError) {
                        return ret;
                    }
                }
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                // Unlike SaveAsync, an exception here (for example a null items sequence) is
                // logged, recorded in ret and then rethrown, so the caller never receives that
                // ret.
                throw;
            }
            return ret;
        }

        /// <summary>
        /// With pass null the lookup matches on User alone; otherwise User and Password must both
        /// match exactly. The mappers store a null password as an empty string, so a customer saved
        /// without one is found with pass "" or with pass null, but not with any other value.
        /// </summary>
        public async Task<CusBusiness> GetByUserNameAsync(string userName, string pass, System.Threading.CancellationToken token, string tranName)
        {
            using (new JaegerMonitor()) {

                // Here the context is fetched inside the monitor scope but still before the try,
                // so the finally disposal only covers failures after this point.
                var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                try {
                    Customer model = null;
                    if (pass == null) {
                        model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.User == userName, token).ConfigureAwait(false);
                    } else {
                        model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.User == userName
                                                && x.Password == pass, token).ConfigureAwait(false);
                    }
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Sets GroupGuid on each listed customer and marks it updated in the context; guids with
        /// no row are skipped, and a null list is caught and recorded in ret. No SaveChangesAsync
        /// or dispose happens here, and tranName is not checked.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, System.Threading.CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor()) {
                try {

                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    foreach (var temp in customerGuids) {
                        // SingleOrDefaultAsync throws if two rows share the guid; that exception
                        // ends the loop, leaving earlier customers already changed in the context,
                        // and is recorded in ret.
                        var model = await dbcontext.Customers.SingleOrDefaultAsync(x => x.Guid == temp, token).ConfigureAwait(false);
                        if (model != null) {
                            model.GroupGuid = groupGuid;
                            dbcontext.Update(model);
                        }
                    }

                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;

            }

        }
        /// <summary>
        /// Idempotent teardown: IsDisposed is set before base.Dispose, so if base.Dispose throws,
        /// the exception is only logged and later calls return without retrying.
        /// </summary>
        public override void Dispose()
        {
            try {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Sets ChequeBargashtiValidation to the given state on each listed customer, also
        /// refreshing Modified and resetting ServerStatus to Original, then adds or updates each
        /// row. Guids with no matching row are skipped; every AddOrUpdateAsync outcome is merged
        /// into ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(List<Guid> lst, ReturnedState state, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                // lst?.Any() is null for a null list, and ?? false makes both null and empty lists
                // return an empty ret before any context is fetched.
                if (!(lst?.Any() ?? false)) return ret;
                try {

                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    foreach (var item in lst) {
                        // FindAsync looks the key up among tracked entities before querying, and
                        // it is not given the token, so cancellation is not observed while loading
                        // rows.
                        var entity = await dbcontext.Customers.FindAsync(item).ConfigureAwait(false);
                        if (entity != null) {
                            entity.Modified = DateTime.Now;
                            // ServerStatus goes back to Original on every change so the row
                            // carries the same status the bulk SQL updates below write as 0.
                            entity.ServerStatus = ServerStatusForClient.Original;
                            entity.ChequeBargashtiValidation = state;
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.Guid).ConfigureAwait(false));
                        }
                    }
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;

            }
        }

        /// <summary>
        /// Same flow as ChangeChequeBargashtiValidationAsync but writes OrderTasvieTimeValidation;
        /// null or empty lists return an empty ret and unknown guids are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeOrderTimeValidationAsync(List<Guid> lst, ReturnedState state, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                if (!(lst?.Any() ?? false)) return ret;
                try {

                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    foreach (var item in lst) {
                        var entity = await dbcontext.Customers.FindAsync(item).ConfigureAwait(false);
                        if (entity != null) {
                            entity.Modified = DateTime.Now;
                            entity.ServerStatus = ServerStatusForClient.Original;
                            entity.OrderTasvieTimeValidation = state;
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.Guid).ConfigureAwait(false));
                        }
                    }
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }




        /// <summary>
        /// Finds the first customer whose CodeMeli equals nationalCode, mapped to CusBusiness, or
        /// null when none matches.
        /// </summary>
        public async Task<CusBusiness> GetByNationalCodeAsync(string nationalCode, System.Threading.CancellationToken token, string tranName)
        {
            var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbcontext = baseDbContext as Acc_ModelContext;
            using (new JaegerMonitor()) {
                try {
                    var model = await dbcontext.Customers.FirstOrDefaultAsync(x => x.CodeMeli == nationalCode, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Stamps SendToServerDate with the local time on one customer and marks it updated; no
        /// SaveChangesAsync is called here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                try {

                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    var entity = await dbcontext.Customers.FindAsync(guid).ConfigureAwait(false);
                    // A missing customer throws, but the catch below turns it into a logged error
                    // inside ret, so callers see a failed result rather than an exception.
                    if (entity == null) throw new NullReferenceException($"customer with guid({guid}) not founded!");
                    entity.SendToServerDate = DateTime.Now;
                    dbcontext.Update(entity);

                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes only ServerStatus for one customer; Modified is left unchanged and tranName is
        /// not checked.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient serverStatus, System.Threading.CancellationToken token, string tranName)
        {
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                try {
                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    var entity = await dbcontext.Customers.FindAsync(guid).ConfigureAwait(false);
                    // Unlike UpdateSendToServerDateAsync, a missing customer is not an error here:
                    // ret comes back empty and successful.
                    if (entity == null) return ret;
                    entity.ServerStatus = serverStatus;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, guid).ConfigureAwait(false));
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Assigns roleGuid to every customer whose DefPrice equals priceType and resets their
        /// ServerStatus to Original, leaving Modified untouched. roleGuid is stored as given, so
        /// Guid.Empty is written as Guid.Empty, whereas the list overload below writes NULL for it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(EnPriceType priceType, Guid roleGuid, System.Threading.CancellationToken token, string tranName)
        {
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                try {
                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    var lst = await dbcontext.Customers.Where(q => q.DefPrice == priceType).ToListAsync(token).ConfigureAwait(false);
                    // No customers with that price type yields an empty, successful ret.
                    if (lst == null || !lst.Any()) return ret;
                    foreach (var item in lst) {
                        item.RoleGuid = roleGuid;
                        item.ServerStatus = ServerStatusForClient.Original;
                        dbcontext.Update(item);
                    }
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Imports WebCus records: adds or updates each mapped customer, then replaces the
        /// Acc_TafsilNumbers rows of those customers with the numbers carried in the batch. Any
        /// failure other than cancellation is logged, recorded and rethrown, as is a failed
        /// StimulQuery result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebCus> items, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            var ret = new ReturnedSaveFuncInfo();
            try {
                var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                // All records are mapped before any is saved; a record whose Numbers is null makes
                // the mapper throw, so nothing in the batch reaches the context.
                var lst = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);
                foreach (var item in lst) {
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                    // Stops at the first failed AddOrUpdateAsync; earlier customers stay added to
                    // the context and the number replacement below is skipped.
                    if (ret.HasError) {
                        return ret;
                    }
                }

                // Built from the incoming items before the old rows are deleted, so the
                // replacement numbers are ready once the delete succeeds.
                var lstNumbers = MapWebCusToTafsilNumbers(items);
                var guids = items?.Select(q => q.Guid)?.ToList();
                token.ThrowIfCancellationRequested();
                // The batch guids are stored under one RefrencedId so the delete below can select
                // them with a subquery instead of a long IN list.
                var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, guids, token, tranName).ConfigureAwait(false);
                // Runs before the raw delete, whose subquery reads StimulQuery rows by
                // RefrencedId; this call also writes the customer changes made above.
                await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                // Checked only after SaveChangesAsync, so the customer changes are already written
                // when a failed StimulQuery save throws here.
                refId.throwExceptionIfError();
                // Removes every existing number of the batch's customers. Example: a customer with
                // 2 stored numbers whose WebCus carries 3 ends with the 2 rows deleted and 3 new
                // TafsilNumber entities added.
                var sql = $"Delete from Acc_TafsilNumbers Where TafsilGuid in (Select Guid From StimulQuery where RefrencedId={refId.value})";
                ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync(sql, null, tranName: tranName, token: token, commandType: CommandType.Text).ConfigureAwait(false));
                token.ThrowIfCancellationRequested();
                // AddRangeAsync only starts tracking the new numbers; they are written by a later
                // SaveChanges on this context, not in this method.
                await dbcontext.AddRangeAsync(lstNumbers, token).ConfigureAwait(false);
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Flattens the Numbers of every WebCus into TafsilNumber rows keyed by that customer's
        /// Guid. Example: two customers with 2 and 1 numbers give 3 rows, the first two with
        /// TafsilGuid equal to the first customer's Guid.
        /// </summary>
        private List<TafsilNumber> MapWebCusToTafsilNumbers(List<WebCus> lst)
        {
            return lst.Select(cus => cus.Numbers.Select(q => new TafsilNumber() {
                CalcedNumber = q.CalcedNumber,
                OriginalNumber = q.OriginalNumber,
                Prefix = q.Prefix,
                TafsilGuid = cus.Guid,
                Title = q.Title,
            })).SelectMany(p => p).ToList();
        }

        /// <summary>
        /// Sets RoleGuid on the listed customers with one SQL update joined to StimulQuery, also
        /// setting ServerStatus to 0 and Modified to the database server's time. Null or empty
        /// lists return an empty ret; a failed StimulQuery save returns its error without running
        /// the update.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(List<Guid> customerList, Guid roleGuid, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try {
                if (customerList == null || !customerList.Any()) return res;
                var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, customerList, token, tranName).ConfigureAwait(false);
                res.AddReturnedValue(refId);
                if (res.HasError) return res;
                // Writes the StimulQuery rows, and any other pending changes in this context,
                // before the UPDATE joins against them.
                await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                string sql = "";
                // Guid.Empty clears the role by writing NULL, matching the inbound mappers, which
                // also store a Guid.Empty RoleGuid as null.
                if (roleGuid == Guid.Empty) {
                    sql = $"update Acc_Customer set RoleGuid=null, ServerStatus=0, Modified=GetDate() from Acc_Customer inner join StimulQuery on StimulQuery.Guid=Acc_Customer.Guid where StimulQuery.RefrencedId={refId.value}";
                } else {
                    sql = $"update Acc_Customer set RoleGuid='{roleGuid}', ServerStatus=0, Modified=GetDate() from Acc_Customer inner join StimulQuery on StimulQuery.Guid=Acc_Customer.Guid where StimulQuery.RefrencedId={refId.value}";
                }
                res.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync(sql, null, tranName: tranName, token: token, commandType: CommandType.Text).ConfigureAwait(false));
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Rebuilds PhoneNumbers for every customer whose Tafsil has at least one TafsilNumber, as
        /// a comma-joined list of OriginalNumber values, and marks those rows updated without
        /// calling SaveChangesAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdatePhoneNumbersAsync(System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try {
                var baseDbContext = await dbContext.GetContextAsync(tranName: tranName, 300000).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                // Loads the matching customers with their Tafsil and its numbers in one query; the
                // token is not passed here, so cancellation is only checked after loading.
                var lst = await dbcontext.Customers.Include(q => q.Tafsil)
                                        .Include(q => q.Tafsil.TafsilNumber).Where(q => q.Tafsil.TafsilNumber != null && q.Tafsil.TafsilNumber.Any()).ToListAsync().ConfigureAwait(false);
                // A cancelled token at this point returns an empty ret with no error, and nothing
                // is changed.
                if (lst == null || !lst.Any() || token.IsCancellationRequested) return res;
                foreach (var item in lst) {
                    // Example: numbers with OriginalNumber "11" and "22" give "11,22". The WebCus
                    // mapper builds the same field from CalcedNumber instead, so the two paths can
                    // store different text for one customer.
                    item.PhoneNumbers = string.Join(",", item.Tafsil.TafsilNumber.Select(p => p.OriginalNumber));
                    item.Modified = DateTime.Now;
                    item.ServerStatus = ServerStatusForClient.Original;
                }
                dbcontext.UpdateRange(lst);
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }



        /// <summary>
        /// Returns the guids of all customers whose RoleGuid equals roleGuid; the full rows are
        /// loaded and projected in memory, and no match gives an empty list.
        /// </summary>
        public async Task<List<Guid>> GetCustomerGuidListInRoleAsync(Guid roleGuid, System.Threading.CancellationToken token, string tranName)
        {
            using (new JaegerMonitor()) {

                var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                try {
                    var lst = await dbcontext.Customers.Where(q => q.RoleGuid == roleGuid).ToListAsync(token).ConfigureAwait(false);
                    return lst?.Select(q => q.Guid).ToList();
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                } finally {
                    if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Sets Special for every customer in the group, then copies Special onto the matching
        /// Acc_Tafsil rows; tranName is not checked and no dispose happens here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSpecialAsync(Guid groupGuid, bool value, System.Threading.CancellationToken token, string tranName)
        {
            using (new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                try {
                    var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbcontext = baseDbContext as Acc_ModelContext;
                    // The {0} and {1} placeholders are passed to ExecuteSqlRawAsync as parameters,
                    // with groupGuid as {0} and value as {1}, matching their order in the object
                    // array.
                    await dbcontext.Database.ExecuteSqlRawAsync("Update Acc_Customer Set ServerStatus = 0, modified=getdate(), Special={1} Where GroupGuid={0}", new object[] { groupGuid, value }, token).ConfigureAwait(false);
                    // Must run after the customer update because it reads the Special values just
                    // written. It is not limited to the group: every Tafsil whose IsSpecial
                    // differs from its customer's Special is corrected.
                    await dbcontext.Database.ExecuteSqlRawAsync($@"update Acc_Tafsil set IsSpecial=Acc_Customer.Special, ServerStatus=0, Modified=GETDATE() from Acc_Tafsil inner join Acc_Customer on Acc_Customer.Guid=Acc_Tafsil.Guid where Acc_Tafsil.IsSpecial<>Acc_Customer.Special", token).ConfigureAwait(false);
                } catch (Exception ex) {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes one credit limit into Etebar for all listed customers with a single SQL update
        /// joined to StimulQuery, also setting ServerStatus to 0 and Modified to server time. Null
        /// or empty lists return an empty ret; a failed StimulQuery save returns its error before
        /// any update.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateCreditLimitAsync(List<Guid> customerGuidList, decimal creditLimit, System.Threading.CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try {
                if (customerGuidList == null || !customerGuidList.Any()) return res;
                var baseDbContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = baseDbContext as Acc_ModelContext;
                var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, customerGuidList, token, tranName).ConfigureAwait(false);
                res.AddReturnedValue(refId);
                if (res.HasError) return res;
                await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                // InvariantCulture keeps the decimal point a dot whatever the current culture:
                // 1500.75m becomes '1500.75' in the statement.
                string sql = $"update Acc_Customer set Etebar='{creditLimit.ToString(System.Globalization.CultureInfo.InvariantCulture)}', ServerStatus=0, Modified=GetDate() from Acc_Customer inner join StimulQuery on StimulQuery.Guid=Acc_Customer.Guid where StimulQuery.RefrencedId={refId.value}";
                res.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync(sql, null, tranName: tranName, token: token, commandType: CommandType.Text).ConfigureAwait(false));
            } catch (Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #region mapper
        /// <summary>
        /// Converts in three directions. The two inbound maps to Customer replace null text fields
        /// with empty strings, store an empty Email or User as null and a Guid.Empty AreaGuid or
        /// RoleGuid as null; the outbound map to CusBusiness copies stored text unchanged and turns
        /// a null AreaGuid into Guid.Empty. A null source gives a null result in every direction.
        /// </summary>
        private class mapper : IItemAsyncMapper<CusBusiness, Customer>, IItemAsyncMapper<WebCus, Customer>, IItemAsyncMapper<Customer, CusBusiness>
        {
            /// <summary>
            /// Fills the given destination or a new Customer from a CusBusiness; this direction
            /// alone awaits work, to resolve VisitorGuid.
            /// </summary>
            public async Task<Customer> MapAsync(string contextGuid, CusBusiness source, Customer destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using (new JaegerMonitor()) {
                    try {
                        // A null source yields null instead of throwing, which lets lookups return
                        // null for missing rows.
                        if (source == null) {
                            destination = null;
                            return destination;
                        }
                        if (destination == null)
                            destination = new Customer();
                        destination.FullName = source.FullName;
                        destination.Address1 = source.Address1;
                        destination.Address2 = source.Address2;
                        destination.CodeMeli = source.CodeMeli;
                        destination.Company = source.Company;
                        destination.Date = source.Date;
                        destination.Description = source.Description ?? "";
                        destination.EghtesadiNo = source.EghtesadiNo ?? "";
                        destination.Etebar = source.Etebar;
                        destination.EtebarCheck = source.EtebarCheck;
                        destination.Family = source.Family;
                        destination.IdPath = source.IdPath;
                        // Both a null and a Guid.Empty AreaGuid end up null in the entity; any
                        // other value is copied.
                        destination.AreaGuid = (source?.AreaGuid ?? Guid.Empty) == Guid.Empty ? null : source.AreaGuid;
                        destination.IsBazaryab = source.IsBazaryab;
                        destination.IsSupervisor = source.IsSupervisor;
                        destination.IsEtebari = source.IsEtebari;
                        destination.Job = source.Job;
                        destination.Location = source.Location ?? "";
                        destination.Name = source.Name;
                        destination.Password = source.Password ?? "";
                        destination.PicFace = source.PicFace ?? "";
                        destination.PicSign = source.PicSign ?? "";
                        destination.Email = source.Email;
                        // Email and User are stored as null when empty, so an empty string never
                        // sits in these columns after a save through this mapper.
                        if (string.IsNullOrEmpty(destination.Email))
                            destination.Email = null;
                        destination.SupervisorGuid = source.SupervisorGuid;
                        destination.Special = source.Special;
                        destination.Status = source.Status;
                        destination.User = source.User;
                        if (string.IsNullOrEmpty(destination.User))
                            destination.User = null;
                        destination.Zip = source.Zip ?? "";
                        destination.CustType = source.CustType;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.GroupGuid = source.GroupGuid;
                        // VisitorGuid comes from GetVisitorGuidAsync on the business object,
                        // called with the caller's tranName and token, rather than from a plain
                        // property.
                        destination.VisitorGuid = await source.GetVisitorGuidAsync(null, token, tranName).ConfigureAwait(false);
                        destination.BPercent = source.BPercent;
                        destination.InPlacePayment = source.InPlacePayment;
                        destination.TitleGuid = source.TitleGuid;
                        destination.TafsilLevel = source.TafsilLevel;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.TaxType = source.TaxType;
                        destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                        destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                        destination.RoleGuid = (source?.RoleGuid ?? Guid.Empty) == Guid.Empty ? null : source.RoleGuid;
                        destination.PhoneNumbers = source.PhoneNumbers;
                        return destination;
                    } catch (OperationCanceledException) {
                        throw;
                    } catch (Exception ex) {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                            throw new System.OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Synchronous map from an incoming WebCus record, returned as a completed task;
            /// VisitorGuid is copied directly and PhoneNumbers is built from the record's Numbers.
            /// </summary>
            public Task<Customer> MapAsync(string contextGuid, WebCus source, Customer destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using (new JaegerMonitor()) {
                    try {
                        if (source == null) {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new Customer();
                        destination.FullName = source.FullName;
                        destination.Address1 = source.Address1;
                        destination.Address2 = source.Address2;
                        destination.CodeMeli = source.CodeMeli;
                        destination.Company = source.Company;
                        destination.Date = source.Date;
                        destination.Description = source.Description ?? "";
                        destination.EghtesadiNo = source.EghtesadiNo ?? "";
                        destination.Etebar = source.Etebar;
                        destination.EtebarCheck = source.EtebarCheck;
                        destination.Family = source.Family;
                        destination.IdPath = source.IdPath;
                        // Null and Guid.Empty both become null, as in the CusBusiness direction.
                        destination.AreaGuid = (source?.AreaGuid ?? Guid.Empty) == Guid.Empty ? null : source?.AreaGuid;
                        destination.IsBazaryab = source.IsBazaryab;
                        destination.IsSupervisor = source.IsSupervisor;
                        destination.IsEtebari = source.IsEtebari;
                        destination.Job = source.Job;
                        destination.Location = source.Location ?? "";
                        destination.Name = source.Name;
                        destination.Password = source.Password ?? "";
                        destination.PicFace = source.PicFace ?? "";
                        destination.PicSign = source.PicSign ?? "";
                        destination.Email = source.Email;
                        if (string.IsNullOrEmpty(destination.Email))
                            destination.Email = null;
                        destination.SupervisorGuid = source.SupervisorGuid;
                        destination.Special = source.Special;
                        destination.Status = source.Status;
                        destination.User = source.User;
                        if (string.IsNullOrEmpty(destination.User))
                            destination.User = null;
                        destination.Zip = source.Zip ?? "";
                        destination.CustType = source.CustType;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.GroupGuid = source.GroupGuid;
                        destination.VisitorGuid = source.VisitorGuid;
                        destination.BPercent = source.BPercent;
                        destination.InPlacePayment = source.InPlacePayment;
                        destination.TitleGuid = source.TitleGuid;
                        destination.TafsilLevel = source.TafsilLevel;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.TaxType = source.TaxType;
                        destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                        destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                        destination.RoleGuid = (source?.RoleGuid ?? Guid.Empty) == Guid.Empty ? null : source.RoleGuid;
                        // Joins each CalcedNumber with commas, so numbers 11 and 22 give "11,22".
                        // A null Numbers makes Select throw, which the catch below logs and
                        // rethrows.
                        destination.PhoneNumbers = string.Join(",", source.Numbers.Select(s => s.CalcedNumber.ToString()) ?? new List<string>());
                        return Task.FromResult(destination);
                    } catch (OperationCanceledException) {
                        throw;
                    } catch (Exception ex) {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                            throw new System.OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Builds or fills a CusBusiness from a stored Customer for the given context;
            /// PhoneNumbers and the Tafsil navigation are not copied.
            /// </summary>
            public Task<CusBusiness> MapAsync(string contextGuid, Customer source, CusBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                using (new JaegerMonitor()) {
                    try {
                        if (source == null) {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                            destination = new CusBusiness(contextGuid);

                        // Every object produced here is marked Edited, and ContextGuid is set even
                        // when the caller supplies an existing destination.
                        destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.Edited;
                        destination.ContextGuid = contextGuid;
                        destination.FullName = source.FullName;
                        destination.Address1 = source.Address1;
                        destination.Address2 = source.Address2;
                        destination.CodeMeli = source.CodeMeli;
                        destination.Company = source.Company;
                        destination.Date = source.Date;
                        destination.Description = source.Description;
                        destination.EghtesadiNo = source.EghtesadiNo;
                        destination.Etebar = source.Etebar;
                        destination.EtebarCheck = source.EtebarCheck;
                        destination.Family = source.Family;
                        destination.IdPath = source.IdPath;
                        // A null AreaGuid becomes Guid.Empty, the reverse of the inbound maps, so
                        // a customer without an area round-trips as null in the entity and
                        // Guid.Empty in the business object.
                        destination.AreaGuid = (source?.AreaGuid ?? Guid.Empty) == Guid.Empty ? Guid.Empty : source.AreaGuid;
                        destination.IsBazaryab = source.IsBazaryab;
                        destination.IsSupervisor = source.IsSupervisor;
                        destination.IsEtebari = source.IsEtebari;
                        destination.Job = source.Job;
                        destination.Location = source.Location;
                        destination.Name = source.Name;
                        destination.Password = source.Password;
                        destination.PicFace = source.PicFace;
                        destination.PicSign = source.PicSign;
                        destination.Email = source.Email;
                        destination.SupervisorGuid = source.SupervisorGuid;
                        destination.Special = source.Special;
                        destination.Status = source.Status;
                        destination.User = source.User;
                        destination.Zip = source.Zip;
                        destination.CustType = source.CustType;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.GroupGuid = source.GroupGuid;
                        // VisitorGuid is handed over through SetVisitorGuid, the counterpart of
                        // the GetVisitorGuidAsync call used when saving.
                        destination.SetVisitorGuid(source.VisitorGuid);
                        destination.BPercent = source.BPercent;
                        destination.InPlacePayment = source.InPlacePayment;
                        destination.TitleGuid = source.TitleGuid;
                        destination.TafsilLevel = source.TafsilLevel;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.TaxType = source.TaxType;
                        destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                        destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                        // RoleGuid is copied without the Guid.Empty conversion applied to AreaGuid
                        // above.
                        destination.RoleGuid = source.RoleGuid;
                        return Task.FromResult(destination);
                    } catch (OperationCanceledException) {
                        throw;
                    } catch (Exception ex) {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                            throw new System.OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// List maps delegate to MapperUtilities with this mapper for each element; the token
            /// is not forwarded to the helper.
            /// </summary>
            public Task<List<Customer>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<Customer> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// The WebCus list overload used by the WebCus batch save to convert an entire import
            /// before any row is written.
            /// </summary>
            public Task<List<Customer>> MapListAsync(string contextGuid, IEnumerable<WebCus> source, List<Customer> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// List map from stored rows to business objects, applying the single-row
            /// Customer-to-CusBusiness rules to each element.
            /// </summary>
            public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<Customer> source, List<CusBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
