/*
 * Stores and loads the export rows that belong to one tolid master, along with the serial details
 * linked to each row. SaveAsync removes stored rows for the master that are missing from the
 * incoming list and saves the list through the base repository. It then replaces each item's
 * serial links and saves the serials through a second repository. GetAllAsync reads a tolid's
 * rows, attaches their serials, turns each into an order detail and appends it to the tolid's
 * export list. Both methods take their context from the shared holder by transaction name, and the
 * nested mapper converts rows in both directions.
 */
#region using

using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class
    TolidExportPersistenceRepository : PersistenceMasterRepository<TolidExportBusiness, TolidExport>,
        ITolidExportRepository
{
    /// <summary>
    /// Set by Dispose so that the cleanup runs once.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Built in the constructor on the same context holder, so serial saves and reads use the same
    /// transaction name as the export rows.
    /// </summary>
    private PrdSerialPersistanceRepository _serialRepo;

    /// <summary>
    /// One instance serves both mapping directions; Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    /// <summary>
    /// Both properties return the same mapper, so they stop working once Dispose has run.
    /// </summary>
    public override IItemAsyncMapper<TolidExport, TolidExportBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TolidExportBusiness, TolidExport> MapToDatabase => Mapper;


    public TolidExportPersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
        _serialRepo = new PrdSerialPersistanceRepository(dbContext);
    }


    public async Task<ReturnedSaveFuncInfo> SaveAsync(Guid masterGuid, List<TolidExportBusiness> list,
        CancellationToken token,
        string tranName)
    {
        var returnedObj = new ReturnedSaveFuncInfo();
        try
        {
            // The `as` cast gives null if the holder returns another context type, and the next
            // query would then throw into the catch below.
            Acc_ModelContext db = (await dbContext.GetContextAsync(tranName,60000)) as Acc_ModelContext;
            // delete all that is not in the list
            var sav = db.TolidExports.Where(q => q.MasterGuid == masterGuid);
            if (sav is not null && await sav.AnyAsync(token))
            {
                // Deletion only happens when the incoming list has at least one item. For example,
                // if A, B and C are stored and the list holds A and C, then B is removed. A null
                // or empty list deletes nothing.
                var existGuidList = list?.Select(q => q.Guid).ToList();
                if (existGuidList?.Any() == true)
                {
                    // Deleted rows are only marked on the context here. The base save below runs
                    // on the same transaction name.
                    var remveExeceptions = sav.Where(q => !existGuidList.Contains(q.Guid));
                    if (remveExeceptions is not null && await remveExeceptions.AnyAsync(token))
                        db.TolidExports.RemoveRange(remveExeceptions);
                }
            }

            // A null or empty list returns at this point with nothing saved and nothing deleted.
            if (returnedObj.HasError || list?.Any() != true) return returnedObj;

            // The base save gets the master Guid, so the whole list is stored under that tolid.
            returnedObj.AddReturnedValue(
                await base.SaveAsync(list, masterGuid, token, tranName).ConfigureAwait(false));
            if (returnedObj.HasError) return returnedObj;

            foreach (var item in list)
            {
                //Serials
                if (item?.SerialStr?.Any() == true)
                {
                    var det = db.PrdSerialDetails;
                    // Serial detail links already stored for this export row.
                    var dat = det.Where(q => q.DetailGuid == item.Guid);
                    if (dat is not null && await dat.AnyAsync(token))
                    {
                        // Drops links whose MasterGuid matches none of the incoming serials. If
                        // serials S1 and S2 arrive and links to S1 and S3 exist, the S3 link is
                        // removed.
                        var removed = dat.Where(q => !item.SerialStr.Select(s => s.Guid).Contains(q.MasterGuid));
                        if (removed is not null && await removed.AnyAsync(token))
                            db.PrdSerialDetails.RemoveRange(removed);
                    }
                    // Stamps every serial's detail entry with this export row's Guid, so the saved
                    // details point back to the row.
                    foreach (var aa in item.SerialStr.ToList())
                    {
                        if (aa?.DetList?.Any() == true)
                        {
                            foreach (var det1 in aa.DetList)
                            {
                                det1.DetailGuid = item.Guid;
                            }
                        }
                    }

                    // Serials are saved one item at a time, and the first error stops the loop and
                    // returns.
                    returnedObj.AddReturnedValue(
                        await _serialRepo.SaveRangeAsync(item.SerialStr, token, tranName).ConfigureAwait(false));
                    if (returnedObj.HasError) return returnedObj;
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and carried in the returned result instead of being thrown.
            WebErrorLog.Instance.StartLog(ex);
            returnedObj.AddReturnedValue(ex);
        }

        return returnedObj;
    }




    /// <summary>
    /// Returns nothing. Its result is the export entries appended to the tolid that is passed in,
    /// one order detail per stored row.
    /// </summary>
    public async Task GetAllAsync(TolidBusiness tolid, CancellationToken token, string tranName)
    {
        if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        using JaegerMonitor jmon = new JaegerMonitor();
        // The context is disposed in the finally block only when tranName is empty. Inside a named
        // transaction it stays open for later calls.
        Acc_ModelContext db = (await dbContext.GetContextAsync(tranName,60000)) as Acc_ModelContext;
        try
        {
            // If the tolid has no stored rows, the method returns without changing the tolid.
            var exp = db.TolidExports.Where(x => x.MasterGuid == tolid.Guid);
            if (exp is null || !exp.Any()) return;
            foreach (var item in exp)
            {
                // Each row is mapped into a fresh business object that is bound to this
                // repository's context Guid.
                var detmodel = await MapFromDatabase
                    .MapAsync(Context.Guid, item, new(ContextGuid),
                        tranName, token).ConfigureAwait(false);


                // Selects the Guids of the serials linked to this row, counting only links typed
                // as Tolid_Mahsul.
                var dt = db.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid && q.AsType == Document.Tolid_Mahsul)?.Select(q => q.MasterGuid);
                if (dt is not null)
                {
                    if (dt.Any())
                    {
                        foreach (var sr in dt)
                        {
                            // Each serial is loaded by Guid. Serials that are not found are
                            // skipped, and the rest are attached to the row one by one.
                            var ser = await _serialRepo.GetAsync(sr, token, tranName)
                                .ConfigureAwait(false);
                            if (ser is not null)
                                await detmodel.SetSerialAsync(ser).ConfigureAwait(false);
                        }
                    }
                }


                // Reads the tolid's current export list, builds an order detail from it through
                // the factory, then fills that detail from the mapped row.
                var order1 = await TolidExportMapper.Instance.MapAsync(ContextGuid, detmodel,
                    await OrderDetailBusiness.OrderDetailFactoryAsync(
                        ContextGuid,
                        await tolid.GetExportListAsync(EnSystem.Acc, tranName, token).ConfigureAwait(false), token,
                        tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false);


                // The string names the caller for the tolid. Each row is appended separately, so
                // the export list grows with every pass of the loop.
                await tolid.AddExportListAsync("TolidExportPersistenceRepository=>GetAllAsync", EnSystem.Acc,
                    new List<OrderDetailBusiness> { order1 }, tranName: tranName, token: token).ConfigureAwait(false);
            }
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            // These two messages are turned into OperationCanceledException so that callers treat
            // them as cancellation. Any other error is logged and rethrown unchanged.
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            if(string.IsNullOrEmpty(tranName))
                await db.DisposeAsync().ConfigureAwait(false);
        }
    }


    /// <summary>
    /// Calling it more than once does nothing after the first call. Errors during cleanup are
    /// logged and not rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed) return;

            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }

    /// <summary>
    /// This mapper converts in both directions between the stored TolidExport row and
    /// TolidExportBusiness. A null source gives null. Modified is copied from the stored row when
    /// loading and set to the current time when writing.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidExport, TolidExportBusiness>,
        IItemAsyncMapper<TolidExportBusiness, TolidExport>
    {
        /// <summary>
        /// Maps a stored row into a business object. A null source returns null.
        /// </summary>
        public async Task<TolidExportBusiness> MapAsync(string contextGuid, TolidExport source,
            TolidExportBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Fills the caller's object when one is passed, otherwise creates a new one bound
                // to contextGuid.
                destination ??= new TolidExportBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // The product is set through an async setter for the accounting system rather than
                // by plain assignment, so loading can do extra work beyond copying fields.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);
                destination.DepotGuid = source.DepotGuid;
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                // A null description is stored on the business object as an empty string.
                destination.Description = source.Description ?? "";
                destination.V2Guid = source.V2Guid;
                destination.V2Price = source.V2Price;
                destination.V2Qt = source.V2Qt;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;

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
        /// Maps a business object into a row. The work is synchronous, and the result is wrapped in
        /// a completed task.
        /// </summary>
        public Task<TolidExport> MapAsync(string contextGuid, TolidExportBusiness source,
            TolidExport destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Reuses the passed row when one is given, so a tracked entity can be updated in
                // place.
                destination ??= new TolidExport();

                destination.Guid = source.Guid;
                // Uses local time, whatever Modified held on the source.
                destination.Modified = DateTime.Now;
                destination.MasterGuid = source.MasterGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                // A null description is written to the row as an empty string.
                destination.Description = source.Description ?? "";
                destination.V2Guid = source.V2Guid;
                destination.V2Price = source.V2Price;
                destination.V2Qt = source.V2Qt;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;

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

        /// <summary>
        /// Maps a list by handing this mapper to the shared list extension.
        /// </summary>
        public Task<List<TolidExportBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidExport> source,
            List<TolidExportBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync<TolidExport, TolidExportBusiness>(contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Same as the load direction, but maps business objects into rows.
        /// </summary>
        public Task<List<TolidExport>> MapListAsync(string contextGuid, IEnumerable<TolidExportBusiness> source,
            List<TolidExport> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return source.MapListAsync<TolidExportBusiness, TolidExport>(contextGuid, this, destination, tranName, 20);
        }
    }
}
