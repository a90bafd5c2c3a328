/*
 * Saves and loads the detail lines of a depot transfer, together with the serial records attached
 * to each line. SaveAsync maps each business line to a database row through the nested mapper,
 * gives it the master guid and a running ordinal, and upserts it. It then syncs that line's serial
 * detail rows through a serial repository built over the same context holder. GetAllAsync reads a
 * master's rows in ordinal order, maps each into a business line made by the factory, attaches its
 * serials, and adds it to the master. Both methods get their context from the holder by
 * transaction name, and only GetAllAsync ever disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Ninject;

namespace JallaLio.Persistence.Repositories.Accounting;

internal class DepEnteghalDetPersistenceRepository : PersistenceMasterRepository<DepEnteghalDetBusiness, DepEnteghalDet>,
    IDepEnteghalDetRepository
{
    /// <summary>
    /// Set by Dispose so that a second Dispose returns at once; GetAllAsync throws
    /// ObjectDisposedException once it is true.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Built in the constructor over the same dbContext holder, so serial saves and loads use the
    /// context that the same transaction name selects.
    /// </summary>
    private PrdSerialPersistanceRepository _serialRepo;
    

    /// <summary>
    /// Both directions point at the one nested mapper, which serves each through its own MapAsync
    /// overload; once Dispose has run, both return null.
    /// </summary>
    public override IItemAsyncMapper<DepEnteghalDet, DepEnteghalDetBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDet> MapToDatabase => Mapper;

    private mapper Mapper { get; set; } = new();

    public DepEnteghalDetPersistenceRepository(ContextHolder db) : base(db)
    {
        _serialRepo = new PrdSerialPersistanceRepository(dbContext);
    }

    public override void Dispose()
    {
        try
        {
            if (IsDisposed) return;
            IsDisposed = true;
            // Mapper is cleared before base.Dispose; an exception here is logged and swallowed,
            // not passed to the caller.
            Mapper = null;

            base.Dispose();
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
        }
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<DepEnteghalDetBusiness> items, Guid masterGuid,
        CancellationToken token, string tranName)
    {
        // The context is looked up by this name, so a save must always name a transaction; this
        // check sits outside the try, so the caller gets the exception rather than an error
        // result.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        using var monitor = new JaegerMonitor();
        var returnValue = new ReturnedSaveFuncInfo();

        try
        {
            // A null or empty list gives an empty result with no error, and no stored row is
            // touched or removed.
            if (items is null || !items.Any())
                return returnValue;

            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

            short ordinal = 1;

            foreach (var item in items)
            {
                // Each line is mapped into a fresh row; the mapper copies Ordinal from the item
                // before it is renumbered, which is why the row's Ordinal is set again below.
                var detmodel = await MapToDatabase.MapAsync(ContextGuid, item, new DepEnteghalDet(), tranName, token);

                detmodel.MasterGuid = masterGuid;
                // Ordinal is stamped on both the business item and the mapped row, so the stored
                // row takes the sequence 1, 2, 3 of this save.
                item.Ordinal = ordinal;
                detmodel.Ordinal = ordinal;

                
                // The row is upserted by the item's Guid; the first error stops the loop, so later
                // lines are not saved, and rows already added are not undone here.
                returnValue.AddReturnedValue(await dbContext.AddOrUpdateAsync(detmodel, item.Guid));
                
                if (returnValue.HasError)
                    return returnValue;
                
                // A null SerialStr skips the sync completely, so stored serial rows of
                // the line are left as they are rather than cleared.
                if (item.SerialStr!=null)
                {
                    // A deferred query for the serial detail rows tied to this line; Any and the
                    // filter below each run it against the context.
                    var prdSerialDetails=dbContext.PrdSerialDetails.Where(q=>q.DetailGuid==item.Guid);

                    if (prdSerialDetails!=null && prdSerialDetails.Any())
                    {
                        // Keeps stored rows whose MasterGuid is not among the guids in SerialStr;
                        // with stored A, B, C and SerialStr holding A and C, only B is removed.
                        var noUse = prdSerialDetails
                            .Where(q => !item.SerialStr.Select(q => q.Guid).Contains(q.MasterGuid));
                        
                        if (noUse!=null && noUse.Any())
                        {
                            // RemoveRange only marks the rows as Deleted in the change tracker;
                            // they are deleted from the database when the context is next saved.
                            dbContext.PrdSerialDetails.RemoveRange(noUse);
                        }
                    }

                    // An empty, non-null SerialStr removes every stored serial row of the line and
                    // saves none.
                    if (item.SerialStr.Any())
                        returnValue.AddReturnedValue(await _serialRepo
                            .SaveRangeAsync(item.SerialStr, token, tranName));
                }

                ordinal++;
            }
        }
        catch (ThreadAbortException ex)
        {
            // Thread aborts and cancellations are not thrown; they are reported as a
            // cancelled-token error in the returned result.
            returnValue.AddErrorTokenIsCancelled(); 
        }
        catch (OperationCanceledException enc)
        {
            returnValue.AddErrorTokenIsCancelled();
        }
        catch (Exception exception)
        {
            // Any other failure is logged and added to the result instead of being thrown.
            WebErrorLog.Instance.StartLog(exception);
            returnValue.AddReturnedValue(exception);
        }

        return returnValue;
    }


    public async Task GetAllAsync(DepEnteghalBusiness master, CancellationToken token, string tranName)
    {
        // A cancelled token also throws ObjectDisposedException here, not
        // OperationCanceledException.
        if (IsDisposed || token.IsCancellationRequested)
            throw new ObjectDisposedException(GetType().Name);

        using var monitor = new JaegerMonitor();

        // The context is fetched before the try so that the finally block can dispose it.
        var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
        try
        {
            var qr = dbContext.DepEnteghalDets.Where(x => x.MasterGuid == master.Guid);
            // When the master has no rows, the master's list is left untouched.
            if (qr == null || !qr.Any())
                return;
            var items = await qr.OrderBy(q => q.Ordinal).ToListAsync(token);

            foreach (var item in items)
            {
                // Each row fills a new business object from the factory, because the reverse
                // mapper needs a destination that already exists.
                var detmodel = await MapFromDatabase.MapAsync(Context.Guid, item, await DepEnteghalDetBusiness.GetFactoryAsync(ContextGuid, master, token, tranName), tranName,token);

                // Only serial detail rows of the transfer lines (CheckSerialFactor, as the master removes them) are attached to a loaded line.
                var members =
                    dbContext.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid &&
                                                          q.AsType == Document.CheckSerialFactor)
                    ?.Select(q => q.MasterGuid);

                // Serials whose guid no longer loads are skipped silently; each found one is set
                // on the line with the last argument false.
                if (members != null && members.Any())
                {
                    foreach (var mem in members)
                    {
                        var member = await _serialRepo.GetAsync(mem, token, tranName);
                        if (member is not null)
                            await detmodel.SetSerialAsync(member, EnSystem.Acc, false);
                    }
                }
                
                // Lines are added to the master in ascending Ordinal order.
                master.AddToDetList(detmodel);
            }
        }
        catch (ThreadAbortException ex)
        {
            throw;
        }
        catch (OperationCanceledException enc)
        {
            throw;
        }
        catch (Exception exception)
        {
            // Failures whose message reads as a user cancel or a closed connection are rethrown as
            // OperationCanceledException; any other failure is logged and rethrown.
            if (exception.Message.Contains("Operation cancelled by user.") ||
                exception.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();

            WebErrorLog.Instance.StartLog(exception);
            throw;
        }
        finally
        {
            // A context opened without a transaction name is owned by this call and is disposed
            // here; a named one is left open for the rest of its transaction.
            if(string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync(nameof(GetAllAsync));
        }
        
    }


    /// <summary>
    /// Copies fields between the business line and the row in both directions: guids go from the
    /// business side as they are, while depots and product are loaded on the way back.
    /// </summary>
    private class mapper : IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDet>,
        IItemAsyncMapper<DepEnteghalDet, DepEnteghalDetBusiness>
    {
        public Task<DepEnteghalDet> MapAsync(string contextGuid, DepEnteghalDetBusiness source,
            DepEnteghalDet destination = null, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A null source gives a null result, even if a destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new DepEnteghalDet();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                destination.DptGuidSrc = source.DptGuidSrc;
                destination.DptGuidDst = source.DptGuidDst;
                // The business ProductGuid is stored in the row's PrdGuid column.
                destination.PrdGuid = source.ProductGuid;
                destination.Quantity = source.Quantity;
                destination.VahedGuid = source.VahedGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.V2Qt = source.V2Qt;
                destination.V2Price = source.V2Price;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }


        public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid, DepEnteghalDet source,
            DepEnteghalDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Checked before the null-source test, so a missing destination throws even when there
            // is nothing to map.
            if (destination is null)
                throw new ArgumentNullException("Please New Destination Before Mapp !!");

            using var monitor = new JaegerMonitor();

            try
            {
                if (source == null)
                {
                    // A null source returns null in place of the supplied destination.
                    destination = null;
                    return destination;
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // Depots are loaded as full business objects by guid, one lookup per side, rather
                // than being copied as guids.
                destination.DptSrc = await DepotBusiness.GetAsync(contextGuid, source.DptGuidSrc, token, tranName);
                destination.DptDst = await DepotBusiness.GetAsync(contextGuid, source.DptGuidDst, token, tranName);
                // The product goes through SetPrdGuidAsync with the Acc system value, cast to the
                // enum that the packet-parser entities use.
                await destination
                    .SetPrdGuidAsync(source.PrdGuid, (PacketParser.Entities.EnSystem)EnSystem.Acc, token, tranName);
                destination.Quantity = source.Quantity;
                destination.VahedGuid = source.VahedGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.V2Qt = source.V2Qt;
                destination.V2Price = source.V2Price;
                destination.Ordinal = source.Ordinal;
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Both list overloads hand off to the shared MapListAsync extension, passing this mapper
        /// and the value 20.
        /// </summary>
        public Task<List<DepEnteghalDet>> MapListAsync(string contextGuid,
            IEnumerable<DepEnteghalDetBusiness> source, List<DepEnteghalDet> destination = null, string tranName = "",
            CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName, 20);

        public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid,
            IEnumerable<DepEnteghalDet> source, List<DepEnteghalDetBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName, 20);
    }
}
