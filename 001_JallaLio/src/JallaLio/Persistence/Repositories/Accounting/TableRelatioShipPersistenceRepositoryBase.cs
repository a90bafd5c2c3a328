/*
 * Stores and reads links between an accounting document and the documents related to it. Each link
 * is a TableRelationShip row that pairs an owning SanadGuid/SanadType with a
 * RelatedSanadGuid/RelatedSanadType and a Price. The nested mapper copies the shared fields
 * between the database entity and the business object, and the base repository reaches it through
 * MapFromDatabase and MapToDatabase. Reads work from both sides of a link: rows a document owns,
 * with links to missing receptions, payments or orders filtered out, and rows that point at it.
 * Saving replaces every link touching the parent document with one row per child, and every write
 * needs a named transaction.
 */
#region

using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace JallaLio.Persistence.Repositories.Accounting;

internal abstract partial class TableRelatioShipPersistenceRepositoryBase : PersistenceRepository<TableRelationShipBusiness, TableRelationShip>, ITableRelationShipRepository
{
    /// <summary>
    /// Copies only Guid, Price, SanadGuid and SanadType, in either direction. The related-document
    /// columns are not touched, so SaveAsync fills them in after mapping.
    /// </summary>
    private class mapper : IItemAsyncMapper<TableRelationShip, TableRelationShipBusiness>, IItemAsyncMapper<TableRelationShipBusiness, TableRelationShip>
    {
        public Task<TableRelationShipBusiness> MapAsync(string contextGuid, TableRelationShip source, TableRelationShipBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            using JaegerMonitor _ = new JaegerMonitor();
            try
            {
                // A null source gives a null result, even when a destination object was passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object is bound to the caller's context guid. An existing
                // destination is overwritten field by field.
                if (destination == null) destination = new TableRelationShipBusiness(contextGuid);

                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;

                destination.Guid = source.Guid;
                destination.Price = source.Price;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // If the message shows a user cancel or a closed connection, the exception becomes
                // an OperationCanceledException so callers treat it as cancellation. Anything else
                // is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TableRelationShipBusiness>> MapListAsync(string contextGuid, IEnumerable<TableRelationShip> source, List<TableRelationShipBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Hands the list mapping to the shared extension and passes this mapper, so each
            // element goes through MapAsync above.
            return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
        }

        /// <summary>
        /// Runs in the opposite direction and is used when writing. A new entity is created only
        /// when no destination is supplied.
        /// </summary>
        public Task<TableRelationShip> MapAsync(string contextGuid, TableRelationShipBusiness source, TableRelationShip destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            using JaegerMonitor _ = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null) destination = new TableRelationShip();

                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;

                destination.Guid = source.Guid;
                destination.Price = source.Price;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TableRelationShip>> MapListAsync(string contextGuid, IEnumerable<TableRelationShipBusiness> source, List<TableRelationShip> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
        }
    }

    public override bool HasStatus => false;

    public override bool HasModified => false;
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// The same instance serves both mapping properties. Dispose sets it to null, after which
    /// MapFromDatabase and MapToDatabase return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    public override IItemAsyncMapper<TableRelationShip, TableRelationShipBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TableRelationShipBusiness, TableRelationShip> MapToDatabase => Mapper;

    public TableRelatioShipPersistenceRepositoryBase(ContextHolder db) : base(db)
    {

    }

    /// <summary>
    /// Returns the documents linked from the given document. In each result, SanadGuid and
    /// SanadType hold the related side and IsInRelationSanad is false. When the document owns no
    /// rows, the result is null, not an empty sequence.
    /// </summary>
    public async Task<IEnumerable<TableRelationShipBusiness>> GetAllRelatedSanadAsync(System.Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
        using JaegerMonitor _ = new JaegerMonitor("GetAllRelatedSanadAsync");
        // With no transaction name, the context is made for this call and disposed in finally.
        // With a name, it stays open for the rest of that transaction.
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            var temp = await dbcontext.TableRelationShip.Where(x => x.SanadGuid == sanadGuid && x.SanadType == sanadType).ToListAsync(token);
            if (temp?.Any() != true)
            {
                return null;
            }

            var guidListForRemove = new List<System.Guid>();
            foreach (var item in temp)
            {
                // Rows with an empty related guid skip the existence check and are kept. Rows
                // whose related type matches none of the cases below are kept too.
                if ((item?.RelatedSanadGuid ?? System.Guid.Empty) != System.Guid.Empty)
                {
                    // Each related type is looked up in its own table: Receptions, Pardakht, or
                    // the Order table for every order kind listed. A missing record adds its guid
                    // to the removal list.
                    switch (item.RelatedSanadType)
                    {
                        case Document.Reception:
                            var reseption = await dbcontext.Receptions.FindAsync(item.RelatedSanadGuid).ConfigureAwait(false);
                            if (reseption == null)
                            {
                                guidListForRemove.Add(item.RelatedSanadGuid);
                                continue;
                            }

                            break;
                        case Document.Pardakht:
                            var pardakht = await dbcontext.Pardakht.FindAsync(item.RelatedSanadGuid).ConfigureAwait(false);
                            if (pardakht == null)
                            {
                                guidListForRemove.Add(item.RelatedSanadGuid);
                                continue;
                            }
                            break;
                        case Document.SendBuy:
                        case Document.ReturnBuy:
                        case Document.SendSell:
                        case Document.ReturnSell:
                        case Document.SendBuyAmani:
                        case Document.SendSellAmani:
                        case Document.ReturnBuyAmani:
                        case Document.ReturnSellAmani:
                        case Document.PishFactor:
                            var order = await dbcontext.Order.FindAsync(item.RelatedSanadGuid).ConfigureAwait(false);
                            if (order == null)
                            {
                                guidListForRemove.Add(item.RelatedSanadGuid);
                                continue;
                            }
                            break;
                    }
                }
            }

            // برای رخدادهای مالی که فاکتور حذف شده است توسط دستی راسته ارتباطی حذف شود
            if (guidListForRemove?.Any() == true)
            {
                // Every row whose related guid was found missing is dropped, whatever its related
                // type. The rows leave only the in-memory list; the database is not changed.
                List<TableRelationShip> removerdFromTemporartList = temp.Where(q => guidListForRemove.Contains(q.RelatedSanadGuid)).ToList();
                if (removerdFromTemporartList?.Any() == true)
                {
                    foreach (var item in removerdFromTemporartList)
                    {
                        temp.Remove(item);
                    }
                }
            }
            // The rows are already in memory, so this lazy projection still works after finally
            // disposes the context. Example: rows A→R1 (Reception) and A→O1 (SendSell), with O1
            // deleted, give one item with SanadGuid R1 and SanadType Reception.
            return temp.Where(x => x.SanadGuid == sanadGuid && x.SanadType == sanadType)
                .Select(q => new TableRelationShipBusinessWithEmptyConstructor
                {
                    Guid = q.Guid,
                    IsInRelationSanad = false,
                    Price = q.Price,
                    SanadGuid = q.RelatedSanadGuid,
                    SanadType = (Document)q.RelatedSanadType,
                    ContextGuid = this.ContextGuid,
                });
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (System.Exception ex)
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
            if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Works as the inverse of GetAllRelatedSanadAsync. It finds rows where the given document is
    /// the related side and returns the owning documents with IsInRelationSanad set to true. No
    /// existence check is made, and when nothing matches it returns an empty list, not null.
    /// </summary>
    public async Task<IEnumerable<TableRelationShipBusiness>> GetAllInRelationSanadAsync(System.Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
        using JaegerMonitor _ = new JaegerMonitor();
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        try
        {
            return await dbcontext.TableRelationShip.Where(x => x.RelatedSanadGuid == sanadGuid
                                                    && (int)x.RelatedSanadType == (int)sanadType)
                .Select(q => new TableRelationShipBusinessWithEmptyConstructor
                {
                    Guid = q.Guid,
                    IsInRelationSanad = true,
                    Price = q.Price,
                    SanadGuid = q.SanadGuid,
                    SanadType = q.SanadType,
                    ContextGuid = this.ContextGuid,
                })
                .ToListAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (System.Exception ex)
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
            if (string.IsNullOrEmpty(tranName)) await dbcontext.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Marks for deletion every row where the document is either the owner or the related side, so
    /// its links go from both directions. Rows are only removed from the context; this method does
    /// not save.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(System.Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
        // A transaction name is required, so the context comes from an open transaction and is not
        // disposed here.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new System.ArgumentNullException(nameof(tranName));
        }

        using JaegerMonitor _ = new JaegerMonitor();
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            // An empty guid returns an empty result without querying.
            if (sanadGuid == System.Guid.Empty)
            {
                return ret;
            }

            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var list = await dbcontext
                .TableRelationShip
                .Where(x => (x.SanadGuid == sanadGuid && (int)x.SanadType == (int)sanadType)
                    || (x.RelatedSanadGuid == sanadGuid && (int)x.RelatedSanadType == (int)sanadType))
                .ToListAsync(token);

            if (list != null && list.Any())
            {
                dbcontext.TableRelationShip.RemoveRange(list);
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
            // Unlike SaveAsync, cancellation and other failures are reported in the returned
            // result rather than thrown, so callers must check it.
            ret.AddErrorTokenIsCancelled();
        }
        catch (OperationCanceledException)
        {
            ret.AddErrorTokenIsCancelled();
        }
        catch (System.Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Replaces all links of the item's document. It first removes every existing row touching that
    /// document, then adds one row per child, storing the child's SanadGuid and SanadType as the
    /// related side and the item's as the owner. Example: parent A (Reception) with children B and
    /// C writes rows A→B and A→C, and any earlier A→X or Y→A rows are removed.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TableRelationShipBusiness item, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new System.ArgumentNullException(nameof(tranName));
        }

        using JaegerMonitor _ = new JaegerMonitor();
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // This guid is generated for the parent item; each child row is keyed by the child's
            // own Guid, which is generated below when it is empty.
            if (item.Guid == System.Guid.Empty)
            {
                item.Guid = System.Guid.NewGuid();
            }

            // The removal has to come before the inserts, or earlier links with other guids would
            // stay beside the new rows. Its errors are merged into res, which stops the loop
            // below.
            res.AddReturnedValue(await RemoveRangeAsync(item.SanadGuid, item.SanadType, token, tranName).ConfigureAwait(false));
            foreach (var child in item.ChildList ?? new List<TableRelationShipBusiness>())
            {
                // Once any error is recorded, no more children are added, so a failed removal or
                // insert leaves the later children unwritten.
                if (res.HasError)
                {
                    break;
                }
                if (child.Guid == System.Guid.Empty)
                {
                    child.Guid = System.Guid.NewGuid();
                }
                // The mapper copies the child's own SanadGuid and SanadType into the entity. The
                // next four lines move them to the related columns and put the parent's values in
                // the owner columns.
                var model = await this.MapToDatabase.MapAsync(ContextGuid, child, tranName: tranName, token: token).ConfigureAwait(false);
                model.RelatedSanadGuid = child.SanadGuid;
                model.RelatedSanadType = child.SanadType;
                model.SanadGuid = item.SanadGuid;
                model.SanadType = item.SanadType;
                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.Guid).ConfigureAwait(false));
            }
        }
        catch (System.Threading.ThreadAbortException)
        {

        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (System.Exception ex)
        {
            // Other failures are logged, added to res, and then rethrown, so the caller gets the
            // exception rather than the result.
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
            throw;
        }

        return res;
    }

    /// <summary>
    /// Saves each item in turn within the same transaction, and each SaveAsync removes that item's
    /// document links before adding its children. A null or empty sequence returns an empty result.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TableRelationShipBusiness> items, CancellationToken token, string tranName)
    {
        using JaegerMonitor _ = new JaegerMonitor();
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        if (string.IsNullOrEmpty(tranName))
        {
            throw new System.ArgumentNullException(nameof(tranName));
        }

        try
        {
            if (items != null && items.Any())
            {
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await this.SaveAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
        }
        catch (System.Exception ex)
        {
            // Exceptions from any item, including cancellation, are logged and recorded in ret
            // instead of thrown. Items after the failing one are not saved, because the exception
            // leaves the loop.
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Repeated calls return at once because of the IsDisposed flag. Errors during disposal are
    /// logged and not rethrown.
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
        catch (System.Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
}
