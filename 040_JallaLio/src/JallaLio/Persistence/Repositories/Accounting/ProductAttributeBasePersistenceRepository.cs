/*
 * Stores product attributes and their detail values through an Entity Framework Core context
 * fetched by transaction name, and converts between the business object and the database row with
 * a nested two-way mapper. GetAsync loads one row, maps it and attaches detail values read through
 * a second repository built on the same context holder. SaveAsync upserts the row, removes the
 * stored details, saves changes, then writes the new detail list, and gathers errors into its
 * result instead of throwing. The read methods dispose the context themselves only when no
 * transaction name is given.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Threading;

using System.Threading.Tasks;

using JallaLio.Entities.Accounting;

using JallaLio.Model;

using EntityCache.Business.Accounting;

using EntityCache.Business.Accounting.ProductAttrebutes;

using EntityCache.Core.Repository;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;

using PacketParser.Entities;

using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ProductAttributes;


namespace JallaLio.Persistence.Repositories.Accounting

{

internal class ProductAttributeBasePersistenceRepository : PersistenceSyncRepository<ProductAttributeBusiness, ProductAttribute>,

IProductAttributeRepository

{

/// <summary>
/// One instance serves both mapping directions. Dispose sets it to null, so MapFromDatabase and
/// MapToDatabase return null after disposal.
/// </summary>
private Mapper mapper { get; set; } = new();

public override bool HasStatus => true;

public override bool HasModified => true;

public bool IsDisposed { get; private set; }
    /// <summary>
    /// Built from the same ContextHolder as this repository, so detail reads and writes resolve
    /// their context by the same transaction name.
    /// </summary>
    private ProductAttributeValuePersistenceRepository _detRepo;


public ProductAttributeBasePersistenceRepository(ContextHolder db) : base(db)

{
        _detRepo = new ProductAttributeValuePersistenceRepository(db);

}
public override IItemAsyncMapper<ProductAttribute, ProductAttributeBusiness> MapFromDatabase => mapper;
public override IItemAsyncMapper<ProductAttributeBusiness, ProductAttribute> MapToDatabase => mapper;
public override void Dispose()

{

try

{

// The flag makes later Dispose calls return at once. Any exception from the teardown is logged and
// swallowed, not rethrown.
if (IsDisposed) return;

IsDisposed = true;

mapper = null;

base.Dispose();

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

}

}



public override async Task<ProductAttributeBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)

{
var context = await dbContext.GetContextAsync(tranName);

var dbcontext = (Acc_ModelContext)context;
try

{

// FindAsync looks the row up by primary key. A missing row makes the method return null before any
// mapping or detail lookup.
var item = await dbcontext.ProductAttributes.FindAsync(guid);

if (item == null) return null;

var mappedData = await MapFromDatabase.MapAsync(ContextGuid, item, token: token, tranName: tranName);

// Details are fetched by the parent guid and attached only when at least one exists, so an
// attribute without values keeps its default detail list.
var atts = await _detRepo.GetAllAsync(guid, token, tranName);

if (atts != null && atts.Any())

await mappedData.AddDetailListAsync(atts, token);

return mappedData;

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

throw;

}

finally

{

// Without a transaction name this call owns the context and disposes it. With one, the context
// stays open for the rest of that transaction.
if (string.IsNullOrEmpty(tranName))

await dbcontext.DisposeAsync();

}

}



public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeBusiness item, short tryCount, CancellationToken token, string tranName)

{

// Saving writes two tables in sequence, so a transaction name is required and the context is never
// disposed here.
if (string.IsNullOrEmpty(tranName))

throw new ArgumentNullException(nameof(tranName));

var res = new ReturnedSaveFuncInfo();

using var monitor = new JaegerMonitor();

try

{

var context = await dbContext.GetContextAsync(tranName);

var dbcontext = (Acc_ModelContext)context;

var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, token: token, tranName: tranName);

// The row is added or updated by its guid. If that reports an error, the method returns before any
// detail rows are touched.
res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Guid));

if (res.HasError) return res;

#region Detail Table

// Details are replaced wholesale: all stored values for this guid are removed and the changes
// saved before the new list is written. A null or empty DetailList therefore leaves the attribute
// with no details.
res.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName));

await dbcontext.SaveChangesAsync(token);

if (res.HasError || item.DetailList == null || !item.DetailList.Any()) return res;

res.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList.ToList(), item.Guid, tryCount, token, tranName));

#endregion Detail Table

}

catch (ThreadAbortException)

{

throw;

}

catch (Exception exc)

{

// Apart from ThreadAbortException, which is rethrown, failures are logged and recorded in the
// returned result, so callers must check HasError.
Serilog.Log.Error(exc, "");

res.AddReturnedValue(exc);

}

return res;

}



public async Task<IEnumerable<ProductAttributeReportBusiness>> GetAllModelAsync(bool? status, CancellationToken token, string tranName)

{
var context = await dbContext.GetContextAsync(tranName);

var dbcontext = (Acc_ModelContext)context;
using var monitor = new JaegerMonitor();

try

{
var querable = dbcontext.ProductAttributes as IQueryable<ProductAttribute>;
if (status.HasValue)
querable = querable?.Where(q => q.Status == status.Value);
// No matching rows gives null, not an empty list. Any() runs as its own query before the
// projection below.
if (querable == null || !querable.Any())
return null;

// The projection is translated to SQL, so only the listed columns are read and no detail values
// are loaded.
return await querable.Select(q => new ProductAttributeReportBusiness
                                           {

                                               Guid = q.Guid,

                                               Status = q.Status,

                                               DeliveryDate = q.DeliveryDate,

                                               DeliveryId = q.DeliveryId,

                                               DeliveryMessage = q.DeliveryMessage,

                                               DeliveryShortMessage = q.DeliveryShortMessage,

                                               HostRefrenced = q.HostRefrenced,

                                               Modified = q.Modified,

                                               Name = q.Name,

                                               ServerStatus = q.ServerStatus,

                                               Ordinal = q.Ordinal
                                           })

                             .ToListAsync(token);

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

throw;

}

finally

{

if (string.IsNullOrEmpty(tranName))

await dbcontext.DisposeAsync();

}

}



public async Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)

{
var context = await dbContext.GetContextAsync(tranName);
var dbcontext = (Acc_ModelContext)context;
using var monitor = new JaegerMonitor();

try

{

// Takes the row with the highest Ordinal. If the largest is 7, the method returns 8; an empty
// table yields 0 + 1 = 1.
var lastRow = await dbcontext.ProductAttributes.OrderByDescending(x => x.Ordinal).Take(1).SingleOrDefaultAsync(token);

return (short)((lastRow?.Ordinal ?? 0) + 1);

}

catch (ThreadAbortException)

{

throw;

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

throw;

}

finally

{

if (string.IsNullOrEmpty(tranName))

await dbcontext.DisposeAsync();

}

}

#region Mapper class

private class Mapper :

IItemAsyncMapper<ProductAttributeBusiness, ProductAttribute>,

IItemAsyncMapper<ProductAttribute, ProductAttributeBusiness>

{

/// <summary>
/// Runs synchronously and wraps the result in a completed task. A null source yields null.
/// Otherwise the fields are copied onto the supplied row, or onto a new one when none is passed.
/// </summary>
public Task<ProductAttribute> MapAsync(string contextGuid, ProductAttributeBusiness source, ProductAttribute destination = null, string tranName = "", CancellationToken token = default)

{

try

{

if (source == null)

{

destination = null;

return Task.FromResult(destination);

}

destination ??= new ProductAttribute();

destination.Guid = source.Guid;

destination.Modified = source.Modified;

destination.Name = source.Name;

destination.Status = source.Status;

destination.ServerStatus = source.ServerStatus;

destination.DeliveryDate = source.DeliveryDate;

destination.DeliveryId = source.DeliveryId;

destination.DeliveryMessage = source.DeliveryMessage;

destination.DeliveryShortMessage = source.DeliveryShortMessage;

destination.HostRefrenced = source.HostRefrenced;

destination.Ordinal = source.Ordinal;

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

throw;

}

return Task.FromResult(destination);

}



public Task<ProductAttributeBusiness> MapAsync(string contextGuid, ProductAttribute source, ProductAttributeBusiness destination, string tranName = "", CancellationToken token = default)

{

try

{

if (source == null)

{

destination = null;

return Task.FromResult(destination);

}

// A new business object is created with contextGuid, and ContextGuid is assigned again so that a
// supplied destination is bound to the caller's context as well.
destination ??= new ProductAttributeBusiness(contextGuid);

destination.ContextGuid = contextGuid;

destination.Guid = source.Guid;

destination.Modified = source.Modified;

destination.Name = source.Name;

destination.Status = source.Status;

destination.ServerStatus = source.ServerStatus;

destination.DeliveryDate = source.DeliveryDate;

destination.DeliveryId = source.DeliveryId;

destination.DeliveryMessage = source.DeliveryMessage;

destination.DeliveryShortMessage = source.DeliveryShortMessage;

destination.HostRefrenced = source.HostRefrenced;

destination.Ordinal = source.Ordinal;

}

catch (Exception exc)

{

Serilog.Log.Error(exc, "");

throw;

}

return Task.FromResult(destination);

}



/// <summary>
/// Both list overloads hand each element to the collection extension with this mapper, reusing the
/// single-item mapping above.
/// </summary>
public Task<List<ProductAttribute>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeBusiness>

source, List<ProductAttribute> destination = null, string tranName = "", CancellationToken token = default)

=> source.MapListAsync(contextGuid, this, destination, tranName);



public Task<List<ProductAttributeBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttribute>

source, List<ProductAttributeBusiness> destination, string tranName = "", CancellationToken token = default)

=> source.MapListAsync(contextGuid, this, destination, tranName);

}

#endregion Mapper class
}

}
