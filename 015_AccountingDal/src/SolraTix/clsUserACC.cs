/*
 * Reads rows of the [User] table from a SQL Server database and turns each into a WebUserAcc
 * carrying one WebCashier built from the same row. The results are either saved through the
 * accounting business layer or sent to a client hub buffer. Every list and single-row lookup goes
 * through the reader-based LoadDataAsync. That method opens a second connection to read per-user
 * application settings, access lists and login times, then resolves numeric depot, bank, cash-box
 * and customer ids to guids. SaveOnAccountingV5 reports progress and errors through a
 * TransferSqquestAggregator. Two static members are shared by every call in the process: a flag
 * set when a save response arrives and a guid-to-id cache used by GetIdAsync.
 */
using JallaLio.AssistanceClasses;
using ClientHub;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    public class clsUserACC
    {
        /// <summary>
        /// Set to true by UserAccInstance_OnSaveResponse whenever any WebUserAcc save response
        /// arrives. Being static, it is shared by every context and caller.
        /// </summary>
        private static bool _Synced =false;
        /// <summary>
        /// Maps a user guid to its id, filled by GetIdAsync. Only positive ids are served from it;
        /// a cached zero is looked up again on the next call.
        /// </summary>
        private static ConcurrentDictionary<Guid,short> Guid2Id=new ConcurrentDictionary<Guid,short>();

        /// <summary>
        /// Transfers users and their cashiers into the accounting store in two stages: users are
        /// saved as one range, then each user's cashier list is saved. The finally block completes
        /// transferwaiter.User.TaskStatus with the success flag and adds the result to
        /// transferwaiter.ReturnedResult. On failure the error is kept in the returned object
        /// rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, PacketParser.Entities.EnSystem system, TransferSqquestAggregator transferwaiter, bool putTafsilsGuidToEmpty,PacketParser.Settings.Accounting.TransferSettings sett)
        {
            var line = 0;
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A true sett.User marks users as already transferred, so the work is skipped and
                // success is reported.
                if (sett.User)
                {
                    transferwaiter.User.TaskStatus.TrySetResult(!res.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(res);
                    return res;
                }

                using PacketParser.Entities.JaegerMonitor _ = new PacketParser.Entities.JaegerMonitor();

                transferwaiter.AddOtherInformation("شروع عملیات انتقال کاربران");
                // line records the stage reached (1 to 3) so the error log in the catch block can
                // show where a failure happened.
                line = 1;
                // The cutoff is twenty years before now, so almost every row qualifies. Rows whose
                // Modified is NULL still fail the SQL comparison and are left out. The result is
                // null when the User table does not exist.
                var lstUser = await List_Server_WebUserAccAsync(contextGuid, DateTime.Now.AddYears(-20));
                // When this flag is set, every bank, cash-box, customer, depot, visitor and
                // default-group link on each cashier is cleared before saving. Settings is created
                // if missing so the saved cashier never has null settings.
                if (putTafsilsGuidToEmpty)
                {
                    foreach (var user in lstUser ?? new List<PacketParser.Entities.WebUserAcc>())
                    {
                        if (user?.CashierList?.Any() != true) continue;
                        foreach (var cashier in user.CashierList)
                        {
                            cashier.Settings ??= new UserSettings();
                            cashier.BankGuid1 = null;
                            cashier.BankGuid2 = null;
                            cashier.BankGuid3 = null;
                            cashier.BankGuid4 = null;
                            cashier.SandoghGuid = null;
                            cashier.CusGuid = null;
                            cashier.DepotGuid = null;
                            cashier.VisitorGuid = null;
                            cashier.DefaultCusGroup = null;
                        }
                    }
                }

                line = 2;
                // Users are saved before any cashier. A user-save error returns at once, so no
                // cashier is written for a failed batch.
                var lstBusiness = await UserAccMapper.Instance.MapListAsync(contextGuid, lstUser);
                res.AddReturnedValue(await UserAccBusiness.SaveRangeAsync(lstBusiness, default(PacketParser.Entities.EnSystem), true, default(PacketParser.Entities.Priority), default, null));
                line = 3;
                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در ذخیره سازی کاربران " + res.GetErrorMessage());
                    return res;
                }

                if (lstUser != null && lstUser.Any())
                {
                    foreach (var user in lstUser)
                    {
                        if (user?.CashierList == null || !user.CashierList.Any()) continue;
                        // Errors from each user's cashier save accumulate in res and are checked
                        // only after the loop, so one failing user does not stop the cashiers of
                        // later users.
                        res.AddReturnedValue(await CashierBusiness.SaveRangeAsync(contextGuid, user.CashierList, default, system, true));
                    }
                }

                if (res.HasError)
                {
                    transferwaiter.AddOtherError("خطا در ذخیره سازی کاربران " + res.GetErrorMessage());
                    return res;
                }

                // lstBusiness may be null when no users were read, in which case the message
                // reports 0 users.
                transferwaiter.AddOtherSuccess(string.Format("پایان عملیات انتقال کاربران با انتقال {0} کاربر", lstBusiness?.Count ?? 0));
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("The Error Line IS  {0}", line));
                transferwaiter.AddOtherError("خطا در انتقال کاربران " + ex.Message);
            }
            finally
            {
                // The done flag is only updated when links were not cleared, so a run with cleared
                // links leaves the flag as it was and a later run does not skip users.
                if (!putTafsilsGuidToEmpty)
                    sett.User = !res.HasError;
                transferwaiter.User.TaskStatus.TrySetResult(!res.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(res);
            }

            return res;
        }

        /// <summary>
        /// Reads every row of [User] with no date filter and no table-existence check. Any error is
        /// logged and an empty list is returned, so rows read before the failure are discarded. A
        /// ThreadAbortException yields null instead.
        /// </summary>
        public static async Task<List<PacketParser.Entities.WebUserAcc>> GetAllAsync(string contextGuid)
        {
            using PacketParser.Entities.JaegerMonitor _= new PacketParser.Entities.JaegerMonitor();

            try
            {
                var lstUserAcc = new List<PacketParser.Entities.WebUserAcc>();
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    var cmd = new SqlCommand("SELECT * FROM [User]", con);
                    con.Open();
                    var dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Each row is mapped while the reader is still open. The mapping opens its
                        // own connection for its extra reads rather than using this one.
                        lstUserAcc.Add(await LoadDataAsync(contextGuid,dr));
                    }
                    dr.Close();
                    con.Close();

                    return lstUserAcc;
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<PacketParser.Entities.WebUserAcc>();
            }

        }
        /// <summary>
        /// Returns users modified at or after the given date. It returns null when the User table
        /// is missing and throws when the read fails.
        /// </summary>
        public static async Task<List<PacketParser.Entities.WebUserAcc>> List_Server_WebUserAccAsync(string contextGuid,DateTime date)
        {
            using PacketParser.Entities.JaegerMonitor _= new PacketParser.Entities.JaegerMonitor();

            try
            {
                // Returns null when the metadata lookup finds no table named User, so callers must
                // handle a null list as well as an empty one.
                if ((await SqlServerTableInformation.GetAllAsync(contextGuid.GetSqlConnectionString(), "User"))?.Any() != true)
                    return null;
                var lstUserAcc = new List<PacketParser.Entities.WebUserAcc>();
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    // Returns only rows with Modified at or after the given date. For example,
                    // passing the last sync time sends only rows changed since then.
                    var cmd = new SqlCommand("SELECT * FROM [User] where Modified>=@Date", con);
                    cmd.Parameters.AddWithValue("@Date", date);
                    con.Open();
                    var dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        lstUserAcc.Add(await LoadDataAsync(contextGuid,dr));
                    }
                    dr.Close();
                    con.Close();

                    return lstUserAcc;
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unlike GetAllAsync, read errors are logged and rethrown to the caller.
                throw;
            }

        }

        /// <summary>
        /// Loads one user by guid. If no row matches, the result is null. If several rows match,
        /// the last one read wins. Errors other than cancellation are logged and the method returns
        /// whatever had been loaded so far.
        /// </summary>
        public static async Task<PacketParser.Entities.WebUserAcc> LoadDataAsync(string contextGuid, Guid guid)
        {
            using PacketParser.Entities.JaegerMonitor _= new PacketParser.Entities.JaegerMonitor();

            PacketParser.Entities.WebUserAcc ret = null;
            try
            {
                using var con = new SqlConnection(contextGuid.GetSqlConnectionString());
                var cmd = new SqlCommand("SELECT * FROM [User] where [guid]=@Guid", con);
                cmd.Parameters.AddWithValue("@Guid",guid);
                con.Open();
                var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    ret = await LoadDataAsync(contextGuid,dr);
                }
                dr.Close();
                con.Close();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Builds one WebUserAcc from the current reader row, plus one cashier that reuses the
        /// user's id and guid. Exceptions other than cancellation are logged and the partly filled
        /// item is still returned. In that case CashierList may be null, or the cashier may never
        /// have been added.
        /// </summary>
        private static async Task<PacketParser.Entities.WebUserAcc> LoadDataAsync(string contextGuid, SqlDataReader dr)
        {
            using PacketParser.Entities.JaegerMonitor _= new PacketParser.Entities.JaegerMonitor();

            var item = new PacketParser.Entities.WebUserAcc();
            try
            {
                var connectionString = contextGuid.GetSqlConnectionString();
                // Unboxing requires the id column to hold a smallint. Any other type throws
                // InvalidCastException, which the outer catch logs, leaving the item with default
                // values.
                item.Id = (short)dr["id"];
                if (dr["name"] != System.DBNull.Value)
                    item.Name = dr["name"].ToString();
                if (dr["statuse"] != System.DBNull.Value)
                    item.Status = (bool)dr["statuse"];
                if (dr["pass"] != System.DBNull.Value)
                    item.Pass = dr["pass"].ToString();
                // The int column is unboxed as int first and then narrowed to short by an explicit
                // cast.
                if (dr["IDAnbar"] != System.DBNull.Value)
                    item.DepotId = (short)(int)dr["IDAnbar"];
                if (dr["id_sandogh"] != System.DBNull.Value)
                    item.SandoghId = (short)(int)dr["id_sandogh"];
                if (dr["IDBank1"] != System.DBNull.Value)
                    item.BankId1 = (short)(int)dr["IDBank1"];
                if (dr["IDBank2"] != System.DBNull.Value)
                    item.BankId2 = (short)(int)dr["IDBank2"];
                if (dr["IDBank3"] != System.DBNull.Value)
                    item.BankId3 = (short)(int)dr["IDBank3"];
                if (dr["IDBank4"] != System.DBNull.Value)
                    item.BankId4 = (short)(int)dr["IDBank4"];

                if (dr["Code"] != System.DBNull.Value)
                    item.Code = dr["Code"].ToString();

                if (dr["GUID"] != System.DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];

                if (dr["CustomerID"] != System.DBNull.Value)
                    item.CusId = (int)dr["CustomerID"];
                if (dr["description"] != System.DBNull.Value)
                    item.Description = dr["description"].ToString();
                using var cn = new SqlConnection(connectionString);
                await cn.OpenAsync();
                // The visitor id comes from an application setting keyed by the user id,
                // defaulting to 0. For example, user 5 reads key U5.
                item.VisitorId = await clsApplicationSettings.GetIntValueAsync("U" + item.Id, 0, cn);
                // Stored ids may be negative and are made positive here, so -3 becomes 3. Math.Abs
                // throws OverflowException for short.MinValue, which the outer catch would log.
                item.DepotId = Math.Abs(item.DepotId);
                item.BankId1 = Math.Abs(item.BankId1);
                item.BankId2 = Math.Abs(item.BankId2);
                item.BankId3 = Math.Abs(item.BankId3);
                item.BankId4 = Math.Abs(item.BankId4);
                item.VisitorId = Math.Abs(item.VisitorId);
                item.SandoghId = Math.Abs(item.SandoghId);
                // Access rights and the tafsil and product group lists are loaded only for active
                // users. Inactive users keep UserAccess unset.
                if (item.Status)
                {
                    item.UserAccess = await UserAccess.CopyAsync(item.Id, cn, contextGuid.GetSqlConnectionString());
                    item.UserAccess.TafsilGroupList = await clsApplicationSettings.GetShortlstValueAsync("AccessTafsilLevelU" + item.Id, cn);

                    item.UserAccess.PrdGroupList = await clsApplicationSettings.GetShortlstValueAsync("AccessPRDU" + item.Id, cn);
                }
                // Allowed login times are stored as semicolon-separated ranges. For example,
                // 08:00-12:30;14:00-18:00 yields two pairs dated 1900-01-01. Segments without
                // exactly one dash are skipped. A non-numeric hour or minute makes int.Parse
                // throw, and the cashier is then never built.
                var tmp = ClsApplicationSetting.GetStringvalue(string.Format("UTime{0}", item.Id), "", connectionString);
                if (!string.IsNullOrEmpty(tmp))
                {
                    var arrtime = tmp.Split(";".ToCharArray());
                    if (arrtime != null)
                    {
                        foreach (var times in arrtime)
                        {
                            var stime = times.Split("-".ToCharArray());
                            if (stime != null && stime.Length == 2)
                            {
                                // The list is created lazily, so it stays null when no segment is
                                // valid.
                                item!.UserTime ??= new List<Tuple<DateTime, DateTime>>();
                                var fi = new DateTime(1900, 1, 1, int.Parse(stime[0].Split(":".ToCharArray())[0]),
                                    int.Parse(stime[0].Split(":".ToCharArray())[1]), 0);
                                var se = new DateTime(1900, 1, 1, int.Parse(stime[1].Split(":".ToCharArray())[0]),
                                    int.Parse(stime[1].Split(":".ToCharArray())[1]), 0);
                                item.UserTime.Add(new Tuple<DateTime, DateTime>(fi, se));
                            }
                        }
                    }
                }

                item.CashierList = new List<PacketParser.Entities.WebCashier>();
                var lstcashier = new List<PacketParser.Entities.WebCashier>();
                // The cashier shares the user's id and guid. Its login name is the user's Code,
                // and its password hash is computed from the plain password together with the user
                // guid.
                var cashier = new PacketParser.Entities.WebCashier
                {
                    Id = item.Id,
                    Guid = item.Guid,
                    UserGuid = item.Guid,
                    Modified = DateTime.Now,
                    UserName = item.Code,
                    HashedPassword =
                        CashierBusiness.CalcHashedPassword(item.Pass, item.Guid),
                    Name = item.Name,
                    Description = item.Description,
                    DateM = DateTime.Now,
                    Status = item.Status,
                    CashierTime = null
                };
                if (dr["DefaultCusGroup"] != System.DBNull.Value)
                    cashier.DefaultCusGroup = (Guid)dr["DefaultCusGroup"];
                // Each numeric id is resolved to a guid: the depot through the depot table, and
                // the banks, cash box, visitor and customer through account-tree lookups of the
                // matching type.
                cashier.DepotGuid = clsDepot.GetGuidDepot(item.DepotId, connectionString);
                cashier.BankGuid1 = new HesabTreeHelper(PacketParser.Entities.HesabType.Bank, item.BankId1, connectionString).Guid;
                cashier.BankGuid2 = new HesabTreeHelper(PacketParser.Entities.HesabType.Bank, item.BankId2, connectionString).Guid;
                cashier.BankGuid3 = new HesabTreeHelper(PacketParser.Entities.HesabType.Bank, item.BankId3, connectionString).Guid;
                cashier.BankGuid4 = new HesabTreeHelper(PacketParser.Entities.HesabType.Bank, item.BankId4, connectionString).Guid;
                cashier.SandoghGuid = new HesabTreeHelper(PacketParser.Entities.HesabType.Sandogh, item.SandoghId, connectionString).Guid;
                cashier.VisitorGuid = new HesabTreeHelper(PacketParser.Entities.HesabType.Customers, item.VisitorId, connectionString).Guid;
                cashier.CusGuid = new HesabTreeHelper(PacketParser.Entities.HesabType.Customers, item.CusId, connectionString).Guid;
                // Keys US, UK and UA plus the user id hold the all-cash-boxes, all-banks and
                // all-depots flags, each defaulting to true when unset.
                cashier.AllSandoghsAccess = await clsApplicationSettings.GetboolValueAsync("US" + item.Id, true, cn);
                cashier.AllBanksAccess = await clsApplicationSettings.GetboolValueAsync("UK" + item.Id, true, cn);
                cashier.AllDepotsAccess = await clsApplicationSettings.GetboolValueAsync("UA" + item.Id, true, cn);
                // A visitor id of zero, after the absolute value above, means no visitor is
                // assigned, so access to all visitors is granted.
                cashier.AllVisitorAccess = item.VisitorId <= 0;
                // Settings already saved for a cashier with this guid are kept. Otherwise fresh
                // settings are used.
                cashier.Settings = (await CashierBusiness.GetAsync(contextGuid,item.Guid)
                    )?.Settings ?? new UserSettings();
                // Login access defaults to 7, and a stored Level of 0 is also replaced by 7. The
                // Level column must be smallint for the cast to succeed.
                cashier.LoginAccess = 7;
                if (dr["Level"] != System.DBNull.Value)
                    cashier.LoginAccess = (short)dr["Level"];
                if (cashier.LoginAccess == 0)
                    cashier.LoginAccess = 7;
                if (item.UserTime != null && item.UserTime.Any())
                {
                    foreach (var arr in item.UserTime)
                    {
                        if (arr == null) continue;
                        cashier.CashierTime ??= new List<PacketParser.Entities.CashierTime>();
                        cashier.CashierTime.Add(new PacketParser.Entities.CashierTime
                                { DTime1 = arr.Item1, DTime2 = arr.Item2 });
                    }
                }
                // Every cashier gets the same fixed fare moein guid and no fare tafsil.
                cashier.FareMoeinGuid = MoeinCoding.CLSMoein31;
                cashier.FareTafsilGuid = null;
                lstcashier.Add(cashier);
                item.CashierList = lstcashier;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return item;
        }

        /// <summary>
        /// Sends users modified since the sync time held in _syncInformation.User to the hub buffer
        /// and waits for the response. Cancellation is checked between steps and simply returns.
        /// Any exception, including one rethrown by the list read, is logged rather than
        /// propagated.
        /// </summary>
        public static async Task FetchAndSendAsync(string contextGuid,PacketParser.Entities.SyncInformation _syncInformation, ClientHub.Buffer buffer, string connectionString, CancellationToken token, bool updateSyncTime)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                var lstuser = await List_Server_WebUserAccAsync(contextGuid,_syncInformation.User);
                if (token.IsCancellationRequested)
                    return;
                // A null list (no User table) and an empty list are both treated as nothing to
                // send.
                if ((lstuser?.Count ?? 0) > 0)
                {
                    if (token.IsCancellationRequested)
                        return;
                    // Removing the handler before adding it keeps exactly one subscription, even
                    // when this method runs many times on the same buffer.
                    buffer.ContextHolder.WebUserAcc.OnSaveResponse -= UserAccInstance_OnSaveResponse;
                    buffer.ContextHolder.WebUserAcc.OnSaveResponse += UserAccInstance_OnSaveResponse;
                    if (token.IsCancellationRequested)
                        return;
                    await buffer.SendAndWaitForResponse(PacketParser.Entities.WebUserAcc.GenerateSaveRequest(lstuser)   , token);
                    if (token.IsCancellationRequested)
                        return;
                    MessageDisplay.MessageDisplayInstance.SetMessage( "FetchAndSend (User):Send  With Lst.Count="  +  lstuser.Count.ToString());
                }

            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Handles every save response by setting the shared flag; it ignores the response
        /// contents.
        /// </summary>
        private static Task UserAccInstance_OnSaveResponse(object arg1, SaveResponseEventArgs arg2)
        {
            _Synced = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets Modified to the current time for each listed user id, using one reused command
        /// whose parameters are cleared on each pass. An error stops the remaining ids and is only
        /// logged. A null or empty list returns without opening a connection.
        /// </summary>
        public static void ResetModified(List<short> LstUser, string connectionString)
        {
            try
            {
                if ((LstUser?.Count ?? 0) <= 0)
                    return;
                var cn = new SqlConnection(connectionString);
                using (var cmd = new SqlCommand("Update [User] Set  Modified=@Date Where id=@id", cn))
                {
                    cn.Open();
                    foreach (var item in LstUser)
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Date", DateTime.Now);
                        cmd.Parameters.AddWithValue("@Id", item);

                        cmd.ExecuteNonQuery();
                    }

                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns a user's id by guid, serving positive ids from the static cache and otherwise
        /// loading the row. Missing rows and failures give 0. For example, the first call for a
        /// user with id 12 queries and caches 12, and later calls return 12 without a query.
        /// </summary>
        public static async Task<short> GetIdAsync(string contextGuid, Guid guid)
        {
            using PacketParser.Entities.JaegerMonitor _= new PacketParser.Entities.JaegerMonitor();

            try
            {
                if (Guid2Id.TryGetValue(guid, out var ret) && ret>0)
                    return ret;
                // Clears any cached zero so the fresh lookup below can be stored, since TryAdd
                // does not overwrite an existing key.
                Guid2Id.TryRemove(guid, out short _);
                // A missing row makes LoadDataAsync return null, which becomes 0 and is cached,
                // but is retried next time because only positive ids are served from the cache.
                ret=(short) (( await LoadDataAsync(contextGuid,guid))?.Id??0);
                Guid2Id.TryAdd(guid,ret);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (InvalidOperationException)
            {
                return 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }

        }
        /// <summary>
        /// Returns the guid of the user with this id. Ids of zero or below skip the query. A
        /// missing row, a NULL value, an unparsable value or an error all give Guid.Empty.
        /// </summary>
        public static Guid GetGuid(short id, string connectionString)
        {
            try
            {
                if (id <= 0)
                    return Guid.Empty;
                using var cn = new SqlConnection(connectionString);
                var cmd = new SqlCommand("Select Guid From [dbo].[User] Where ID=@id", cn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@id", id);
                cn.Open();
                var res = cmd.ExecuteScalar();
                cn.Close();
                if (string.IsNullOrEmpty(res?.ToString()))
                    return Guid.Empty;
                if (Guid.TryParse(res.ToString(), out var Codes))
                    return Codes;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Guid.Empty;
        }
        /// <summary>
        /// Returns the guid of one user row, or Guid.Empty when the table is empty, the value is
        /// NULL or unparsable, or the query fails.
        /// </summary>
        public static Guid GetTopGuid(string connectionString)
        {
            try
            {
                using var cn = new SqlConnection(connectionString);
                // Without an ORDER BY, SQL Server does not define which row TOP(1) returns.
                var cmd = new SqlCommand("Select top(1) Guid From [dbo].[User]", cn);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                var res = cmd.ExecuteScalar();
                cn.Close();
                if (string.IsNullOrEmpty(res?.ToString()))
                    return Guid.Empty;
                if (Guid.TryParse(res.ToString(), out var Codes))
                    return Codes;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Guid.Empty;
        }
    }
}
