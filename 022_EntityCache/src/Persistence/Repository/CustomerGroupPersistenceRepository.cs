/*
 * Serves customer groups from a local SQLite table. A private nested mapper copies every field
 * between CustomerGroup rows and CusGroupBusiness objects in both directions. A lookup by name and
 * a count of active customers in a group both go through the same flow: check the disposed flag,
 * query inside a JaegerMonitor scope, and on failure log the exception and return null or 0
 * instead of throwing. Dispose sets the flag and drops the mapper before handing off to the base
 * repository, so neither lookup may be called after it.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using EntityCache.Entities;
using EntityCache.Core.Repository;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Persistence.Repository
{
    /// <inheritdoc cref="ICustomerGroupRepository"/>  
    partial class CustomerGroupPersistenceRepository : PersistenceSyncRepository<CusGroupBusiness, CustomerGroup>, ICustomerGroupRepository
    {
        #region Constructor(s)
        /// <summary>
        /// Passes the connection and context straight to the base repository; this class adds no
        /// state of its own here besides the mapper.
        /// </summary>
        public CustomerGroupPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) 
            : base(asyncConnection, context)
        {
        }  
        #endregion

        #region Get
        /// <summary>
        /// Takes the first row whose Name equals name exactly, then maps it to a business object.
        /// When no row matches, FirstOrDefaultAsync yields null and the mapper turns a null source
        /// into null, so a missing group and a logged failure both return null.
        /// </summary>
        public async Task<CusGroupBusiness> GetAsync(string name,string tranName)
        {
            // Dispose sets Mapper to null, so this check raises ObjectDisposedException before the
            // call could reach a cleared mapper.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
                try
                {
                    // The inner await loads the row first. The mapper then stamps the result with
                    // this repository's ContextGuid.
                    return await Mapper.MapAsync(ContextGuid,await AsyncConnection.Table<CustomerGroup>().FirstOrDefaultAsync(x => x.Name == name),tranName:tranName);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, never rethrown to the caller.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                } 
        }  
        #endregion 
        #region CountInGroupActiveAsync
        public async Task<int> CountInGroupActiveAsync( Guid selectedGroupGuid, string tranName)
        {
            // The same disposed guard as GetAsync, checked before any query runs.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            try
            {
                // Customers are counted by group Guid, and only those with an active status.
                var list= await AsyncConnection.Table<Customer>().Where(p => p.GroupGuid == selectedGroupGuid && p.Status).CountAsync();
                // The count is computed by the table query itself, so no Customer rows are loaded
                // into memory.
                return list;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A failed query reads as 0, the same as a group with no active customers.
                return 0;
            }
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Set only by Dispose and never cleared, so a disposed repository stays unusable.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeat calls return at the first check. The flag is set before base.Dispose runs, so if
        /// that throws, the exception is logged and later calls still do nothing.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }         
        #endregion

        #region Mappper
        /// <summary>
        /// Both directions return the same object, because the nested mapper implements both mapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<CustomerGroup, CusGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CusGroupBusiness, CustomerGroup> MapToDatabase => Mapper;
        /// <inheritdoc cref="IRepository{TBusiness}"/>
        public override bool HasStatus => true;
        /// <inheritdoc cref="IRepository{TBusiness}"/>
        public override bool HasModified => true;
        /// <summary>
        /// One mapper per repository; it holds no state, only copy logic.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper(); 
        /// <summary>
        /// The two MapAsync overloads are told apart by source type: business object to row, and
        /// row to business object.
        /// </summary>
        private class mapper : IItemAsyncMapper<CusGroupBusiness, CustomerGroup>, IItemAsyncMapper<CustomerGroup, CusGroupBusiness>
        {
            /// <inheritdoc />
            public async Task<CustomerGroup> MapAsync(string contextGuid, CusGroupBusiness source, CustomerGroup destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was passed in.
                    if (source == null) return destination = null;
                    // A destination that is passed in is reused: its fields are overwritten in
                    // place rather than a new row being created.
                    if (destination == null) destination = new CustomerGroup();
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    //BaseEntity
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    return destination;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                // Reached only after a logged exception; it returns the destination as far as it
                // was filled.
                return destination;
            }
            
            /// <inheritdoc />
            public async Task<CusGroupBusiness> MapAsync(string contextGuid, CustomerGroup source, CusGroupBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;
                    // The new object gets contextGuid through its constructor. The next line sets
                    // it again so a reused destination also carries the caller's context.
                    if (destination == null) destination = new CusGroupBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    //BaseEntity
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // The mapped object starts with no pending change, even when a reused
                    // destination had one.
                    destination.ChangeStatus = EntityChangeSt.None;
                        return destination;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // Reached only after a logged exception, like the other direction.
                return destination;
            }  

#pragma warning disable 1998
            /// <inheritdoc />
            public async Task<List<CustomerGroup>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<CustomerGroup> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities along with this mapper; the
                // cancellation token is not passed on.
                return await MapperUtilities.MapListAsync<CusGroupBusiness, CustomerGroup>(source, contextGuid, this, destination, tranName, 20);
            }
            /// <inheritdoc />
            public async Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerGroup> source, List<CusGroupBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The same delegation for the opposite direction, again without the token.
                return await MapperUtilities.MapListAsync<CustomerGroup, CusGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
#pragma warning restore 1998
        }
        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<int> CountInGroupActiveAsync(Guid selectedGroupGuid, CancellationToken token, string tranName = null) => CountInGroupActiveAsync(selectedGroupGuid, tranName);
        public Task<CusGroupBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);

    }
}
