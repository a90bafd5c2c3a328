/*
 * Loads and saves advertising owner records: rows come from stored procedures, and two LINQ
 * queries run on the same data context. Each data method gets a context for the given transaction
 * name and runs inside a JaegerMonitor scope. It logs and rethrows failures, and disposes the
 * context only when no transaction name was passed, so a named transaction keeps its context for
 * later calls. LoadData turns reader rows into OwnerBusiness objects, and the nested mapper
 * converts between OwnerBusiness and the Owner entity in both directions for the base repository.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;

using PacketParser.Entities;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class OwnerPersistanceRepository : PersistenceRepository<OwnerBusiness, Owner>, IOwnerRepository
    {
        /// <summary>
        /// A single mapper instance serves both mapping directions; Dispose sets it to null, after
        /// which MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public OwnerPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Both flags are true for this entity, which does carry the Status and Modified fields
        /// that LoadData and the mapper copy.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// Loads every row the procedure returns and then filters in memory, so the search never
        /// reaches the database. The text searched is Name, Family and VisitorName joined by
        /// spaces, with null parts becoming empty. For example, Name "Sam" and Family "Lee" give
        /// "Sam Lee ", which matches the search " m l " after trimming, because the match may span
        /// the space.
        /// </summary>
        public async Task<IEnumerable<OwnerBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var dataContext = (Adv_ModelContext)
                await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                List<OwnerBusiness> list = new List<OwnerBusiness>();
                try
                {
                    // When status is null the procedure is called with no @st parameter at all,
                    // rather than with a null value.
                    List<SqlParameter> lst = null;
                    if (status != null)
                        lst = new List<SqlParameter>()
                        {
                            new SqlParameter ("@st",status),
                        };
                    DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_AdvOwner_SelectAll", lst, tranName, token).ConfigureAwait(false);
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        var item = LoadData(dr);
                        // A null, empty or whitespace-only search keeps every row.
                        if (string.IsNullOrWhiteSpace(search) || $"{item.Name} {item.Family} {item.VisitorName}".Contains(search.Trim(), StringComparison.OrdinalIgnoreCase))
                            list.Add(item);
                    }
                    dr.Close();
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // A context fetched for a named transaction belongs to that transaction and is
                    // left open; only a context created just for this call is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dataContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// The same procedure and status handling as the search overload, but every row read is
        /// returned without filtering.
        /// </summary>
        public override async Task<IEnumerable<OwnerBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var dataContext = (Adv_ModelContext)
                await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                List<OwnerBusiness> list = new List<OwnerBusiness>();
                try
                {
                    List<SqlParameter> lst = null;
                    if (status != null)
                        lst = new List<SqlParameter>()
                        {
                            new SqlParameter ("@st",status),
                        };
                    DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_AdvOwner_SelectAll", lst, tranName, token).ConfigureAwait(false);
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        list.Add(LoadData(dr));
                    }
                    dr.Close();
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors other than cancellation are logged here and rethrown.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dataContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// Returns null when the procedure yields no row for the guid.
        /// </summary>
        public override async Task<OwnerBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dataContext = (Adv_ModelContext)
                await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                OwnerBusiness item = null;
                try
                {
                    var lst = new List<SqlParameter>()
                    {
                        new SqlParameter ("@Guid",guid)
                    };
                    DbDataReader dr = await dataContext.ExecuteReaderAsync("sp_AdvOwner_SelectRow", lst, tranName, token).ConfigureAwait(false);
                    // Only the first row is read, even if the procedure returns more.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        item = LoadData(dr);
                    }
                    dr.Close();
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // A failed lookup is logged and rethrown, so it differs from an owner that
                    // does not exist; cancellation is rethrown as well.
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dataContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
                return item;
            }
        }
        /// <summary>
        /// Each column is copied only when it is not DBNull; otherwise the property keeps whatever
        /// the OwnerBusiness constructor gave it. If a cast throws, the error is logged and the
        /// item is returned with only the fields set before the failure.
        /// </summary>
        OwnerBusiness LoadData(DbDataReader dr)
        {
            OwnerBusiness item = new OwnerBusiness(ContextGuid);
            try
            {
                if (dr["Guid"] != DBNull.Value) { item.Guid = (Guid)dr["Guid"]; }
                if (dr["Modified"] != DBNull.Value) { item.Modified = (DateTime)dr["Modified"]; }
                if (dr["Status"] != DBNull.Value) { item.Status = (bool)dr["Status"]; }
                if (dr["Family"] != DBNull.Value) { item.Family = dr["Family"].ToString(); }
                if (dr["Name"] != DBNull.Value) { item.Name = dr["Name"].ToString(); }
                if (dr["VisitorGuid"] != DBNull.Value) { item.VisitorGuid = (Guid)dr["VisitorGuid"]; }
                if (dr["VisitorName"] != DBNull.Value) { item.VisitorName = dr["VisitorName"].ToString(); }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return item;
        }
        public async Task<int> DeleteCountAsync(string tranName)
        {
            Adv_ModelContext dataContext = (Adv_ModelContext)
                await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // Counts inactive owners (Status false) and leaves out any row whose Guid is
                    // Guid.Empty.
                    int tst = dataContext.Owners.Where(q => q.Guid != Guid.Empty)
                    .Where(q => q.Status == false).Count();
                    return tst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dataContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            Adv_ModelContext dataContext = (Adv_ModelContext)
                await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // Returns true when no other owner has Name plus a space plus Family exactly
                    // equal to name. The guid excludes the record being edited: checking "Sam Lee"
                    // with that record's own guid gives true, but another record named "Sam Lee"
                    // gives false. Unlike the search overload, nothing is trimmed or case-folded
                    // here.
                    return dataContext.Owners.FirstOrDefault(x => x.Name + " " + x.Family == name && x.Guid != guid) == null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dataContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once and do not dispose the
        /// base twice.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Both directions return the same mapper object, which implements both interfaces.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<Owner, OwnerBusiness> MapFromDatabase => Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<OwnerBusiness, Owner> MapToDatabase => Mapper;
        class mapper : PacketParser.Mapping.IItemAsyncMapper<OwnerBusiness, Owner>, PacketParser.Mapping.IItemAsyncMapper<Owner, OwnerBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source yields null whatever destination was
            /// passed. A given destination is updated in place, and a new Owner is created only
            /// when none is given. VisitorName and ContextGuid are not copied in this direction.
            /// </summary>
            public Task<Owner> MapAsync(string contextGuid, OwnerBusiness source, Owner destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new Owner();
                    }
                    destination.Guid = source.Guid;
                    // Modified is cast to DateTime for the entity, while the reverse mapping
                    // assigns it directly.
                    destination.Modified = (DateTime)source.Modified;
                    destination.Name = source.Name;
                    destination.Family = source.Family;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Warning: The actual implementation of this method must create the destination object.
            /// The following code implementation makes perfect sense.
            /// <code>
            /// destination ??= new BusinessIdentity(contextGuid);
            /// </code>
            /// This convention won't be maintained going from now on.
            /// </summary>
            public Task<OwnerBusiness> MapAsync(string contextGuid, Owner source, OwnerBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A passed-in destination is reused, but its ContextGuid is still overwritten
                    // with the contextGuid argument on the next line.
                    destination ??= new OwnerBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Family = source.Family;
                    destination.VisitorGuid = source.VisitorGuid;
                    // VisitorName is not copied from the entity, so business objects built here
                    // carry no visitor name, unlike those LoadData fills from reader rows.
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Owner>> MapListAsync(string contextGuid, IEnumerable<OwnerBusiness> source, List<Owner> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping in the business-to-entity direction is handed to MapperUtilities,
                // with this mapper as the item mapper; the cancellation token is not passed on.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Entity-to-business list mapping goes through the same helper, which picks this
            /// direction by the argument types.
            /// </summary>
            public Task<List<OwnerBusiness>> MapListAsync(string contextGuid, IEnumerable<Owner> source, List<OwnerBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
