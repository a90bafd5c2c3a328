/*
 * Saves and loads the material rows of a Tolid master record, together with the serial records
 * linked to each row. SaveAsync deletes stored rows that are missing from the incoming list and
 * saves the list through the base master repository. It then reconciles each row's
 * PrdSerialDetails links and saves its serials through a second repository built on the same
 * ContextHolder. GetAllAsync reads the rows for a Tolid, maps them to business objects, attaches
 * their serials and appends each one to the Tolid as an order detail. A nested mapper converts in
 * both directions, and Dispose nulls it along with the serial repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidMavadPersistenceRepository : PersistenceMasterRepository<TolidMavadBusiness, TolidMavad>, ITolidMavadRepository
{
    /// <summary>
    /// Set by the first Dispose call, so any later Dispose call returns at once.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Built from the same ContextHolder, and every call passes the same tranName, so serial reads
    /// and writes resolve their context the same way this repository does.
    /// </summary>
    private PrdSerialPersistanceRepository _serialRepo;

    public override IItemAsyncMapper<TolidMavad, TolidMavadBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidMavadBusiness, TolidMavad> MapToDatabase => Mapper;

    /// <summary>
    /// One instance serves both MapFromDatabase and MapToDatabase; after Dispose sets it to null,
    /// both properties return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    public TolidMavadPersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
        _serialRepo = new PrdSerialPersistanceRepository(dbContext);
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(Guid masterGuid, List<TolidMavadBusiness> list, CancellationToken token, string tranName)
    {
        var ss = new ReturnedSaveFuncInfo();
        try
        {

            // tranName chooses which context is handed back, so rows and serials are saved within
            // the caller's named transaction.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName).ConfigureAwait(false);
            var exists = context.TolidMavads.Where(q => q.MasterGuid == masterGuid);
            if (exists != null && exists.Any())
            {
                // Stale rows are removed only when the incoming list has at least one Guid. A null
                // or empty list deletes nothing and then returns at the check below. Example:
                // stored A, B, C and incoming B, D removes A and C, then passes B and D to the
                // base save.
                var existGuidList = list?.Select(q => q.Guid).ToList();
                if (existGuidList?.Any() == true)
                {
                    var Removables = exists.Where(q => !existGuidList.Contains(q.Guid));
                    if (Removables != null && Removables.Any())
                    {
                        context.TolidMavads.RemoveRange(Removables);
                    }
                }
            }
            if (ss.HasError || list?.Any() != true)
            {
                return ss;
            }
            // base
            ss.AddReturnedValue(await base.SaveAsync(list, masterGuid, token, tranName).ConfigureAwait(false));
            if (ss.HasError)
            {
                return ss;
            }

            foreach (var item in list)
            {
                // Rows with no SerialStr entries skip reconciliation, so any PrdSerialDetails
                // already stored for them are left as they are.
                if (item?.SerialStr?.Any() == true)
                {
                    var det = context.PrdSerialDetails;
                    var prdSerVal = det.Where(q => q.DetailGuid == item.Guid);
                    if (prdSerVal != null && prdSerVal.Any())
                    {
                        // A link's MasterGuid is compared against the Guids of the row's current
                        // serials. Example: links to S1 and S2 with SerialStr holding only S2
                        // removes the S1 link.
                        var NotExist = prdSerVal.Where(q =>
                !item.SerialStr.Select(q => q.Guid).Contains(q.MasterGuid));

                        if (NotExist != null && NotExist.Any())
                        {
                            context.PrdSerialDetails.RemoveRange(NotExist);
                        }
                    }

                    foreach (var prdSerialBusiness in item.SerialStr)
                    {
                        if (prdSerialBusiness?.DetList?.Any() == true)
                        {
                            // Each serial detail is stamped with the row's Guid. The
                            // reconciliation query above and GetAllAsync both find links by
                            // DetailGuid, so unstamped details would not be found again.
                            foreach (var item1 in prdSerialBusiness.DetList)
                            {
                                item1.DetailGuid = item.Guid;
                            }
                        }
                    }

                    // Results from each serial save are merged into ss. The loop goes on to later
                    // rows even after an earlier row has reported an error.
                    ss.AddReturnedValue(await _serialRepo.SaveRangeAsync(item.SerialStr, token: token, tranName: tranName)
                        .ConfigureAwait(false));
                }
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            ss.AddReturnedValue(e);
        }

        return ss;
    }

    /// <summary>
    /// Returns nothing: each mapped row is appended to the given Tolid through AddMavadListAsync.
    /// </summary>
    public async Task GetAllAsync(TolidBusiness tolid, CancellationToken token, string tranName)
    {
        if (IsDisposed)
        {
            throw new ObjectDisposedException(GetType().Name);
        }

        // Disposed when the method exits, so the monitor spans the whole load, including the
        // failure paths.
        using var jaeger = new JaegerMonitor();

        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName).ConfigureAwait(false);
        try
        {
            var models = context.TolidMavads.Where(x => x.MasterGuid == tolid.Guid);

            if (models != null && models.Any())
            {
                foreach (var model in models)
                {
                    // Each stored row becomes a fresh TolidMavadBusiness, and the mapper resolves
                    // its product and depot on the way.
                    var detmodel = await MapFromDatabase.MapAsync(Context.Guid, model, new TolidMavadBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
					// Only links whose AsType is Document.Tolid_Mavad are read, so links for other
					// document types that share the DetailGuid are ignored.
					var serialGuids = context.PrdSerialDetails.Where(q => q.DetailGuid == detmodel.Guid && q.AsType == Document.Tolid_Mavad)?.Select(q => q.MasterGuid);
                    if (serialGuids != null && serialGuids.Any())
                    {
                        foreach (var guid in serialGuids)
                        {
                            // Each serial is loaded on its own; a null result is skipped, so a
                            // dangling link attaches nothing.
                            var ser = await _serialRepo.GetAsync(guid, token: token, tranName: tranName).ConfigureAwait(false);
                            if (ser != null)
                            {
                                await detmodel.SetSerialAsync(ser).ConfigureAwait(false);
                            }
                        }
                    }
                    // The Tolid's current list is fetched again on every row and handed to the
                    // factory that builds the order detail. The mapped row is then added as a
                    // one-item list, labelled with this repository and method name.
                    var order = await tolid.GetMavadListAsync(EnSystem.WebService, tranName, token).ConfigureAwait(false);
                    await tolid.AddMavadListAsync(nameof(TolidMavadPersistenceRepository) + "=>" + nameof(GetAllAsync), EnSystem.WebService, new List<OrderDetailBusiness>() { await TolidMavadMapper.Instance.MapAsync(ContextGuid, detmodel, await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, order, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false) }, tranName: tranName, token: token).ConfigureAwait(false);
                }
            }
        }
        catch (ThreadAbortException) { throw; }
        catch (OperationCanceledException) { throw; }
        catch (Exception e)
        {
            // These two driver messages are turned into OperationCanceledException so callers
            // handle them as cancellation. Any other error is logged and rethrown unchanged.
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            // The context is disposed only when no transaction name was given; under a named
            // transaction it is left open for the other work in that transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
    /// <summary>
    /// Safe to call repeatedly, and failures during disposal are logged instead of thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            _serialRepo = null;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }
    private class mapper : IItemAsyncMapper<TolidMavad, TolidMavadBusiness>,
                                IItemAsyncMapper<TolidMavadBusiness, TolidMavad>
    {
        public async Task<TolidMavadBusiness> MapAsync(string contextGuid, TolidMavad source,
            TolidMavadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source maps to null whatever destination was passed in.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A passed destination is filled in place; otherwise a new one is created under
                // contextGuid.
                destination ??= new TolidMavadBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // Product and depot go through async setters that take tranName and token, unlike
                // the plain copies around them.
                await destination.SetProductGuidAsync(source.ProductGuid, tranName: tranName, token: token).ConfigureAwait(false);
                await destination.SetDepotGuid(source.DepotGuid, tranName: tranName, token: token).ConfigureAwait(false);
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                // A null description is stored as an empty string in both mapping directions.
                destination.Description = source.Description ?? "";
                destination.V2Guid = source.V2Guid;
                destination.V2Price = source.V2Price;
                destination.RowSum = source.RowSum;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                return destination;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public Task<TolidMavad> MapAsync(string contextGuid, TolidMavadBusiness source, TolidMavad destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TolidMavad();

                destination.Guid = source.Guid;
                // Modified is stamped with the local time on every mapping toward the database,
                // while reading copies back the stored value.
                destination.Modified = DateTime.Now;
                destination.MasterGuid = source.MasterGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Description = source.Description ?? "";
                destination.V2Guid = source.V2Guid;
                destination.V2Price = source.V2Price;
                destination.RowSum = source.RowSum;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public Task<List<TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidMavad> source,
            List<TolidMavadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Delegates to MapperUtilities with this mapper and 20; the token argument is not
            // forwarded.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<TolidMavad>> MapListAsync(string contextGuid, IEnumerable<TolidMavadBusiness> source,
            List<TolidMavad> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
