/*
 * Reads and writes Vam records through an Entity Framework context that the inherited holder
 * supplies for each call, keyed by a transaction name. Reads return either full business objects,
 * built by the nested mapper, or lighter VamModel rows projected in the database; NextId2Async
 * works out the next sequence number. Each read disposes its context only when no transaction name
 * is given, so a named transaction keeps one context open across several calls. The database
 * methods rethrow cancellation unchanged, turn provider errors that read as cancellation or a
 * closed connection into OperationCanceledException, and log and rethrow anything else.
 */
using JallaLio.Model;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models.Aghsat;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repository.Accounting
{
    class VamPersistenceRepository : PersistenceRepository<VamBusiness, Vam>
        , IVamRepository
    {

        /// <summary>
        /// Lets Dispose stop early on a second call, so its cleanup runs once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both overrides report true, which matches the mapper copying Status and Modified in both
        /// directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// One instance serves both mapping directions; after Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase also return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<Vam, VamBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VamBusiness, Vam> MapToDatabase => Mapper;

        public VamPersistenceRepository(ContextHolder db)
            : base(db)
        { }
        /// <summary>
        /// The flag is set before base.Dispose runs, so a repeated call returns at the check; any
        /// exception is logged and swallowed rather than rethrown.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns one more than the largest stored Id2: an empty table gives 0 + 1 = 1, and a
        /// largest Id2 of 41 gives 42.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // This cast sits outside the try, so if it throws, neither the error handling nor the
            // disposal in finally runs.
            Acc_ModelContext acc = (Acc_ModelContext)context;
            try
            {
                // Descending order with Take(1) fetches at most one row; SingleOrDefaultAsync
                // yields null when the table is empty, and the null-conditional then falls back to
                // 0.
                var last = await acc.Vam.OrderByDescending(x => x.Id2).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                return (last?.Id2 ?? 0) + 1;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The match is on exact message text, so it lets callers treat these provider
                // errors the same as a cancelled token.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call and is released here;
                // with a name it stays open for the rest of the transaction.
                if (string.IsNullOrEmpty(tranName))
                    await acc.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Loans as business objects, by status (null: all) and a search over the description and
        /// the borrower's name (empty: no search), in date then Id2 order.
        /// </summary>
        public async Task<List<VamBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var acc = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Include loads VamGirandeTafsil with each row alongside the filters.
                var query = acc.Vam.Include(q => q.VamGirandeTafsil).AsQueryable();
                if (status != null)
                    query = query.Where(p => p.Status == status.Value);
                // A null, empty or whitespace-only search applies no text filter; otherwise a row
                // matches when either its description or the related name contains the text.
                if (!string.IsNullOrWhiteSpace(search))
                    query = query.Where(p => p.Description.Contains(search) || p.VamGirandeTafsil.Name.Contains(search));
                // Id2 breaks ties between rows on the same DateM, so the order is stable.
                var list = await query.OrderBy(q => q.DateM).ThenBy(q => q.Id2).ToListAsync(token).ConfigureAwait(false);
                // A null destination makes the mapper build a new list; this method has no catch,
                // so query errors reach the caller unlogged, though finally still disposes an
                // untracked context.
                return await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await acc.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Produces display rows with Sum exposed as Price and the related name as TafsilName,
        /// built in SQL so only those columns are read. It returns null, not an empty list, when
        /// there are no rows or when cancellation was already requested.
        /// </summary>
        public async Task<IEnumerable<VamModel>> GetAllModelAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext acc = (Acc_ModelContext)context;
            // The monitor's scope encloses the whole call, including the context disposal in
            // finally.
            using (new JaegerMonitor())
            {
                try
                {
                    var query = acc.Vam.Include(q => q.VamGirandeTafsil).AsQueryable();
                    if (status != null)
                    {
                        query = query.Where(p => p.Status == status.Value);
                    }
                    // Any() runs synchronously against the database; a token that is already
                    // cancelled yields null here rather than an exception.
                    if (token.IsCancellationRequested || query == null || !query.Any())
                        return null;
                    if (query == null || !query.Any())
                        return null;


                    // The projection happens before ordering, so the sort runs on the projected
                    // DateM and Id2 inside the same query.
                    return await query.Select(q => new VamModel
                    {
                        DateM = q.DateM,
                        Description = q.Description,
                        Guid = q.Guid,
                        Id2 = q.Id2,
                        Price = q.Sum,
                        TafsilName = q.VamGirandeTafsil.Name,
                    }).OrderBy(q => q.DateM).ThenBy(q => q.Id2).ToListAsync(token).ConfigureAwait(false);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Implements both mapping directions in one class, so a single instance can be handed out
        /// for reading and writing.
        /// </summary>
        public class mapper :
                IItemAsyncMapper<VamBusiness, Vam>,
                IItemAsyncMapper<Vam, VamBusiness>
        {
            /// <summary>
            /// A null source gives a null result; otherwise it fills the given entity, or a new
            /// Vam, field by field. contextGuid, tranName and token are not used here.
            /// </summary>
            public Task<Vam> MapAsync(string contextGuid, VamBusiness source, Vam destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Vam();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    // The float-to-decimal cast throws OverflowException for NaN, infinity or
                    // out-of-range values, which the catch below then logs and rethrows.
                    destination.Zarib = (decimal)source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Average = source.Average;
                    destination.AverageSum = source.AverageSum;
                    destination.AverageType = source.AverageType;
                    destination.ProfitPercent = source.ProfitPercent;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same message test as the repository methods; a plain field copy rarely
                    // reaches it, but a failed cast would.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Builds or refreshes a business object bound to contextGuid. It sets ContextGuid
            /// explicitly, so a destination passed in from another context is rebound too.
            /// </summary>
            public Task<VamBusiness> MapAsync(string contextGuid, Vam source, VamBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new VamBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    // Decimal-to-float keeps only about seven significant digits, so for example
                    // 1.123456789 comes back as roughly 1.123457.
                    destination.Zarib = (float)source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Average = source.Average;
                    destination.AverageSum = source.AverageSum;
                    destination.AverageType = source.AverageType;
                    destination.ProfitPercent = source.ProfitPercent;
                    // Marks the freshly loaded object as unchanged, so it starts out clean until
                    // it is edited.
                    destination.ChangeStatus = EntityChangeSt.None;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            /// <summary>
            /// Passes this mapper and the fixed value 20 to MapperUtilities; the token argument is
            /// not passed on.
            /// </summary>
            public Task<List<Vam>> MapListAsync(string contextGuid, IEnumerable<VamBusiness> source, List<Vam> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            /// <summary>
            /// Mirrors the overload above for the entity-to-business direction, with the same fixed
            /// value and without the token.
            /// </summary>
            public Task<List<VamBusiness>> MapListAsync(string contextGuid, IEnumerable<Vam> source, List<VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
