/*
 * Stores and queries receipt rows (Resid) in the local SQLite database and maps them to and from
 * ResidBusiness objects. Lookups by ID2, order or reception go through the nested mapper. In the
 * reverse direction the mapper awaits setter methods on the business object for the unit, product
 * and account Guids. The compact listing and the suggestion list read raw rows and build their
 * results directly, taking product, unit and account names from dictionaries held in memory. The
 * queries check IsDisposed before touching the connection or the mapper, because Dispose sets the
 * mapper to null. GetNextId2Async derives the next number from the highest stored ID2.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class ResidPersistenceRepository : PersistenceRepository<ResidBusiness, EntityCache.Entities.Accounting.Resid>, IResidRepository
    {
        /// <summary>
        /// Holds the connection passed to the constructor. Most queries use this field, while
        /// GetNextId2Async uses the base class's AsyncConnection.
        /// </summary>
        private SQLiteAsyncConnection asyncConnection;
        /// <summary>
        /// A single mapper instance backs both MapFromDatabase and MapToDatabase, and Dispose sets
        /// it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => true;
        public override bool HasModified => true;

        #region Constractore
        public ResidPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.asyncConnection = asyncConnection;
        }
        #endregion

        #region Methods
        public async Task<List<ResidBusiness>> GetResidsById2Async(long Id2, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Selects every row whose ID2 equals the given number. Several rows can share
                    // an ID2, so a list is returned.
                    var tmp = await asyncConnection.Table<EntityCache.Entities.Accounting.Resid>().Where(p => p.ID2 == Id2).ToListAsync();
                    if (tmp == null)
                        return null;
                    // Each row is mapped through MapFromDatabase, which awaits the unit, product
                    // and account setters for that item.
                    return await MapFromDatabase.MapListAsync(ContextGuid, tmp);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    // Query or mapping failures are logged and give null.
                    return null;
                }
            }
        }
        public async Task<long> GetNextId2Async(string tranName)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);
                // All rows are loaded and the maximum is taken in memory. The cast to long? makes
                // Max return null on an empty table instead of throwing.
                var tmp = await AsyncConnection?.Table<EntityCache.Entities.Accounting.Resid>().ToListAsync();
                var maxId2 = tmp?.Max(m2 => (long?)m2.ID2);

                // The comparison is lifted: a null maximum (empty table) compares false, so
                // numbering starts at 1. A maximum of 7 gives 8, and a maximum of 0 or below gives
                // 1.
                if (maxId2 > 0) return maxId2.Value + 1;
                return 1;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // The disposed check is inside the try, so a disposed repository logs and returns
                // 0 instead of throwing. Any other failure also gives 0, which callers can tell
                // apart from a real number, since those start at 1.
                return 0;
            }
        }
        #endregion

        #region Dispose
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A repeated call returns at once because the flag is set before anything else is
                // released.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Clearing the mapper is why the query methods check IsDisposed before mapping.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors while disposing are logged and not rethrown.
                ex.StartLog();
            }
        }
        #endregion

        #region Mapper
        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Resid, ResidBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ResidBusiness, EntityCache.Entities.Accounting.Resid> MapToDatabase => Mapper;

        /// <summary>
        /// Copies the same receipt fields in both directions. List forms go through MapperUtilities
        /// with this instance as the item mapper.
        /// </summary>
        class mapper : IItemAsyncMapper<ResidBusiness, EntityCache.Entities.Accounting.Resid>, IItemAsyncMapper<EntityCache.Entities.Accounting.Resid, ResidBusiness>
        {
            public async Task<EntityCache.Entities.Accounting.Resid> MapAsync(string contextGuid, ResidBusiness source, EntityCache.Entities.Accounting.Resid destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null, whatever destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A supplied destination is filled in place; otherwise a new entity is
                    // created.
                    if (destination == null)
                        destination = new EntityCache.Entities.Accounting.Resid();


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.GuidVahed = source.GuidVahed;
                    destination.State = source.State;
                    destination.Price = source.Price;
                    destination.Qt = source.Qt;
                    destination.Beyane = source.Beyane;
                    destination.Mandeh = source.Mandeh;
                    // The product Guid is read through GetPrdGuid rather than copied from a
                    // property like the other fields.
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.PrdModel = source.PrdModel;
                    destination.PrdColor = source.PrdColor;
                    destination.PrdSerial = source.PrdSerial;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Problems = source.Problems;
                    destination.Darkhast = source.Darkhast;
                    destination.ReceptionGuid = source.ReceptionGuid;
                }
                catch (Exception ex)
                {
                    // A failure mid-copy is logged, and the partly filled destination is still
                    // returned.
                    ex.StartLog();
                }
                return destination;
            }

            public async Task<ResidBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Resid source, ResidBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new ResidBusiness(contextGuid);
                    // ContextGuid is set even on a supplied destination, so the result belongs to
                    // the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ID2 = source.ID2;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    // The unit, product and account Guids are set through awaited methods on the
                    // business object instead of plain assignment. The product and account calls
                    // pass EnSystem.First.
                    await destination.SetGuidVahedAsync(source.GuidVahed);
                    destination.State = source.State;
                    destination.Price = source.Price;
                    destination.Qt = source.Qt;
                    destination.Beyane = source.Beyane;
                    destination.Mandeh = source.Mandeh;
                    await destination.SetPrdGuidAsync(source.PrdGuid, EnSystem.First);
                    destination.PrdModel = source.PrdModel;
                    destination.PrdColor = source.PrdColor;
                    destination.PrdSerial = source.PrdSerial;
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.First);
                    destination.Problems = source.Problems;
                    destination.Darkhast = source.Darkhast;
                    destination.ReceptionGuid = source.ReceptionGuid;
                }
                catch (Exception ex)
                {
                    // Errors are logged, and the object as far as it was filled is returned.
                    ex.StartLog();
                }
                return destination;
            }

            public Task<List<EntityCache.Entities.Accounting.Resid>> MapListAsync(string contextGuid, IEnumerable<ResidBusiness> source, List<EntityCache.Entities.Accounting.Resid> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ResidBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Accounting.Resid> source, List<ResidBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<long> GetNextId2Async(CancellationToken token, string tranName = null) => GetNextId2Async(tranName);
        /// <summary>
        /// Returns the first receipt carrying this ID2. The result is null when none match or when
        /// the lookup failed and returned null.
        /// </summary>
        public async Task<ResidBusiness> GetAsync(long Id2, CancellationToken token, string tranName) => (await GetResidsById2Async(Id2, tranName))?.FirstOrDefault();

        /// <summary>
        /// The receipt whose invoice (FactorGuid) is the given order, or null.
        /// </summary>
        public async Task<ResidBusiness> GetByOrderGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Takes the first row whose FactorGuid matches. With several matches, which row comes
            // back depends on the database's row order.
            var row = await asyncConnection.Table<EntityCache.Entities.Accounting.Resid>().FirstOrDefaultAsync(p => p.FactorGuid == guid);
            // A missing row is returned as null without calling the mapper.
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }



        /// <summary>
        /// The receipt made for the given reception, or null.
        /// </summary>
        public async Task<ResidBusiness> GetByReceptionGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Same lookup as by order, but on ReceptionGuid.
            var row = await asyncConnection.Table<EntityCache.Entities.Accounting.Resid>().FirstOrDefaultAsync(p => p.ReceptionGuid == guid);
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// Non-empty texts of the model, colour, serial, problems and request of every receipt, in
        /// that order, as input suggestions; null when there is no receipt.
        /// </summary>
        public async Task<List<string>> GetSuggestionListAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The whole receipt table is loaded; the text extraction happens in memory.
            var rows = await asyncConnection.Table<EntityCache.Entities.Accounting.Resid>().ToListAsync();
            // An empty table gives null rather than an empty list, so callers must handle null.
            if (rows.Count == 0)
                return null;
            var ret = new List<string>();
            // Columns are taken one after another, so all models come first, then all colours, and
            // so on. For rows with models "A", "B" and colours "", "Red", the list starts "A",
            // "B", "Red". Duplicates are kept.
            foreach (var column in new Func<EntityCache.Entities.Accounting.Resid, string>[] { q => q.PrdModel, q => q.PrdColor, q => q.PrdSerial, q => q.Problems, q => q.Darkhast })
                ret.AddRange(rows.Select(column).Where(q => !string.IsNullOrEmpty(q)));
            return ret;
        }


        /// <summary>
        /// Compact receipt rows dated between the filter's dates, of the product group and states
        /// given (empty or null values do not filter), with product, unit and account names.
        /// Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(PacketParser.Filters.ResidFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                var query = asyncConnection.Table<EntityCache.Entities.Accounting.Resid>();
                // Date bounds are copied into locals and applied in the SQL query, so only rows in
                // range are loaded. A null bound leaves that side open.
                if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.DateM >= d1); }
                if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.DateM <= d2); }
                // Rows come back sorted by DateM, and later in-memory filters keep that order.
                var rows = await query.OrderBy(q => q.DateM).ToListAsync();
                // Status filtering runs in memory on the int value of State. A null or empty
                // SelectedStatus keeps every row.
                if (filter?.SelectedStatus?.Count > 0)
                    rows = rows.Where(q => filter.SelectedStatus.Contains((int)q.State)).ToList();
                // Products, units and accounts are loaded in full and keyed by Guid for lookups
                // per row. A duplicate Guid makes ToDictionary throw, which the catch turns into
                // null.
                var products = (await asyncConnection.Table<EntityCache.Entities.Product>().ToListAsync()).ToDictionary(q => q.Guid);
                var units = (await asyncConnection.Table<EntityCache.Entities.ProductVahed>().ToListAsync()).ToDictionary(q => q.Guid);
                var tafsils = (await asyncConnection.Table<EntityCache.Entities.Accounting.Tafsil>().ToListAsync()).ToDictionary(q => q.Guid);
                var ret = new List<ResidCompactBusiness>();
                foreach (var q in rows)
                {
                    EntityCache.Entities.Product prd = null;
                    // A receipt with no product, or with a product Guid that is not found, leaves
                    // prd null.
                    if (q.PrdGuid != null) products.TryGetValue(q.PrdGuid.Value, out prd);
                    // With a group filter set, a row whose product is missing compares null
                    // against the group and is skipped, as are rows from other groups.
                    if (filter?.GroupGuid != null && prd?.GuidGroup != filter.GroupGuid) continue;
                    EntityCache.Entities.ProductVahed unit = null;
                    if (q.GuidVahed != null) units.TryGetValue(q.GuidVahed.Value, out unit);
                    EntityCache.Entities.Accounting.Tafsil tafsil = null;
                    if (q.TafsilGuid != null) tafsils.TryGetValue(q.TafsilGuid.Value, out tafsil);
                    // A missing lookup gives a null name, and a null Guid becomes Guid.Empty.
                    // StatusId and StateDisplay both come from State, while Status copies the
                    // row's separate Status field.
                    ret.Add(new ResidCompactBusiness(ContextGuid)
                    {
                        Guid = q.Guid, Modified = q.Modified, ID2 = q.ID2, Status = q.Status, DateM = q.DateM, Date1 = q.Date1, Date2 = q.Date2,
                        Description = q.Description, ProductGuid = q.PrdGuid ?? Guid.Empty, PrdName = prd?.Name, PrdGroupGuid = prd?.GuidGroup ?? Guid.Empty,
                        GuidVahed = q.GuidVahed ?? Guid.Empty, VahedName = unit?.Name, Price = q.Price, Qt = q.Qt, Beyane = q.Beyane, Mandeh = q.Mandeh,
                        PrdModel = q.PrdModel, PrdColor = q.PrdColor, PrdSerial = q.PrdSerial, TafsilGuid = q.TafsilGuid ?? Guid.Empty, TafsilName = tafsil?.Name,
                        Problems = q.Problems, Darkhast = q.Darkhast, StateDisplay = PacketParser.UtilitiesExtensions.GetDisplay(q.State),
                        StatusId = (short)q.State, ReceptionGuid = q.ReceptionGuid, OrderGuid = q.FactorGuid
                    });
                }
                // The result is an empty list when no row passes the filters.
                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // Any failure in loading or building the rows is logged and gives null.
                return null;
            }
        }
    }
}
