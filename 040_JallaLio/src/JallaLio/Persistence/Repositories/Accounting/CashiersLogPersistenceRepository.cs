/*
 * Reads and writes cashier log rows through a database context, converting between the stored
 * CashiersLog entity and the CashiersLogBusiness object. GetAllAsync gets a context for the given
 * transaction name, narrows the CashiersLogs query by each filter field that is set, runs it, and
 * passes the rows to the nested mapper. The mapper copies the same set of fields in both
 * directions. One mapper instance serves both MapFromDatabase and MapToDatabase, and Dispose
 * clears it. The context is disposed only when no transaction name is given.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class CashiersLogPersistenceRepository : PersistenceSyncRepository<CashiersLogBusiness, CashiersLog>,
        ICashiersLogRepository
    {
        #region Properties

        public override bool HasStatus => true;
        public override bool HasModified => true;

        #endregion

        #region Feilds

        /// <summary>
        /// A single mapper instance, created with the repository, backs both mapping properties;
        /// Dispose sets it to null, after which those properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        #endregion

        #region Main

        /// <summary>
        /// The context holder goes to the base class; GetAllAsync later asks dbContext for a
        /// context by transaction name.
        /// </summary>
        internal CashiersLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Dispose

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls return here, and the flag is set before base.Dispose, so
                // a second call returns even if the first call's base.Dispose threw.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null!;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so Dispose does not throw to
                // its caller.
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region GetAll

        /// <summary>
        /// Each filter field that is set adds its own Where, so all conditions combine with AND,
        /// and an empty filter returns every row. A null or empty tranName means this call owns the
        /// context it opens.
        /// </summary>
        public async Task<List<CashiersLogBusiness>> GetAllAsync(CashierLogFilter filter, CancellationToken token,
            string tranName)
        {
            List<CashiersLogBusiness>? list = null;
            // This line runs before the try, so a failure while getting or casting the context is
            // neither logged here nor followed by the finally block.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                IQueryable<CashiersLog>? q = db.CashiersLogs;

                // Both null and Guid.Empty mean no cashier condition; SanadGuid below follows the
                // same rule.
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                    q = q?.Where(q => q.CashierGuid == filter.CashierGuid);

                if (filter.SanadGuid != null && filter.SanadGuid != Guid.Empty)
                    q = q?.Where(q => q.SanadGuid == filter.SanadGuid);

                // The description is normalized by FixString, stripped by
                // RemoveCharactersForLinkSearch using the given character list, split on the
                // separator characters, and deduplicated. A null description gives an empty list
                // and adds no title conditions.
                foreach (var word in (filter.Description?.FixString()
                             ?.RemoveCharactersForLinkSearch("(1234567890abcdefghijklmnopqrstuvwxyz" +
                                                             "ABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$" +
                                                             "&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,")
                             ?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")
                             ?.Distinct()
                             ?.ToList() ?? new()))
                {
                    // Each word adds its own Contains condition, so a title must contain every
                    // word in any order; for example, the words "cash" and "refund" match "refund
                    // of cash".
                    q = q?.Where(q => q.Title.Contains(word));
                }

                // Date1 and Date2 are inclusive bounds on DateM, and either one can be set alone
                // for an open-ended range.
                if (filter.Date1 != null)
                    q = q?.Where(q => q.DateM >= filter.Date1);

                if (filter.Date2 != null)
                    q = q?.Where(q => q.DateM <= filter.Date2);

                // A SanadType of zero is treated like null, meaning no type condition; both sides
                // are compared as int.
                if (filter.SanadType != null && filter.SanadType != 0)
                    q = q?.Where(q => (int)q.SanadType == (int)filter.SanadType);

                // ToList runs the query here, inside the try, so query errors are logged and
                // rethrown. A null destination is passed to the list mapping.
                list = await MapFromDatabase.MapListAsync(ContextGuid, q?.ToList(), null, tranName, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context that belongs to a named transaction stays open for the caller's later
                // work. A context opened only for this call is disposed here, even after an
                // exception.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }

            return list!;
        }

        #endregion

        #region Mapping

        public override IItemAsyncMapper<CashiersLog, CashiersLogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<CashiersLogBusiness, CashiersLog> MapToDatabase => Mapper;

        /// <summary>
        /// Only asynchronous mapping is offered; reading this property throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<CashiersLog, CashiersLogBusiness> MapFromDatabaseNoneAsync =>
            throw new NotSupportedException();

        #region Mapper

        /// <summary>
        /// Both mapping directions live in one class, and the MapAsync and MapListAsync overloads
        /// are chosen by source type.
        /// </summary>
        private class mapper : IItemAsyncMapper<CashiersLogBusiness, CashiersLog>,
            IItemAsyncMapper<CashiersLog, CashiersLogBusiness>
        {
            #region ToDatabase

            public Task<CashiersLog> MapAsync(string contextGuid, CashiersLogBusiness source,
                CashiersLog? destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                try
                {
                    // A null source gives a null result instead of an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination!);
                    }

                    // A supplied destination is updated in place; otherwise a new entity is
                    // created.
                    destination ??= new();

                    // This field list matches the one in the FromDatabase MapAsync; a new field
                    // added to only one of them is lost when mapping in the other direction.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.OldSerializedData = source.OldSerializedData;
                    destination.NewSerializedData = source.NewSerializedData;
                    destination.Action = source.Action;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.System = source.System;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<CashiersLog>> MapListAsync(string contextGuid, IEnumerable<CashiersLogBusiness> source,
                List<CashiersLog>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // Per-item mapping is handed to MapperUtilities together with this mapper
                // instance.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion

            #region FromDatabase

            public Task<CashiersLogBusiness> MapAsync(string contextGuid, CashiersLog source,
                CashiersLogBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                try
                {
                    if (source == null!)
                    {
                        destination = null!;
                        return Task.FromResult(destination);
                    }

                    // A new business object is built with the context guid. After this,
                    // ContextGuid is also assigned, so a supplied destination is bound to the
                    // current context too.
                    destination ??= new(contextGuid);

                    // Detail

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SanadGuid = source.SanadGuid;
                    destination.SanadType = source.SanadType;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.OldSerializedData = source.OldSerializedData;
                    destination.NewSerializedData = source.NewSerializedData;
                    destination.Action = source.Action;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.System = source.System;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<CashiersLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CashiersLog> source,
                List<CashiersLogBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // This mirrors the ToDatabase list method and passes this mapper for each item's
                // FromDatabase mapping.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
