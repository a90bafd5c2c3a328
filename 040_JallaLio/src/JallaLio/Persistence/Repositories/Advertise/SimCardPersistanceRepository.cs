/*
 * Stores and reads SIM card records along two data paths. Some methods use the typed context from
 * dbContext.GetContextAsync(tranName); others open their own SqlConnection from
 * dbContext.ConnectionString and call stored procedures. The context-based reads dispose the
 * context themselves only when tranName is empty, so a named transaction keeps its shared context
 * alive across calls. Entities and SimCardBusiness objects are converted by one nested mapper
 * instance, and stored-procedure rows are turned into business objects by LoadData. Errors are
 * logged and either rethrown or, for the save and bulk-update methods, collected into a
 * ReturnedSaveFuncInfo.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core;
using EntityCache.Core.Repository.Advertise;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Repository for SIM card rows. It combines the generic base repository, which is given the
    /// ContextHolder, with the ISimCardRepository queries implemented below.
    /// </summary>
    internal class SimCardPersistanceRepository : PersistenceRepository<SimCardBusiness, JallaLio.Entities.Advertise.SimCard>, ISimCardRepository
    {
        #region Properies

        /// <summary>
        /// A single mapper instance serves both MapFromDatabase and MapToDatabase. Dispose sets it
        /// to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region HasStatus

        /// <summary>
        /// Reported to the base repository as true, because the SimCard rows carry a Status column,
        /// which DeleteCountAsync filters on.
        /// </summary>
        public override bool HasStatus => true;

        #endregion

        #region HasModifiedColumn

        /// <summary>
        /// Reported to the base repository as true, because the rows carry a Modified column, which
        /// the mapper and LoadData both copy.
        /// </summary>
        public override bool HasModified => true;

        #endregion

        #region Constructors

        /// <summary>
        /// The ContextHolder passed to base supplies both the dbContext used for context-based
        /// queries and the ConnectionString used for raw ADO.NET calls.
        /// </summary>
        internal SimCardPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region GetNextNumberAsync

        /// <summary>
        /// Asks the stored procedure Pr_SimCard_Select_NextNumber for a SIM card number to use
        /// under the daily, monthly and per-IP limits passed in, with one value of each limit for
        /// each of the two ad targets. The procedure makes the choice; this method only forwards
        /// the limits and reads back the first column.
        /// </summary>
        public async Task<long> GetNextNumberAsync(short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP, short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName)
        {
            // Stays 0 when the procedure returns no row, so callers receive 0 rather than an
            // exception in that case.
            long ret = 0;

            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // A dedicated connection is used instead of the context, so this call takes no
                // part in any transaction named by tranName.
                using (SqlConnection cn = new SqlConnection(dbContext.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("Pr_SimCard_Select_NextNumber", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Type", advType);
                    cmd.Parameters.AddWithValue("@MaxDailyCountDivar", maxDailyCountDivar);
                    cmd.Parameters.AddWithValue("@MaxDailyCountSheypoor", maxDailyCountSheypoor);
                    // A null IP is sent as an empty string, so the procedure always receives a
                    // value for @IP.
                    cmd.Parameters.AddWithValue("@IP", IP ?? "");
                    cmd.Parameters.AddWithValue("@MaxMountlyCountDivar", maxMountlyCountDivar);
                    cmd.Parameters.AddWithValue("@MaxMountlyCountSheypoor", maxMountlyCountSheypoor);
                    cmd.Parameters.AddWithValue("@MaxAdvCountInIPInDayDivar", maxAdvCountInIpInDayDivar);
                    cmd.Parameters.AddWithValue("@MaxAdvCountInIPInDaySheypoor", maxAdvCountInIpInDaySheypoor);
                    // The token cancels only the open attempt, after 60000 ms (60 seconds). The
                    // command itself runs with no token.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                        {
                            // The first column is converted through its string form with
                            // ParseToLong, so any numeric column type is accepted. For example, a
                            // value of 9121234567 comes back as that long.
                            ret = PacketParser.Utilities.ParseToLong(dr[0].ToString());
                        }
                        dr.Close();
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown, so callers see the original
                // exception.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region GetSimCardsForSendAdvAsync

        /// <summary>
        /// Returns the numbers that the stored procedure Pr_SimCard_SelectAll_ForSendAdv selects,
        /// one per row, in the order the procedure returns them.
        /// </summary>
        public async Task<List<long>> GetSimCardsForSendAdvAsync(string tranName)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            using SqlConnection connection = new SqlConnection(dbContext.ConnectionString);
            // The finally block below closes the connection on the exception path as well, since
            // the explicit Close only runs on success.
            try
            {
                using (SqlCommand cmd = new SqlCommand("Pr_SimCard_SelectAll_ForSendAdv", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    await connection.OpenAsync();
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    List<long> list = new List<long>();
                    while (await dr.ReadAsync())
                    {
                        // This is a direct cast, so the first column must come back as a 64-bit
                        // integer. A NULL or a narrower integer type raises InvalidCastException,
                        // which is logged and rethrown.
                        list.Add((long)dr[0]);
                    }
                    dr.Close();
                    connection.Close();
                    return list;

                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Guards against a second close after the success path has already closed the
                // connection.
                if (connection.State == System.Data.ConnectionState.Open)
                    connection.Close();
            }
        }

        #endregion

        #region GetOwnerNameAsync
        /// <summary>
        /// Returns the owner name that Pr_SimCard_Select_OwnerName yields for a SIM card number,
        /// taken as the string form of the first column of the first row.
        /// </summary>
        public async Task<string> GetOwnerNameAsync(long simCardNumber, string tranName)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                using (var connection = new SqlConnection(dbContext.ConnectionString))
                {
                    using (var command = new SqlCommand("Pr_SimCard_Select_OwnerName", connection))
                    {
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        // The parameter is given without the @ prefix. SqlClient accepts either
                        // form for stored procedure parameters.
                        command.Parameters.AddWithValue("Number", simCardNumber);

                        await connection.OpenAsync();

                        using (var reader = await command.ExecuteReaderAsync())
                        {
                            await reader.ReadAsync();

                            // A DBNull value becomes an empty string through ToString.
                            var ret = reader[0].ToString();
                            reader.Close();
                            connection.Close();

                            return ret;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region SaveAsync

        /// <summary>
        /// Maps each business object to an entity and adds or updates it in the context, keyed by
        /// Guid. Each per-item result and any caught exception are gathered into the returned
        /// ReturnedSaveFuncInfo instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst, short tryCount, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();

            try
            {
                // The context is fetched before the empty-list check and is not disposed here, so
                // its lifetime follows tranName and the holder.
                var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
                // A null or empty list returns a fresh result with nothing recorded, and no
                // database work is done.
                if (lst == null || !lst.Any())
                {
                    return ret;
                }
                // Mapping goes through MapperUtilities with this repository's mapper, and produces
                // one entity per business object.
                List<JallaLio.Entities.Advertise.SimCard> lstd = await MapToDatabase.MapListAsync(ContextGuid, lst);

                foreach (var item in lstd)
                {
                    // New records arrive with Guid.Empty. They get a fresh Guid before saving,
                    // because AddOrUpdateAsync uses the Guid as the key that decides between
                    // insert and update.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }

                    ret.AddReturnedValue(await db.AddOrUpdateAsync(item, item.Guid));
                }


            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown rather than recorded, so an aborting thread is
                // not turned into a normal failed-save result.
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Any other failure is stored in the result, so callers must inspect ret to detect
                // errors. Items saved before the failure keep their recorded results.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        #region GetAsync

        /// <summary>
        /// Loads the first entity whose Number matches and maps it to a business object. When
        /// nothing matches, FirstOrDefault yields null and the mapper turns that into a null
        /// result.
        /// </summary>
        public async Task<SimCardBusiness> GetAsync(long number, string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // FirstOrDefault runs synchronously against the context, although the method
                // itself is async.
                JallaLio.Entities.Advertise.SimCard ret = db.SimCards.FirstOrDefault(p => p.Number == number);
                return await MapFromDatabase.MapAsync(ContextGuid, ret);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. With a name, it
                // is left open for the other calls that share that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        #endregion

        #region CheckNumberAsync

        /// <summary>
        /// Returns true when no other record uses the number. The record's own Guid is excluded
        /// from the search, so re-saving a record does not conflict with itself. For example, if 5
        /// is stored under Guid A, then checking (5, A) gives true and checking (5, B) gives false.
        /// </summary>
        public async Task<bool> CheckNumberAsync(long number, Guid guid, string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                JallaLio.Entities.Advertise.SimCard ret = db.SimCards.FirstOrDefault(p => p.Number == number && p.Guid != guid);
                return ret == null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        #endregion

        #region CheckUserNameAsync

        /// <summary>
        /// Uniqueness check for UserName, working like CheckNumberAsync: true when no record other
        /// than the one with the given Guid has this user name.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(string username, Guid guid, string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                JallaLio.Entities.Advertise.SimCard ret = db.SimCards.FirstOrDefault(p => p.UserName == username && p.Guid != guid);
                return ret == null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        #endregion

        #region GetAllSpecialAsync

        /// <summary>
        /// Returns every entity matching the optional filter, mapped to business objects. A null
        /// filter returns all rows.
        /// </summary>
        public async Task<List<SimCardBusiness>> GetAllSpecialAsync(Expression<Func<ISimCard, bool>> where, string tranName)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                IQueryable<JallaLio.Entities.Advertise.SimCard> tmp = db.SimCards;
                if (where != null)
                {
                    // The filter is typed against the ISimCard interface, so Where produces an
                    // interface-typed query, which is cast back to the entity query type before it
                    // is materialized.
                    tmp = (IQueryable<JallaLio.Entities.Advertise.SimCard>)tmp.Where(where);
                }
                // ToList executes the query synchronously at this point.
                List<JallaLio.Entities.Advertise.SimCard> tbl = tmp?.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, tbl);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        #endregion

        #region GetAllAsync
        /// <summary>
        /// Returns all SIM cards from sp_SimCard_SelectAll, optionally limited to one owner. Each
        /// row is built by LoadData, so this path also fills OwnerName and the token flags, which
        /// the mapper does not copy.
        /// </summary>
        public async Task<IEnumerable<SimCardBusiness>> GetAllAsync(Guid? ownerGuid, string tranName)
        {
            using (var connection = new SqlConnection(dbContext.ConnectionString))
            {
                using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
                var list = new List<SimCardBusiness>();
                try
                {
                    // Guid.Empty and null are treated the same way, so an empty Guid never reaches
                    // the procedure as a real owner id.
                    if (ownerGuid == Guid.Empty)
                    {
                        ownerGuid = null;
                    }

                    // The command is created on the outer connection, which the using block
                    // disposes after the finally block has run.
                    var command = new SqlCommand("sp_SimCard_SelectAll", connection) { CommandType = CommandType.StoredProcedure };
                    command.Parameters.AddWithValue("@ownerGuid", ownerGuid);

                    await connection.OpenAsync();

                    using (var dr = await command.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // LoadData reads columns by name, so the procedure's result set must
                            // contain every column LoadData looks up.
                            list.Add(LoadData(dr));
                        }
                        dr.Close();
                        connection.Close();

                        return list;
                    }

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                        connection.Close();
                }
            }
        }
        #endregion

        #region DeleteCount
        /// <summary>
        /// تعدادی که حذف شده
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteCountAsync(string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                // Both conditions are translated into a single synchronous count query on the
                // context.
                int ret = db.SimCards.Where(q => q.Guid != System.Guid.Empty).Count(q => q.Status == false);
                return ret;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
        #endregion

        #region UpdateAllSheypoorBlocks

        /// <summary>
        /// Sets the Sheypoor block flag on every SIM card to the given state through
        /// sp_Simcard_UpdateAllSheypoorBlock. Failures are returned in the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAllSheypoorBlocks(bool state,
                                                  short tryCount, string tranName)
        {
            // A transaction name is required, and its absence is rejected before any database work
            // begins.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            // The context is obtained here, but the command below runs on its own connection built
            // from ConnectionString and does not use this context.
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();


            using (var connection = new SqlConnection(dbContext.ConnectionString))
            {
                try
                {
                    var command = new SqlCommand("sp_Simcard_UpdateAllSheypoorBlock", connection)
                    { CommandType = System.Data.CommandType.StoredProcedure };

                    command.Parameters.AddWithValue("@state", state);
                    // This is a synchronous open, unlike the asynchronous opens in the other
                    // stored-procedure methods.
                    connection.Open();
                    await command.ExecuteNonQueryAsync();

                    connection.Close();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    // The error is recorded in ret and the method returns normally, so callers
                    // must check the result for failures.
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                        connection.Close();
                }
            }
            return ret;
        }

        #endregion

        #region LoadData

        /// <summary>
        /// Builds a business object from the current reader row. Each column is assigned only when
        /// it is not DBNull, so null columns keep the defaults of a new SimCardBusiness. A column
        /// missing from the result set makes the indexer throw, which is logged and rethrown.
        /// </summary>
        private SimCardBusiness LoadData(SqlDataReader dr)
        {
            SimCardBusiness ret = new SimCardBusiness(ContextGuid);
            try
            {
                if (dr["Number"] != DBNull.Value)
                {
                    // This and the other direct casts require the SQL column types to match
                    // exactly, for example bigint for Number and int for UseCount. Otherwise
                    // InvalidCastException is raised.
                    ret.Number = (long)dr["Number"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    ret.Modified = (System.DateTime)dr["Modified"];
                }
                if (dr["OwnerGuid"] != DBNull.Value)
                {
                    ret.OwnerGuid = (System.Guid)dr["OwnerGuid"];
                }
                if (dr["UseCount"] != DBNull.Value)
                {
                    ret.UseCount = (int)dr["UseCount"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    ret.Status = (bool)dr["Status"];
                }
                if (dr["Guid"] != DBNull.Value)
                {
                    ret.Guid = (System.Guid)dr["Guid"];
                }
                if (dr["Operator"] != DBNull.Value)
                {
                    ret.Operator = dr["Operator"].ToString();
                }
                if (dr["SheypoorModified"] != DBNull.Value)
                {
                    ret.SheypoorModified = (DateTime)dr["SheypoorModified"];
                }
                if (dr["DivarModified"] != DBNull.Value)
                {
                    ret.DivarModified = (DateTime)dr["DivarModified"];
                }
                if (dr["NextUseDivar"] != DBNull.Value)
                {
                    ret.NextUseDivar = (DateTime)dr["NextUseDivar"];
                }
                if (dr["NextUseSheypoor"] != DBNull.Value)
                {
                    ret.NextUseSheypoor = (DateTime)dr["NextUseSheypoor"];
                }
                if (dr["UserName"] != DBNull.Value)
                {
                    ret.UserName = dr["UserName"].ToString();
                }
                if (dr["isSheypoorBlocked"] != DBNull.Value)
                {
                    ret.isSheypoorBlocked = (bool)dr["isSheypoorBlocked"];
                }
                if (dr["isSendDivarAdv"] != DBNull.Value)
                {
                    ret.isSendDivarAdv = (bool)dr["isSendDivarAdv"];
                }
                if (dr["isSendSheypoorAdv"] != DBNull.Value)
                {
                    ret.isSendSheypoorAdv = (bool)dr["isSendSheypoorAdv"];
                }
                if (dr["HasSheyPoorToken"] != DBNull.Value)
                {
                    var t = dr["HasSheyPoorToken"];
                    // The three token flags are read through their string form and ParseToBoolean
                    // rather than with a direct bool cast, so a non-bit column type is still
                    // accepted.
                    ret.HasSheypoorToken = PacketParser.Utilities.ParseToBoolean(t.ToString());
                }
                if (dr["HasDivarToken"] != DBNull.Value)
                {
                    var t = dr["HasDivarToken"];
                    ret.HasDivarToken = PacketParser.Utilities.ParseToBoolean(t.ToString());
                }
                if (dr["HasDivarChatToken"] != DBNull.Value)
                {
                    var t = dr["HasDivarChatToken"];
                    ret.HasDivarChatToken = PacketParser.Utilities.ParseToBoolean(t.ToString());
                }
                if (dr["OwnerName"] != DBNull.Value)
                {
                    // OwnerName, like the token flags above, is populated only through this reader
                    // path.
                    ret.OwnerName = dr["OwnerName"].ToString();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return ret;
        }
        #endregion

        #region IsDisposed
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Clears the mapper and then lets the base class release its resources. Any error is
        /// logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region MapService
        /// <summary>
        /// Both mapping directions return the same nested mapper instance. This property becomes
        /// null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Advertise.SimCard, SimCardBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<SimCardBusiness, JallaLio.Entities.Advertise.SimCard> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        /// <summary>
        /// The repository supports only asynchronous mapping, so asking for a synchronous mapper
        /// always throws.
        /// </summary>
        public override IItemMapper<JallaLio.Entities.Advertise.SimCard, SimCardBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// A two-way mapper between the business object and the entity. Both MapAsync overloads
        /// finish synchronously and return already-completed tasks.
        /// </summary>
        private class mapper : IItemAsyncMapper<SimCardBusiness, JallaLio.Entities.Advertise.SimCard>,
                                      IItemAsyncMapper<JallaLio.Entities.Advertise.SimCard, SimCardBusiness>
        {
            /// <summary>
            /// Copies 15 fields onto the entity, reusing destination when one is given and creating
            /// one otherwise. A null source yields null. OwnerName and the token flags are not part
            /// of this copy.
            /// </summary>
            public Task<JallaLio.Entities.Advertise.SimCard> MapAsync(string contextGuid, SimCardBusiness source, JallaLio.Entities.Advertise.SimCard destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new JallaLio.Entities.Advertise.SimCard();
                    }
                    destination.SheypoorModified = source.SheypoorModified;
                    destination.NextUseDivar = source.NextUseDivar;
                    destination.NextUseSheypoor = source.NextUseSheypoor;
                    destination.isSheypoorBlocked = source.isSheypoorBlocked;
                    destination.isSendDivarAdv = source.isSendDivarAdv;
                    destination.isSendSheypoorAdv = source.isSendSheypoorAdv;
                    destination.Number = source.Number;
                    destination.OwnerGuid = source.OwnerGuid;
                    destination.UseCount = source.UseCount;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DivarModified = source.DivarModified;
                    destination.Operator = source.Operator;
                    destination.UserName = source.UserName;


                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// The reverse copy of the same 15 fields. It also stamps the given contextGuid on the
            /// destination, including a destination passed in by the caller.
            /// </summary>
            public Task<SimCardBusiness> MapAsync(string contextGuid, JallaLio.Entities.Advertise.SimCard source, SimCardBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new SimCardBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.SheypoorModified = source.SheypoorModified;
                    destination.NextUseDivar = source.NextUseDivar;
                    destination.NextUseSheypoor = source.NextUseSheypoor;
                    destination.isSheypoorBlocked = source.isSheypoorBlocked;
                    destination.isSendDivarAdv = source.isSendDivarAdv;
                    destination.isSendSheypoorAdv = source.isSendSheypoorAdv;
                    destination.Number = source.Number;
                    destination.OwnerGuid = source.OwnerGuid;
                    destination.UseCount = source.UseCount;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DivarModified = source.DivarModified;
                    destination.Operator = source.Operator;
                    destination.UserName = source.UserName;


                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates list mapping to MapperUtilities, passing this instance as the per-item
            /// mapper together with the constant 20.
            /// </summary>
            public Task<List<JallaLio.Entities.Advertise.SimCard>> MapListAsync(string contextGuid, IEnumerable<SimCardBusiness> source, List<JallaLio.Entities.Advertise.SimCard> destination = null, string tranName = "", CancellationToken token = default)
            {
                const short dbConcurrenlyCache = 20;
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, dbConcurrenlyCache);
            }

            /// <summary>
            /// Same delegation for the entity-to-business direction, with the same constant.
            /// </summary>
            public Task<List<SimCardBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.Advertise.SimCard> source, List<SimCardBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                const short dbConcurrenlyCache = 20;
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, dbConcurrenlyCache);
            }
        }
        #endregion
    }
}
