/*
 * Reads and writes account groups (HesabGroup rows) through the accounting EF Core context,
 * converting between the database entity and HesabGroupBusiness. One nested mapper instance serves
 * all three mapper properties the base repository asks for. Each query method takes a context from
 * dbContext for the given transaction name, builds an IQueryable, and disposes the context in
 * finally only when no transaction name was passed, so a context tied to a named transaction is
 * left open. Both list queries return null rather than an empty list when nothing matches. Dispose
 * clears the mapper, and the mapper properties return null after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Base;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Hotel;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Coding.ReportsT;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
    
    internal class HesabGroupPersistenceRepository : PersistenceRepository<HesabGroupBusiness, HesabGroup>,
        IHesabGroupRepository
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A second call returns at once. Errors during teardown, including any from base.Dispose,
        /// are logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public async Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(Guid? hesabTypeGuid, bool? status,
            CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var myModel = context
                    .HesabGroup
                    .AsQueryable();
                // A null type or Guid.Empty means no type filter is applied. A null status returns
                // rows of either status.
                if ((hesabTypeGuid ?? Guid.Empty) != Guid.Empty) myModel = myModel?.Where(q => q.TypeGuid == hesabTypeGuid.Value);
                if (status.HasValue) myModel = myModel?.Where(q => q.Status == status.Value);

                // Any() runs as a separate existence query before mapping. When it finds no rows
                // the method returns null, so callers must check for null rather than expect an
                // empty sequence.
                return myModel == null || !myModel.Any() ? null : await MapFromDatabase.MapListAsync(ContextGuid, myModel, null, tranName,token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name belongs to this call. A
                // context bound to a named transaction stays open for the caller.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }


        /// <summary>
        /// Returns the lowest unused code at or above the smallest code already used in this type.
        /// When the type has no groups, the search starts at the default of 100 given to
        /// MinOrDefault.
        /// </summary>
        public async Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                var code = 0;
                var PreCodeNull = context.HesabGroup.Where(p => p.TypeGuid == typeGuid)?.Select(q => q.Code).MinOrDefault(100);
                // The set of taken codes covers groups of every type, not just typeGuid, so a code
                // held by any group is skipped.
                var lastCode = context.HesabGroup.Select(p => p.Code).ToHashSet();
                code = PreCodeNull.Value;
                // Example: the type holds codes 100 and 103 and another type holds 101. The search
                // starts at 100, skips 100 and 101, and returns 102. Gaps above the minimum are
                // filled before new codes are added past the top.
                while (lastCode.Contains(code))
                {
                    code++;
                }

                return code;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Same ownership rule as in GetAllAsync: a transaction-bound context is not
                // disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Report variant. A null filter, or a filter with no TypeGuid, returns every group
        /// regardless of status.
        /// </summary>
        public async Task<IEnumerable<HesabGroupReportBusiness>> GetAllAsync(HesabGroupFilter filter,CancellationToken token = default,string tranName = "")
        {
            
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                var myModel = context
                    .HesabGroup
                    .AsQueryable();
                if (filter is not null)
                {
                    if (filter.TypeGuid.HasValue) myModel = myModel?.Where(q => q.TypeGuid == filter.TypeGuid);
                }
                
                // The projection is translated into the database query. The report's TypeGuid
                // field receives the related HesabTypes.Name through the navigation, not a Guid.
                // An empty result again yields null.
                return myModel == null || !myModel.Any() ? null : await myModel.Select(q => new HesabGroupReportBusiness()
                {
                    Guid= q.Guid,
                    Name = q.Name,
                    Code = q.Code,
                    TypeGuid=q.HesabTypes.Name
                }).ToListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Both are true here, matching the Status and Modified values that the mapper copies in
        /// both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;


        /// <summary>
        /// All three mapper views return the same Mapper instance, so they return null once Dispose
        /// has run.
        /// </summary>
        public override IItemAsyncMapper<HesabGroup, HesabGroupBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<HesabGroupBusiness, HesabGroup> MapToDatabase
        {
            get { return Mapper; }
        }

        public override IItemMapper<HesabGroup, HesabGroupBusiness> MapFromDatabaseNoneAsync
        {
            get { return Mapper; }
        }

        /// <summary>
        /// Holds no state of its own. A null source maps to null. A supplied destination is
        /// overwritten in place instead of a new object being allocated.
        /// </summary>
        class mapper : IItemAsyncMapper<HesabGroupBusiness, HesabGroup>, IItemAsyncMapper<HesabGroup, HesabGroupBusiness>,
            IItemMapper<HesabGroup, HesabGroupBusiness>
        {
            public Task<HesabGroup> MapAsync(string contextGuid, HesabGroupBusiness source, HesabGroup destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<HesabGroup>(destination);
                    }

                    // Guid is copied too, so writing to an existing tracked entity can change its
                    // key value.
                    destination ??= new HesabGroup();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.TypeGuid = source.TypeGuid;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult<HesabGroup>(destination);
            }

            public Task<HesabGroupBusiness> MapAsync(string contextGuid, HesabGroup source,
                HesabGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // Wraps the synchronous Map, so no real asynchronous work happens and the token is
                // not used.
                return Task.FromResult(Map(contextGuid, source, destination, tranName, default));
            }

            public HesabGroupBusiness Map(string contextGuid, HesabGroup source,
                HesabGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new HesabGroupBusiness(contextGuid);

                    // ContextGuid is reassigned even on a supplied destination, so it always
                    // matches the contextGuid of this call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.TypeGuid = source.TypeGuid;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            public Task<List<HesabGroup>> MapListAsync(string contextGuid, IEnumerable<HesabGroupBusiness> source,
                List<HesabGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List conversion is handed to MapperUtilities, with this instance as the mapper
                // for each item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<HesabGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabGroup> source,
                List<HesabGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Created once for each repository when it is constructed. Dispose sets it to null.
        /// </summary>
        HesabGroupPersistenceRepository.mapper Mapper { get; set; } =new HesabGroupPersistenceRepository.mapper();

        public HesabGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }
    }
}
