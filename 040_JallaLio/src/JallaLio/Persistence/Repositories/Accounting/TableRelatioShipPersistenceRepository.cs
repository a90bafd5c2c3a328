/*
 * Reads and writes relationship rows that link one sanad, identified by a Guid and a type, to
 * related sanads. Two queries read in opposite directions and turn each row into a business object
 * whose IsInRelationSanad flag tells which side the given sanad was on. Saving a parent item first
 * removes every row the parent owns within the named transaction, then adds one row for each child
 * that points back to it. Reads open a context by transaction name and dispose it themselves only
 * when no name is given; writes require a name and do not dispose the context here. A nested
 * mapper copies values between the entity and business forms and backs all three mapping
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.UnitOfWork;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using Microsoft.EntityFrameworkCore;
using JallaLio.Query;
using JallaLio.Model.Acc;
using JallaLio.Model.Tmp;
using System.Linq.Expressions;


namespace JallaLio.Persistence.Repositories.Accounting {
    internal class TableRelatioShipPersistenceRepository : PersistenceRepository<TableRelationShipBusiness, JallaLio.Entities.Accounting.TableRelationShip>, ITableRelationShipRepository, IDisposable {
        public override Boolean HasStatus {
            get {
                return false;
            }
        }
        public override Boolean HasModified {
            get {
                return false;
            }
        }

        /// <summary>
        /// Set by Dispose, so that later calls to Dispose return early instead of running the
        /// teardown again.
        /// </summary>
        public Boolean IsDisposed { get; private set; }
        /// <summary>
        /// One mapper instance serves both mapping directions through the three properties near the
        /// end; Dispose sets it to null, so those properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TableRelatioShipPersistenceRepository(JallaLio.UnitOfWork.ContextHolder db)
            : base(db) {

        }

        /// <summary>
        /// Finds the rows the given sanad owns and returns the other side of each link. For
        /// example, a row with Sanad A and Related B, queried with A, yields an item whose
        /// SanadGuid is B and whose IsInRelationSanad is false.
        /// </summary>
        public async Task<IEnumerable<TableRelationShipBusiness>> GetAllRelatedSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token, String tranName) {
            using (var monitor = new JaegerMonitor()) {
                // With a transaction name the context belongs to that transaction and stays open;
                // with none, this call owns the context and the finally block disposes it.
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllRelatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 30);
                List<TableRelationShipBusinessWithEmptyConstructor> result = null;
                try {
                    // The projection runs inside the query, so only these fields are read; each
                    // result takes ContextGuid from this repository.
                    result = await modelContext.TableRelationShip.Where(x => x.SanadGuid == sanadGuid && x.SanadType == (Int32)sanadType).Select(q => new TableRelationShipBusinessWithEmptyConstructor() {
                        Guid = q.Guid,
                        IsInRelationSanad = false,
                        Price = q.Price,
                        SanadGuid = q.RelatedSanadGuid,
                        SanadType = q.RelatedSanadType,
                        Sum = q.Sum,
                        ContextGuid = this.ContextGuid,
                    }).ToListAsync(token);
                    return result;
                } catch (Exception ex) {
                    // The exception is logged and rethrown, so the caller sees the failure, and
                    // the finally block still runs first.
                    Log.Error(ex, "");
                    throw;
                } finally {
                    if (String.IsNullOrEmpty(tranName)) {
                        await modelContext.DisposeAsync("GetAllRelatedSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs");

                    }
                }
            }
        }

        /// <summary>
        /// The reverse lookup finds rows where the given sanad is the related side and returns the
        /// owner. With the same row Sanad A and Related B, querying B yields an item with SanadGuid
        /// A and IsInRelationSanad true.
        /// </summary>
        public async Task<IEnumerable<TableRelationShipBusiness>> GetAllInRelationSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token, String tranName) {
            using (var monitor = new JaegerMonitor()) {
                var modelContext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllInRelationSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 58);
                List<TableRelationShipBusinessWithEmptyConstructor> result = null;
                try {
                    result = await modelContext.TableRelationShip.Where(x => x.RelatedSanadGuid == sanadGuid && x.RelatedSanadType == (Int32)sanadType).Select(q => new TableRelationShipBusinessWithEmptyConstructor() {
                        Guid = q.Guid,
                        IsInRelationSanad = true,
                        Price = q.Price,
                        SanadGuid = q.SanadGuid,
                        SanadType = q.SanadType,
                        Sum = q.Sum,
                        ContextGuid = this.ContextGuid,
                    }).ToListAsync(token);
                    return result;
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    throw;
                } finally {
                    if (String.IsNullOrEmpty(tranName)) {
                        await modelContext.DisposeAsync("GetAllInRelationSanadAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs");

                    }
                }
            }
        }


        /// <summary>
        /// Marks for deletion every row owned by the given sanad inside the named transaction's
        /// context; no save call is made here. Failures are logged and reported in the returned
        /// info instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid sanadGuid, Document sanadType, CancellationToken token, String tranName) {
            if (string.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                BaseModelContext b;
                try {
                    b = await dbContext.GetContextAsync(tranName, 60000, "RemoveRangeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 91);
                    // The matching rows are loaded as a list first, because RemoveRange takes the
                    // entity instances to remove.
                    var sets = b.Set<JallaLio.Entities.Accounting.TableRelationShip>().Where(x => x.SanadGuid == sanadGuid && x.SanadType == (Int32)sanadType).ToList();
                    b.Set<JallaLio.Entities.Accounting.TableRelationShip>().RemoveRange(sets);
                } catch (ThreadAbortException) {
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "", "RemoveRangeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 99);
                }
                return ret;
            }
        }

        /// <summary>
        /// Replaces the whole set of links owned by item's sanad. Old rows are removed, then one
        /// row is added for each child. Item itself produces no row; only its children do. For
        /// example, parent A with children B and C leaves rows A to B and A to C, and no older row
        /// owned by A remains.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TableRelationShipBusiness item, Int16 tryCount, CancellationToken token, String tranName) {
            if (string.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor()) {
                var res = new ReturnedSaveFuncInfo();
                try {
                    var m = await dbContext.GetContextAsync(tranName, 60000, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 111);
                    var a = (Acc_ModelContext)m;
                    // The new Guid is written onto the caller's object, so the caller can read it
                    // after the save.
                    if (item.Guid == Guid.Empty) {
                        item.Guid = Guid.NewGuid();
                    }

                    // Removal runs before any add, so rows from earlier saves do not stay beside
                    // the new ones; its result, errors included, is merged into res.
                    res.AddReturnedValue(await RemoveRangeAsync(item.SanadGuid, item.SanadType, token, tranName), ReturnedState.Success, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 114);
                    // A null ChildList is treated as empty, so the save then only removes the
                    // existing rows.
                    foreach (var child in item.ChildList ?? new List<TableRelationShipBusiness>()) {
                        // Checked before each child, so an error from the removal or from an
                        // earlier child stops the loop and returns what has been gathered.
                        if (res.HasError) {
                            return res;
                        }
                        // Each child is mapped with a null destination, so a new entity is built
                        // for it and its Guid comes from the child. A child whose Guid is empty
                        // gets a new one first, as the parent does.
                        if (child.Guid == Guid.Empty) {
                            child.Guid = Guid.NewGuid();
                        }
                        var res1 = await MapToDatabase.MapAsync(this.ContextGuid, child, null, tranName, token);
                        // The mapper has put the child's own SanadGuid and SanadType into the
                        // entity. These four lines move them to the Related columns and put the
                        // parent's values in the owner columns. For child B under parent A, the
                        // row becomes Sanad A, Related B.
                        res1.RelatedSanadGuid = child.SanadGuid;
                        res1.RelatedSanadType = child.SanadType;
                        res1.SanadGuid = item.SanadGuid;
                        res1.SanadType = item.SanadType;
                        // The row is keyed by its Guid, which comes from the child.
                        res.AddReturnedValue(await a.AddOrUpdateAsync(res1, res1.Guid), ReturnedState.Success, "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 123);
                    }
                } catch (ThreadAbortException) {
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex, "", "SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 130);
                }
                return res;
            }
        }

        /// <summary>
        /// Saves each item in turn through SaveAsync in the same transaction and merges every
        /// result. The loop does not stop on an error, so every item is tried. A null or empty
        /// sequence returns an empty result. A missing transaction name throws before any work is
        /// done.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TableRelationShipBusiness> items, Int16 tryCount, CancellationToken token, String tranName) {
            using (var monitor = new JaegerMonitor()) {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName)) {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try {
                    if (items != null && items.Any()) {
                        foreach (var item in items) {
                            ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName), ReturnedState.Success, "SaveRangeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 144);
                        }
                    }
                } catch (Exception ex) {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "", "SaveRangeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\TableRelatioShipPersistenceRepository.cs", 149);
                }
                return ret;
            }
        }


        /// <summary>
        /// Sets the flag before the teardown, so a second call returns early even if the first one
        /// failed. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose() {
            try {
                if (IsDisposed) {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// All three mapping properties return the same Mapper instance, the null set by Dispose
        /// included.
        /// </summary>
        public override PacketParser.Mapping.IItemMapper<JallaLio.Entities.Accounting.TableRelationShip, TableRelationShipBusiness> MapFromDatabaseNoneAsync => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Accounting.TableRelationShip, TableRelationShipBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<TableRelationShipBusiness, JallaLio.Entities.Accounting.TableRelationShip> MapToDatabase => Mapper;


        /// <summary>
        /// Copies SanadGuid, SanadType, Guid, Price and Sum in both directions. The Related columns
        /// are not touched in either direction.
        /// </summary>
        class mapper : IItemMapper<JallaLio.Entities.Accounting.TableRelationShip, TableRelationShipBusiness>,
            IItemAsyncMapper<JallaLio.Entities.Accounting.TableRelationShip, TableRelationShipBusiness>,
            IItemAsyncMapper<TableRelationShipBusiness, JallaLio.Entities.Accounting.TableRelationShip> {
            /// <summary>
            /// A null source gives null. A null destination is replaced by a new business object
            /// built with contextGuid. A given destination is filled in place and returned.
            /// </summary>
            public TableRelationShipBusiness Map(String contextGuid, JallaLio.Entities.Accounting.TableRelationShip source, TableRelationShipBusiness destination = null, String tranName = "", CancellationToken token = default) {
                using (var monitor = new JaegerMonitor()) {
                    try {
                        if (source == null) {
                            destination = null;
                            return destination;
                        }
                        if (destination == null) {
                            destination = new TableRelationShipBusiness(contextGuid);
                        }
                        destination.SanadGuid = source.SanadGuid;
                        destination.SanadType = source.SanadType;
                        destination.Guid = source.Guid;
                        destination.Price = source.Price;
                        destination.Sum = source.Sum;

                    } catch (Exception ex) {
                        Log.Error(ex, "");
                        throw;
                    }
                    return destination;
                }
            }

            /// <summary>
            /// Wraps the synchronous Map in a completed task; the token is not passed on.
            /// </summary>
            public Task<TableRelationShipBusiness> MapAsync(String contextGuid, JallaLio.Entities.Accounting.TableRelationShip source, TableRelationShipBusiness destination = null, String tranName = "", CancellationToken token = default) => Task.FromResult(Map(contextGuid, source, destination, tranName));


            /// <summary>
            /// List mapping is handed to MapperUtilities, with this mapper doing the mapping of
            /// each item.
            /// </summary>
            public Task<List<TableRelationShipBusiness>> MapListAsync(String contextGuid, IEnumerable<JallaLio.Entities.Accounting.TableRelationShip> source, List<TableRelationShipBusiness> destination = null, String tranName = "", CancellationToken token = default) {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// A null destination yields a new entity. A given one keeps whatever its Related
            /// columns already hold, so SaveAsync sets them after mapping.
            /// </summary>
            public Task<JallaLio.Entities.Accounting.TableRelationShip> MapAsync(String contextGuid, TableRelationShipBusiness source, JallaLio.Entities.Accounting.TableRelationShip destination = null, String tranName = "", CancellationToken token = default) {
                using (var monitor = new JaegerMonitor()) {
                    try {
                        if (source == null) {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null) {
                            destination = new JallaLio.Entities.Accounting.TableRelationShip();
                        }
                        destination.SanadGuid = source.SanadGuid;
                        destination.SanadType = source.SanadType;
                        destination.Guid = source.Guid;
                        destination.Price = source.Price;
                        destination.Sum = source.Sum;

                    } catch (Exception ex) {
                        Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<List<JallaLio.Entities.Accounting.TableRelationShip>> MapListAsync(String contextGuid, IEnumerable<TableRelationShipBusiness> source, List<JallaLio.Entities.Accounting.TableRelationShip> destination = null, String tranName = "", CancellationToken token = default) {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Gives the query projections a parameterless constructor that passes a fixed context
        /// value to the base class. The queries then set ContextGuid from the repository.
        /// </summary>
        internal class TableRelationShipBusinessWithEmptyConstructor : TableRelationShipBusiness {
            public TableRelationShipBusinessWithEmptyConstructor()
                : base(Guid.Empty.ToString()) {
            }
        }

    }
}
