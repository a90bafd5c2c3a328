/*
 * Persists customer roles. The repository looks up a role by name in the account context, and a
 * private mapper converts between the role business object and its database row. When writing to
 * the database, null strings become empty strings and the MetaData dictionary is serialized to
 * JSON. When reading back, that JSON is parsed into a string dictionary and strings are copied as
 * they are. Mapping errors are logged and rethrown, and a query disposes its context only when no
 * transaction name is given.
 */
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Customer;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using static EntityCache.Core.Extensions.ExtensionInclusionList;


namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer;
internal class CustomerRolePersistenceRepository : PersistenceSyncRepository<CustomerRoleBusiness, CustomerRole>, ICustomerRoleRepository
{
    /// <summary>
    /// One mapper instance backs both mapping properties, and Dispose sets it to null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public CustomerRolePersistenceRepository(ContextHolder db) : base(db)
    {
    }

    public override IItemAsyncMapper<CustomerRole, CustomerRoleBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<CustomerRoleBusiness, CustomerRole> MapToDatabase => Mapper;

    public override bool HasStatus => true;

    public override bool HasModified => true;

    public bool IsDisposed { get; private set; }
    /// <summary>
    /// Repeated calls return early once IsDisposed is set, and errors from the base disposal are
    /// logged, not thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception er)
        {
            Log.Error(er, "");
        }
    }
    public async Task<CustomerRoleBusiness> GetAsync(string name, CancellationToken token, string tranName)
    {
        // The context is fetched and cast before the try and before the monitor starts, so a
        // failure here skips both the log and the disposal in finally.
        BaseModelContext baseModel = await dbContext.GetContextAsync(tranName, 60000, "GetAsync");
        Acc_ModelContext db = (Acc_ModelContext)baseModel;
        using var monitor = new JaegerMonitor("GetAsync");
        try
        {
            // Matches the name exactly. If several rows share a name, the first one the query
            // returns is used, and no match returns null.
            var dbresult = await db.CustomerRole.FirstOrDefaultAsync(x => x.Name == name, token);
            if (dbresult == null)
            {
               return null;
            }
            var result = await MapFromDatabase.MapAsync(ContextGuid, dbresult, null, tranName, token);
            // Marks the freshly loaded role as unchanged, since the mapper never sets
            // ChangeStatus.
            result.ChangeStatus = EntityChangeSt.None;
            return result;
        }
        catch (Exception er)
        {
            Log.Error(er, "");
            throw;
        }
        finally
        {
            // A context tied to a named transaction is left open for that transaction; otherwise
            // it is disposed here.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAsync");
        }
    }
    private class mapper : IItemAsyncMapper<CustomerRole, CustomerRoleBusiness>,
                                      IItemAsyncMapper<CustomerRoleBusiness, CustomerRole>
    {
        /// <summary>
        /// Null strings are stored as empty strings. For example, a role with Name null and
        /// MetaData {"tier":"gold"} is written with Name "" and MetaData holding the JSON text of
        /// that dictionary.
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
                if (destination == null)
                    destination = new CustomerRole();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name ?? "";
                destination.WordPressName = source.WordPressName ?? "";
                destination.PriceType = source.PriceType;
                destination.Status = source.Status;
                destination.Description = source.Description ?? "";
                // If Json.ToStringJson returns null, an empty string is stored instead.
                destination.MetaData = Json.ToStringJson(source.MetaData) ?? "";
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage ?? "";
                destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                destination.HostRefrenced = source.HostRefrenced ?? "";
                return Task.FromResult(destination);
            }
            catch (Exception er)
            {
                Log.Error(er, "");
                // Unlike the attendance mapper, this one lets failures reach the caller after
                // logging them.
                throw;
            }
        }
        /// <summary>
        /// Strings are copied without the empty-string substitution, so any nulls read from the row
        /// stay null on the business object.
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
                if (destination == null)
                    destination = new CustomerRoleBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.WordPressName = source.WordPressName;
                destination.PriceType = source.PriceType;
                destination.Status = source.Status;
                destination.Description = source.Description;
                // The stored JSON text is parsed back into a string-to-string dictionary, the
                // inverse of the serialization used when writing.
                destination.MetaData = Json.FromJson<Dictionary<string, string>>(source.MetaData);
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception er)
            {
                Log.Error(er, "");
                throw;
            }
        }
        public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerRole> source, List<CustomerRoleBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast picks which of the two implemented interfaces the list extension maps with.
            return source.MapListAsync(contextGuid, this as IItemAsyncMapper<CustomerRole, CustomerRoleBusiness>, destination, tranName);
        }
        public Task<List<CustomerRole>> MapListAsync(string contextGuid, IEnumerable<CustomerRoleBusiness> source, List<CustomerRole> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this as IItemAsyncMapper<CustomerRoleBusiness, CustomerRole>, destination, tranName);
        }

    }
}
