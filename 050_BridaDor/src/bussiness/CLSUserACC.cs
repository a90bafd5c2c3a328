/*
 * Reads and writes user accounts in the Web_UserACC store through SQL Server queries, with every
 * call opening its own connection from ClsConnection.ConnectionString inside a JaegerMonitor
 * scope. Every row read goes through the private LoadDataAsync(SqlDataReader). It starts from the
 * object deserialized from the SerializedData column and then overwrites it with the row's
 * individual columns. The interface SaveAsync reads each account's stored version to build
 * UserAccessChanges, then hands the list to the static SaveAsync, which writes each account and
 * records its delivery status on the same connection. Lookups by login token consult a static
 * TimingCache, created on first use, before querying. One shared instance is exposed through
 * UserAccInstance.
 */
using Nito.AsyncEx;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Instances carry only ContextGuid; all other state is per-call connections or the static
    /// cache, which every instance shares.
    /// </summary>
    public class CLSUserACC : IDalUserAcc
    {
        #region implement IDalUserAcc

        /// <summary>
        /// Shared by every instance and created lazily in LoadDataAsync(depId, loginTokenGuid,
        /// alaki), using the ContextGuid of whichever instance reaches that point first.
        /// </summary>
        private static TimingCache<Guid, WebUserAcc> _timingCacheUserAcc;

        /// <summary>
        /// Read only when the static cache is first created, so changing it later has no effect on
        /// the cache already built.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Maps the reader's current row to a WebUserAcc, synchronously. Columns are unboxed by
        /// direct cast, so ID and DepotID must be smallint, the bank, SandoghID and CustomerID
        /// columns int, GUID uniqueidentifier and Modified datetime. A type mismatch or NULL in any
        /// of them throws InvalidCastException, which is logged and swallowed. The caller then gets
        /// whatever was built so far: a partly filled object, or null if deserialization itself
        /// threw.
        /// </summary>
        private async Task<WebUserAcc> LoadDataAsync(System.Data.SqlClient.SqlDataReader dr)
        {
            WebUserAcc ret = null;
            try
            {
                // SerializedData is used only when it is neither NULL nor empty; whitespace-only
                // text passes this test but is skipped by the trim check below.
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    var data = dr["SerializedData"].ToString();
                    if (data.Trim() != "") ret = Serializable<WebUserAcc>.FromString(data);
                }
                // With no usable serialized text, or a deserializer that returned null, a blank
                // object is used so the column mapping still runs.
                if (ret == null) ret = new WebUserAcc();
                // Column values always win over the same fields restored from SerializedData,
                // because they are assigned after it.
                ret.Id = (short)dr["ID"];
                ret.Name = dr["name"].ToString();
                // description is the only column tested for NULL; every other column is assumed to
                // hold a value.
                if (dr["description"] != DBNull.Value) ret.Description = dr["description"].ToString();
                ret.Pass = dr["pass"].ToString();
                ret.SandoghId = (int)dr["SandoghID"];
                ret.BankId1 = (int)dr["BankID1"];
                ret.BankId2 = (int)dr["BankID2"];
                ret.BankId3 = (int)dr["BankID3"];
                ret.BankId4 = (int)dr["BankID4"];
                ret.DepotId = (short)dr["DepotID"];
                ret.Code = dr["Code"].ToString();
                ret.Guid = (Guid)dr["GUID"];
                ret.CusId = (int)dr["CustomerID"];
                ret.Modified = (DateTime)dr["Modified"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// Returns the account name for a DepID and GUID, or "" when no row matches. Exceptions are
        /// logged and rethrown, unlike the LoadDataAsync overloads, which log and return null.
        /// </summary>
        public static string GetUserName(short depId, Guid userAccGuid)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    string name = "";
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        // An inline text query rather than a stored procedure; both values still
                        // travel as parameters, and the GUID is sent as a string for SQL Server to
                        // convert.
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select [name] from [Web_UserACC] where DepID=@DepID and [GUID]=@Id", cn)
                        {
                            CommandType = System.Data.CommandType.Text
                        };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@Id", userAccGuid.ToString());
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                name = dr["name"].ToString();
                            dr.Close();
                        }
                    }
                    return name;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches the DepID and GUID. Errors are logged and rethrown,
        /// whereas LoadDataAsync(short, Guid) runs the same procedure but returns null on failure.
        /// </summary>
        public async Task<IUserAcc> GetInfoAsync(short depId,Guid userAccGuid)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    WebUserAcc ret = null;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectRowByGuid]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@Guid", userAccGuid);

                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);

                            return ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Writes each account with one reused command on one open connection, then records
        /// delivery status on that connection. A null or empty list returns an error result without
        /// touching the database. There is no transaction here, so a cancellation or failure leaves
        /// the items before it already saved. Cancellation is recorded in the result and returned
        /// rather than thrown, so callers must inspect the result. Any other exception is recorded,
        /// logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, long hashId, ENSource source, List<WebUserAcc> list, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Covers both cases in one test: a null list gives null, and an empty one
                    // gives false, and neither equals true.
                    if (list?.Any() != true)
                        return ret.AddError("ListIs null or empty");
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SaveSerializedData]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        await cn.OpenAsync(token);

                        foreach (var item in list)
                        {
                            // Changes the caller's objects: accounts coming from a client are
                            // marked Checked, and those from any other source NeedForCheck.
                            if (source == ENSource.Client)
                                item.ServerStatus = ServerStatusForClient.Checked;
                            else item.ServerStatus = ServerStatusForClient.NeedForCheck;

                            // Checked once per item, so a cancel stops between rows, never during
                            // a row's writes.
                            token.ThrowIfCancellationRequested();

                            // An item without a positive Id takes the one stored for its Guid.
                            // Example: Id 0 with a Guid stored as ID 7 is saved with @ID 7. An
                            // unknown Guid, or a lookup error, gives 0, so the account is sent
                            // with @ID 0. The lookup opens its own second connection.
                            if ((item?.Id ?? 0) <= 0) item.Id = GetIdWithGuid(depId, item.Guid);

                            // The command is reused for every item, so its parameters must be
                            // cleared each round or AddWithValue would add a second set.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@ID", item.Id);
                            cmd.Parameters.AddWithValue("@DepID", depId);
                            cmd.Parameters.AddWithValue("@Name", item.Name);
                            cmd.Parameters.AddWithValue("@Description", item.Description);
                            cmd.Parameters.AddWithValue("@Statuse", item.Status);
                            cmd.Parameters.AddWithValue("@Pass", item.Pass);
                            cmd.Parameters.AddWithValue("@SandoghID", item.SandoghId);
                            cmd.Parameters.AddWithValue("@BankID1", item.BankId1);
                            cmd.Parameters.AddWithValue("@BankID2", item.BankId2);
                            cmd.Parameters.AddWithValue("@BankID3", item.BankId3);
                            cmd.Parameters.AddWithValue("@BankID4", item.BankId4);
                            cmd.Parameters.AddWithValue("@DepotID ", item.DepotId);
                            cmd.Parameters.AddWithValue("@Code", item.Code);
                            cmd.Parameters.AddWithValue("@CustomerID", item.CusId);
                            cmd.Parameters.AddWithValue("@GUID", item.Guid);
                            // The whole object, serialized with ToString(false), is sent alongside
                            // the individual column values.
                            cmd.Parameters.AddWithValue("@SerializeData", item.ToString(false));

                            await cmd.ExecuteNonQueryAsync(token);

                            // A save from a client updates the delivery info for this Guid; any
                            // other source stores a new delivery status carrying the sender's
                            // hashId. Both use the connection already open.
                            if (source == ENSource.Client)
                                CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depId, cn, item.Guid, EntityPart.UserAcc, true);
                            else
                            {
                                var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                                {
                                    Guid = item.Guid,
                                    DepId = depId,
                                    SenderHashId = hashId,
                                    EntityPart = EntityPart.UserAcc
                                };
                                CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                            }
                        }
                    }

                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is not rethrown: the exception goes into the result, which is
                    // returned normally.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Looks an account up by numeric Id and returns null both when no row matches and after
        /// any logged error. The interface SaveAsync uses it to fetch the stored version before
        /// overwriting it.
        /// </summary>
        public async Task<WebUserAcc> GetInfoAsync(short DepID, short UserId)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebUserAcc ret = null;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectRow]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cmd.Parameters.AddWithValue("@Id", UserId);
                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);

                            return ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Resolves an account's numeric ID from its GUID with a synchronous scalar query and
        /// returns 0 when nothing matches or anything fails. LastLine records the last step
        /// reached, so the log entry shows how far it got. For example, an Open failure logs
        /// "Line:5", and a scalar that is not smallint fails the cast on the return and logs
        /// "Line:8".
        /// </summary>
        public static short GetIdWithGuid(short DepID, Guid GuidUser)
        {
            using (var monitor = new JaegerMonitor())
            {
                int LastLine = 0;
                try
                {
                    LastLine = 1;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        LastLine = 2;
                        using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectGuidByID]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        })
                        {
                            LastLine = 3;
                            cmd.Parameters.AddWithValue("@DepID", DepID);
                            LastLine = 4;
                            cmd.Parameters.AddWithValue("@Guid", GuidUser);
                            LastLine = 5;
                            cn.Open();
                            LastLine = 6;
                            var ret = cmd.ExecuteScalar();
                            LastLine = 7;
                            cn.Close();
                            LastLine = 8;
                            // ExecuteScalar gives null when no row comes back and DBNull for a
                            // NULL value; both become 0.
                            return ret == null || ret == DBNull.Value ? (short)0 : (short)ret;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + LastLine);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the accounts the procedure selects for DepId and Modified. Cancellation is
        /// rethrown. Any other error is logged, and the rows read before it are returned as a
        /// partial list, not null.
        /// </summary>
        public async Task<List<WebUserAcc>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                var UserAccList = new List<WebUserAcc>();
                try
                {

                    // SQL Server's datetime type starts at 1753, so earlier values are raised to
                    // 1900-01-01. Example: default(DateTime), year 1, is sent as 1900-01-01.
                    if (Modified.Year < 1900) Modified = new DateTime(1900, 1, 1);
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_UserACC_SelectByModified", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // Tested after each row is fetched; the connection is closed
                                // before the cancellation exception leaves the loop.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    cancellationToken.ThrowIfCancellationRequested();
                                }
                                UserAccList.Add(await LoadDataAsync(dr));
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return UserAccList;
            }
        }

        /// <summary>
        /// Reads every row the procedure returns for the DepID, using synchronous Open,
        /// ExecuteReader and Read inside an async method. Cancellation, checked once per row, and
        /// ThreadAbortException are rethrown. Any other error is logged and gives null, not an
        /// empty list, so callers must handle null.
        /// </summary>
        public async Task<List<WebUserAcc>> GetallFromClients_ListForServerAsync(short connectionDepId, CancellationToken connectionCancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<WebUserAcc> userAccList = new List<WebUserAcc>();
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("sp_Web_UserAcc_SelectAll_FromClients_ListForServer", cn);
                        cmd.Parameters.AddWithValue("@DepID", connectionDepId);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                connectionCancellationToken.ThrowIfCancellationRequested();
                                userAccList.Add(await LoadDataAsync(dr));
                            }
                            dr.Close();
                            cn.Close();
                            return userAccList;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs the same procedure as GetInfoAsync(short, short) and likewise returns null when no
        /// row matches or after any logged error.
        /// </summary>
        public async Task<WebUserAcc> LoadDataAsync(short depId, short UserAccId)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    WebUserAcc ret = null;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectRow]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@Id", UserAccId);
                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Deletes every account for the given DepID through one procedure call. Errors are logged
        /// and recorded in the returned result, never thrown, so the caller has to check it.
        /// </summary>
        public static ReturnedSaveFuncInfo DeleteByDepID(short DepID)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_DeleteByDepId]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cn.Open();
                        cmd.ExecuteNonQuery();

                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Looks an account up by DepID and GUID, returning null on no match and also after a
        /// logged error; GetInfoAsync(short, Guid) rethrows instead.
        /// </summary>
        public async Task<WebUserAcc> LoadDataAsync(short depId, Guid userGuid)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    WebUserAcc ret = null;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectRowByGuid]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@Guid", userGuid);
                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);

                            return ret;
                        }
                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Finds an account by login token, checking the static cache first and returning a hit
        /// without any database call. Only the token is passed to the procedure. Errors are logged
        /// and give null, which callers cannot tell apart from an unknown token.
        /// </summary>
        public async Task<WebUserAcc> LoadDataAsync(short depId, Guid loginTokenGuid, bool alaki)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    // Created on the first call to this method with this instance's ContextGuid, a
                    // blank WebUserAcc and 5000; later calls from any instance reuse that cache.
                    if (_timingCacheUserAcc == null) _timingCacheUserAcc = new TimingCache<Guid, WebUserAcc>(ContextGuid, new WebUserAcc(), 5000);

                    WebUserAcc ret;
                    _timingCacheUserAcc.TryGetValue(loginTokenGuid, out ret);
                    if (ret != null)
                        return ret;
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(ClsConnection.ConnectionString))
                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_UserACC_SelectRowByToken]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@Token", loginTokenGuid);
                        await cn.OpenAsync();
                        using (System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (await dr.ReadAsync())
                                ret = await LoadDataAsync(dr);

                            dr.Close();
                        }
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public static void SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }

        /// <summary>
        /// Builds the access-change list and then saves. For each incoming account, the version
        /// currently stored under its Id is read first, because after the save the stored row would
        /// match the incoming one. An account with no stored match, such as one with Id 0 or an Id
        /// not yet saved, gets no UserAccessChanges entry. The whole list, including those
        /// accounts, is then saved through the static SaveAsync.
        /// </summary>
        async Task<List<UserAccessChanges>> IDalUserAcc.SaveAsync(short DepId, long hashId, ENSource source, List<WebUserAcc> lst, CancellationToken token)
        {
            try
            {
                var lstuserchanges = new List<UserAccessChanges>();
                var CurrentUsersList = new WebUserAcc();
                if (lst != null && lst.Any())
                {
                    foreach (var item in lst)
                    {
                        // The lookup uses the incoming Id as given, before SaveAsync resolves
                        // missing Ids from Guids.
                        CurrentUsersList = await GetInfoAsync(DepId, item.Id);
                        if (CurrentUsersList != null && item != null)
                        {
                            UserAccessChanges userchanges = new UserAccessChanges(CurrentUsersList, item, DepId);
                            lstuserchanges.Add(userchanges);
                        }
                    }
                }

                ReturnedSaveFuncInfo saveResult = await SaveAsync(DepId, hashId, source, lst, token);
                // Runs on the result the static SaveAsync returns, which holds a recorded
                // cancellation or an empty-list error. If it throws, an OperationCanceledException
                // propagates, while any other exception is logged and the method returns null.
                saveResult.throwExceptionIfError();
                return lstuserchanges;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

        }
        #region sinlgton
        /// <summary>
        /// The instance lives in a nested class so it is built on first access of UserAccInstance.
        /// The empty static constructor stops the C# compiler from marking NestedUserAcc
        /// beforefieldinit, which keeps that initialization lazy. The class still has a public
        /// default constructor, so other instances can exist; they share the static cache.
        /// </summary>
        public static CLSUserACC UserAccInstance => NestedUserAcc.UserAccInstance;

        private class NestedUserAcc
        {
            static NestedUserAcc()
            {
            }
            internal static readonly CLSUserACC UserAccInstance = new CLSUserACC();
        }
        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        List<WebUserAcc> global::Server.Core.IDalUserAcc.GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken) => GetAllAsync(DepId, Modified, cancellationToken).GetAwaiter().GetResult();
        // The user account by its login token: this class's load by token.
        Task<WebUserAcc> IDalUserAcc.GetByTokenGuidAsync(short depId, Guid tokenGuid, CancellationToken token) => LoadDataAsync(depId, tokenGuid, false);
        // The cashier reads of the newer core: this class holds no cashier query, so it says so, and the caller's catch runs.
        Task<WebCashier> IDalUserAcc.GetByCashierAsync(short depId, Guid cashierGuid, CancellationToken token) =>
            throw new NotSupportedException(nameof(CLSUserACC) + " holds no cashier query");
        Task<WebUserAcc> IDalUserAcc.GetUserGroupByCashierGuid(short depId, Guid cashierGuid, CancellationToken token) =>
            throw new NotSupportedException(nameof(CLSUserACC) + " holds no cashier query");
    }
}
