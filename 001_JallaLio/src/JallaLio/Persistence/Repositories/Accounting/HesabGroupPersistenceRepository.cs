/*
 * Reads accounting group records (HesabGroup) through an EF Core context from the shared
 * ContextHolder and maps them to HesabGroupBusiness objects, or projects them straight into report
 * rows. Each query method asks dbContext for a context by tranName and filters an IQueryable over
 * HesabGroup. It then maps the rows with the nested mapper or projects them, and disposes the
 * context in finally only when tranName is empty. Both mapping directions use one mapper instance,
 * which Dispose clears. Errors follow one pattern: cancellations pass through, two known messages
 * become OperationCanceledException, and anything else is logged and rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding.ReportsT;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Mapping;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class HesabGroupPersistenceRepository : PersistenceRepository<HesabGroupBusiness, HesabGroup>, IHesabGroupRepository
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both flags are true here, and the mapper copies Status and Modified in each direction,
        /// so these two columns travel with every group.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public HesabGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Repeated calls do nothing because IsDisposed is set before any cleanup runs. A failure
        /// during cleanup is logged and swallowed, so Dispose never throws to its caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // From here on MapFromDatabase and MapToDatabase return null, so GetAllAsync and
                // GetAsync cannot map results on a disposed repository.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        /// <summary>
        /// One instance serves both directions: the nested class implements both mapper interfaces,
        /// and both properties below return this same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<HesabGroup, HesabGroupBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<HesabGroupBusiness, HesabGroup> MapToDatabase => Mapper;

        public async Task<IEnumerable<HesabGroupBusiness>?> GetAllAsync(Guid? hesabTypeGuid, bool? status, CancellationToken token, string tranName)
        {
            {
                // With a non-empty tranName the context belongs to that transaction and is reused.
                // Otherwise this method gets its own context and must dispose it in finally.
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var _context = (Acc_ModelContext)context;
                try
                {
                    var q1 = _context.HesabGroup as IQueryable<HesabGroup>;

                    // Guid.Empty counts as no filter here, just like null; the filter-object
                    // overload below still filters on Guid.Empty.
                    if (hesabTypeGuid != null && hesabTypeGuid != Guid.Empty)
                    {
                        q1 = q1?.Where(q => q.TypeGuid == hesabTypeGuid.Value);
                    }

                    if (status != null)
                    {
                        q1 = q1?.Where(q => q.Status == status.Value);
                    }

                    // Any() runs its own query before the mapping query. When no rows match, the
                    // result is null rather than an empty list, so callers must check for null.
                    if (q1 == null || !q1.Any())
                        return null;

                    // The rows are enumerated inside the mapper, and this call is awaited, so the
                    // reading ends before finally can dispose the context.
                    var Hesabs = await MapFromDatabase.MapListAsync(ContextGuid, q1, null, tranName, token)
                        .ConfigureAwait(false);
                    return Hesabs;
                }
                catch (OperationCanceledException oexp)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // These two messages are turned into a plain OperationCanceledException so
                    // callers see one cancellation type; such exceptions are not logged.
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    // Skipped inside a named transaction, whose owner keeps the context open for
                    // its later steps.
                    if (string.IsNullOrEmpty(tranName))
                        await _context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                }
            }
        }

        public async Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token, string tranName)
        {
            var dbCotext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var _dbContext = (Acc_ModelContext)dbCotext;
            using (new JaegerMonitor())
            {
                var fCode = 0;
                try
                {
                    // The start value is MinOrDefault(100) over the codes already used by groups
                    // of this typeGuid.
                    var maxCode = _dbContext.HesabGroup.Where(p => p.TypeGuid == typeGuid)?.Select(q => q.Code)?.MinOrDefault(100);
                    // Codes of every type are loaded, not just those of typeGuid, so the code
                    // returned is unused across all groups.
                    var hashCodes = _dbContext.HesabGroup.Select(p => p.Code).ToHashSet();
                    fCode = maxCode.Value;
                    // Counts upward from the start value until it finds a code not in the set. For
                    // example, a start of 100 with existing codes {100, 101, 103} gives 102.
                    while (hashCodes.Contains(fCode))
                        fCode++;
                    return fCode;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await _dbContext.DisposeAsync("GetNextCodeHesabGroupAsync").ConfigureAwait(false);
                }
            }
        }

        public async Task<IEnumerable<HesabGroupReportBusiness>?> GetAllAsync(HesabGroupFilter filter, CancellationToken token = default, string tranName = "")
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var _context = (Acc_ModelContext)context;
            using (var op = new JaegerMonitor())
            {
                try
                {
                    var q1 = _context.HesabGroup as IQueryable<HesabGroup>;

                    // A null filter applies no condition, so every group is returned.
                    if (filter != null)
                    {
                        // Unlike the first overload, a Guid.Empty TypeGuid still filters here and
                        // matches only rows whose TypeGuid is Guid.Empty.
                        if (filter.TypeGuid != null)
                        {
                            q1 = q1?.Where(q => q.TypeGuid == filter.TypeGuid.Value);
                        }

                        if (filter.Status != null)
                        {
                            q1 = q1?.Where(q => q.Status == filter.Status);
                        }
                    }

                    if (q1 == null || !q1.Any())
                        return null;

                    // Projecting in the query lets EF Core read HesabTypes.Name through a join, so
                    // no Include is needed. The mapper is bypassed, and ToListAsync observes the
                    // token.
                    var data = await q1.Select(q => new HesabGroupReportBusiness { Guid = q.Guid, Name = q.Name, Code = q.Code, TypeName = q.HesabTypes.Name })
                        .ToListAsync(token).ConfigureAwait(false);
                    return data;
                }
                catch (OperationCanceledException oexp)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await _context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                }
            }
        }

        public async Task<HesabGroupBusiness?> GetAsync(string name, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var _context = (Acc_ModelContext)context;
            using (new JaegerMonitor())
            {
                try
                {
                    var q1 = _context.Set<HesabGroup>();

                    // Matches Name exactly and takes the first row only. With no match, null goes
                    // to the mapper, which returns null.
                    var HesabGroupPersistence =
                        await q1.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    var HesabGroupB = await MapFromDatabase.MapAsync(ContextGuid, HesabGroupPersistence, null, tranName, token)
                        .ConfigureAwait(false);
                    return HesabGroupB;
                }
                catch (OperationCanceledException oexp)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await _context.DisposeAsync("GetAsync").ConfigureAwait(false);
                }
            }
        }





        #region Mapper

        private class mapper : IItemAsyncMapper<HesabGroupBusiness, HesabGroup>,
            IItemAsyncMapper<HesabGroup, HesabGroupBusiness>
        {
            /// <summary>
            /// Copies the persisted fields from the business object onto destination, or onto a new
            /// entity when none is given; a supplied destination is updated in place.
            /// </summary>
            public Task<HesabGroup> MapAsync(string contextGuid, HesabGroupBusiness source,
                HesabGroup? destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields null whatever destination was passed in.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Code = source.Code;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Status = source.Status;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException oexp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(exp);
                        throw;
                    }
                }
            }

            /// <summary>
            /// A new business object is built with contextGuid. ContextGuid is also assigned, so a
            /// supplied destination is bound to the caller's context too.
            /// </summary>
            public Task<HesabGroupBusiness> MapAsync(string contextGuid, HesabGroup source,
                HesabGroupBusiness? destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Code = source.Code;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Status = source.Status;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException oexp)
                    {
                        throw;
                    }
                    catch (Exception exp)
                    {
                        if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(exp);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Both list overloads pass each item through this same mapper by way of
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<HesabGroup>> MapListAsync(string contextGuid, IEnumerable<HesabGroupBusiness> source,
                List<HesabGroup>? destination = null,
                string tranName = "",
                CancellationToken token = default)


                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            public Task<List<HesabGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabGroup> source,
                List<HesabGroupBusiness>? destination = null,
                string tranName = "",
                CancellationToken token = default)


                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            #endregion Mapper
        }
    }
}
