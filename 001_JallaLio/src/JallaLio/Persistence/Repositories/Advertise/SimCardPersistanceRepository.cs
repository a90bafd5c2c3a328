/*
 * Reads and writes SIM card records for the advertising module in two ways: through the Entity
 * Framework context returned by dbContext.GetContextAsync, and through raw SqlClient calls to
 * stored procedures that use the same connection string. EF methods dispose their context only
 * when no transaction name is given, so a named context stays alive across calls that share that
 * name. Stored-procedure rows are built into SimCardBusiness objects by LoadData. EF entities are
 * converted in both directions by the nested mapper. Each public method wraps its work in a
 * JaegerMonitor scope named after itself, passes failures to WebErrorLog, and mostly rethrows
 * them; SaveAsync instead records them in its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Mapping;
using static PacketParser.Utilities;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Repository for SimCard entities exposed as SimCardBusiness objects; the generic base
    /// supplies dbContext and ContextGuid, and this class supplies both mapping directions.
    /// </summary>
    internal class SimCardPersistanceRepository : PersistenceRepository<SimCardBusiness, SimCard>, ISimCardRepository
    {
        #region Properties

        /// <summary>
        /// One mapper instance serves both MapFromDatabase and MapToDatabase; Dispose sets it to
        /// null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Reports to the base repository that SimCard rows carry a Status value, which LoadData
        /// and the mapper both read and copy.
        /// </summary>
        public override bool HasStatus { get => true; }
        /// <summary>
        /// Reports to the base repository that SimCard rows carry a Modified timestamp, which is
        /// copied in both mapping directions.
        /// </summary>
        public override bool HasModified { get => true; }

        internal SimCardPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Convenience overload that forwards every argument unchanged and supplies a default
        /// (non-cancelling) token.
        /// </summary>
        public Task<long> GetNextNumberAsync(short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP, short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName) => GetNextNumberAsync(advType, maxDailyCountDivar, maxDailyCountSheypoor, IP, maxMountlyCountDivar, maxMountlyCountSheypoor, maxAdvCountInIpInDayDivar, maxAdvCountInIpInDaySheypoor, tranName, default);
        /// <summary>
        /// Asks the Pr_SimCard_Select_NextNumber procedure to pick the next SIM card number for an
        /// advert type, passing the daily, monthly and per-IP limits for both sites; the choice
        /// itself is made inside the procedure.
        /// </summary>
        public async Task<long> GetNextNumberAsync(short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP,
                                                    short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName, System.Threading.CancellationToken token)
        {
            // Stays 0 when the procedure returns no row, so callers receive 0 rather than an
            // exception in that case.
            long ret = 0;

            using JaegerMonitor jm = new(nameof(GetNextNumberAsync));

            try
            {
                // Uses a plain SqlConnection on the context's connection string, so this call runs
                // outside any EF context fetched by the other methods.
                using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(dbContext.ConnectionString))
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Pr_SimCard_Select_NextNumber", con))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@Type", advType);
                    cmd.Parameters.AddWithValue("@MaxDailyCountDivar", maxDailyCountDivar);
                    cmd.Parameters.AddWithValue("@MaxDailyCountSheypoor", maxDailyCountSheypoor);
                    // A parameter whose Value is null is not sent by ADO.NET at all, so a null IP
                    // is replaced with an empty string to keep @IP present in the call.
                    cmd.Parameters.AddWithValue("@IP", IP ?? "");
                    cmd.Parameters.AddWithValue("@MaxMountlyCountDivar", maxMountlyCountDivar);
                    cmd.Parameters.AddWithValue("@MaxMountlyCountSheypoor", maxMountlyCountSheypoor);
                    cmd.Parameters.AddWithValue("@MaxAdvCountInIPInDayDivar", maxAdvCountInIpInDayDivar);
                    cmd.Parameters.AddWithValue("@MaxAdvCountInIPInDaySheypoor", maxAdvCountInIpInDaySheypoor);

                    // Opening the connection is bounded by its own 60-second timeout rather than
                    // the caller's token; the caller's token only governs executing and reading.
                    await con.OpenAsync(new System.Threading.CancellationTokenSource(60000).Token).ConfigureAwait(false);

                    using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        if (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // Only the first column of the first row is used, read through its
                            // string form and parsed to a long.
                            ret = PacketParser.Utilities.ParseToLong(dr[0].ToString(), 0);
                        }

                        dr.Close();
                        con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still sees the original
                // exception.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }


            return ret;
        }

        /// <summary>
        /// Overload that forwards to the cancellable version with a default token.
        /// </summary>
        public Task<List<long>> GetSimCardsForSendAdvAsync(string tranName) => GetSimCardsForSendAdvAsync(tranName, default);
        /// <summary>
        /// Returns the first column of every row from Pr_SimCard_SelectAll_ForSendAdv as a list of
        /// SIM card numbers; an empty result set gives an empty list, not null.
        /// </summary>
        public async Task<List<long>> GetSimCardsForSendAdvAsync(string tranName, System.Threading.CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(GetSimCardsForSendAdvAsync));

            using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(dbContext.ConnectionString))
            using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("Pr_SimCard_SelectAll_ForSendAdv", connection))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                try
                {
                    await connection.OpenAsync(token).ConfigureAwait(false);

                    using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        List<long> list = new List<long>();
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // Direct cast, so the column must arrive as a SQL bigint; a NULL or
                            // any other type throws InvalidCastException and the error is logged
                            // and rethrown.
                            list.Add((long)dr[0]);
                        }

                        dr.Close();
                        connection.Close();

                        return list;
                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Runs on both success and failure; after an exception mid-read the connection
                    // may still be open, and this closes it before the using block disposes it.
                    if (connection.State == System.Data.ConnectionState.Open)
                        connection.Close();
                }
            }

        }

        /// <summary>
        /// Overload that forwards to the cancellable version with a default token.
        /// </summary>
        public Task<string> GetOwnerNameAsync(long simCardNumber, string tranName) => GetOwnerNameAsync(simCardNumber, tranName, default);
        /// <summary>
        /// Looks up the owner name for one SIM card number via Pr_SimCard_Select_OwnerName.
        /// </summary>
        public async Task<string> GetOwnerNameAsync(long simCardNumber, string tranName, System.Threading.CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(GetOwnerNameAsync));

            using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(dbContext.ConnectionString))
            using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Pr_SimCard_Select_OwnerName", connection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.AddWithValue("Number", simCardNumber);

                try
                {
                    await connection.OpenAsync(token).ConfigureAwait(false);

                    using (System.Data.SqlClient.SqlDataReader reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        bool hasRow = await reader.ReadAsync(token);
                        // Returns an empty string when no row matches; a NULL in the first column
                        // also becomes an empty string because DBNull.ToString() yields "".
                        string ret = hasRow ? reader[0].ToString() : "";

                        reader.Close();
                        connection.Close();
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Accepts a retry count but does not pass it on; the call behaves exactly like the
        /// two-argument SaveAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst, short tryCount, string tranName) => SaveAsync(lst, tranName);
        /// <summary>
        /// Maps each business object to an entity and upserts it by Guid through the context; each
        /// per-item outcome is appended to the returned ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using JaegerMonitor jm = new(nameof(SaveAsync));

            try
            {
                // The context is fetched before the empty-list check, so even a null or empty list
                // goes through GetContextAsync.
                Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                if (lst == null || !lst.Any())
                {
                    // A null or empty list yields a result with no returned values and touches no
                    // rows.
                    return ret;
                }

                List<SimCard> lstDatabase = await MapToDatabase.MapListAsync(ContextGuid, lst);
                foreach (SimCard item in lstDatabase)
                {
                    // A record without an identity gets a fresh Guid before the upsert, because
                    // AddOrUpdateAsync is keyed on item.Guid; two unsaved items therefore never
                    // collide on Guid.Empty.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }

                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid));
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ThreadAbortException is rethrown as-is instead of being folded into the result
                // like other exceptions.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Other failures are logged and stored in the result rather than thrown, so
                // callers must inspect ret to detect a failed save; items upserted before the
                // failure keep their earlier entries.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Loads the first SimCard whose Number matches and maps it; when nothing matches the
        /// mapper receives null and returns null.
        /// </summary>
        public async Task<SimCardBusiness> GetAsync(long number, string tranName)
        {
            Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using JaegerMonitor jm = new(nameof(GetAsync));

            try
            {
                SimCard items = dbcontext.SimCards.FirstOrDefault(p => p.Number == number);

                return await MapFromDatabase.MapAsync(ContextGuid, items);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here; a named
                // context is left for the later calls that share the same name.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uniqueness check: returns true when no other record, meaning one with a different Guid,
        /// already uses this number. Example: a record with Guid A and number 5 passes when only A
        /// holds 5, and fails when some record B also holds 5.
        /// </summary>
        public async Task<bool> CheckNumberAsync(long number, Guid guid, string tranName)
        {
            Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using JaegerMonitor jm = new(nameof(CheckNumberAsync));

            try
            {
                // Excluding the record's own Guid lets an update keep its current number without
                // failing the check.
                SimCard item = dbcontext.SimCards.FirstOrDefault(p => p.Number == number && p.Guid != guid);
                return item == null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only an unnamed context, the same ownership rule as GetAsync.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same uniqueness rule as CheckNumberAsync, applied to UserName: true when no record with
        /// a different Guid has this user name.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(string username, Guid guid, string tranName)
        {
            Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using JaegerMonitor jm = new(nameof(CheckUserNameAsync));

            try
            {
                // The comparison is a plain equality in the LINQ query, so case handling depends
                // on how the provider and the database collation compare strings.
                SimCard item = dbcontext.SimCards.FirstOrDefault(p => p.UserName == username && p.Guid != guid);
                return item == null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only an unnamed context, the same ownership rule as GetAsync.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns every SimCard matching an optional filter expression written against ISimCard,
        /// mapped to business objects; a null filter returns all rows.
        /// </summary>
        public async Task<List<SimCardBusiness>> GetAllSpecialAsync(System.Linq.Expressions.Expression<Func<ISimCard, bool>> where, string tranName)
        {
            using JaegerMonitor jm = new(nameof(GetAllSpecialAsync));

            Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // Typed as IQueryable<ISimCard> so the interface-based expression can be applied,
                // and the filter is translated by the provider rather than run in memory.
                IQueryable<ISimCard> items = dbcontext.SimCards;

                if (where != null)
                {
                    items = items.Where(where);
                }

                // Cast back to the concrete entity type is needed because the mapper works on
                // SimCard, not ISimCard; ToList runs the query here.
                List<SimCard> lst = items?.Cast<SimCard>().ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, lst);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only an unnamed context, the same ownership rule as GetAsync.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Overload that forwards to the cancellable version with a default token.
        /// </summary>
        public Task<IEnumerable<SimCardBusiness>> GetAllAsync(Guid? ownerGuid, string tranName) => GetAllAsync(ownerGuid, tranName, default);
        /// <summary>
        /// Loads SIM cards through sp_SimCard_SelectAll, optionally narrowed to one owner, and
        /// builds each row with LoadData.
        /// </summary>
        public async Task<IEnumerable<SimCardBusiness>> GetAllAsync(Guid? ownerGuid, string tranName, System.Threading.CancellationToken token)
        {
            using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(dbContext.ConnectionString))
            using (JaegerMonitor jm = new(nameof(GetAllAsync)))
            {
                List<SimCardBusiness> list = new List<SimCardBusiness>();

                try
                {
                    // Guid.Empty is treated the same as null, so both forms of "no owner" reach
                    // the procedure identically.
                    if (ownerGuid == Guid.Empty)
                        ownerGuid = null;

                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("sp_SimCard_SelectAll", connection)
                    { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // When ownerGuid is null the parameter's Value is null, and ADO.NET then
                        // does not send @ownerGuid at all, so the procedure's own handling of a
                        // missing argument applies.
                        command.Parameters.AddWithValue("@ownerGuid", ownerGuid);

                        await connection.OpenAsync(token).ConfigureAwait(false);

                        using (System.Data.SqlClient.SqlDataReader dr = await command.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                // LoadData reads columns by name, so the procedure must return
                                // every column LoadData expects or reading the first row throws.
                                list.Add(LoadData(dr));
                            }

                            dr.Close();
                            connection.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Closes a connection left open by an exception during the read, before the
                    // using block disposes it.
                    if (connection.State == System.Data.ConnectionState.Open)
                        connection.Close();
                }

                return list;
            }
        }

        /// <summary>
        /// Counts SimCard rows that have a non-empty Guid and Status false; the count runs in the
        /// database through the provider.
        /// </summary>
        public async Task<int> DeleteCountAsync(string tranName)
        {
            Adv_ModelContext dbcontext = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                int count = dbcontext.SimCards.Where(q => q.Guid != Guid.Empty).Count(q => q.Status == false);
                return count;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only an unnamed context, the same ownership rule as GetAsync.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Forwarding overload whose tryCount is not used; it passes state and tranName to the
        /// async version with a default token.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateAllSheypoorBlocks(bool state, short tryCount, string tranName) => UpdateAllSheypoorBlocksAsync(state, tranName, default);
        /// <summary>
        /// Sets the Sheypoor block flag for all SIM cards at once through
        /// sp_Simcard_UpdateAllSheypoorBlock, passing the desired state.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAllSheypoorBlocksAsync(bool state, string tranName, System.Threading.CancellationToken token)
        {
            // A transaction name is required here, unlike the other methods, which accept an empty
            // one.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            // The context is fetched and then discarded; the update runs on its own SqlConnection,
            // and this method never disposes the fetched context.
            Adv_ModelContext _ = (Adv_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using JaegerMonitor jm = new(nameof(UpdateAllSheypoorBlocksAsync));

            // Returned empty on success, with no per-row values added.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(dbContext.ConnectionString))
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Simcard_UpdateAllSheypoorBlock", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@state", state);

                    await cn.OpenAsync(token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);

                    cn.Close();
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                // The exception is added to ret and also rethrown, so a caller sees the exception
                // and never receives that ret.
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Builds one business object from the current reader row; any column that is DBNull is
        /// skipped and keeps the value SimCardBusiness starts with.
        /// </summary>
        private SimCardBusiness LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            SimCardBusiness item = new SimCardBusiness(ContextGuid);

            try
            {
                // Column access is by name, so a column absent from the result set throws
                // IndexOutOfRangeException, which is logged and rethrown.
                if (dr["Number"] != DBNull.Value)
                {
                    // Direct casts mean the SQL types must match exactly: bigint for Number,
                    // datetime for the date columns, uniqueidentifier for Guids, int for UseCount
                    // and bit for the flags.
                    item.Number = (long)dr["Number"];
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    item.Modified = (DateTime)dr["Modified"];
                }

                if (dr["OwnerGuid"] != DBNull.Value)
                {
                    item.OwnerGuid = (Guid)dr["OwnerGuid"];
                }

                if (dr["UseCount"] != DBNull.Value)
                {
                    item.UseCount = (int)dr["UseCount"];
                }

                if (dr["Status"] != DBNull.Value)
                {
                    item.Status = (bool)dr["Status"];
                }

                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }

                if (dr["Operator"] != DBNull.Value)
                {
                    item.Operator = dr["Operator"].ToString();
                }

                if (dr["SheypoorModified"] != DBNull.Value)
                {
                    item.SheypoorModified = (DateTime)dr["SheypoorModified"];
                }

                if (dr["DivarModified"] != DBNull.Value)
                {
                    item.DivarModified = (DateTime)dr["DivarModified"];
                }

                if (dr["NextUseDivar"] != DBNull.Value)
                {
                    item.NextUseDivar = (DateTime)dr["NextUseDivar"];
                }

                if (dr["NextUseSheypoor"] != DBNull.Value)
                {
                    item.NextUseSheypoor = (DateTime)dr["NextUseSheypoor"];
                }

                if (dr["UserName"] != DBNull.Value)
                {
                    item.UserName = dr["UserName"].ToString();
                }

                if (dr["isSheypoorBlocked"] != DBNull.Value)
                {
                    item.isSheypoorBlocked = (bool)dr["isSheypoorBlocked"];
                }

                if (dr["isSendDivarAdv"] != DBNull.Value)
                {
                    item.isSendDivarAdv = (bool)dr["isSendDivarAdv"];
                }

                if (dr["isSendSheypoorAdv"] != DBNull.Value)
                {
                    item.isSendSheypoorAdv = (bool)dr["isSendSheypoorAdv"];
                }

                if (dr["HasSheyPoorToken"] != DBNull.Value)
                {
                    // The three token flags are read through their string form and ParseToBoolean
                    // instead of a direct cast, unlike the other bit columns.
                    object val = dr["HasSheyPoorToken"];
                    item.HasSheypoorToken = ParseToBoolean(val.ToString(), false);
                }

                if (dr["HasDivarToken"] != DBNull.Value)
                {
                    object val = dr["HasDivarToken"];
                    item.HasDivarToken = ParseToBoolean(val.ToString(), false);
                }

                if (dr["HasDivarChatToken"] != DBNull.Value)
                {
                    object val = dr["HasDivarChatToken"];
                    item.HasDivarChatToken = ParseToBoolean(val.ToString(), false);
                }

                if (dr["OwnerName"] != DBNull.Value)
                {
                    // OwnerName is filled only on this stored-procedure path; the EF mapper does
                    // not copy it.
                    item.OwnerName = dr["OwnerName"].ToString();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }


            return item;
        }

        /// <summary>
        /// Checked by Dispose for an early return; this class never sets it to true, so that guard
        /// does not stop a second Dispose.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Drops the mapper reference and then runs the base repository's cleanup; errors are
        /// logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region Mapping

        /// <summary>
        /// Both mapping properties return the same nested mapper, which implements both directions.
        /// </summary>
        public override IItemAsyncMapper<SimCard, SimCardBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<SimCardBusiness, SimCard> MapToDatabase { get => Mapper; }

        /// <summary>
        /// Stateless two-way mapper between the EF entity SimCard and SimCardBusiness; it copies
        /// the same fifteen fields in each direction.
        /// </summary>
        class mapper : PacketParser.Mapping.IItemAsyncMapper<SimCardBusiness, SimCard>, PacketParser.Mapping.IItemAsyncMapper<SimCard, SimCardBusiness>
        {
            /// <summary>
            /// Entity-bound direction: null source gives a null result, a missing destination is
            /// created, and the listed fields are copied over.
            /// </summary>
            public Task<SimCard> MapAsync(string contextGuid, SimCardBusiness source, SimCard destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new SimCard();
                    }

                    // Fields not listed here, including OwnerName and the three Has…Token flags,
                    // are not carried into the entity, so SaveAsync does not write them.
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction: null source gives a null result, which is how GetAsync
            /// returns null for an unknown number.
            /// </summary>
            public Task<SimCardBusiness> MapAsync(string contextGuid, SimCard source, SimCardBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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

                    // ContextGuid is set even when the caller supplied an existing destination, so
                    // a reused object is rebound to the current context.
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates list mapping to the library extension; the explicit interface cast selects
            /// the business-to-entity overload, since this class implements both directions.
            /// </summary>
            public Task<List<SimCard>> MapListAsync(string contextGuid, IEnumerable<SimCardBusiness> source, List<SimCard> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<SimCardBusiness, SimCard>)this, destination, tranName, 20);
            }

            /// <summary>
            /// Same delegation for the entity-to-business direction, again selected by casting to
            /// the matching interface.
            /// </summary>
            public Task<List<SimCardBusiness>> MapListAsync(string contextGuid, IEnumerable<SimCard> source, List<SimCardBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<SimCard, SimCardBusiness>)this, destination, tranName, 20);
            }
        }

        #endregion
    }
}
