/*
 * Reads and checks chat number records, and converts between the database entity and the business
 * object through one nested mapper that works in both directions. The entity-context methods get
 * their context by transaction name, and dispose it only when no name was given, so a named
 * transaction keeps its context open for later calls. The city and category lists skip the context
 * and run stored procedures on a new SQL connection built from the holder's connection string.
 * Every failure is logged and then rethrown unchanged.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal class ChatNumberPersistenceRepository : PersistenceRepository<ChatNumberBusiness, ChatNumbers>, IChatNumberRepository
    {
        #region Cinstructor
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public ChatNumberPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion
        /// <summary>
        /// Returns true when no row has exactly this number, so the number is still free; if a row
        /// with "100" exists, CheckNumber("100", ...) returns false.
        /// </summary>
        public async Task<bool> CheckNumber(string number, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                // The query runs synchronously and stops at the first match, so duplicate numbers
                // in the table do not change the result.
                var chatNumbers = context.ChatNumbers.FirstOrDefault(p => p.Number == number);
                return chatNumbers == null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A null or empty transaction name means this call created its own context and
                // must release it; with a name, the context belongs to the caller's transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        public async Task<List<ChatNumberBusiness>> GetAllAsyncBySp(string tranName)
        {
            var context = (Adv_ModelContext) await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                // The stored procedure's rows are materialized into entities here, before mapping,
                // so the reader is finished before the async mapping starts.
                var data = context.Set<ChatNumbers>().FromSqlRaw("sp_ChatNumbers_SelectAll")?.ToList();
                // Each mapped business object is stamped with this repository's ContextGuid.
                return await Mapper.MapListAsync(ContextGuid, data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns one string per result row, taken from the first column of the stored procedure's
        /// output.
        /// </summary>
        public async Task<List<string>> GetAllCities(string tranName)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var names = new List<string>();
                using (var connection = new SqlConnection(dbContext.ConnectionString))
                {
                    using (var cmd = new SqlCommand("sp_ChatNumbers_SelectAllCities", connection)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        await connection.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // The value is read by position, so the procedure must return the
                                // city in its first column; a database null becomes an empty
                                // string.
                                names.Add(dr[0].ToString());
                            }
                            connection.Close();
                            return names;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<List<string>> GetAllCategories(string tranName)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var names = new List<string>();
                using (var cn = new SqlConnection(dbContext.ConnectionString))
                {
                    using (var cmd = new SqlCommand("sp_ChatNumbers_SelectAllCategories", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        // The token cancels after 60 * 1000 ms, which is 60 seconds, but it bounds
                        // only the connection opening, not the command or the reading that follow.
                        await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // As with the cities, only the first column of each row is kept.
                                names.Add(dr[0].ToString());
                            }
                            cn.Close();
                            return names;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeated calls return at once because IsDisposed is set before base.Dispose runs, even
        /// if that base call then throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After disposal both MapFromDatabase and MapToDatabase return null, because they
                // read this property.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public override IItemAsyncMapper<ChatNumbers, ChatNumberBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ChatNumberBusiness, ChatNumbers> MapToDatabase => Mapper;
        /// <summary>
        /// Only the async mappers exist, so reading this property always throws.
        /// </summary>
        public override IItemMapper<ChatNumbers, ChatNumberBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// A single class implements both mapping interfaces, and C# picks the overload from the
        /// type of the source argument.
        /// </summary>
        class mapper : IItemAsyncMapper<ChatNumberBusiness, ChatNumbers>, IItemAsyncMapper<ChatNumbers, ChatNumberBusiness>
        {
            public Task<ChatNumbers> MapAsync(string contextGuid, ChatNumberBusiness source,
                ChatNumbers destination = null, string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result rather than an exception, whatever
                    // destination was passed.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A destination that is passed in is updated in place and returned, so callers
                    // can refresh an entity that is already tracked.
                    if (destination == null)
                        destination = new ChatNumbers();

                    // The same seven fields are copied in both directions, so a new column must be
                    // added to both MapAsync methods to survive a round trip.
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
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<ChatNumberBusiness> MapAsync(string contextGuid, ChatNumbers source,
                ChatNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ChatNumberBusiness(contextGuid);

                    // The guid is also assigned here, so a destination passed in from another
                    // context is moved to this one.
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
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<List<ChatNumbers>> MapListAsync(string contextGuid, IEnumerable<ChatNumberBusiness> source, List<ChatNumbers> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // List mapping goes through the MapListAsync extension with this mapper, so each
                // item uses the single-item MapAsync above.
                return source.MapListAsync<ChatNumberBusiness, ChatNumbers>(contextGuid, this, destination, tranName);
            }
            public Task<List<ChatNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<ChatNumbers> source, List<ChatNumberBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<ChatNumbers, ChatNumberBusiness>(contextGuid, this, destination, tranName);
            }
        }
    }
}
