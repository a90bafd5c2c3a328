/*
 * Stores and reads account rows, each holding a decimal Account amount for a moein/tafsil GUID
 * pair, plus a separate balance table that holds one byte array per pair. Every method gets its EF
 * context from dbContext by transaction name. Methods that only read, and UpdateServerStatusAsync,
 * dispose that context in finally when tranName is empty. The other writers reject an empty
 * tranName and never dispose the context, so the owner of the named transaction keeps it. The
 * nested mapper converts between business, web and entity objects and backs both MapFromDatabase
 * and MapToDatabase. Writers report failures inside a ReturnedSaveFuncInfo, while readers log and
 * rethrow.
 */
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using JallaLio;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
    /// <summary>
    /// Repository for AccountClass entities exposed as AccountBusiness objects; it also implements
    /// IAccountRepository's sum, balance and bulk operations on top of the base sync repository.
    /// </summary>
    class AccountPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<AccountBusiness,AccountClass>, IAccountRepository
    {
        /// <summary>
        /// Set once by Dispose; the list-returning GetAllAsync overloads return null once it is
        /// true.
        /// </summary>
        public bool IsDisposed { get; private set; }


        /// <summary>
        /// One instance serves every mapping direction and SaveRangeAsync; Dispose sets it to null,
        /// so MapFromDatabase and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<AccountClass, AccountBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<AccountBusiness, AccountClass> MapToDatabase => Mapper;

        /// <summary>
        /// Overridden to true; every mapper direction below copies Status.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Overridden to true; every mapper direction below copies Modified, and
        /// UpdateServerStatusAsync stamps it in SQL.
        /// </summary>
        public override bool HasModified => true;

        public AccountPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Safe to call more than once: later calls return at the guard. Any exception, including
        /// one from base.Dispose, is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {

                if (IsDisposed) return;
                // Marked before base.Dispose runs, so a throw from the base still leaves the
                // repository flagged as disposed.
                IsDisposed = true;
                Mapper = null;



                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Deletes nothing directly. It builds an AccountBusiness with the given moein, tafsil and
        /// amount in NotSaved state and passes it to the base SaveAsync on the named transaction.
        /// The outcome is merged into the returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid moeinGuid, Guid tafsilGuid, decimal account, string tranName, CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            // The check sits outside the try, so a missing tranName reaches the caller as an
            // exception instead of being folded into the result.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                var item = new AccountBusiness(ContextGuid) { MoeinGuid = moeinGuid, TafsilGuid = tafsilGuid, Account = account, ServerStatus = ServerStatusForClient.NotSaved};
                res.AddReturnedValue(await SaveAsync(item, token, tranName));
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded in the result rather than thrown to the caller.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Returns a flat view of every account of one tafsil. Moein and tafsil code and name come
        /// through the navigation properties, so the whole projection runs as one SQL query. A null
        /// status means active and inactive rows are both returned.
        /// </summary>
        public async Task<IEnumerable<AccountTableViewModel>> GetAllAsync(Guid tafsilGuid, bool? status, string tranName, CancellationToken token)
        {
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                var result = context.Accounts.Where(q => q.TafsilGuid == tafsilGuid);
                if (status != null) result = result.Where(q => q.Status == status.Value);
                return await result.Select(q => new AccountTableViewModel
                {
                    Account = q.Account,
                    MoeinCode = q.Moein.Code,
                    MoeinGuid = q.MoeinGuid,
                    MoeinName = q.Moein.Name,
                    TafsilCode = q.Tafsil.Code,
                    TafsilGuid = q.TafsilGuid,
                    TafsilName = q.Tafsil.Name,
                    Guid = q.Guid,
                }).ToListAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // These two provider messages are treated as cancellation, so callers see one
                // OperationCanceledException instead of a logged provider error.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                // If the token was already cancelled, any other failure also surfaces as
                // cancellation and is not logged.
                token.ThrowIfCancellationRequested();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // Only a context created for this call is disposed; a named transaction's context
                // stays open for the steps that follow.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

        }
        /// <summary>
        /// Sums Account over rows matching every filter given. A null or empty list disables that
        /// filter, and so does a null status. For example, moein list [A], tafsil list null and
        /// status true sum the active rows whose MoeinGuid is A. All three left open sum the whole
        /// table.
        /// </summary>
        public async Task<decimal> GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, string tranName, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                IQueryable<AccountClass> result = context.Accounts;
                if (moeinGuidList?.Any() == true) result = result?.Where(q => moeinGuidList.Contains(q.MoeinGuid));
                if (tafsilGuidList?.Any() == true) result = result?.Where(q => tafsilGuidList.Contains(q.TafsilGuid));
                if (status != null) result = result?.Where(q => q.Status == status.Value);
                // Any runs as its own query before Sum so that an empty match returns 0. Both
                // calls execute synchronously on the context.
                if (result == null || !result.Any()) return 0;
                return result.Sum(q => q.Account);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Variant keyed on one required tafsil; the moein list narrows the rows only when it has
        /// items, otherwise every row of that tafsil is summed.
        /// </summary>
        public async Task<decimal> GetAccountSumAsync(Guid tafsilGuid, List<Guid> moeinGuids, string tranName, CancellationToken token)
        {
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                var result = context.Accounts.Where(q => q.TafsilGuid == tafsilGuid);
                if (moeinGuids?.Any() == true) result = result?.Where(q => moeinGuids.Contains(q.MoeinGuid));
                // An empty match returns 0 through this separate Any query before Sum runs.
                if (result == null || !result.Any()) return 0;
                return result.Sum(q => q.Account);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }

        /// <summary>
        /// SingleOrDefaultAsync returns null when no row has the GUID, which maps to a null result,
        /// and throws when more than one does.
        /// </summary>
        public override async Task<AccountBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {

                var result = await context.Accounts.SingleOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
                // The fetched entity is mapped into a new AccountBusiness tagged with this
                // repository's ContextGuid.
                return result == null ? null : await (MapFromDatabase as IItemAsyncMapper<AccountClass, AccountBusiness>).MapAsync(ContextGuid, result, token: token, tranName: tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Reads always go straight to the database through GetFromDatabaseAsync.
        /// </summary>
        public override Task<AccountBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetFromDatabaseAsync(guid: guid, token: token, tranName: tranName);
        }
        /// <summary>
        /// Applies a server's save response to the stored row: Saved or Error by SaveResultStatus,
        /// the host reference ("" when null) and both delivery messages. An unknown GUID returns an
        /// empty result without error. Update only marks the entity modified; nothing calls
        /// SaveChanges here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            if(string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                token.ThrowIfCancellationRequested();
                var data = await context.Accounts.SingleOrDefaultAsync(q => q.Guid == item.Guid, token).ConfigureAwait(false);
                if (data == null) return ret;
                data.HostRefrenced = item.HostRefrenced ?? "";
                data.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Saved : ServerStatusForClient.Error;
                data.DeliveryMessage = item.Message;
                data.DeliveryShortMessage = item.Shortmessage;
                context.Update(data);
            }
            catch (OperationCanceledException e)
            {
                // Unlike most writers here, cancellation is recorded by passing the exception
                // itself to the result.
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Each tuple pairs a tafsil GUID with the moein GUIDs that tafsil may keep. Rows of that
        /// tafsil for any other moein are marked for deletion. For example, tafsil T holds rows for
        /// moeins A, B and C, and its list is [A]. B and C are removed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<Tuple<Guid, List<Guid>>> data, string tranName, CancellationToken token)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                foreach (var tafsil in data)
                {
                    token.ThrowIfCancellationRequested();
                    var dataInDb = await context.Accounts.Where(p => p.TafsilGuid == tafsil.Item1).ToListAsync(token);
                    if (dataInDb != null && dataInDb.Any())
                    {
                        // A null or empty allowed list matches every row, so that tafsil loses all
                        // its accounts.
                        var remList = dataInDb.Where(p => (tafsil.Item2?.Any() != true) || !tafsil.Item2.Contains(p.MoeinGuid)).ToList();
                        if (remList != null && remList.Any())
                        {
                            // RemoveRange only marks the rows as deleted in the context; the
                            // deletes take effect when the transaction's owner saves.
                            context.Accounts.RemoveRange(remList);
                        }
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);

            }

            return ret;
        }

        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public Task<ReturnedSaveFuncInfo> SetAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token) => SetAccountAsync(item, tranName, token);
        public Task<ReturnedSaveFuncInfo> BallanceAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token) => BallanceAccountAsync(item, tranName, token);

        /// <summary>
        /// Replaces the amount for the moein/tafsil pair with the item's amount. The item's Status
        /// is overridden to true, and AddOrUpdateAsync is keyed on the (MoeinGuid, TafsilGuid)
        /// pair, so one row per pair is kept.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetAccountAsync(AccountBusiness item, string tranName, CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                var d = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token) as AccountClass;
                d.Status = true;
                ret.AddReturnedValue(await context.AddOrUpdateAsync(d, d.MoeinGuid, d.TafsilGuid));
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Adds the item's amount to any existing row for the pair instead of replacing it. For
        /// example, a stored Account of 150 plus an item Account of -40 gives 110. When no row
        /// exists, the mapped item is inserted with its own amount.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BallanceAccountAsync(AccountBusiness item, string tranName, CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                // FindAsync is given the moein and tafsil GUIDs as the key values, in that order.
                var t = await context.Accounts.FindAsync(item.MoeinGuid, item.TafsilGuid);
                if (t == null)
                {
                    t = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token) as AccountClass;
                }
                else
                {
                    // A zero amount leaves the sum as it is. The status reset below still runs.
                    if (item.Account != 0) t.Account += item.Account;
                }

                // The row is set to NotSaved whether new or existing, the same state SetSaveResult
                // later replaces with Saved or Error.
                t.ServerStatus = ServerStatusForClient.NotSaved;
                t.Status = true;
                ret.AddReturnedValue(await context.AddOrUpdateAsync(t, t.MoeinGuid, t.TafsilGuid));
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Returns the stored balance bytes for the pair without reading them. The value stays null
        /// when no balance row exists. An empty tranName is allowed here, and the context is then
        /// disposed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(Guid moeinGuid, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<byte[]>();
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                try
                {
                    var d = await context.AccountBallance.FindAsync(moeinGuid, tafsilGuid);
                    ret.value = d?.GardeshHesab;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation becomes a named error entry in the result instead of an
                    // exception.
                    ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
                }

                return ret;
            }
        }
        /// <summary>
        /// Upserts the balance row for the pair and replaces its whole byte array with the one
        /// given; a new row is created when none exists.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveBallanceAsync(Guid moeinGuid, Guid tafsilGuid, byte[] gardesh, string tranName, CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                var d = await context.AccountBallance.FindAsync(moeinGuid, tafsilGuid);
                if (d == null)
                {
                    d = new AccountBallance { MoeinGuid = moeinGuid, TafsilGuid = tafsilGuid };
                }
                d.GardeshHesab = gardesh;
                ret.AddReturnedValue(await context.AddOrUpdateAsync(d, moeinGuid, tafsilGuid));
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        /// <summary>
        /// Bulk import of web accounts. Entries whose moein or tafsil GUID is missing from the
        /// database are dropped without any report. Each remaining entry is upserted as an account,
        /// plus a balance row when it carries balance bytes. Each upsert result is added to the
        /// returned info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebAccount> accounts, string tranName, CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            try
            {
                var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                token.ThrowIfCancellationRequested();
                // Every moein and tafsil GUID is loaded into memory once, so the filter below runs
                // client-side without a query per account.
                var moeinGuids = context.Moein.Select(p => p.Guid).ToList() ?? new List<Guid>();
                token.ThrowIfCancellationRequested();
                var TafsilGuids = context.Tafsil.Select(p => p.Guid).ToList() ?? new List<Guid>();
                token.ThrowIfCancellationRequested();
                // Reassigning the parameter only changes the local list; the caller's list is
                // untouched.
                accounts = accounts.Where(p => moeinGuids.Contains(p.MoeinGuid) && TafsilGuids.Contains(p.TafsilGuid))
                    .ToList();
                foreach (var account in accounts)
                {
                    // Uses Mapper directly because only its WebAccount overload accepts this
                    // source type; MapToDatabase is typed for AccountBusiness.
                    var d = await Mapper.MapAsync(ContextGuid, account, tranName: tranName, token: token) as AccountClass;
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(d, d.MoeinGuid, d.TafsilGuid));
                    // Only a non-empty balance is written. With an empty one, any existing balance
                    // row for the pair keeps its old bytes.
                    if (account.GardeshHesab?.Any() == true)
                    {
                        var d2 = new AccountBallance
                        {
                            MoeinGuid = account.MoeinGuid,
                            TafsilGuid = account.TafsilGuid,
                            GardeshHesab = account.GardeshHesab.ToArray()
                        };
                        ret.AddReturnedValue(await context.AddOrUpdateAsync(d2, account.MoeinGuid,
                            account.TafsilGuid));
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                // A cancellation partway through leaves the accounts already processed in the
                // context, and their results stay in ret.
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Sets ServerStatus for every account of one tafsil in a single SQL statement. Rows
        /// already at that status are skipped, so their modified time is not touched. The {0} and
        /// {1} placeholders become command parameters in ExecuteSqlRawAsync, and the status is sent
        /// as a short.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid tafsilGuid,
            ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using var mon = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // Declared null before the try so that finally can tell whether GetContextAsync ever
            // returned a context.
            BaseModelContext context = null;
            try
            {
                context = await dbContext.GetContextAsync(tranName);
                // This runs against the database directly, so Account entities already tracked in
                // the same context keep their old ServerStatus and Modified values.
                await context.Database.ExecuteSqlRawAsync("Update Acc_Accounts Set ServerStatus = {0} ,modified=getdate() Where TafsilGuid={1} And ServerStatus<>{0}",
                        new List<object> { (short)status, tafsilGuid }, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException e)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && context != null) await context.DisposeAsync();
            }

            return ret;
        }



        /// <summary>
        /// Copies the same twelve account fields in three directions: business to entity, entity to
        /// business and web to entity. A null source gives a null result. A supplied destination is
        /// filled in place, otherwise a new one is created.
        /// </summary>
        private class mapper : IItemAsyncMapper<AccountBusiness, AccountClass>, IItemAsyncMapper<AccountClass, AccountBusiness>, IItemAsyncMapper<WebAccount, AccountClass>
        {
            public Task<AccountClass> MapAsync(string contextGuid, AccountBusiness source, AccountClass destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    if (destination == null)
                    {
                        destination = new AccountClass();
                    }

                    destination.Guid = source.Guid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Account = source.Account;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    // The entity side turns null delivery messages into "". The reverse direction
                    // copies them unchanged, so a null becomes "" after one round trip.
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    destination.DeliveryDate = source.DeliveryDate;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }


            /// <summary>
            /// A new AccountBusiness is tagged with the caller's contextGuid. HostRefrenced is the
            /// only text field given a "" default in this direction.
            /// </summary>
            public Task<AccountBusiness> MapAsync(string contextGuid, AccountClass source, AccountBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    if (destination == null)
                    {
                        destination = new AccountBusiness(contextGuid);
                    }

                    destination.Guid = source.Guid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Account = source.Account;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    destination.DeliveryDate = source.DeliveryDate;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            /// <summary>
            /// GardeshHesab is not copied here; SaveRangeAsync writes it to the separate balance
            /// table itself.
            /// </summary>
            public Task<AccountClass> MapAsync(string contextGuid, WebAccount source, AccountClass destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    if (destination == null)
                    {
                        destination = new AccountClass();
                    }

                    {
                        destination.Guid = source.Guid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.Account = source.Account;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage ?? "";
                        destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                        destination.HostRefrenced = source.HostRefrenced ?? "";
                        destination.DeliveryDate = source.DeliveryDate;

                    }

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }


            /// <summary>
            /// The cast picks which of the mapper's interface implementations the list extension
            /// uses, since this class implements several with the same method name.
            /// </summary>
            public Task<List<AccountClass>> MapListAsync(string contextGuid, IEnumerable<AccountBusiness> source, List<AccountClass> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<AccountBusiness, AccountClass>)this, destination, tranName);
            }
            public Task<List<AccountBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountClass> source, List<AccountBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<AccountClass, AccountBusiness>)this, destination, tranName);
            }
            public Task<List<AccountClass>> MapListAsync(string contextGuid, IEnumerable<WebAccount> source, List<AccountClass> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<WebAccount, AccountClass>)this, destination, tranName);
            }
        }

        /// <summary>
        /// A null or Guid.Empty moein or tafsil means no filter on that column. The method returns
        /// null, not an empty list, when nothing matches, when the token is cancelled or when the
        /// repository is disposed. For example, (null, T, true) returns the active rows of tafsil
        /// T.
        /// </summary>
        public async Task<IEnumerable<AccountBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilGuid, bool? status, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                IQueryable<AccountClass> result = context.Accounts;
                if ((moeinGuid ?? Guid.Empty) != Guid.Empty) { result = result?.Where(q => q.MoeinGuid == moeinGuid.Value); }
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty) { result = result?.Where(q => q.TafsilGuid == tafsilGuid.Value); }
                if (status != null) result = result?.Where(q => q.Status == status.Value);
                // Any issues its own query before the list is mapped, so a match costs two round
                // trips.
                if (token.IsCancellationRequested || IsDisposed || result == null || !result.Any()) return null;
                return await MapFromDatabase.MapListAsync(ContextGuid, result, token: token, tranName: tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns null right away for a null or empty tafsil list. Otherwise it returns the mapped
        /// rows whose tafsil is in the list, filtered by status when one is given.
        /// </summary>
        public async Task<IEnumerable<AccountBusiness>> GetAllAsync(List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
            try
            {
                if (!(tafsilGuidList?.Any() == true)) return null;
                IQueryable<AccountClass> result = context.Accounts;
                if (status != null) result = result?.Where(q => q.Status == status.Value);
                result = result?.Where(q => tafsilGuidList.Contains(q.TafsilGuid));
                // As in the other overload, no match, cancellation or disposal gives null rather
                // than an empty sequence.
                if (token.IsCancellationRequested || IsDisposed || result == null || !result.Any()) return null;
                return await MapFromDatabase.MapListAsync(ContextGuid, result, token: token, tranName: tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }
    }
}
