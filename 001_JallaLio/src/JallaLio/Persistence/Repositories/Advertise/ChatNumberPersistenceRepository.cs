/*
 * Reads chat number records and converts them between the database row type ChatNumbers and the
 * business type ChatNumberBusiness. CheckNumber and GetAllAsyncBySp get an Entity Framework
 * context from dbContext by transaction name and dispose it themselves only when no name is given.
 * GetAllCities and GetAllCategories skip Entity Framework: they open their own SqlConnection from
 * the connection string and collect the first column of a stored procedure's rows. The nested
 * mapper serves both conversion directions, and Dispose sets it to null. The four query methods
 * run inside a JaegerMonitor and log any exception to WebErrorLog before rethrowing it.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class ChatNumberPersistenceRepository : PersistenceRepository<EntityCache.Business.Advertise.ChatNumberBusiness, ChatNumbers>,
        EntityCache.Core.Repository.Advertise.IChatNumberRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// One instance converts in both directions and is returned by both MapFromDatabase and
        /// MapToDatabase; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public ChatNumberPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        /// <summary>
        /// Returns true when no row has exactly this number, so true means the number is not yet
        /// stored.
        /// </summary>
        public async Task<bool> CheckNumber(string number, string tranName)
        {
            // CheckNumber casts to Adv_ModelContext, as GetAllAsyncBySp does; the cast throws if
            // GetContextAsync returns a context of another type.
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName)
                                            .ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {
                // FirstOrDefault runs synchronously on the context, so the query blocks the
                // calling thread even though the method is async.
                var item = db.ChatNumbers.FirstOrDefault(p => p.Number == number);
                return item == null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context fetched under a transaction name is left open so the caller's
                // transaction can keep using it; only a context fetched without a name is disposed
                // here.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(CheckNumber)).ConfigureAwait(false);
            }
        }

        public async Task<List<EntityCache.Business.Advertise.ChatNumberBusiness>> GetAllAsyncBySp(string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName)
                                             .ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {
                // The stored procedure is run through FromSqlRaw, so its result columns must match
                // the ChatNumbers entity; ToList runs it synchronously.
                var modelList = db.Set<ChatNumbers>().FromSqlRaw("sp_ChatNumbers_SelectAll")?.ToList();
                // Each row becomes a ChatNumberBusiness bound to this repository's ContextGuid.
                return await Mapper.MapListAsync(ContextGuid, modelList);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetAllAsyncBySp)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Passes the default token, so this overload's query cannot be cancelled.
        /// </summary>
        public Task<List<string>> GetAllCities(string tranName) => GetAllCities(tranName, default);
        public async Task<List<string>> GetAllCities(string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<string> names = new List<string>();
                using System.Data.SqlClient.SqlConnection connection = new SqlConnection(dbContext.ConnectionString);
                using var cmd = new System.Data.SqlClient.SqlCommand("sp_ChatNumbers_SelectAllCities", connection)
                {
                    CommandType = CommandType.StoredProcedure,
                };
                await connection.OpenAsync(token).ConfigureAwait(false);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Only the first column is read; DBNull.ToString() gives an empty string, so a
                    // row with a null city adds "" to the list.
                    names.Add(dr[0].ToString());
                }
                // Closes the connection before returning; the using declarations also dispose the
                // reader, command and connection when the method leaves.
                connection.Close();
                return names;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<string>> GetAllCategories(string tranName) => GetAllCategories(tranName, default);
        public async Task<List<string>> GetAllCategories(string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<string> names = new List<string>();
                using SqlConnection cn = new SqlConnection(dbContext.ConnectionString);
                using var cmd = new SqlCommand("sp_ChatNumbers_SelectAllCategories", cn)
                {
                    CommandType = CommandType.StoredProcedure,
                };
                // Opening the connection is cancelled after 60000 ms (60 seconds) by its own
                // token, whatever the caller's token does; executing and reading use the caller's
                // token.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // As in GetAllCities, a null first column adds an empty string.
                    names.Add(dr[0].ToString());
                }
                cn.Close();
                return names;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Lets callers check for disposal; it is never reset once Dispose has run.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls return here, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;
                // The flag is set before base.Dispose runs, so a second call returns early even if
                // base.Dispose threw.
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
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
        /// The same mapper object is returned for both directions because it implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<ChatNumbers, EntityCache.Business.Advertise.ChatNumberBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<EntityCache.Business.Advertise.ChatNumberBusiness, ChatNumbers> MapToDatabase => Mapper;


        /// <summary>
        /// Copies Guid, Modified, Number, DateM, City, Category and IsUsed field by field in each
        /// direction; the work is synchronous and its result is wrapped in an already completed
        /// Task.
        /// </summary>
        class mapper : IItemAsyncMapper<EntityCache.Business.Advertise.ChatNumberBusiness, ChatNumbers>,
            IItemAsyncMapper<ChatNumbers, EntityCache.Business.Advertise.ChatNumberBusiness>

        {
            public Task<ChatNumbers> MapAsync(string contextGuid, EntityCache.Business.Advertise.ChatNumberBusiness source, ChatNumbers destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives null even when a destination was passed, and that
                    // destination is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination that was passed in is overwritten in place and returned;
                    // otherwise a new row object is made.
                    if (destination == null)
                        destination = new ChatNumbers();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.City = source.City;
                    destination.Category = source.Category;
                    destination.IsUsed = source.IsUsed;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<EntityCache.Business.Advertise.ChatNumberBusiness> MapAsync(string contextGuid, ChatNumbers source, EntityCache.Business.Advertise.ChatNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new EntityCache.Business.Advertise.ChatNumberBusiness(contextGuid);

                    // Set even on a reused destination, so an existing business object is rebound
                    // to the context passed here.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.City = source.City;
                    destination.Category = source.Category;
                    destination.IsUsed = source.IsUsed;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<ChatNumbers>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Advertise.ChatNumberBusiness> source, List<ChatNumbers> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities with this mapper as the per-item
                // converter, business objects to rows.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<EntityCache.Business.Advertise.ChatNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<ChatNumbers> source, List<EntityCache.Business.Advertise.ChatNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same as above in the other direction, rows to business objects; GetAllAsyncBySp
                // uses this overload.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
