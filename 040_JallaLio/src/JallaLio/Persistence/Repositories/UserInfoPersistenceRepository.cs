/*
 * Stores user records keyed by username, each holding credentials and the user's data as text, and
 * turns them back into UserInformationBusiness objects. A private mapper serves both directions.
 * Toward the row it writes the username and the ToString(false) text and keeps any password
 * already there; back from the row it copies only the username. The full object is therefore
 * rebuilt by GetAsync and GetByCredentialAsync, which parse UserData with Json.FromJson. Writes go
 * through AddOrUpdateAsync with the username as key and, apart from InitializeAsync, need a
 * transaction name. CustomerUsername and CustomerPassword carry the last credentials from
 * GetByCredentialAsync into InitializeAsync.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Rows are looked up and upserted by Username throughout this class rather than by a Guid.
    /// </summary>
    internal class UserInfoPersistenceRepository : PersistenceNoGuidRepository<UserInformationBusiness, UserInformation>, IUserInformationRepository
    {
        public UserInfoPersistenceRepository(ContextHolder context) : base(context)
        {
        }
        /// <summary>
        /// One mapper instance backs both MapFromDatabase and MapToDatabase; Dispose sets it to
        /// null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Implements both directions of IItemAsyncMapper; every MapAsync does its work
        /// synchronously and hands back an already finished task.
        /// </summary>
        private class mapper : IItemAsyncMapper<UserInformationBusiness, UserInformation>,
                               IItemAsyncMapper<UserInformation, UserInformationBusiness>
        {
            /// <summary>
            /// Business to row: a null source yields a null row and a missing destination is
            /// created fresh. Example: mapping onto a loaded row whose password is "p" keeps "p",
            /// while a newly created row ends with an empty password.
            /// </summary>
            public Task<UserInformation> MapAsync(string contextGuid, UserInformationBusiness source, UserInformation destination = null, string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new UserInformation();
                    }

                    destination.Username = source.UserName;
                    // Only fills a missing password, so a row loaded from the table keeps the one
                    // it already stores.
                    destination.Password ??= "";
                    // The whole business object goes into UserData as the text of ToString(false),
                    // which the read methods later parse back with Json.FromJson.
                    destination.UserData = source.ToString(false);
                }
                catch (Exception e)
                {
                    // Exceptions are logged and rethrown unchanged, so callers still see the
                    // failure.
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Row to business: only ContextGuid and UserName are set, and any other field keeps
            /// what the destination already had.
            /// </summary>
            public Task<UserInformationBusiness> MapAsync(string contextGuid, UserInformation source, UserInformationBusiness destination = null, string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new UserInformationBusiness(contextGuid);
                    }

                    // Set even on a supplied destination, so the result always follows the
                    // caller's contextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.UserName = source.Username;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<UserInformation>> MapListAsync(string contextGuid, IEnumerable<UserInformationBusiness> source, List<UserInformation> destination = null, string tranName = "",
                                                CancellationToken token = default(CancellationToken))
            {
                // The list forms pass this mapper to MapperUtilities.MapListAsync with the fixed
                // argument 20 and do not forward the token.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<UserInformationBusiness>> MapListAsync(string contextGuid, IEnumerable<UserInformation> source, List<UserInformationBusiness> destination = null, string tranName = "",
                                                CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// Takes the first row of the table with no filter, so it returns that row's data whichever
        /// user it belongs to.
        /// </summary>
        public async Task<UserInformationBusiness> GetAsync(CancellationToken token, string tranName)
        {
            // Records how far the method got (0 before the query, 1 after it, 2 after parsing, 3
            // after the fallback), and the number is written into the error log.
            var line = 0;
            // The context is fetched before the try, so a failure here is neither logged by this
            // method nor followed by the finally block.
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                var userInfo = await dbcontext.UserInformation?.FirstOrDefaultAsync(token)!;
                line = 1;
                if (userInfo != null)
                {
                    // A null UserData is turned into an empty string before parsing.
                    var ret = Json.FromJson<UserInformationBusiness>(userInfo?.UserData ?? "");
                    line = 2;
                    // If parsing yields null, an empty object under this repository's ContextGuid
                    // replaces it, so a row that exists never produces null.
                    if (ret == null) ret = new UserInformationBusiness(ContextGuid);
                    line = 3;
                    // The parsed text may carry a different ContextGuid; it is overwritten with
                    // this repository's.
                    ret.ContextGuid = ContextGuid;
                    return ret;
                }
                // With no row at all the result is null, unlike GetByCredentialAsync, which
                // returns an empty object.
                return null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"The Error Line Is :{line}");
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here; under a
                // named transaction it is left undisposed.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Looks up the row whose username and password both match the arguments exactly.
        /// </summary>
        public async Task<UserInformationBusiness> GetByCredentialAsync(string username, string password, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The credentials are remembered before the query, so they stay set even if the
                // lookup finds nothing or throws; InitializeAsync falls back to them.
                CustomerUsername = username;
                CustomerPassword = password;
                var userInfo = await dbcontext.UserInformation.FirstOrDefaultAsync(x => x.Username == username && x.Password == password,
                    token);
                // A match returns the parsed UserData, whose ContextGuid is not reset here; no
                // match returns a new empty object rather than null.
                return userInfo != null ? Json.FromJson<UserInformationBusiness>(userInfo.UserData)
                                        : new UserInformationBusiness(ContextGuid);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Writes a row built fresh from item and the given credentials, so the stored password
        /// becomes the password argument. A missing transaction name or a null item throws before
        /// the try; later failures are logged and returned in ret instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(UserInformationBusiness item, string username, string password, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            try
            {
                var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
                var userInfo = new UserInformation
                {
                    UserData = item.ToString(false),
                    Username = username,
                    Password = password
                };
                // Username is passed as the key for AddOrUpdateAsync.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(userInfo, userInfo.Username));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Wrapper that turns failures into results: it checks cancellation before and after the
        /// save and forwards to the override taking tryCount first, which throws on failure. A
        /// cancellation is stored in ret without logging; other exceptions are logged and stored.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, CancellationToken token, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                token.ThrowIfCancellationRequested();
                ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Last credentials set by GetByCredentialAsync or InitializeAsync; InitializeAsync uses
        /// them when its own arguments are null.
        /// </summary>
        public string CustomerUsername { get; private set; }
        public string CustomerPassword { get; private set; }

        /// <summary>
        /// Maps the user information of a login answer and stores it under the customer credentials
        /// (null: the last ones used); with no transaction name it runs in a transaction of its own.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<UserInformationBusiness>> InitializeAsync(PacketParser.EventArgs.LoginResponseEventArgs login,
            string customerUsername = null, string customerPassword = null, short tryCount = 10, string tranName = "",
            CancellationToken token = default, WebContextHolder context = null)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<UserInformationBusiness>();
            // A null login or UserInfo returns the fresh result untouched, with no value set.
            if (login?.UserInfo == null)
                return ret;
            // With no transaction name the method makes its own from a new Guid, then begins it
            // and commits or rolls it back itself; with a name given, beginning and ending the
            // transaction is left to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                // Cancellation is checked only here, before any work starts.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // Order is the argument, then the remembered value, then "". Example: a null
                // argument with CustomerUsername "u1" gives "u1".
                customerUsername = customerUsername ?? CustomerUsername ?? "";
                customerPassword = customerPassword ?? CustomerPassword ?? "";
                // The web context's Guid wins over this repository's ContextGuid.
                var contextGuid = context?.Guid ?? ContextGuid;
                // The login packet's user info is mapped by EntityCache's UserInformationMapper,
                // not by the private mapper in this class.
                var item = await EntityCache.Mapping.BusinessMappers.UserInformationMapper.Instance.MapAsync(contextGuid, login.UserInfo,
                    new UserInformationBusiness(contextGuid), tranName, token);
                if (autoTran)
                    ret.AddReturnedValue(await dbContext.BeginTransactionAsync(tranName));
                // The update is skipped if beginning the transaction reported an error.
                if (!ret.HasError)
                    ret.AddReturnedValue(await UpdateAsync(item, customerUsername, customerPassword, tryCount, token, tranName));
                // Rolls back when anything so far reported an error and commits otherwise; that
                // outcome is added to ret as well.
                if (autoTran)
                    ret.AddReturnedValue(ret.HasError ? await dbContext.RollBackTransactionAsync(tranName, true, nameof(InitializeAsync), "", 0)
                                                      : await dbContext.CommitTransactionAsync(tranName, true, nameof(InitializeAsync), "", 0));
                // Credentials are remembered after the commit or rollback even when ret holds
                // errors; an exception before this point leaves the old ones in place.
                CustomerUsername = customerUsername;
                CustomerPassword = customerPassword;
                // Value is set only when no error was recorded, so a failed run leaves it empty.
                if (!ret.HasError)
                    ret.value = item;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at once; the mapper is dropped before base.Dispose, and exceptions
        /// are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        // The token-only forms hand on to the forms with a retry budget, given none.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserInformationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);
        /// <summary>
        /// Throws on a missing transaction name and, unlike the wrappers, rethrows failures after
        /// logging. It loads the current row by username without tracking and maps onto it, so that
        /// row's password survives. Example: saving "u1" whose row holds password "p" rewrites
        /// UserData and leaves "p".
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(UserInformationBusiness item, short TryCount,
                                                          CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var dbcontext = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
                var existing = await dbcontext.UserInformation.AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Username == item.UserName, token);
                // MapToDatabase is the private mapper, given this repository's ContextGuid.
                var newItem = await MapToDatabase.MapAsync(ContextGuid, item, existing, tranName, token);
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newItem, newItem.Username));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Saves items one at a time in the same transaction through the throwing SaveAsync. The
        /// first exception stops the loop; results of earlier items stay in ret and the exception
        /// is added.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserInformationBusiness> items,
                                                                short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Both directions return the same mapper instance.
        /// </summary>
        public override IItemAsyncMapper<UserInformation, UserInformationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<UserInformationBusiness, UserInformation> MapToDatabase => Mapper;
    }
}
