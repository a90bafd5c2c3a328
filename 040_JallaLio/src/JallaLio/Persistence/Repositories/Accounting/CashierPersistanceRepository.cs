/*
 * Stores and loads cashier records through an Entity Framework Core context, translating between
 * the persisted Cashier entity and the CashierBusiness object with a private mapper. Each read
 * method gets a context for the given transaction name, queries the Cashiers set, maps the row
 * through MapFromDatabase, logs and rethrows failures, and disposes the context only when no
 * transaction name was passed. SaveAsync is the write path: it checks the business object and its
 * settings, maps it onto a new entity, adds or updates it by Guid and calls SaveChanges inside the
 * named transaction. One mapper instance backs all three mapping properties until Dispose clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using JaegerMonitor = PacketParser.Entities.JaegerMonitor;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Repository for cashiers that plugs the generic sync persistence base into the
    /// ICashierRepository contract, supplying the entity-specific queries and the mapping in both
    /// directions.
    /// </summary>
    internal class CashierPersistanceRepository :
        PersistenceSyncRepository<CashierBusiness, Cashier>, ICashierRepository
    {
        /// <summary>
        /// Both flags are reported as true to the base repository, and the mapper copies Status and
        /// Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A single stateless mapper instance serves MapFromDatabase, MapToDatabase and
        /// MapFromDatabaseNoneAsync; Dispose sets it to null, after which those properties return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public CashierPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns true when the user name is free, meaning no active cashier other than the one
        /// with _guid already uses it, so a cashier being edited does not collide with its own row.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(string uName, Guid _guid, CancellationToken token
            , string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                // With an empty tranName the context belongs to this call and is disposed in the
                // finally block; with a name it is left open for the surrounding transaction.
                var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                try
                {
                    // The comparison is an exact match done by the database, and inactive cashiers
                    // (Status false) are ignored, so a name held only by a disabled cashier counts
                    // as free.
                    Cashier m =
                        await c.Cashiers.FirstOrDefaultAsync(
                            x => x.UserName == uName && x.Guid != _guid && x.Status, token);
                    return m == null;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Finds an active cashier by user name using a normalised comparison, returning null
        /// through the mapper when nothing matches.
        /// </summary>
        public async Task<CashierBusiness> GetAsync(string uName, CancellationToken token, string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                try
                {
                    // A null name becomes an empty string, so the lookup then only matches stored
                    // names that normalise to empty.
                    uName = uName?.FixString()?.ToLower() ?? "";
                    // All cashier rows are loaded into memory because FixString cannot be
                    // translated to SQL; the filter runs on the client, so cost grows with the
                    // size of the table.
                    var list = await c.Cashiers.ToListAsync(token);
                    // The input is fixed then lower-cased while the stored name is lower-cased
                    // then fixed, and only rows with Status true qualify.
                    Cashier m = list?.FirstOrDefault(x => x.UserName.ToLower().FixString() == uName && x.Status);
                    return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                }
                catch (ThreadAbortException e)
                {
                    // Thread aborts are rethrown without being logged; every other exception is
                    // logged before being rethrown.
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Looks up a cashier by display name with no Status filter, so inactive cashiers can be
        /// returned; with several matches the first row the database returns wins.
        /// </summary>
        public async Task<CashierBusiness> GetByNameAsync(string name, CancellationToken token
            , string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                try
                {
                    Cashier m = await c.Cashiers.FirstOrDefaultAsync(x => x.Name == name, token);
                    return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                }
                catch (ThreadAbortException e)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Writes one cashier inside an existing transaction and reports the outcome through
        /// ReturnedSaveFuncInfo instead of throwing.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CashierBusiness cashier, short tryCount,
            CancellationToken token
            , string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // A named transaction is required; this check sits outside the try, so a missing
                // name throws to the caller rather than being recorded in ret.
                if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

                try
                {
                    // Null cashier, null settings and settings that serialise to an empty string
                    // are each turned into an exception that the catch below records in ret, so
                    // nothing is saved in those cases.
                    if (cashier == null)
                        throw new NullReferenceException("cashier is null!!");
                    if (cashier.Settings == null)
                        throw new NullReferenceException("cashier settings is null!!");
                    string s = cashier.Settings.ToStringJson();
                    if (string.IsNullOrEmpty(s))
                        throw new NullReferenceException("cashier settings string is null or empty!!");

                    // The context is not disposed here because it belongs to the named
                    // transaction.
                    var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                    // The business object is mapped onto a fresh entity, so every column is
                    // overwritten from the business values rather than merged with the stored row.
                    var newCashier = await MapToDatabase.MapAsync(ContextGuid, cashier, new Cashier(), tranName, token);

                    // AddOrUpdateAsync keys on the entity Guid, so saving the same Guid twice
                    // updates the existing row; its result is added to ret before SaveChanges
                    // runs.
                    ret.AddReturnedValue(await c.AddOrUpdateAsync(newCashier, newCashier.Guid));
                    string str = newCashier.ToStringJson(true);
                    // SaveChanges is synchronous and runs inside the try, so a database failure is
                    // logged and stored in ret.
                    c.SaveChanges();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns the cashiers of one user; a null status returns both active and inactive rows,
        /// while true or false narrows the query, for example true yields only active cashiers.
        /// </summary>
        public async Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status,
            CancellationToken token
            , string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                try
                {
                    // The query stays composable until ToListAsync, so the optional status filter
                    // is added to the same SQL statement.
                    var dr = c.Cashiers.Where(x => x.UserGuid == userGuid);
                    if (status != null)
                        dr = dr.Where(q => q.Status == status);
                    return await MapFromDatabase.MapListAsync(ContextGuid, await dr.ToListAsync(token), null, tranName,
                        token);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Exact user-name lookup without a Status filter; SingleOrDefaultAsync throws when more
        /// than one row carries the name, and the user name is included in the error log for that
        /// case.
        /// </summary>
        public async Task<CashierBusiness> GetByUsernameAsync(string username, CancellationToken token,
            string tranName = @"")
        {
            using (new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                try
                {
                    Cashier m = await c.Cashiers.SingleOrDefaultAsync(x => x.UserName == username
                        , token);
                    return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                }
                catch (Exception e)
                {
                    Log.Error(e, "UserName:" + username);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Set on the first Dispose call so later calls return immediately without disposing the
        /// base again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Exceptions during disposal are logged and swallowed, so Dispose never throws to its
        /// caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// All three mapping properties expose the same mapper object, cast to the interface each
        /// direction needs.
        /// </summary>
        public override IItemAsyncMapper<Cashier, CashierBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CashierBusiness, Cashier> MapToDatabase => Mapper;
        public override IItemMapper<Cashier, CashierBusiness> MapFromDatabaseNoneAsync => Mapper;

        /// <summary>
        /// Converts between CashierBusiness and the Cashier entity; the async entity-to-business
        /// path simply wraps the synchronous Map.
        /// </summary>
        private class mapper : IItemAsyncMapper<CashierBusiness, Cashier>,
            IItemAsyncMapper<Cashier, CashierBusiness>, IItemMapper<Cashier, CashierBusiness>
        {
            /// <summary>
            /// Business to entity: a null source yields null, and a missing destination is created
            /// so callers may pass either a fresh or an existing entity.
            /// </summary>
            public async Task<Cashier> MapAsync(string contextGuid, CashierBusiness source, Cashier destination = null,
                string tranName = @"", CancellationToken token = default(CancellationToken))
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
                    // A null description is stored as an empty string; the reverse mapping copies
                    // the stored value back unchanged.
                    destination.Description = source.Description ?? "";
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;

                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    // Settings are serialised to text with ToString(false), so a null Settings
                    // throws here; SaveAsync checks for that before mapping.
                    destination.Setting = source.Settings.ToString(false);


                    // Optional references are stored as null rather than Guid.Empty, so an unset
                    // bank, fund, depot, visitor or group becomes a database null.
                    destination.BankGuid1 = source.BankGuid1 == Guid.Empty ? null : source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2 == Guid.Empty ? null : source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3 == Guid.Empty ? null : source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4 == Guid.Empty ? null : source.BankGuid4;
                    // The accounting customer Guid is fetched asynchronously and Guid.Empty is
                    // again stored as null.
                    destination.CusGuid =
                        await source.GetCusGuidAsync(EnSystem.Accounting) == Guid.Empty
                            ? (Guid?)null
                            : await source.GetCusGuidAsync(EnSystem.Accounting);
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

                    // The list of cashier times is persisted as a JSON string and rebuilt with
                    // FromJson in the reverse mapping.
                    destination.StrCashierTime = source.CashierTime.ToStringJson();
                    // Unlike the other references, an empty fare Moein Guid is replaced with the
                    // default MoeinCoding.CLSMoein31 instead of null, so the stored column always
                    // holds a value.
                    destination.FareMoeinGuid = source.FareMoeinGuid == Guid.Empty
                        ? MoeinCoding.CLSMoein31
                        : source.FareMoeinGuid;
                    destination.FareTafsilGuid = source.FareTafsilGuid == Guid.Empty ? null : source.FareTafsilGuid;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Entity to business has no awaited work, so it returns the synchronous result as a
            /// completed task.
            /// </summary>
            public Task<CashierBusiness> MapAsync(string contextGuid, Cashier source,
                CashierBusiness destination = null, string tranName = @"",
                CancellationToken token = default(CancellationToken))
            {
                return Task.FromResult(Map(contextGuid, source, destination));
            }

            /// <summary>
            /// Entity to business: a null source yields null; a new destination is built with the
            /// context Guid, which is also set on a supplied destination.
            /// </summary>
            public CashierBusiness Map(string contextGuid, Cashier source, CashierBusiness destination = null,
                string tranName = @"", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null) destination = new CashierBusiness(contextGuid);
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

                    // An empty stored setting is replaced by a default UserSettings serialised to
                    // JSON, written onto the source entity itself before SetSetting receives it.
                    if (string.IsNullOrEmpty(source.Setting))
                        source.Setting = new UserSettings().ToStringJson();
                    destination.SetSetting("AcSqlServerPersistence_MapFromDb", source.Setting);

                    destination.BankGuid1 = source.BankGuid1 == Guid.Empty ? null : source.BankGuid1;
                    destination.BankGuid2 = source.BankGuid2 == Guid.Empty ? null : source.BankGuid2;
                    destination.BankGuid3 = source.BankGuid3 == Guid.Empty ? null : source.BankGuid3;
                    destination.BankGuid4 = source.BankGuid4 == Guid.Empty ? null : source.BankGuid4;
                    // The customer Guid goes through SetCusGuid with Guid.Empty converted to null,
                    // mirroring the async lookup used when saving.
                    destination.SetCusGuid(source.CusGuid == Guid.Empty ? null : source.CusGuid);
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
                    // The JSON string written by the business-to-entity mapping is parsed back
                    // into a list of CashierTime.
                    destination.CashierTime =
                        source.StrCashierTime.FromJson<List<CashierTime>>();
                    destination.ReceptionSmsCustomerGuid = source.ReceptionSmsCustomerGuid;
                    destination.PardakhtSmsCustomerGuid = source.PardakhtSmsCustomerGuid;
                    // FareMoeinGuid is copied as stored, so the default filled in when saving
                    // comes back as that default, not as empty.
                    destination.FareMoeinGuid = source.FareMoeinGuid;
                    destination.FareTafsilGuid = source.FareTafsilGuid == Guid.Empty ? null : source.FareTafsilGuid;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// List mapping is delegated to the MapListAsync extension with this mapper and a fixed
            /// value of 20.
            /// </summary>
            public Task<List<Cashier>> MapListAsync(string contextGuid, IEnumerable<CashierBusiness> source,
                List<Cashier> destination = null, string tranName = @"",
                CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Same delegation for the entity-to-business direction, which GetAllAsync uses through
            /// MapFromDatabase.
            /// </summary>
            public Task<List<CashierBusiness>> MapListAsync(string contextGuid, IEnumerable<Cashier> source,
                List<CashierBusiness> destination = null, string tranName = @"",
                CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
