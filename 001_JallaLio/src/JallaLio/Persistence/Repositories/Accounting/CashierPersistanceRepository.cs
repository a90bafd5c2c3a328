/*
 * Stores and loads cashier records through Entity Framework Core, converting between the Cashier
 * database entity and CashierBusiness objects with one nested two-way mapper. Each query method
 * gets an Acc_ModelContext for the given transaction name and runs a single query. It maps the row
 * through MapFromDatabase and disposes the context only when no transaction name was given,
 * leaving a named transaction's context to its owner. Errors whose message reports a user
 * cancellation or a closed connection become OperationCanceledException, and other errors are
 * logged and rethrown. UpdateSideBarConfigAsync is the exception: it reports errors in its
 * returned result instead. Settings, cashier times and the sidebar menu are stored serialized, the
 * menu as GZip-compressed JSON.
 */
using System;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.SideBar;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser.Compression;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Settings.Accounting.UserSettings;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class CashierPersistanceRepository : PersistenceSyncRepository<CashierBusiness, Cashier>, ICashierRepository
    {
        /// <summary>
        /// Reports true; the Cashier entity does carry a Status flag, which the lookups here use to
        /// tell active rows from inactive ones.
        /// </summary>
        public override bool HasStatus => true;


        /// <summary>
        /// Reports true; the entity carries a Modified timestamp, which the mapper copies both ways
        /// and UpdateSideBarConfigAsync sets.
        /// </summary>
        public override bool HasModified => true;

        /// <summary>
        /// Set once by Dispose so that a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }


        /// <summary>
        /// One mapper instance serves both directions, so MapFromDatabase and MapToDatabase return
        /// the same object; Dispose sets it to null, and after that both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<Cashier, CashierBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<CashierBusiness, Cashier> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        /// <summary>
        /// The ContextHolder goes to the base class, whose dbContext hands out a context per
        /// transaction name for every method here.
        /// </summary>
        public CashierPersistanceRepository(ContextHolder db) : base(db)
        { }
        /// <summary>
        /// Returns true when the user name is free: no active cashier other than the one with _guid
        /// uses exactly uName. For example, when cashier G is renamed to "ali", G's own row is
        /// excluded, so the result is false only if another active cashier is already "ali".
        /// Inactive cashiers never block a name.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(string uName, Guid _guid, CancellationToken
            token, string tranName)
        {
            using (new JaegerMonitor())
            {
                // With an empty tranName this context belongs to this call and is disposed in
                // finally; with a name it is shared and left open.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var res = (await context.Cashiers.FirstOrDefaultAsync(x => x.UserName == uName
                    && x.Guid != _guid && x.Status, token).ConfigureAwait(false));
                    return res == null;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are treated as cancellation, so they reach the caller as
                    // OperationCanceledException and are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context opened for this call alone is disposed; a transaction's
                    // context must stay open for later steps in that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Finds the active cashier whose user name matches regardless of letter case, or returns
        /// null when none matches, because the mapper turns a null row into null.
        /// </summary>
        public async Task<CashierBusiness> GetAsync(string uName, CancellationToken
            token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // A null name becomes "" and so matches no stored name. The input is
                    // normalized with FixString and then lowercased, but it is not trimmed.
                    uName = uName?.FixString()?.ToLower() ?? "";
                    // All cashiers are read and the comparison runs in memory, so FixString runs
                    // as ordinary C# on each stored name. Example: a stored " Ali " becomes "ali"
                    // and matches an input of "ALI".
                    var res = (await context.Cashiers.ToListAsync(token).ConfigureAwait(false))
                        ?.FirstOrDefault(x => x.UserName.Trim().ToLower().FixString() == uName && x.Status);
                    return await MapFromDatabase.MapAsync(ContextGuid, res, tranName: tranName, token: token).ConfigureAwait(false);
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
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Returns the first cashier whose Name equals name exactly, whether active or not, or null
        /// when there is none.
        /// </summary>
        public async Task<CashierBusiness> GetByNameAsync(string name, CancellationToken
            token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var res = (await context.Cashiers.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false));
                    return await MapFromDatabase.MapAsync(ContextGuid, res, tranName: tranName, token: token).ConfigureAwait(false);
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
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Maps the business cashier into a fresh Cashier entity and adds or updates it by Guid
        /// inside the named transaction. No SaveChanges happens here, so the write is kept only
        /// when the transaction's owner saves.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CashierBusiness cashier,
            CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // A transaction name is required. This check runs before the try, so the
                // ArgumentNullException goes to the caller without being logged.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));
                try
                {
                    if (cashier is null)
                    {
                        throw new NullReferenceException("cashier is null!!");
                    }
                    // The settings must exist and serialize to a non-empty JSON string, because
                    // the mapper stores that JSON in the Setting column.
                    if (cashier.Settings is null)
                    {
                        throw new NullReferenceException("cashier settings is null!!");
                    }
                    if (string.IsNullOrEmpty(cashier.Settings.ToStringJson()))
                    {
                        throw new NullReferenceException("cashier settings string is null or empty!!");
                    }
                    var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Mapping into new Cashier() means every column comes from the business
                    // object. Fields the mapper does not set keep their defaults.
                    var dbCashier = await MapToDatabase.MapAsync(ContextGuid, cashier, new Cashier(), tranName, token)
                        .ConfigureAwait(false);
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(dbCashier, dbCashier.Guid)
                        .ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // The error is logged and added to ret, but the rethrow means the caller
                    // receives the exception, not ret.
                    WebErrorLog.Instance.StartLog(e);
                    ret.AddReturnedValue(e);
                    throw;
                }

                return ret;
            }
        }
        /// <summary>
        /// Lists every cashier of one user. A null status returns both active and inactive
        /// cashiers; true or false returns only cashiers with that Status.
        /// </summary>
        public async Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status, CancellationToken
            token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // The filters build one IQueryable, so both the user and status conditions run
                    // in the database before ToListAsync.
                    IQueryable<Cashier> _context = context.Cashiers.Where(x => x.UserGuid == userGuid);
                    if (status != null)
                    {
                        _context = _context.Where(q => q.Status == status);
                    }
                    var res = await MapFromDatabase.MapListAsync(ContextGuid, await _context.ToListAsync(token)
                        .ConfigureAwait(false), tranName: tranName, token: token).ConfigureAwait(false);
                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Looks up the cashier with exactly this user name, active or not. SingleOrDefaultAsync
        /// throws when more than one row matches; that error is logged with the user name and
        /// rethrown.
        /// </summary>
        public async Task<CashierBusiness> GetByUsernameAsync(string username, CancellationToken
            token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var res = (await context.Cashiers.SingleOrDefaultAsync(x => x.UserName == username, token).ConfigureAwait(false));
                    return await MapFromDatabase.MapAsync(ContextGuid, res, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex, "UserName:" + username);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Safe to call more than once. Any error during disposal is logged and swallowed, so
        /// Dispose itself never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public void ResetCache(CancellationToken token, string tranName)
        {
        }
        /// <summary>
        /// Replaces a cashier's stored sidebar menu and marks the row as modified now and synced.
        /// Unlike the other methods, failures and cancellation are recorded in the returned result
        /// instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSideBarConfigAsync(Guid guid, SideBarMenu menu, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            Acc_ModelContext context = null;
            try
            {
                // An empty Guid returns an error before any context is opened, which is why
                // finally checks context for null.
                if (guid == Guid.Empty)
                    return res.AddError("CashierGuid is Empty !!");

                context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // FindAsync gets the tracked entity by key, so the changes below apply to that
                // same instance.
                var cashier = await context.Cashiers.FindAsync(guid);
                if (cashier == null)
                {
                    return res.AddError("Cashier is Null !!");
                }
                // The menu is serialized to JSON bytes and GZip-compressed; the
                // database-to-business mapper decompresses and parses these bytes in reverse
                // order.
                cashier.SideBarMenu = await GZip.Compress(menu.ToBytesJson());
                cashier.Modified = DateTime.Now;
                cashier.ServerStatus = ServerStatusForClient.Synced;
                context.Cashiers.Update(cashier);
                // Changes are saved here only for a call's own context; inside a named transaction
                // they stay pending until the transaction's owner saves.
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && context != null)
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }
        /// <summary>
        /// Converts in both directions. An empty Guid in an optional reference becomes null, so
        /// nullable reference columns hold null rather than Guid.Empty.
        /// </summary>
        private class mapper : IItemAsyncMapper<CashierBusiness, Cashier>, IItemAsyncMapper<Cashier, CashierBusiness>
        {
            /// <summary>
            /// Business-to-database direction. A null source yields null, and a null destination is
            /// replaced with a new entity, so callers may pass either one.
            /// </summary>
            public async Task<Cashier> MapAsync(string contextGuid, CashierBusiness source, Cashier destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null) destination = new Cashier();

                    destination.Guid = source.Guid;
                    destination.UserGuid = source.UserGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.UserName = source.UserName;
                    destination.HashedPassword = source.HashedPassword;
                    // A null description is stored as an empty string, so the column never
                    // receives null from this mapper.
                    destination.Description = source.Description ?? "";
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // Settings and, below, CashierTime are stored as JSON strings; the reverse
                    // mapper parses them back.
                    destination.Setting = source.Settings.ToStringJson();
                    destination.LoginAccess = source.LoginAccess;
                    destination.BankGuid1 = source.BankGuid1 == Guid.Empty ? null : source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2 == Guid.Empty ? null : source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3 == Guid.Empty ? null : source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4 == Guid.Empty ? null : source.BankGuid4;
                    // The customer Guid is read through an async getter, and that getter is
                    // awaited a second time when the value is not empty.
                    destination.CusGuid = await source.GetCusGuidAsync() == Guid.Empty ? null : await source.GetCusGuidAsync();
                    destination.SandoghGuid = source.SandoghGuid == Guid.Empty ? null : source.SandoghGuid;
                    destination.DepotGuid = source.DepotGuid == Guid.Empty ? null : source.DepotGuid;
                    destination.AllVisitorAccess = source.AllVisitorAccess;
                    destination.LoginAccess = source.LoginAccess;
                    destination.AllSandoghsAccess = source.AllSandoghsAccess;
                    destination.AllDepotsAccess = source.AllDepotsAccess;
                    destination.AllBanksAccess = source.AllBanksAccess;
                    destination.VisitorGuid = source.VisitorGuid == Guid.Empty ? null : source.VisitorGuid;
                    destination.DefaultCusGroup = source.DefaultCusGroup == Guid.Empty ? null : source.DefaultCusGroup;
                    destination.LoginAccess = source.LoginAccess;
                    destination.ReceptionSmsCustomerGuid = source.ReceptionSmsCustomerGuid;
                    destination.PardakhtSmsCustomerGuid = source.PardakhtSmsCustomerGuid;
                    destination.StrCashierTime = source.CashierTime.ToStringJson();
                    // An empty fare Moein Guid is replaced by the CLSMoein31 default from
                    // MoeinCoding instead of null. The reverse mapping copies the column back
                    // unchanged.
                    destination.FareMoeinGuid = source.FareMoeinGuid == Guid.Empty ? MoeinCoding.CLSMoein31 : source.FareMoeinGuid;
                    destination.FareTafsilGuid = source.FareTafsilGuid == Guid.Empty ? null : source.FareTafsilGuid;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Database-to-business direction. A new business object comes from
            /// CashierBusiness.FactoryAsync for the same context Guid and transaction, and every
            /// field is then copied from the entity.
            /// </summary>
            public async Task<CashierBusiness> MapAsync(string contextGuid, Cashier source, CashierBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null) destination = await CashierBusiness.FactoryAsync(contextGuid, token, tranName).ConfigureAwait(false);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.UserGuid = source.UserGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.UserName = source.UserName;
                    destination.HashedPassword = source.HashedPassword;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // An empty Setting column is filled with the JSON of a default UserSettings.
                    // This writes into the source entity itself, so SetSetting always receives
                    // valid JSON.
                    if (String.IsNullOrEmpty(source.Setting))
                    {
                        source.Setting = new UserSettings().ToStringJson();
                    }
                    destination.SetSetting(source.Setting);
                    destination.BankGuid1 = source.BankGuid1 == Guid.Empty ? null : source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2 == Guid.Empty ? null : source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3 == Guid.Empty ? null : source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4 == Guid.Empty ? null : source.BankGuid4;
                    // For a nullable Guid, a null value never equals Guid.Empty and is passed on
                    // as null; only an explicit empty Guid is turned into null as well.
                    destination.SetCusGuid(source.CusGuid == Guid.Empty ? null : source.CusGuid);
                    destination.SandoghGuid = source.SandoghGuid == Guid.Empty ? null : source.SandoghGuid;
                    // Depot is loaded as a full business object through DepotBusiness.GetAsync,
                    // which is one more lookup for each mapped cashier that has a depot.
                    destination.Depot = (source.DepotGuid ?? Guid.Empty) == Guid.Empty ? null : await DepotBusiness.GetAsync(contextGuid, source.DepotGuid.Value, token: token, tranName: tranName).ConfigureAwait(false);
                    destination.AllVisitorAccess = source.AllVisitorAccess;
                    destination.LoginAccess = source.LoginAccess;
                    destination.AllSandoghsAccess = source.AllSandoghsAccess;
                    destination.AllDepotsAccess = source.AllDepotsAccess;
                    destination.AllBanksAccess = source.AllBanksAccess;
                    destination.VisitorGuid = source.VisitorGuid == Guid.Empty ? null : source.VisitorGuid;
                    destination.DefaultCusGroup = source.DefaultCusGroup == Guid.Empty ? null : source.DefaultCusGroup;
                    destination.CashierTime = source.StrCashierTime.FromJson<List<CashierTime>>();
                    destination.ReceptionSmsCustomerGuid = source.ReceptionSmsCustomerGuid;
                    destination.PardakhtSmsCustomerGuid = source.PardakhtSmsCustomerGuid;
                    destination.FareMoeinGuid = source.FareMoeinGuid;
                    destination.FareTafsilGuid = source.FareTafsilGuid == Guid.Empty ? null : source.FareTafsilGuid;
                    // A null SideBarMenu leaves whatever menu the factory gave. Otherwise the
                    // bytes are decompressed first and then parsed, reversing
                    // UpdateSideBarConfigAsync.
                    if (source.SideBarMenu != null)
                    {
                        var bytes = await GZip.Decompress(source.SideBarMenu);
                        destination.SetSideBarMenu(Json.FromJson<SideBarMenu>(bytes));
                    }
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")
                        )
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Both list overloads hand each item to the matching single-item MapAsync of this
            /// mapper through the shared MapListAsync extension.
            /// </summary>
            public Task<List<Cashier>> MapListAsync(string contextGuid, IEnumerable<CashierBusiness> source, List<Cashier> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<CashierBusiness>> MapListAsync(string contextGuid, IEnumerable<Cashier> source, List<CashierBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
