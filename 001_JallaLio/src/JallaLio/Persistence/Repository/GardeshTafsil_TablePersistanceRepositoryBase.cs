/*
 * Reads and writes GardeshTafsil rows through an Acc_ModelContext that each call gets from the
 * shared ContextHolder, converting between the database entity and GardeshTafsilBusiness with one
 * nested mapper instance used in both directions. The read methods build an IQueryable from
 * optional filters, run it and map the rows back to business objects, while GardeshBallanceAsync
 * instead returns debit minus credit over the matched rows. Context lifetime follows tranName:
 * with an empty name the read methods dispose the context they were given, with a name it stays
 * open for the caller, and the save methods refuse to run without one. Read and mapping errors are
 * logged and rethrown, with two known connection messages turned into OperationCanceledException,
 * whereas save errors are collected into the returned ReturnedSaveFuncInfo. Reading from VSanadDet
 * and deleting are left abstract for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Mapping;




#pragma warning disable IDE1006//جهت حذف پیغام بهینه ساز ویژوال استودیو


namespace JallaLio.Persistence.Repository
{
    /// <summary>
    /// Abstract base: subclasses supply GetAllFromVSanadDetAsync and the five-argument
    /// DeleteRangeAsync, and everything else here is shared by them.
    /// </summary>
    abstract class GardeshTafsil_TablePersistanceRepositoryBase : PersistenceRepository<GardeshTafsilBusiness, GardeshTafsil>, IGardeshTafsilRepository
    {
#region Properteies
        /// <summary>
        /// One mapper instance sits behind both MapFromDatabase and MapToDatabase; Dispose sets it
        /// to null, after which both properties return null.
        /// </summary>
        private mapper Mapper{get;set;}=new mapper();
        #region HasStatus
        public override bool HasStatus { get { return true; } }
        #endregion
        #region HasModified
        public override bool HasModified { get { return true; } }
        #endregion
#endregion
        public GardeshTafsil_TablePersistanceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Returns the rows for filter.TafsilGuid in Date order, each given a 1-based RowIndex,
        /// mapped to business objects.
        /// </summary>
        public async Task<IEnumerable<GardeshTafsilBusiness?>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            // The context comes from the holder by tranName, and the finally block disposes it
            // only when tranName is empty.
            Acc_ModelContext Ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var WJTrace = new PacketParser.Entities.JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    // The Tafsil match is applied unconditionally; each of the other conditions
                    // below is added only when its filter value is set.
                    IQueryable<GardeshTafsil> query = Ctx.GardeshTafsil
                      .Where(p => p.TafsilGuid == filter.TafsilGuid);
                    // Both date bounds are inclusive, and with only one of them set the range is
                    // open on the other side.
                    if (filter.Date1.HasValue)
                    {
                        query = query.Where(q => q.Date >= filter.Date1);
                    }
                    if (filter.Date2.HasValue)
                    {
                        query = query.Where(q => q.Date <= filter.Date2);
                    }
                    // An empty MoeinGuids list adds no condition, so it returns rows for every
                    // Moein rather than none.
                    if (filter?.MoeinGuids?.Any() == true)
                    {
                        query = query.Where(q => filter.MoeinGuids.Contains(q.MoeinGuid));
                    }
                    if (filter.KolGuid.HasValue)
                    {
                        query = query.Where(q => q.KolGuid == filter.KolGuid);
                    }
                    // The Date ordering is what the RowIndex numbering below follows; rows that
                    // share a date have no fixed order among themselves.
                    var res = await query
                      .OrderBy(x => x.Date)
                      .ToListAsync(token)
                      .ConfigureAwait(false);
                    if (res != null && res.Any())
                    {
                        // Numbering is done on the loaded entities before mapping, so the business
                        // objects receive it through the mapper's RowIndex copy; for example three
                        // rows come out numbered 1, 2 and 3 in Date order.
                        for (int i = 0; i < res.Count; i++)
                        {
                            res[i].RowIndex = i + 1;
                        }
                    }
                    var result= await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
                    return result;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // A cancellation or closed connection can surface as a general exception
                    // carrying one of these messages; converting it lets callers see a normal
                    // cancellation instead of a logged error.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With no transaction name the context is treated as belonging to this call
                    // and disposed; with a name it is left open for further calls that share it.
                    if (string.IsNullOrEmpty(tranName))
                        await ((Acc_ModelContext)Ctx).DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Saves items one at a time through SaveAsync on the named transaction's context,
        /// combining every per-item result into one ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<GardeshTafsilBusiness> items, string tranName,CancellationToken token)
        {
            // Saving needs a named transaction, and the context is never disposed here, so its
            // lifetime stays with the caller.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

            using (var WJTrace = new PacketParser.Entities.JaegerMonitor("SaveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    foreach (var item in items)
                    {
                        // Cancellation is checked between items: items already saved are not
                        // undone, and the returned info carries the cancellation error in place of
                        // the remaining items.
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddError(EnSystem.Packet_Parser, "token Canceled!", "token");
                        }
                        // The result returned by SaveAsync is added to this method's result, so a
                        // failure on one item shows up there; the loop still goes on.
                        ret.AddReturnedValue(await SaveAsync(item, tranName, token).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    // An exception raised outside SaveAsync, such as while enumerating items, is
                    // logged and folded into the result rather than thrown.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns total Debit minus total Credit over the rows matching every supplied argument; a
        /// null argument drops that condition, so all nulls cover the whole table.
        /// </summary>
        public async Task<decimal> GardeshBallanceAsync(
            Guid? tafsilGuid, Guid? moeinGuid,
            DateTime? date1, DateTime? date2, string  tranName,
            CancellationToken token)
        {
            Acc_ModelContext Ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var WJTrace = new PacketParser.Entities.JaegerMonitor("GardeshBallanceAsync"))
            {
                try
                {
                    IQueryable<GardeshTafsil> qurey= Ctx.GardeshTafsil;
                    if (tafsilGuid.HasValue)
                    {
                        qurey=qurey.Where(q => q.TafsilGuid == tafsilGuid);
                    }
                    if (moeinGuid.HasValue)
                    {
                        qurey = qurey.Where(q => q.MoeinGuid == moeinGuid);
                    }
                    // Date bounds are inclusive here as in GetAllAsync.
                    if (date1.HasValue)
                    {
                        qurey = qurey.Where(q => q.Date >= date1);
                    }

                    if (date2.HasValue)
                    {
                        qurey = qurey.Where(q => q.Date <= date2);
                    }

                    // Rows are loaded and summed in memory; for example debits of 100 and 50 with
                    // a credit of 30 give 120, and a negative result means credits exceed debits.
                    var result= qurey == null ? null : qurey.ToList(); 
                    if (result != null && result.Count > 0)
                        return result.Sum(q => q.Debit) - result.Sum(q => q.Credit);
                    // No matching rows gives 0 rather than an error.
                    return 0;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await ((Acc_ModelContext)Ctx).DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Returns the latest row by Date for the Tafsil, or null when it has none; among rows
        /// sharing the latest date, which one comes back is not fixed.
        /// </summary>
        public async Task<GardeshTafsilBusiness?> GetLastTransactionAsync(
            Guid tafsilGuid, EnSystem system, string  tranName, CancellationToken token)
        {
            Acc_ModelContext Ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var WJTrace = new PacketParser.Entities.JaegerMonitor("GetLastTransactionAsync"))
            {
                try
                {
                    var result = Ctx.GardeshTafsil.Where(p => p.TafsilGuid == tafsilGuid).OrderByDescending(q => q.Date);

                    // The emptiness check runs as its own query, so a Tafsil with no rows returns
                    // null before any mapping takes place.
                    if (result == null || !result.Any()) return null;

                    return await MapFromDatabase.MapAsync(ContextGuid, await result.FirstOrDefaultAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await ((Acc_ModelContext)Ctx).DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps one business item to an entity and passes it, together with item.Guid, to
        /// AddOrUpdateAsync on the transaction's context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(GardeshTafsilBusiness? item, string tranName, CancellationToken token)
        {
            using (var WJTrace = new PacketParser.Entities.JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                // This check runs before any context is fetched and sits outside the try block, so
                // unlike mapping or saving errors it is thrown rather than returned.
                if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

                try
                {
                    var Ctx = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Ctx = (Acc_ModelContext)Ctx;
                    var res = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    ret.AddReturnedValue(await ((Acc_ModelContext)Ctx).AddOrUpdateAsync(res, item.Guid).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    // Errors come back inside the result instead of being thrown, which is what
                    // lets SaveRangeAsync keep going after a failed item.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag is set before anything else, so a second call returns at once; a failure inside
        /// base.Dispose is logged and swallowed.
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
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public abstract Task<IEnumerable<GardeshTafsilBusiness?>> GetAllFromVSanadDetAsync(List<Guid>? listTafsilGuid, EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid>? listMoeinGuid, Guid? kolGuid, bool? status, string tranName, CancellationToken token);

        public abstract Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid>? kolGuid, IEnumerable<Guid>? moeinGuid, IEnumerable<Guid?>? tafsilGuid, string tranName, CancellationToken token);
        /// <summary>
        /// Forwards kolGuid, moeinGuid, tafsilGuid, tranName and token to the abstract overload.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, short tryCount, string tranName, CancellationToken token)
            => DeleteRangeAsync(kolGuid, moeinGuid, tafsilGuid, tranName, token);

        #region Mapper
        override public IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness?>? MapFromDatabase { get { return Mapper; } }
        override public IItemAsyncMapper<GardeshTafsilBusiness?, GardeshTafsil> MapToDatabase { get { return Mapper; } }
        /// <summary>
        /// Converts in both directions: ToDataBase fills a given entity or a new one, while
        /// FromDataBase always builds a fresh business object through its factory.
        /// </summary>
        class mapper : IItemAsyncMapper<GardeshTafsilBusiness?, GardeshTafsil>,
        IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness?>

        {
            #region ToDataBase
            /// <summary>
            /// A null source yields a null result, and a supplied destination is overwritten field
            /// by field instead of being replaced.
            /// </summary>
            public Task<GardeshTafsil?> MapAsync(string contextGuid,
                GardeshTafsilBusiness? source, GardeshTafsil? destination = null, string tranName="", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new GardeshTafsil();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date= source.Date;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.AsGuid= source.AsGuid;
                    destination.AsType= source.AsType;
                    destination.EnAsType= source.EnAsType;
                    destination.AsTypeEnum= source.AsTypeEnum;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Serial= source.Serial;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.DiscountPercent = source.DiscountPercent;
                    // Discount, DiscountPercent, Id2 and the other fields copy straight across in
                    // both directions.
                    destination.Id2 = source.Id2;
                    // Quantities change type here: QT and QT2 are cast to decimal on the way in
                    // and to float on the way out, so a round trip keeps only float precision, for
                    // example 1234567.89 comes back as 1234567.875.
                    destination.QT= (decimal)source.QT;
                    destination.QT2= (decimal)source.QT2;
                    destination.Bazaryab= source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    // PrdGuid is read through GetPrdGuid rather than a property, and on the way
                    // back it is passed to the business factory instead of being assigned.
                    destination.PrdGuid= source.GetPrdGuid();
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser= source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.RowIndex= source.RowIndex;
                    destination.DecimalGuid= source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    // DecimalQt comes back through a double cast, which keeps about 15 to 16
                    // significant digits.
                    destination.DecimalQt = (decimal)source.DecimalQt;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            #endregion
            #region FromDataBase
            /// <summary>
            /// Only creation is supported: a null source maps to null, and a supplied destination
            /// throws NotImplementedException.
            /// </summary>
            public async Task<GardeshTafsilBusiness?> MapAsync(
                string contextGuid,
                GardeshTafsil? source, GardeshTafsilBusiness? destination = null, string tranName="", CancellationToken token = default)
            {
                using (var WJTrace = new PacketParser.Entities.JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }
                        if (destination != null)
                        {
                            throw new NotImplementedException("توقع ندارم این حالت پیش بیاد");
                        }

                        // The factory receives PrdGuid, AsGuid and AsType; AsGuid and AsType are
                        // then assigned again along with ContextGuid, so the object ends with the
                        // row's values whatever the factory set.
                        destination = await GardeshTafsilBusiness.FactoryAsync(contextGuid, EnSystem.Acc, source.PrdGuid, source.AsGuid, source.AsType, false, tranName, token).ConfigureAwait(false);
                        destination.AsGuid= source.AsGuid;
                        destination.AsType= source.AsType;
                        destination.ContextGuid = contextGuid;
                        destination.Guid= source.Guid;
                        destination.Modified = source.Modified;
                        destination.Date= source.Date;
                        destination.DepotGuid = source.DepotGuid;
                        destination.Description = source.Description;
                        destination.EnAsType= source.EnAsType;
                        destination.AsTypeEnum= source.AsTypeEnum;
                        destination.Debit = source.Debit;
                        destination.Credit = source.Credit;
                        destination.SanadNO = source.SanadNO;
                        destination.SanadSt = source.SanadSt;
                        destination.Serial= source.Serial;
                        destination.Price = source.Price;
                        destination.Discount = source.Discount;
                        destination.DiscountPercent = source.DiscountPercent;
                        destination.Id2 = source.Id2;
                        destination.QT= (float)source.QT;
                        destination.QT2= (float)source.QT2;
                        destination.Bazaryab= source.Bazaryab;
                        destination.VGuid = source.VGuid;
                        destination.SanadDesc = source.SanadDesc;
                        destination.DateMoaser= source.DateMoaser;
                        destination.Rem = source.Rem;
                        destination.RowIndex= source.RowIndex;
                        destination.DecimalGuid= source.DecimalGuid;
                        destination.RowDesc = source.RowDesc;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.KolGuid = source.KolGuid;
                        destination.UGuid = source.UGuid;
                        destination.DecimalQt = (double)source.DecimalQt;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();

                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return destination;
                }
            }
            /// <summary>
            /// Both list overloads hand the list and this mapper to MapperUtilities.MapListAsync,
            /// and the element type of source selects the overload and so the mapping direction.
            /// </summary>
            public Task<List<GardeshTafsil>?> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness?>? source, List<GardeshTafsil>? destination = null, string tranName="", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,  this, destination, tranName);
            }
            public Task<List<GardeshTafsilBusiness?>?> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil>? source, List<GardeshTafsilBusiness?>? destination = null, string tranName="", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion
        }
        #endregion
    }
}
#pragma warning restore IDE1006//جهت حذف پیغام بهینه ساز ویژوال استودیو
