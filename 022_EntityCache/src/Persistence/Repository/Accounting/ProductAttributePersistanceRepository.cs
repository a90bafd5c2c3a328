/*
 * Reads product attributes from the local SQLite store and turns them into business objects or
 * report rows. The attribute list for one product comes from a join with the relation table and
 * goes through the nested Mapper, which copies the same fields in either direction. The report
 * queries load the whole attribute table, then filter, sort and project it in memory. The next
 * ordinal comes from a row count. The Mapper instance lives in a field that Dispose clears, so
 * GetAllAsync relies on the repository not being disposed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core.Repository;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{

    public class ProductAttributePersistanceRepository : PersistenceSyncRepository<ProductAttributeBusiness, EntityCache.Entities.Accounting.ProductAttribute>, IProductAttributeRepository
    {
        #region Properties
        /// <summary>
        /// Both flags tell the base class that this entity carries Status and Modified values, and
        /// the mapper copies both of them.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// One mapper serves both directions. GetAllAsync calls it directly, and Dispose sets it to
        /// null.
        /// </summary>
        private Mapper mapper = new Mapper();
        #endregion

        #region Constractor
        public ProductAttributePersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        #endregion

        public async Task<List<ProductAttributeBusiness>> GetAllAsync(Guid productguid, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // The join keeps only attributes linked to the product through
                    // ProductAttributeRelation. SELECT * returns columns from both tables, and
                    // sqlite-net fills the ProductAttribute properties whose names match. The
                    // product Guid is bound as a string parameter.
                    var _attribute = await AsyncConnection.QueryAsync<ProductAttribute>("SELECT * FROM ProductAttribute as attrib JOIN ProductAttributeRelation as rel ON attrib.Guid=rel.AttributeGuid WHERE rel.ProductGuid=?", productguid.ToString());
                    // Rows are mapped into a new list through the nested Mapper, each tagged with
                    // the repository's ContextGuid.
                    return await mapper.MapListAsync(ContextGuid, _attribute, new List<ProductAttributeBusiness>());
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    // A failure in the query or in the mapping is logged, and the caller gets null
                    // rather than an empty list.
                    return null;
                }
            }
        }

        /// <summary>
        /// Report rows of the stored attributes, in name order; a null status returns every state.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeReportBusiness>> GetAllModelAsync(bool? status = null, System.Threading.CancellationToken token = default, string tranName = "")
        {
            // The whole table is read; the status filter, the name sort and the projection all run
            // in memory.
            var rows = await AsyncConnection.Table<ProductAttribute>().ToListAsync();
            // A null status lets the Where pass every row; true or false keeps only rows with that
            // Status. Two rows named "B" and "A" come back as "A", "B".
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.OrderBy(
                System.Linq.Enumerable.Where(rows, x => !status.HasValue || x.Status == status.Value), x => x.Name),
                x => new ProductAttributeReportBusiness { Guid = x.Guid, Name = x.Name, Modified = x.Modified, Status = x.Status }));
        }

        /// <summary>
        /// The values held by the stored attributes (each row keeps its own value), with the attribute name.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(System.Threading.CancellationToken token = default, string tranName = "")
        {
            // Every attribute row is read, and rows whose Value is null or empty are dropped.
            var rows = await AsyncConnection.Table<ProductAttribute>().ToListAsync();
            // The value lives on the attribute row itself, so the attribute's own Guid fills both
            // ValueGuid and MasterGuid.
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                System.Linq.Enumerable.Where(rows, x => !string.IsNullOrEmpty(x.Value)),
                x => new ProductAttributeValueReportBusiness(ContextGuid) { ValueGuid = x.Guid, MasterGuid = x.Guid, Value = x.Value, AttributeName = x.Name }));
        }

        /// <summary>
        /// The local table keeps no ordinal column, so the next ordinal is the attribute count plus one.
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(System.Threading.CancellationToken token = default, string tranName = "")
            => (short)(await AsyncConnection.Table<ProductAttribute>().CountAsync() + 1);

        #region Overrides
        public override IItemAsyncMapper<ProductAttribute, ProductAttributeBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<ProductAttributeBusiness, ProductAttribute> MapToDatabase => throw new NotImplementedException();
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// IsDisposed is set before the mapper is cleared and the base is disposed, so a second
        /// call returns at once. Errors during disposal are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        #endregion




        /// <summary>
        /// Copies the same set of fields between the stored entity and the business object in
        /// either direction. List mapping is handed to MapperUtilities with this instance as the
        /// item mapper.
        /// </summary>
        class Mapper : IItemAsyncMapper<ProductAttributeBusiness, ProductAttribute>, IItemAsyncMapper<ProductAttribute, ProductAttributeBusiness>
        {
            public async Task<ProductAttribute> MapAsync(string contextGuid, ProductAttributeBusiness source, ProductAttribute destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null, whatever destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // Without a destination a new entity is created; a supplied one is filled in
                    // place and returned.
                    if (destination == null)
                        destination = new ProductAttribute();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Value = source.Value;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                }
                catch (Exception ex)
                {
                    // A failure partway through the copy is logged, and the partly filled
                    // destination is still returned.
                    ex.StartLog();
                }

                return destination;
            }


            public async Task<ProductAttributeBusiness> MapAsync(string contextGuid, ProductAttribute source, ProductAttributeBusiness destination, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new ProductAttributeBusiness(contextGuid);
                    // ContextGuid is set even on a supplied destination, so the result carries the
                    // caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Value = source.Value;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    // ChangeStatus is reset to None after the copy, so a loaded or reused object
                    // starts with no pending change mark.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    // Errors are logged, and whatever was copied before the failure is returned.
                    ex.StartLog();
                }
                return destination;
            }

            /// <summary>
            /// Both list forms pass this mapper to MapperUtilities, which maps each item through
            /// the matching MapAsync.
            /// </summary>
            public Task<List<ProductAttribute>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeBusiness> source, List<ProductAttribute> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ProductAttributeBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttribute> source, List<ProductAttributeBusiness> destination, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }



    }
}
