/*
 * Reads and maps customer roles for a repository whose base handles synchronisation. HasStatus and
 * HasModified are both overridden to true. GetAsync loads one role by Name and maps it to a
 * business object marked Synced. GetAllModelAsync projects roles, optionally filtered by Status,
 * into CustomerRoleModel objects that carry their price level name. Both queries get their context
 * from the holder for a transaction name. When that name is empty, they dispose the context in
 * their own finally block, which makes it short-lived. The private mapper converts in both
 * directions, storing MetaData as JSON and writing "" in place of null strings on the database
 * side.
 */
using EntityCache.Business.Customers;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Customer;
using EntityCache.Models.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer
{
    internal class CustomerRolePersistenceRepository : PersistenceSyncRepository<CustomerRoleBusiness, CustomerRole>, ICustomerRoleRepository
    {
        public override IItemAsyncMapper<CustomerRole, CustomerRoleBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<CustomerRoleBusiness, CustomerRole> MapToDatabase { get { return Mapper; } }
        //------------------------
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Fixed at true for this entity, whose Status and Modified fields the mapper copies in
        /// both directions.
        /// </summary>
        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }

        /// <summary>
        /// Tracks only this class's own Dispose and is not combined with any disposed state in the
        /// base.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;
        public CustomerRolePersistenceRepository(ContextHolder db) : base(db) { }
        public override void Dispose()
        {
            try
            {
                // A repeated call returns early, so base.Dispose runs at most once through this
                // override.
                if (IsDisposed) return;

                IsDisposed = true;
                // After this, both mapping properties return null.
                Mapper = null;

                base.Dispose();
            }
            catch (System.Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns the first role whose Name equals name, or null when there is none. The result is
        /// mapped with this repository's ContextGuid.
        /// </summary>
        public async Task<CustomerRoleBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // The context is fetched outside the try, so a failure here is neither logged nor
            // followed by the finally disposal.
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            //------------------
            using (var Jaeger = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    // If several rows share the same name, this returns whichever row the query
                    // yields first.
                    CustomerRole dbResource = await context.CustomerRole.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    //--------------------------
                    if (dbResource == null) return null;
                    CustomerRoleBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, dbResource, tranName: tranName, token: token).ConfigureAwait(false);
                    // The entity was just read from the database, so its business copy starts in
                    // the Synced state.
                    ret.ChangeStatus = EntityChangeSt.Synced;
                    return ret;
                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    // Errors whose message contains either text become OperationCanceledException.
                    // All other errors are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    // An empty tranName means the context belongs to this call alone, so it is
                    // disposed here. The finally runs on every exit, including the null return.
                    // With a transaction name, disposing the context is left to whoever owns it.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when no role matches. A null status means no
        /// Status filter is applied.
        /// </summary>
        public async Task<IEnumerable<CustomerRoleModel>> GetAllModelAsync(bool? status, CancellationToken token, string tranName)
        {
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            //------------------
            using (var Jaeger = new JaegerMonitor(nameof(GetAllModelAsync)))
            {
                try
                {
                    // Include loads ProductPriceLevel so that the projection below can read its
                    // Name.
                    IQueryable<CustomerRole> dbResource = context.CustomerRole.Include(q => q.ProductPriceLevel);
                    // Filtering only on a given status: for example, passing false keeps only rows
                    // whose Status is false. The following Any() runs a separate query before the
                    // projection.
                    if (status.HasValue) dbResource = dbResource?.Where(q => q.Status == status.Value);
                    //------------------------
                    if (dbResource == null || !dbResource.Any()) return null;
                    // The projection is translated into the query, so only the listed columns are
                    // read. PriceLevelName comes from the related ProductPriceLevel row.
                    return await dbResource.Select(q =>
                            new CustomerRoleModel()
                            {
                                Description = q.Description,
                                Guid = q.Guid,
                                Name = q.Name,
                                WordPressName = q.WordPressName,
                                PriceLevelName = q.ProductPriceLevel.Name,
                                ServerStatus = q.ServerStatus,
                            }
                    ).ToListAsync(token).ConfigureAwait(false);

                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    // Same error translation and logging as in GetAsync.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    // Same rule as in GetAsync: the context is disposed here only when no
                    // transaction name was given.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        //---------------------------------------------------------------
        private class mapper : IItemAsyncMapper<CustomerRole, CustomerRoleBusiness>, IItemAsyncMapper<CustomerRoleBusiness, CustomerRole>
        {

            /// <summary>
            /// Database-to-business direction. When no destination is supplied, a new business
            /// object is created with contextGuid. A null source gives a null result.
            /// </summary>
            public Task<CustomerRoleBusiness> MapAsync(string contextGuid, CustomerRole source, CustomerRoleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    //---------------
                    if (destination == null) destination = new CustomerRoleBusiness(contextGuid);
                    //--------------------
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Name = source.Name;
                    destination.WordPressName = source.WordPressName;
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    // The stored MetaData string is deserialised from JSON into a string-to-string
                    // dictionary.
                    destination.MetaData = source.MetaData.FromJson<Dictionary<string, string>>();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    return Task.FromResult(destination);

                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Business-to-database direction. Guid and Modified are copied as they are, so the
            /// business object keeps control of those values.
            /// </summary>
            public Task<CustomerRole> MapAsync(string contextGuid, CustomerRoleBusiness source, CustomerRole destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    //---------------
                    if (destination == null) destination = new CustomerRole();
                    //---------------
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    // Null strings are written as "" here and in the other string fields below, so
                    // the entity receives empty text instead of null.
                    destination.Name = source.Name ?? "";
                    destination.WordPressName = source.WordPressName ?? "";
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Status = source.Status;
                    destination.Description = source.Description ?? "";
                    // The `?? ""` applies to the serialised JSON, so it takes effect only when
                    // ToStringJson returns null.
                    destination.MetaData = source.MetaData.ToStringJson() ?? "";
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    //--------------------
                    return Task.FromResult(destination);

                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    // Same translation of the two message texts into cancellation as in the other
                    // direction.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// List mapping is delegated to MapperUtilities with this mapper. The token is not
            /// forwarded.
            /// </summary>
            public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerRole> source, List<CustomerRoleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Same delegation for the business-to-database direction.
            /// </summary>
            public Task<List<CustomerRole>> MapListAsync(string contextGuid, IEnumerable<CustomerRoleBusiness> source, List<CustomerRole> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

    }
}
