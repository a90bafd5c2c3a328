/*
 * Reads and writes customer title rows in a SQLite table through the async connection given to the
 * constructor. A private two-way mapper converts between the stored CustomerTitle row and the
 * CusTitleBusiness object. The base repository gets that mapper through MapFromDatabase and
 * MapToDatabase, and GetAsync uses it directly after a lookup by name. Dispose marks the
 * repository disposed and drops the mapper, after which GetAsync throws ObjectDisposedException.
 */
using System.Threading;
namespace EntityCache.Persistence.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using EntityCache.Business;
    using EntityCache.Core.Repository;
    using EntityCache.Entities;
    using PacketParser.Entities;
    using PacketParser.Mapping;

    /// <summary>
    /// HasStatus and HasModified are both true here, which matches the Status and Modified fields
    /// that the mapper copies in each direction.
    /// </summary>
    internal class CustomerTitlePersistenceRepository : PersistenceSyncRepository<CusTitleBusiness, CustomerTitle>, ICustomerTitleRepository
    {
        #region Property

        public bool IsDisposed { get; private set; }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// One mapper instance serves both mapping directions; once Dispose sets Mapper to null,
        /// these properties return null.
        /// </summary>
        public override IItemAsyncMapper<CustomerTitle, CusTitleBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<CusTitleBusiness, CustomerTitle> MapToDatabase => this.Mapper;

        private mapper Mapper { get; set; } = new mapper();

        #endregion Property

        #region Ctor

        public CustomerTitlePersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context)
                 : base(asyncConnection, context)
        {
        }

        #endregion Ctor

        #region Public

        /// <summary>
        /// Returns the business form of the first row whose Name equals name, or null when none
        /// matches or the lookup throws. For example, a name with no row gives a null row, and the
        /// mapper turns that into null.
        /// </summary>
        public async Task<CusTitleBusiness> GetAsync(string name, string tranName)
        {
            // The check comes before any database work so that a disposed repository, whose Mapper
            // is null, fails with ObjectDisposedException instead of at the mapping call.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The using block disposes the monitor when the lookup ends, whether it returns or
            // throws.
            using (JaegerMonitor Monitor = new JaegerMonitor())
            {
                try
                {
                    var row = await AsyncConnection.Table<CustomerTitle>().FirstOrDefaultAsync(x => x.Name == name);
                    return await Mapper.MapAsync(ContextGuid, row, null, tranName);
                }
                catch (Exception ex)
                {
                    // Errors go to the shared error log and are not rethrown, so a caller cannot
                    // tell a failed lookup from a missing name.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        #endregion Public

        #region Interface Method

        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a repeated call returns at once and the
        /// flag stays set even if base.Dispose throws; any exception is logged, not rethrown.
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
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Interface Method

        #region Mapper

        /// <summary>
        /// Copies the same ten fields between the stored row and the business object in both
        /// directions. A passed destination has its fields overwritten in place, and a null source
        /// gives null.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<CusTitleBusiness, CustomerTitle>
            , IItemAsyncMapper<CustomerTitle, CusTitleBusiness>
        {
            #region Public

            public async Task<CustomerTitle> MapAsync(string contextGuid, CusTitleBusiness source, CustomerTitle destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new CustomerTitle();
                    }
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    // If an assignment throws, the error is logged and the partly filled
                    // destination is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<CusTitleBusiness> MapAsync(string contextGuid, CustomerTitle source, CusTitleBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new CusTitleBusiness(contextGuid);
                    }
                    // ContextGuid is set on a reused destination too, so the object follows the
                    // caller's context and not the one it was built with.
                    destination.ContextGuid = contextGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // The mapped object is set to EntityChangeSt.None, so it starts with no
                    // recorded change even when a reused destination had one.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// The list forms hand the source, the context and this mapper to
            /// MapperUtilities.MapListAsync for the item-by-item work.
            /// </summary>
            public Task<List<CustomerTitle>> MapListAsync(string contextGuid,
                IEnumerable<CusTitleBusiness> source, List<CustomerTitle> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
               MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid,
               IEnumerable<CustomerTitle> source, List<CusTitleBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) =>
              MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            #endregion Public
        }

        #endregion Mapper
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<CusTitleBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);

    }
}
