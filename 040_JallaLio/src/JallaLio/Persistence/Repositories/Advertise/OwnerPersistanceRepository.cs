/*
 * Reads and checks owner records for the advertise store, and converts owners between the database
 * entity and the business object. The two list reads and the single-row read call stored
 * procedures through a data reader. LoadData turns each row into an OwnerBusiness. The count and
 * the name check query the context's Owners set with LINQ instead. Every method gets its context
 * from dbContext by transaction name and disposes it itself only when that name is empty. The
 * nested mapper backs MapFromDatabase and MapToDatabase for the generic base repository.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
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
    /// <summary>
    /// Builds on the generic persistence base, which supplies the dbContext holder and the
    /// ContextGuid used by every method in this class.
    /// </summary>
    internal class OwnerPersistanceRepository :
        PersistenceRepository<OwnerBusiness, JallaLio.Entities.Advertise.Owner>,
        IOwnerRepository
    {
        /// <summary>
        /// One mapper instance serves both conversion directions. Dispose sets it to null, after
        /// which MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public OwnerPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Lists owners, filtered by status when given and by search on the full name when given.
        /// The token is passed on to the procedure. As in the override below, any non-cancellation
        /// error is logged and rethrown.
        /// </summary>
        public async Task<IEnumerable<OwnerBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            // The context is looked up by transaction name. With an empty name it belongs to this
            // call alone and is disposed in the finally block; otherwise it is left open under
            // that transaction name.
            Adv_ModelContext context = (Adv_ModelContext)await dbContext
                .GetContextAsync(tranName, 1000 * 60, "GetAllAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs", (1000 * 60));
            List<OwnerBusiness> ls = new List<OwnerBusiness>();
            try
            {
                try
                {
                    // sp_AdvOwner_SelectAll receives @st only when a status is given. A null
                    // status sends no parameter list at all.
                    List<SqlParameter> ps = null;
                    if (status is not null)
                    {
                        ps = new()
                        {
                            new("@st",status)
                        };
                    }
                    using DbDataReader dr = await context
                        .ExecuteReaderAsync("sp_AdvOwner_SelectAll", ps, tranName, token, CommandType.StoredProcedure, 30, parentMemberName: "GetAllAsync",
                        sourceFilePath: "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    // Each row becomes an OwnerBusiness through LoadData, stamped with this
                    // repository's ContextGuid.
                    while (await dr.ReadAsync(token))
                    {
                        ls.Add(LoadData(dr));
                    }

                    // The reader is closed before the in-memory filter runs and before the finally
                    // block may dispose the context it reads from.
                    dr.Close();
                    // The search runs in memory over the full result, using ordinal,
                    // case-sensitive Contains on Name, a space and Family. For example, "Ali Ka"
                    // matches Name "Ali" with Family "Karimi", but "ali" matches nothing.
                    if (!string.IsNullOrWhiteSpace(search))
                    {
                        ls = ls.Where(x => (x.Name + " " + x.Family).Contains(search)).ToList();
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without logging, so only other failures reach the
                    // log.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // The disposal rule runs on success, failure and cancellation alike.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync(parentMemberName: "GetAllAsync",
                            sourceFilePath: "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    }
                }

                return ls;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Uses the same procedure and status parameter as the search overload, but returns every
        /// row with no name filter.
        /// </summary>
        public override async Task<IEnumerable<OwnerBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "GetAllAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs", (1000 * 60));
            List<OwnerBusiness> ls = new List<OwnerBusiness>();
            try
            {
                try
                {
                    List<SqlParameter> ps = null;
                    if (status is not null)
                    {
                        ps = new()
                        {
                            new("@st",status)
                        };
                    }
                    using DbDataReader dr = await context.ExecuteReaderAsync("sp_AdvOwner_SelectAll", ps, tranName,
                        token, CommandType.StoredProcedure, 30, parentMemberName: "GetAllAsync",
                        sourceFilePath: "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    while (await dr.ReadAsync())
                    {
                        ls.Add(LoadData(dr));
                    }

                    dr.Close();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Errors here are logged and rethrown. Cancellation still propagates.
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAllAsync",
                        "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    }
                }

                return ls;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads one owner by Guid. This returns null when no row matches; any non-cancellation
        /// error is logged and rethrown.
        /// </summary>
        public override async Task<OwnerBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "GetAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(GetAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs", (1000 * 60));
            // Stays null unless the procedure returns a row. If several rows come back, only the
            // first is read.
            OwnerBusiness b = null;
            try 
            {
                try
                {
                    // The Guid is sent as given, so Guid.Empty is passed on like any other value.
                    List<SqlParameter> ps = new() {
                new("@Guid", guid)
            };
                    using DbDataReader dr = await context.ExecuteReaderAsync("sp_AdvOwner_SelectRow", ps, tranName, token, CommandType.StoredProcedure, 30, parentMemberName: "GetAsync",
                    sourceFilePath: "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    if (await dr.ReadAsync())
                    {
                        b = LoadData(dr);
                    }

                    dr.Close();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // The finally block still runs, so the context is disposed on the
                    // error path as well.
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAsync",
                        "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                    }
                }
                return b;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so null columns keep the defaults of a
        /// new OwnerBusiness. A missing column or a failed cast is logged and swallowed, and the
        /// object filled up to that point is returned. For example, a non-boolean Status leaves
        /// Family, Name and both visitor fields unset.
        /// </summary>
        OwnerBusiness LoadData(DbDataReader dr)
        {
            OwnerBusiness o = new(ContextGuid);
            try
            {

                if (dr["Guid"] != DBNull.Value)
                {
                    o.Guid = (Guid)dr["Guid"];
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    o.Modified = (DateTime)dr["Modified"];
                }

                if (dr["Status"] != DBNull.Value)
                {
                    o.Status = (bool)dr["Status"];
                }

                if (dr["Family"] != DBNull.Value)
                {
                    o.Family = dr["Family"].ToString();
                }

                if (dr["Name"] != DBNull.Value)
                {
                    o.Name = dr["Name"].ToString();
                }
                // VisitorName is filled only here from the reader. Neither mapper direction copies
                // it.
                if (dr["VisitorGuid"] != DBNull.Value)
                {
                    o.VisitorGuid = (Guid)dr["VisitorGuid"];
                }
                if (dr["VisitorName"] != DBNull.Value)
                {
                    o.VisitorName = dr["VisitorName"].ToString();
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return o;
        }

        /// <summary>
        /// Counts owners whose Status is false, leaving out rows with Guid.Empty. For example, the
        /// rows (empty, false), (g1, false) and (g2, true) give 1. Unlike the reads, this goes
        /// through the Owners set rather than a procedure.
        /// </summary>
        public async Task<int> DeleteCountAsync(string tranName)
        {
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "DeleteCountAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(DeleteCountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs", (1000 * 60));
            
            try
            {
                return context.Owners.Where(q => q.Guid != Guid.Empty)
                .Where(q => q.Status == false)
                .Count();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // The context is disposed here only when it was obtained without a transaction
                // name, whether the count succeeded or threw.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("DeleteCountAsync",
                        "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                }
            }
        }

        /// <summary>
        /// Returns true when the name is free, meaning no owner other than the one with the given
        /// guid has Name, a space and Family equal to name. Passing an owner's own guid lets it
        /// keep its current name.
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            JallaLio.Model.Adv_ModelContext context = (JallaLio.Model.Adv_ModelContext)await dbContext.GetContextAsync(tranName, 1000 * 60, "CheckNameAsync",
                "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
            using JaegerMonitor j = new JaegerMonitor(nameof(CheckNameAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs", (1000 * 60));
            
            try
            {
                // The comparison is exact equality, so "Ali Karimi" does not match "Ali  Karimi"
                // with two spaces, nor "ali karimi".
                var a = context.Owners
                    .FirstOrDefault(x => x.Name + " " + x.Family == name && x.Guid != guid);
                return a == null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("CheckNameAsync",
                        "SharedAccAdvertiseSqlServerPersistence/Advertise/OwnerPersistanceRepository.cs");
                }
            }
        }

        /// <summary>
        /// Set by the first Dispose call, so later calls return at once without touching the base.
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Both directions resolve to the same nested mapper through its two interface
        /// implementations.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Advertise.Owner, OwnerBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<OwnerBusiness, JallaLio.Entities.Advertise.Owner> MapToDatabase => Mapper;
        public override IItemMapper<JallaLio.Entities.Advertise.Owner, OwnerBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

        /// <summary>
        /// Copies owner fields between the entity and the business object entirely in memory. Both
        /// MapAsync methods finish synchronously and return completed tasks.
        /// </summary>
        private class mapper : IItemAsyncMapper<OwnerBusiness, JallaLio.Entities.Advertise.Owner>,
            IItemAsyncMapper<JallaLio.Entities.Advertise.Owner, OwnerBusiness>
        {
            public Task<JallaLio.Entities.Advertise.Owner> MapAsync(string contextGuid, OwnerBusiness source, JallaLio.Entities.Advertise.Owner destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {

                    // A null source yields a null result, whatever destination was passed.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A passed destination is overwritten field by field and returned; otherwise a
                    // new entity is created.
                    if (destination == null)
                    {
                        destination = new JallaLio.Entities.Advertise.Owner();
                    }

                    // Six fields are copied. ContextGuid and VisitorName are not written to the
                    // entity.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Family = source.Family;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Status = source.Status;

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<OwnerBusiness> MapAsync(
                string contextGuid,
                JallaLio.Entities.Advertise.Owner source, OwnerBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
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
                        destination = new OwnerBusiness(contextGuid);
                    }
                    // ContextGuid is set even on a passed-in destination, so the result always
                    // carries the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Family = source.Family;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<JallaLio.Entities.Advertise.Owner>> MapListAsync(
                string contextGuid, IEnumerable<OwnerBusiness> source, List<JallaLio.Entities.Advertise.Owner> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                // Hands the whole list to the shared helper, together with this mapper and the
                // optional destination list.
                return MapperUtilities.MapListAsync<OwnerBusiness,
                    JallaLio.Entities.Advertise.Owner>(source, contextGuid, this, destination,
                    tranName, 20);
            }

            public Task<List<OwnerBusiness>> MapListAsync(
                string contextGuid, IEnumerable<JallaLio.Entities.Advertise.Owner> source, List<OwnerBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<JallaLio.Entities.Advertise.Owner,
                    OwnerBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        };
    }
}
