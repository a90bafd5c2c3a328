/*
 * Reads and updates Visitor records for the advertising persistence layer. Most methods get an
 * Adv_ModelContext by transaction name and query its Visitors set. The master/slave replacement
 * lookup instead runs a stored procedure over its own SqlConnection and reads a single row into a
 * MasterSlaveAdvReplacementsModel. A nested mapper copies the same eleven Visitor fields in both
 * directions between the entity and VisitorBusiness, and it backs both MapFromDatabase and
 * MapToDatabase. When the read methods get an empty tranName, they dispose their context in a
 * finally block; with a name, the context stays open for that transaction.
 */
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Repository for Visitor entities. It builds on the generic PersistenceRepository and adds the
    /// IVisitorRepository queries.
    /// </summary>
    class VisitorPersistanceRepository : PersistenceRepository<VisitorBusiness, JallaLio.Entities.Advertise.Visitor>,
    IVisitorRepository
    {
        /// <summary>
        /// The same instance serves both mapping directions. Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public VisitorPersistanceRepository(ContextHolder db)
            : base(db)
        {

        }

        /// <summary>
        /// Always true. Visitor has a Status column, which GetAllAsync and DeleteCountAsync filter
        /// on.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Always true. The mapper copies Modified in both directions.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the default token, so this overload cannot be cancelled.
        /// </summary>
        public Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(long simcardNumber, string tranName) => GetMasterSlaveAdvReplacementsAsync(simcardNumber, tranName, default);
        /// <summary>
        /// The query runs on a SqlConnection built from ContextGuid's connection string, not
        /// through the EF context. The context is still fetched here so it can be disposed in the
        /// finally block when tranName is empty.
        /// </summary>
        public async Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(long simcardNumber, string tranName, CancellationToken token)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();

            // Starts as an empty model, so when the procedure returns no rows the caller gets an
            // empty model rather than null.
            MasterSlaveAdvReplacementsModel ret = new MasterSlaveAdvReplacementsModel(ContextGuid);
            try
            {
                using (var cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("Pr_Visitor_Select_MasterAndSlaveAdvReplacements", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                }
                )
                {
                    // The simcard number is the only parameter sent to the procedure.
                    cmd.Parameters.AddWithValue("@Number", simcardNumber);
                    // Opening uses its own 60-second cancellation source, not the caller's token.
                    // The caller's token applies from ExecuteReaderAsync onward.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);

                    using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        // Only the first row is read, and any further rows are ignored.
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            ret = LoadData(ContextGuid, dr);
                        }
                        dr.Close();
                        dr.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // An empty tranName means the context belongs to this call alone, so it is
                // released here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Copies the reader's current row into a new model. A column is assigned only when its
        /// ToString() is non-empty. DBNull.Value.ToString() gives an empty string, so null columns
        /// leave the property at its default.
        /// </summary>
        private static MasterSlaveAdvReplacementsModel LoadData(string contextGuid, SqlDataReader dr)
        {
            var item = new MasterSlaveAdvReplacementsModel(contextGuid);
            try
            {

                // A closed reader yields the empty model with every property left at its default.
                if (dr.IsClosed) return item;
                //Main Entity
                if (!string.IsNullOrEmpty(dr["AdvReplacement1"].ToString()))
                    item.AdvReplacement1 = dr["AdvReplacement1"].ToString();
                if (!string.IsNullOrEmpty(dr["Phone"].ToString()))
                    item.Phone = dr["Phone"].ToString();
                if (!string.IsNullOrEmpty(dr["AdvReplacement2"].ToString()))
                    item.AdvReplacement2 = dr["AdvReplacement2"].ToString();
                // The string check also guards the cast: unboxing DBNull to Guid? would throw an
                // InvalidCastException, so null Guid columns must be skipped.
                if (!string.IsNullOrEmpty(dr["MasterGuid"].ToString()))
                    item.MasterGuid = (Guid?)dr["MasterGuid"];
                if (!string.IsNullOrEmpty(dr["SlaveGuid"].ToString()))
                    item.SlaveGuid = (Guid?)dr["SlaveGuid"];


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return item;
        }


        /// <summary>
        /// Searches visitors by free text and an optional status. Each non-empty search word adds
        /// its own Where clause, so the words are ANDed. For words a and b, a row must contain a in
        /// FullName or Phone, and also contain b in FullName or Phone.
        /// </summary>
        public async Task<List<VisitorBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();

            try
            {
                // A null search gives null words, which skips text filtering entirely.
                var words = search?.FixString()?.SplitString();

                token.ThrowIfCancellationRequested();
                // The query is composed lazily; nothing hits the database until the ToList below.
                IQueryable<JallaLio.Entities.Advertise.Visitor> q = context.Visitors;
                if (words != null && words.Any())
                {
                    foreach (var word in words)
                        if (!string.IsNullOrEmpty(word))
                #pragma warning disable EF1002 // Risk of vulnerability to SQL injection.
                            q = q.Where(p => EF.Functions.Like(p.FullName, $"%{word}%") || EF.Functions.Like(p.Phone, $"%{word}%"));
                #pragma warning restore EF1002 // Risk of vulnerability to SQL injection.
                }
                // A null status returns visitors of both status values.
                if (status.HasValue)
                    q = q.Where(p => p.Status == status.Value);
                // A cancellation seen at this point returns null instead of throwing, so callers
                // must handle a null list.
                if (token.IsCancellationRequested)
                    return null;
                // ToList runs the query synchronously, and the entities are then mapped to
                // VisitorBusiness with this repository's ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid, q.ToList()).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Forwards to the overload below without using tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeEnableStatusAsync(Guid guid, string status, short tryCount, string tranName) => ChangeEnableStatusAsync(guid, status, tranName);
        /// <summary>
        /// Requires a transaction name and throws ArgumentNullException when it is empty. It finds
        /// the first Visitor with the given Guid, sets Enable_Status and marks it with Update.
        /// SaveChanges is not called here, so the change stays in the context held under tranName.
        /// The returned ReturnedSaveFuncInfo is a fresh instance with nothing set on it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeEnableStatusAsync(Guid guid, string status, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                {
                    var res = context.Visitors.FirstOrDefault(x => x.Guid == guid);

                    // A missing Guid raises KeyNotFoundException, which the catch below logs and
                    // rethrows.
                    if (res == null)
                    {
                        throw new KeyNotFoundException(
                            $"Guid({guid}) not found on table Visitor");
                    }

                    res.Enable_Status = status;
                    context.Update(res);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }


        /// <summary>
        /// Forwards without using tryCount.
        /// </summary>
        public Task<int> DeleteCountAsync(short tryCount, string tranName) => DeleteCountAsync(tranName);
        /// <summary>
        /// Counts visitors whose Status is false, excluding rows with an empty Guid. Any error is
        /// logged and 0 is returned, so a result of 0 can also mean failure. This method does not
        /// dispose the context, since a transaction name is always required.
        /// </summary>
        public async Task<int> DeleteCountAsync(string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return context.Visitors
                    .Where(q => q.Guid != Guid.Empty)
                    .Where(q => q.Status == false)
                    .Count();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return 0;
            }

        }

        /// <summary>
        /// Returns all visitors in one department, mapped to VisitorBusiness. The filter runs in
        /// the database, and ToList executes it synchronously before mapping.
        /// </summary>
        public async Task<List<VisitorBusiness>> GetAllAsync(Guid depGuid, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();

            try
            {
                return await MapFromDatabase.MapListAsync(ContextGuid, context.Visitors?.Where(p => p.DepartmentGuid == depGuid)?.ToList());

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Set by Dispose so that repeated calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Idempotent: the flag is set before anything is cleared, so a second call does nothing.
        /// The repository's references to dbContext and the mapper are dropped before base disposal
        /// runs.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                    return;
                this.IsDisposed = true;
                dbContext = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #region Mapper
        /// <summary>
        /// Both directions use the single nested mapper instance held in Mapper.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Advertise.Visitor, VisitorBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VisitorBusiness, JallaLio.Entities.Advertise.Visitor> MapToDatabase => Mapper;

        /// <summary>
        /// Stateless two-way mapper between the Visitor entity and VisitorBusiness. Each direction
        /// copies the same eleven fields.
        /// </summary>
        private class mapper : IItemAsyncMapper<VisitorBusiness, JallaLio.Entities.Advertise.Visitor>,
        IItemAsyncMapper<JallaLio.Entities.Advertise.Visitor, VisitorBusiness>
        {
            /// <summary>
            /// A null source returns null. A supplied destination is overwritten in place;
            /// otherwise a new entity is created. Fields not listed below keep their existing
            /// values on a reused destination.
            /// </summary>
            public Task<JallaLio.Entities.Advertise.Visitor> MapAsync(string contextGuid, VisitorBusiness source, JallaLio.Entities.Advertise.Visitor destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                        if (destination == null)
                        destination = new JallaLio.Entities.Advertise.Visitor();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterCount = source.MasterCount;
                    destination.SlaveCount = source.SlaveCount;
                    destination.IsAgent = source.IsAgent;
                    destination.AdvReplacement = source.AdvReplacement;
                    destination.FullName = source.FullName;
                    destination.Status = source.Status;
                    destination.Enable_Status = source.Enable_Status;
                    destination.Phone = source.Phone;
                    destination.DepartmentGuid = source.DepartmentGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// A null source returns null. ContextGuid is set even on a supplied destination, so a
            /// reused business object takes the caller's context.
            /// </summary>
            public Task<VisitorBusiness> MapAsync(string contextGuid, JallaLio.Entities.Advertise.Visitor source, VisitorBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else
                      if (destination == null)
                        destination = new VisitorBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterCount = source.MasterCount;
                    destination.SlaveCount = source.SlaveCount;
                    destination.IsAgent = source.IsAgent;
                    destination.AdvReplacement = source.AdvReplacement;
                    destination.FullName = source.FullName;
                    destination.Status = source.Status;
                    destination.Enable_Status = source.Enable_Status;
                    destination.Phone = source.Phone;
                    destination.DepartmentGuid = source.DepartmentGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to MapperUtilities.MapListAsync and passes this mapper for the per-item
            /// mapping; the cancellation token is not forwarded.
            /// </summary>
            public Task<List<JallaLio.Entities.Advertise.Visitor>> MapListAsync(string contextGuid, IEnumerable<VisitorBusiness> source, List<JallaLio.Entities.Advertise.Visitor> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                                        this, destination,
                                        tranName, 20);

            }

            /// <summary>
            /// Same delegation as the list mapping above, in the entity-to-business direction; the
            /// token is not forwarded here either.
            /// </summary>
            public Task<List<VisitorBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Advertise.Visitor> source, List<VisitorBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,
                                        this, destination,
                                        tranName, 20);
            }
        }
        #endregion
    }
}
