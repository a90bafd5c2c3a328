/*
 * Reads and updates Visitor rows for the advertising model and converts them between the database
 * entity Visitor and VisitorBusiness through the nested mapper. Each method fetches its EF context
 * with dbContext.GetContextAsync(tranName). When tranName is null or empty the read methods
 * dispose that context themselves; when a name is given, the context is left open for whoever owns
 * that transaction. GetMasterSlaveAdvReplacementsAsync does not query through EF: it calls a
 * stored procedure over its own SqlConnection and fills the result with LoadData. Errors are
 * logged through Serilog and rethrown, except in DeleteCountAsync, which logs them and returns 0.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using JallaLio.Persistence.Bases;
using JallaLio.Persistence.Entities.ContextHolders;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static PacketParser.BusinessLayer;


namespace JallaLio.Persistence.Repositories.Advertise
{
    class VisitorPersistanceRepository : PersistenceRepository<VisitorBusiness, Visitor>, IVisitorRepository
    {
        /// <summary>
        /// One instance serves as both MapFromDatabase and MapToDatabase. Dispose sets it to null,
        /// so both mapper properties return null after disposal.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public VisitorPersistanceRepository(ContextHolder db) : base(db)
        {

        }


        /// <summary>
        /// Both overrides tell the base repository that Visitor carries a Status and a Modified
        /// value, which the mapper copies in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Only the first row returned by the procedure is read. If the procedure returns no rows,
        /// the caller gets an empty model built from ContextGuid. The EF context is fetched here
        /// only so it can be disposed in finally; the query itself runs on a separate SqlConnection
        /// built from the connection string.
        /// </summary>
        public async Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(long simcardNumber, string tranName)
        {
            BaseModelContext _db = await dbContext.GetContextAsync(tranName);
            Adv_ModelContext db = _db as Adv_ModelContext;
            using JaegerMonitor monitor = new();
            try
            {
                var ret = new MasterSlaveAdvReplacementsModel(ContextGuid);
                using SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new SqlCommand("Pr_Visitor_Select_MasterAndSlaveAdvReplacements", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Number", simcardNumber);

                // Opening the connection is cancelled after 60000 ms (60 seconds). The
                // cancellation surfaces as OperationCanceledException and is passed up by the
                // first catch block.
                await cn.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token);
                using var dr = await cmd.ExecuteReaderAsync();
                if (await dr.ReadAsync())
                {
                    ret = LoadData(this.ContextGuid, dr);
                }
                dr.Close();
                return ret;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general catch can log it, so timeouts do not
                // produce error log entries.
                throw;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. With a name,
                // the context belongs to that transaction and must stay open for later calls.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        /// <summary>
        /// Reads the row the reader is currently positioned on, so the caller must already have had
        /// ReadAsync return true. Column names come from nameof on the model's properties, so
        /// renaming a property changes which column is read. A database NULL is DBNull, whose
        /// ToString gives an empty string, so NULL columns leave the model's defaults in place. The
        /// two Guid columns are cast directly; a column holding some other type throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private static MasterSlaveAdvReplacementsModel LoadData(string contextGuid, SqlDataReader dr)
        {
            var item = new MasterSlaveAdvReplacementsModel(contextGuid);
            try
            {
                // A closed reader yields an empty model instead of throwing.
                if (dr.IsClosed)
                    return item;
                if (!string.IsNullOrEmpty(dr[nameof(MasterSlaveAdvReplacementsModel.AdvReplacement1)].ToString()))
                    item.AdvReplacement1 = dr[nameof(MasterSlaveAdvReplacementsModel.AdvReplacement1)].ToString();

                if (!string.IsNullOrEmpty(dr[nameof(MasterSlaveAdvReplacementsModel.Phone)].ToString()))
                    item.Phone = dr[nameof(MasterSlaveAdvReplacementsModel.Phone)].ToString();

                if (!string.IsNullOrEmpty(dr[nameof(MasterSlaveAdvReplacementsModel.AdvReplacement2)].ToString()))
                    item.AdvReplacement2 = dr[nameof(MasterSlaveAdvReplacementsModel.AdvReplacement2)].ToString();

                if (!string.IsNullOrEmpty(dr[nameof(MasterSlaveAdvReplacementsModel.MasterGuid)].ToString()))
                    item.MasterGuid =(Guid)dr[nameof(MasterSlaveAdvReplacementsModel.MasterGuid)];

                if (!string.IsNullOrEmpty(dr[nameof(MasterSlaveAdvReplacementsModel.SlaveGuid)].ToString()))
                    item.SlaveGuid = (Guid)dr[nameof(MasterSlaveAdvReplacementsModel.SlaveGuid)];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }

        /// <summary>
        /// Every non-empty search word must match, and each word may match either FullName or Phone
        /// through SQL LIKE. For example, words "ali" and "0912" keep only rows where "ali" appears
        /// in FullName or Phone and "0912" also appears in FullName or Phone. A null status applies
        /// no status filter. If cancellation is requested at either check, the method returns null
        /// instead of throwing.
        /// </summary>
        public async Task<List<VisitorBusiness>> GetAllAsync(string search, System.Threading.CancellationToken token, bool? status, string tranName)
        {
            BaseModelContext _db = await dbContext.GetContextAsync(tranName);
            Adv_ModelContext db = _db as Adv_ModelContext;
            using JaegerMonitor monitor = new();
            try
            {
                IQueryable<Visitor> q = db.Visitors;
                var words = search?.FixString()?.SplitString();
                if (token.IsCancellationRequested) return null;
                if (words?.Any() == true)
                {
                    foreach (var word in words)
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            // The foreach variable is fresh on each iteration, so each added Where
                            // captures its own word rather than the last one.
                            q = q.Where(p => EF.Functions.Like(p.FullName, $"%{word}%") || EF.Functions.Like(p.Phone, $"%{word}%"));
                        }
                    }
                }
                if (status.HasValue)
                    q = q.Where(p => p.Status == status.Value);

                if (token.IsCancellationRequested) return null;
                // The query runs synchronously at ToList before the mapping step.
                return (await MapFromDatabase.MapListAsync(ContextGuid, q.ToList())) as List<VisitorBusiness>;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        /// <summary>
        /// Requires a transaction name. The method loads the visitor by Guid, sets Enable_Status
        /// and marks the entity as updated. It never calls SaveChanges, so the change reaches the
        /// database only when the transaction's context is saved. The returned ReturnedSaveFuncInfo
        /// is a new object that is not filled in here. An unknown Guid throws KeyNotFoundException,
        /// which is logged and rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeEnableStatusAsync(Guid guid, string status, short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var db = await dbContext.GetContextAsync(tranName) as Adv_ModelContext;
                Visitor? orginal = db.Visitors.FirstOrDefault(x => x.Guid == guid);
                if (orginal == null)
                    throw new KeyNotFoundException($"Guid({guid}) not found on table Visitor");

                orginal.Enable_Status = status;
                db.Update(orginal);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Only counts rows with a non-empty Guid and Status false; it deletes nothing. On any
        /// error it returns 0, so a caller cannot tell a failure from an empty result. The context
        /// is not disposed here because a transaction name is always required.
        /// </summary>
        public async Task<int> DeleteCountAsync(short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new();
            var db = await dbContext.GetContextAsync(tranName) as Adv_ModelContext;
            try
            {
                var sample = db.Visitors.Where(q => q.Guid != Guid.Empty).Where(q => q.Status == false).Count();
                return sample;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }
        /// <summary>
        /// Returns the visitors whose DepartmentGuid equals depGuid, mapped to business objects; if
        /// no row matches, an empty list is mapped.
        /// </summary>
        public async Task<List<VisitorBusiness>> GetAllAsync(Guid depGuid, string tranName)
        {
            BaseModelContext _db = await dbContext.GetContextAsync(tranName);
            Adv_ModelContext db = _db as Adv_ModelContext;
            using JaegerMonitor monitor = new();
            try
            {
                var visitors = db.Visitors?.Where(p => p.DepartmentGuid == depGuid).ToList();
                return await MapFromDatabase.MapListAsync(this.ContextGuid, visitors);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Guards Dispose: a second call returns early, so base.Dispose runs only once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Clears the context holder and the mapper before base.Dispose. After this, any
                // repository method that touches dbContext or the mapper properties fails.
                dbContext = null;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public override IItemAsyncMapper<Visitor, VisitorBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VisitorBusiness, Visitor> MapToDatabase => Mapper;
        /// <summary>
        /// Reading this property throws NotImplementedException, so callers must use the async
        /// MapFromDatabase instead.
        /// </summary>
        public override IItemMapper<Visitor, VisitorBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Maps in both directions by copying the same eleven fields. The business direction also
        /// stamps ContextGuid, so a field added to one side must be added to both MapAsync methods.
        /// </summary>
        class mapper : IItemAsyncMapper<VisitorBusiness, Visitor>, IItemAsyncMapper<Visitor, VisitorBusiness>
        {
            public Task<Visitor> MapAsync(string contextGuid, VisitorBusiness source, Visitor destination = null, string tranName = "",
                System.Threading.CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    // A null source always maps to null, even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is updated in place, which lets an existing entity be
                    // reused; otherwise a new Visitor is created.
                    if (destination == null)
                        destination = new Visitor();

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
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<VisitorBusiness> MapAsync(string contextGuid, Visitor source, VisitorBusiness destination = null, string tranName = "",
                System.Threading.CancellationToken token = default)
            {
                using JaegerMonitor monitor = new();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                            destination = new VisitorBusiness(contextGuid);

                    // Set again after construction so that a destination supplied by the caller
                    // also gets the current context.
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
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// List conversion is handed to MapperUtilities.MapListAsync, with this mapper
            /// converting each item.
            /// </summary>
            public Task<List<Visitor>> MapListAsync(string contextGuid, IEnumerable<VisitorBusiness> source, List<Visitor> destination = null, string tranName = "",
                System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<VisitorBusiness>> MapListAsync(string contextGuid, IEnumerable<Visitor> source, List<VisitorBusiness> destination = null, string tranName = "",
                System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
