/*
 * Reads customer rows from the accounting database and projects them into the compact customer
 * business type, without ever loading full customer objects into the caller's hands. Each query
 * method takes a context from dbContext for the given tranName, shapes an EF Core query that
 * includes the linked Tafsil row, and copies its fields into
 * CusCompactBusinessWithEmptyConstructor. When tranName is empty the method disposes the context
 * in its finally block; otherwise the context is left open. Most failures are logged through
 * WebErrorLog and turned into a null or an error-carrying result rather than thrown, with
 * CountWithThisTitleAsync as the one that rethrows.
 */
using JallaLio.Model;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Microsoft.Data.SqlClient.DataClassification;
using PacketParser.Mapping;
using System.Data;
using System.Numerics;
using JallaLio.Entities.Accounting;
using static JallaLio.Persistence.Repositories.CustomerCompactPersistenceRepository;



namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The base repository is typed over the compact business type and the Customer entity;
    /// ICustomerCompactRepository adds the name, code, image and title lookups below.
    /// </summary>
    internal class CustomerCompactPersistenceRepository : PersistenceCompactRepository<CusCompactBusiness, Entities.Customer>, ICustomerCompactRepository
    {
        /// <summary>
        /// The same private mapper class serves both the synchronous and asynchronous mapper
        /// properties of the base class, each through its own instance.
        /// </summary>
        public override IItemMapper<Entities.Customer, CusCompactBusiness> MapFromDatabase_nonAsync { get; set; } = new mapper();
        /// <summary>
        /// Nested mapper whose single-item methods all throw an exception with a fixed message, so
        /// any path that needs a one-row mapping through it fails at run time; the query methods
        /// below avoid it by projecting inside the LINQ query.
        /// </summary>
        private class mapper : IItemAsyncMapper<Entities.Customer, CusCompactBusiness>, IItemMapper<Entities.Customer, CusCompactBusiness>
        {

            /// <summary>
            /// Business-to-entity direction: every call throws, whatever the arguments.
            /// </summary>
            public async Task<Entities.Customer> MapAsync(string contextGuid, CusCompactBusiness source, Entities.Customer destination = null, string tranName = "")
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");
            }

            /// <summary>
            /// Synchronous entity-to-business direction also throws on every call.
            /// </summary>
            public CusCompactBusiness Map(string contextGuid, Entities.Customer source, CusCompactBusiness destination = null, string tranName = "")
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");
            }

            /// <summary>
            /// Async entity-to-business direction throws as well.
            /// </summary>
            public async Task<CusCompactBusiness> MapAsync(string contextGuid, Entities.Customer source, CusCompactBusiness destination = null, string tranName = "")
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");
            }



            /// <summary>
            /// Hands the whole list to MapperUtilities.MapListAsync with this mapper as the
            /// per-item mapper, so the result depends on how that utility uses the item methods
            /// above.
            /// </summary>
            public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Customer> source, List<CusCompactBusiness> destination = null, string tranName = "")
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync<Entities.Customer, CusCompactBusiness>(source, contextGuid, this, destination, tranName);
            }
        };
        public override IItemAsyncMapper<Entities.Customer, CusCompactBusiness> MapFromDatabase { get; set; } = new mapper();
        /// <summary>
        /// Auto-property with no initializer here, so it stays null until something outside this
        /// class assigns it.
        /// </summary>
        public IItemAsyncMapper<CusCompactBusiness, Entities.Customer> MapToDatabase { get; set; }

        /// <summary>
        /// Both arguments are passed straight to the base class, which provides dbContext and
        /// ContextGuid used by every query below.
        /// </summary>
        public CustomerCompactPersistenceRepository(string SqlConnectionString, ContextHolder db) : base(SqlConnectionString, db)
        {
        }

        /// <summary>
        /// Name and family lookup that always restricts to Status == true and skips the code and
        /// guid filters (code 0 and a null guid switch those off).
        /// </summary>
        public Task<IEnumerable<CusCompactBusiness>> GetAllAsync(string name, string family, string tranName)
        {
            return GetAllAsync(name, family, 0, default(Guid?), true, tranName);
        }

        /// <summary>
        /// Status-only lookup: a null status returns customers of every status, since the full
        /// overload adds no Status filter when it has no value.
        /// </summary>
        public override Task<IEnumerable<CusCompactBusiness>> GetAllAsync(bool? status, string tranName)
        {
            return GetAllAsync(null, null, 0, default(Guid?), status, tranName);
        }

        /// <summary>
        /// Returns the Guids of customers not yet sent to or confirmed by the server, in random
        /// order, or null when none match or the query fails.
        /// </summary>
        public async Task<IEnumerable<Guid>> GetAllNotSentAsync(string tranName)
        {
            // The using declaration keeps the monitor alive for the whole method and disposes it
            // when the method returns or throws.
            using var x = new JaegerMonitor();
            // Declared outside the try so the finally block can see it; it stays null if
            // GetContextAsync throws, which is why the finally checks for null.
            BaseModelContext c = null;
            try
            {
                c = await dbContext.GetContextAsync(tranName, "GetAllNotSentAsync", "CustomerCompactPersistenceRepository.cs", 28);
                // Only customers whose server status is neither Sent nor Confirmed are
                // returned.
                var q = c.Set<Entities.Customer>().Include(p => p.Tafsil).Where(x => x.ServerStatus != ServerStatusForClient.Sent && x.ServerStatus != ServerStatusForClient.Confirmed);
                // Any() runs its own round trip to the database, so an empty match yields null
                // rather than an empty list.
                if (q == null || !q.Any())
                    return null;
                // Ordering by a fresh Guid per row shuffles the result, so two calls over the same
                // data can return the Guids in different orders.
                return await q.Select(p => p.Guid).OrderBy(x => Guid.NewGuid()).ToListAsync();
            }

            catch (Exception ex)
            {
                // The exception is logged and swallowed; control falls through to the final return
                // null.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "GetAllNotSentAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 40);
            }
            finally
            {
                // With a non-empty tranName the context is left open; only a context acquired for
                // this call alone is disposed.
                if (string.IsNullOrEmpty(tranName) && c != null)
                    await c.DisposeAsync();
            }
            return null;
        }

        /// <summary>
        /// Builds one query whose filters are ANDed together, each added only when its argument is
        /// set: for example status true, name empty, family set, code 0 and no guid gives Status ==
        /// true AND Family == family.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(string name, string family, long code, Guid? guid, bool? status, string tranName)
        {
            using var x = new JaegerMonitor();
            // Acquired outside the try, so a failure to get the context propagates to the caller
            // instead of being logged and turned into null.
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "GetAllAsync", "CustomerCompactPersistenceRepository.cs", 53);
            List<CusCompactBusinessWithEmptyConstructor> items;
            try
            {
                // Including Tafsil lets the projection read Account, Code and TafsilGroupGuid from
                // the linked row.
                var Customers = c.Set<Entities.Customer>().Include(c => c.Tafsil).AsQueryable();
                // Status is a nullable filter; when it has no value the query keeps rows of every
                // status.
                if (status.HasValue)
                {
                    Customers = Customers.Where(w => w.Status == status);
                }
                // An empty or null name adds no filter, so it cannot be used to search for
                // customers with blank names.
                if (!string.IsNullOrEmpty(name))
                    Customers = Customers.Where(w => w.Name == name);

                if (!string.IsNullOrEmpty(family))
                    Customers = Customers.Where(w => w.Family == family);
                // Only positive codes filter; zero and negative codes are treated as no code
                // filter.
                if (code > 0)
                    Customers = Customers.Where(w => w.Tafsil.Code == code);
                if (guid.HasValue)
                    Customers = Customers.Where(w => w.Guid == guid);
                // The projection runs in the database, copying customer columns and the flattened
                // Tafsil fields into the compact type and stamping each item with this
                // repository's ContextGuid.
                items = await Customers.Select((p) => new CusCompactBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
                    Account = p.Tafsil.Account,
                    Guid = p.Guid,
                    Address1 = p.Address1,
                    Address2 = p.Address2,
                    Code = p.Tafsil.Code,
                    Description = p.Description,
                    Family = p.Family,
                    GroupGuid = p.GroupGuid,
                    IsBazaryab = p.IsBazaryab,
                    IsSupervisor = p.IsSupervisor,
                    IsEtebari = p.IsEtebari,
                    Modified = p.Modified,
                    Name = p.Name,
                    PicFace = p.PicFace,
                    PicSign = p.PicSign,
                    Special = p.Special,
                    Status = p.Status,
                    ServerStatus = p.ServerStatus,
                    TitleGuid = p.TitleGuid,
                    VisitorGuid = p.VisitorGuid,
                    Zip = p.Zip,
                    TafsilGroupGuid = p.Tafsil.TafsilGroupGuid
                }).ToListAsync();
            }

            catch (Exception ex)
            {
                // On any query failure the error is logged and the method returns null, not an
                // empty list, so callers must check for null.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "GetAllAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 97);
                items = null;
            }
            finally
            {
                // Same ownership rule as the other queries: only a context taken without a
                // transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return items;
        }

        /// <summary>
        /// Looks up one customer by its Tafsil code; returns null when no row matches.
        /// </summary>
        public async Task<CusCompactBusiness> GetAsync(long code, string tranName)
        {
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "GetAsync", "CustomerCompactPersistenceRepository.cs", 109);
            // Nullable reference annotation on a class type; it documents that the lookup can
            // yield no row.
            CusCompactBusinessWithEmptyConstructor? item;
            try
            {
                // The projection leaves Zip unset, so items from this lookup carry its default
                // value. SingleOrDefaultAsync filters on the projected Code, so two customers
                // sharing a Tafsil code make it throw, which the catch logs and turns into null.
                item = await c.Set<Entities.Customer>().AsQueryable().Include(c => c.Tafsil).Select((p) => new CusCompactBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
                    Account = p.Tafsil.Account,
                    Guid = p.Guid,
                    Address1 = p.Address1,
                    Address2 = p.Address2,
                    Code = p.Tafsil.Code,
                    Description = p.Description,
                    Family = p.Family,
                    GroupGuid = p.GroupGuid,
                    IsBazaryab = p.IsBazaryab,
                    IsSupervisor = p.IsSupervisor,
                    IsEtebari = p.IsEtebari,
                    Modified = p.Modified,
                    Name = p.Name,
                    PicFace = p.PicFace,
                    PicSign = p.PicSign,
                    Special = p.Special,
                    Status = p.Status,
                    ServerStatus = p.ServerStatus,
                    TitleGuid = p.TitleGuid,
                    VisitorGuid = p.VisitorGuid,
                    TafsilGroupGuid = p.Tafsil.TafsilGroupGuid
                }).SingleOrDefaultAsync(p => p.Code == code);
            }

            catch (Exception ex)
            {
                // Logs and maps every failure, including a duplicate match, to a null result.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "GetAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 142);
                item = null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return item;
        }

        /// <summary>
        /// Guid lookup with the same projection as the code lookup, Zip again not copied.
        /// </summary>
        public override async Task<CusCompactBusiness> GetAsync(Guid guid, string tranName)
        {
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "GetAsync", "CustomerCompactPersistenceRepository.cs", 228);
            CusCompactBusinessWithEmptyConstructor? item;
            try
            {
                // SingleOrDefaultAsync returns null for an unknown Guid and throws if the Guid
                // matched more than one row, which ends in the catch below.
                item = await c.Set<Entities.Customer>().AsQueryable().Include(c => c.Tafsil).Select((p) => new CusCompactBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
                    Account = p.Tafsil.Account,
                    Guid = p.Guid,
                    Address1 = p.Address1,
                    Address2 = p.Address2,
                    Code = p.Tafsil.Code,
                    Description = p.Description,
                    Family = p.Family,
                    GroupGuid = p.GroupGuid,
                    IsBazaryab = p.IsBazaryab,
                    IsSupervisor = p.IsSupervisor,
                    IsEtebari = p.IsEtebari,
                    Modified = p.Modified,
                    Name = p.Name,
                    PicFace = p.PicFace,
                    PicSign = p.PicSign,
                    Special = p.Special,
                    Status = p.Status,
                    ServerStatus = p.ServerStatus,
                    TitleGuid = p.TitleGuid,
                    VisitorGuid = p.VisitorGuid,
                    TafsilGroupGuid = p.Tafsil.TafsilGroupGuid
                }).SingleOrDefaultAsync(p => p.Guid == guid);
            }

            catch (Exception ex)
            {
                // Failures are logged and reported as null, indistinguishable to the caller from a
                // missing customer.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "GetAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 260);
                item = null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return item;
        }


        /// <summary>
        /// Blocking counterpart of the Guid lookup; it uses GetContext and the synchronous
        /// SingleOrDefault and Dispose.
        /// </summary>
        public override CusCompactBusiness Get(Guid guid, string tranName)
        {
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)dbContext.GetContext(tranName, "Get", "CustomerCompactPersistenceRepository.cs", 273);
            CusCompactBusinessWithEmptyConstructor? item;
            try
            {
                // Same projection and single-row rule as the async Guid lookup.
                item = c.Set<Entities.Customer>().AsQueryable().Include(c => c.Tafsil).Select((p) => new CusCompactBusinessWithEmptyConstructor
                {
                    ContextGuid = this.ContextGuid,
                    Account = p.Tafsil.Account,
                    Guid = p.Guid,
                    Address1 = p.Address1,
                    Address2 = p.Address2,
                    Code = p.Tafsil.Code,
                    Description = p.Description,
                    Family = p.Family,
                    GroupGuid = p.GroupGuid,
                    IsBazaryab = p.IsBazaryab,
                    IsSupervisor = p.IsSupervisor,
                    IsEtebari = p.IsEtebari,
                    Modified = p.Modified,
                    Name = p.Name,
                    PicFace = p.PicFace,
                    PicSign = p.PicSign,
                    Special = p.Special,
                    Status = p.Status,
                    ServerStatus = p.ServerStatus,
                    TitleGuid = p.TitleGuid,
                    VisitorGuid = p.VisitorGuid,
                    TafsilGroupGuid = p.Tafsil.TafsilGroupGuid
                }).SingleOrDefault(p => p.Guid == guid);
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "Get", filePath: "CustomerCompactPersistenceRepository.cs", line: 306);
                item = null;
            }
            finally
            {
                // Synchronous Dispose keeps this method free of awaits.
                if (string.IsNullOrEmpty(tranName))
                    c.Dispose();
            }
            return item;
        }

        /// <summary>
        /// Reports whether any customer uses fileName as its face picture; errors come back inside
        /// the result object rather than as an exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasFaceImageAsync(string fileName, string tranName)
        {
            // Created before the try so the catch can record the error on it; value keeps its
            // default false when the query fails.
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "HasFaceImageAsync", "CustomerCompactPersistenceRepository.cs", 156);
            try
            {
                // Count runs synchronously against the database even in this async method; any
                // nonzero count, say 2 customers sharing one file, gives true.
                ret.value = c.Set<Entities.Customer>().Count(x => x.PicFace == fileName) > 0;
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "HasFaceImageAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 163);
                // Records the exception on the returned object, so callers learn of the failure
                // from ret and not from a throw.
                ret.AddReturnedValue(ex, guid: "", funcName: "HasFaceImageAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 164);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Same check as HasFaceImageAsync but against the signature picture column.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> HasSignImageAsync(string fileName, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "HasSignImageAsync", "CustomerCompactPersistenceRepository.cs", 177);
            try
            {
                // True when at least one customer's PicSign equals fileName.
                ret.value = c.Set<Entities.Customer>().Count(x => x.PicSign == fileName) > 0;
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "HasSignImageAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 184);
                // Error is stored on ret; value stays false.
                ret.AddReturnedValue(ex, guid: "", funcName: "HasSignImageAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 185);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
            return ret;
        }

        /// <summary>
        /// Counts customers linked to the given title Guid; zero when none match.
        /// </summary>
        public async Task<int> CountWithThisTitleAsync(Guid titleGuid, string tranName)
        {
            using var x = new JaegerMonitor();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, "CountWithThisTitleAsync", "CustomerCompactPersistenceRepository.cs", 197);
            try
            {
                // Synchronous Count inside the async method; the finally still runs after this
                // return.
                return c.Set<Entities.Customer>().Count(x => x.TitleGuid == titleGuid);
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, guid: "", funcName: "CountWithThisTitleAsync", filePath: "CustomerCompactPersistenceRepository.cs", line: 204);
                // Unlike the other queries, this one rethrows after logging, so callers see the
                // original exception.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }


        /// <summary>
        /// Every call throws NotSupportedException.
        /// </summary>
        public void ResetCache(string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every call throws NotSupportedException; account values cannot be changed through this
        /// repository.
        /// </summary>
        public Task UpdateAccountAsync(Guid guid, decimal account, string tranName)
        {
            throw new NotSupportedException();
        }
    }
}
