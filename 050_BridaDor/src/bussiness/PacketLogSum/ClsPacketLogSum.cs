/*
 * Reads per-connection packet totals and per-user data-transfer summaries from SQL Server stored
 * procedures, and merges them with user lists and sync records into one row per user. The public
 * queries open a connection, map each reader row with one of the three LoadData helpers, and then
 * hand the rows to one of the two CreateRetValue overloads. Those overloads pair each user with
 * their packet row and sync record, and CalcLastSyncBySource picks the user's last sync time.
 * Search also marks each row online or offline from the live connection list. Failures are logged
 * through WebErrorLog and turned into empty or partial results, or into an error on the returned
 * wrapper.
 */
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM;
using PacketParser.LogPacket;
using PacketParser.SiteManagementApiModel;
using Server.Core.Connection;
using Serilog;
using Server.Core.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness.PacketLogSum
{

    public class ClsPacketLogSum : IDalPacketLogSum
    {

        #region properties

        /// <summary>
        /// Shared instance. It lives in a nested class so that it is built on first access to this
        /// property, and the runtime's type initializer keeps that creation thread-safe.
        /// </summary>
        public static ClsPacketLogSum PacketLogSumsInstance
        {
            get { return NestedPacketLogSums.PacketLogSumsInstance; }
        }
        private class NestedPacketLogSums
        {
            /// <summary>
            /// The empty static constructor stops the type from being marked beforefieldinit, so
            /// the instance below is not created any earlier than the first access to the property.
            /// </summary>
            static NestedPacketLogSums()
            { }
            internal static readonly ClsPacketLogSum PacketLogSumsInstance = new ClsPacketLogSum();
        }
        #endregion

        #region Common

        /// <summary>
        /// Maps one packet-sum reader row. A failing cast, such as a DBNull in any column, is
        /// logged rather than thrown. The caller then gets an object holding only the fields
        /// assigned before the failure, so the order of the assignments decides what survives.
        /// </summary>
        private WebLogPacketSum LoadData(SqlDataReader dr)
        {

            WebLogPacketSum tList = new WebLogPacketSum();
            try
            {
                tList.ConnectionUniqueId = dr["connectionUniqueId"].ToString();
                tList.PacketType = (PacketType)dr["packetType"].ToString().ParseToInt(0);
                tList.PacketAction = dr["packetAction"].ToString().ParseToShort();
                tList.DepId = (short)dr["DepId"];
                tList.HashId = (int)dr["HashId"];

                tList.SumSentClientPacketLengh = (long)dr["SumReceivedPacketLengh"];
                tList.ClientSentPacketCount = (int)dr["SentPacketCount"];

                tList.SumServerReceivedPacketLengh = (long)dr["SumSentPacketLengh"];
                tList.ServerReceivedPacketCount = (int)dr["ReceivedPacketCount"];
                tList.StartDate = (DateTime)dr["startDate"];
                tList.EndDate = (DateTime)dr["endDate"];

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return tList;
        }

        /// <summary>
        /// Maps one row from the last-data-transfer procedures. As in LoadData, any failed cast is
        /// logged and a partly filled object is returned, so callers never see an exception from a
        /// bad row.
        /// </summary>
        private WebLastDataTransferCrm LoadDataLastDataTransfer(SqlDataReader dr)
        {

            WebLastDataTransferCrm tList = new WebLastDataTransferCrm();
            try
            {
                tList.DisconnectedCount = dr["Count"].ToString().ParseToInt(0);
                tList.DepUserId = dr["DepUserId"].ToString().ParseToInt(0);
                tList.hashId = dr["hashId"].ToString().ParseToInt(0);
                tList.LastConnectionTime = (DateTime)dr["LastConnectionTime"];

                tList.SumRecieved = (long)dr["SumSent"];
                tList.SumSent = (long)dr["SumRecieved"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return tList;
        }

        /// <summary>
        /// Same mapping as LoadDataLastDataTransfer, plus the Source column parsed into ENSource;
        /// used only for rows from the by-source procedure in Search.
        /// </summary>
        private WebLastDataTransferCrm LoadDataLastDataTransferBySource(SqlDataReader dr)
        {

            WebLastDataTransferCrm tList = new WebLastDataTransferCrm();
            try
            {
                tList.DisconnectedCount = dr["Count"].ToString().ParseToInt(0);
                tList.DepUserId = dr["DepUserId"].ToString().ParseToInt(0);
                tList.hashId = dr["hashId"].ToString().ParseToInt(0);
                tList.LastConnectionTime = (DateTime)dr["LastConnectionTime"];

                tList.SumRecieved = (long)dr["SumSent"];
                tList.SumSent = (long)dr["SumRecieved"];
                tList.Source = (ENSource)dr["Source"].ToString().ParseToShort();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return tList;
        }

        #endregion
        #region Dapper

        /// <summary>
        /// Returns up to maxCount packet-sum rows for one hashId. On an error it logs the last step
        /// reached and returns the rows already read, possibly none.
        /// </summary>
        public async Task<List<WebLogPacketSum>> SelectAllAsync(int hashId, int maxCount)
        {
            using var monitor = new JaegerMonitor();

            List<WebLogPacketSum> ret = new List<WebLogPacketSum>();
            // Records the last step reached, so the error log shows whether building the command,
            // opening the connection, executing or reading failed.
            int line = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[SP_Log_PacketSum_SelectAllByHashId]", cn);
                    line = 3;
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 4;
                    cmd.Parameters.AddWithValue("@hashId", hashId);
                    cmd.Parameters.AddWithValue("@maxCount", maxCount);

                    line = 5;
                    await cn.OpenAsync();
                    line = 6;
                    var dr = await cmd.ExecuteReaderAsync();
                    line = 7;
                    while (await dr.ReadAsync())
                        ret.Add(LoadData(dr));

                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"line: {line}");
            }
            return ret;
        }
        #endregion
        #region Not Dapper

        /// <summary>
        /// Loads summaries for all connections, then rebuilds them as one row per user through the
        /// users-only CreateRetValue overload. A cancel during reading returns the raw rows read so
        /// far without the user merge, and any exception returns an empty list.
        /// </summary>
        public async Task<IEnumerable<WebLastDataTransferCrm>> GetAllAsync(CancellationToken token, int maxCount = 0)
        {
            using var monitor = new JaegerMonitor();

            List<WebLastDataTransferCrm> items = new List<WebLastDataTransferCrm>();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Log_PacketSum_AllConnections]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // maxCount is passed as is; its default of 0 goes through as the counts
                    // parameter.
                    cmd.Parameters.AddWithValue("counts", maxCount);

                    await cn.OpenAsync(token);
                    var dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync())
                    {
                        if (token.IsCancellationRequested)
                            return items;

                        items.Add(LoadDataLastDataTransfer(dr));
                    }
                }

                var users = await CLSUser.UserInstance.GetAllAsync(token);

                // The final result has one entry per user. Packet rows whose DepUserId matches no
                // user are dropped, and users with no packet row get zero counts.
                return await CreateRetValue(users, items, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                items = new List<WebLastDataTransferCrm>();
            }

            return items;
        }

        /// <summary>
        /// Builds the per-user transfer report for the department tied to tafsilGuid. The steps run
        /// in order: department lookup, packet query, department user list, per-user merge. A
        /// cancellation check sits between each step, so a cancel stops before the next database or
        /// sync call. A missing department or an empty user list ends the method with a message
        /// instead of data.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>();
            int line = 0;
            try
            {
                var department = ClsDepartment.DepartmentInstance.LoadData(tafsilGuid);

                if (cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (department == null)
                    return ret.AddError($"دپارتمان مربوط به حساب تفصیلی ('{tafsilGuid}') یافت نشد.");


                var items = await GetDataFromDatabaseAsync(tafsilGuid, counts, PassedDate);

                if (cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // A query error ends the method here with an empty result, and that error is
                // copied across.
                if (items.HasError)
                {
                    ret.AddReturnedValue(items);
                    return ret;
                }

                // The user list comes from the synchronous lookup filtered by department.Id; null
                // and empty are both treated as errors just below.
                var users = CLSUser.UserInstance.GetAll(department.Id);

                if (cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (users == null || !users.Any())
                    return ret.AddError("خطا در واکشی لیست کاربران ");

                ret.AddReturnedValue(await CreateRetValue(department.Id, users, items, cancellationToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"line: {line}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Merges per department. For each user it fetches that user's sync records and takes the
        /// one with the newest LastSync. It then takes the first packet row whose DepUserId equals
        /// the user's Id and builds one output row. Missing data falls back to defaults: with no
        /// packet row, DisconnectedCount, SumSent and SumRecieved are 0; with no sync record,
        /// hashId is 0 and LastConnectionTime is DateTime.MinValue.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> CreateRetValue(short depId, IEnumerable<DepUserView> users, ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>> items, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>()
            {
                value = new List<WebLastDataTransferCrm>()
            };

            int line = 0;
            try
            {
                line = 1;
                foreach (var user in users)
                {
                    line = 2;

                    var sync = await ClsSync.GetLastDataTransfer(depId, user.Id, cancellationToken);
                    // The sync result is copied onto ret before the check, so a failing sync call
                    // returns its error together with the rows already built for earlier users.
                    ret.AddReturnedValue(sync);
                    if (sync.HasError)
                        return ret;

                    line = 3;
                    if (cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 4;
                    // The newest sync record by LastSync supplies the hashId, InsertTime and
                    // SyncInfo used below. If the value is null or empty, it stays null and the
                    // defaults apply.
                    var lastSyncItem = sync.value?.OrderByDescending(w => w.LastSync)?.FirstOrDefault();

                    line = 5;
                    var lastSync = CalcLastSyncBySource(lastSyncItem?.SyncInfo, user.Source);

                    line = 6;
                    var item = items.value?.FirstOrDefault(s => s.DepUserId == user.Id);

                    ret.value.Add(new WebLastDataTransferCrm()
                    {
                        DepUserId = user.Id,
                        DisconnectedCount = item?.DisconnectedCount ?? 0,
                        hashId = lastSyncItem?.HashId ?? 0,
                        LastConnectionTime = lastSyncItem?.InsertTime ?? DateTime.MinValue,
                        LastSync = lastSync,
                        Source = user.Source,
                        SumRecieved = item?.SumRecieved ?? 0,
                        SumSent = item?.SumSent ?? 0,
                        Username = user.Name,
                        DepId = depId,
                    });


                    line = 7;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//depId:{depId}//users is null:{users == null}//TokeIsCancellRequestes:{cancellationToken.IsCancellationRequested}//ItemCount:{items?.value?.Count ?? -1}//users:{users?.ToStringJson()}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Merges across all departments. All sync records are loaded once before the loop, instead
        /// of one call per user, and DepId is taken from each user. A cancel or any exception
        /// returns an empty list rather than the rows built so far.
        /// </summary>
        private async Task<List<WebLastDataTransferCrm>> CreateRetValue(IEnumerable<DepUserView> users, IEnumerable<WebLastDataTransferCrm> items, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();

            var ret = new List<WebLastDataTransferCrm>();

            int line = 0;
            try
            {
                line = 1;
                var syncs = await ClsSync.GetAllAsync(false, cancellationToken);

                foreach (var user in users)
                {
                    line = 2;
                    line = 3;
                    if (cancellationToken.IsCancellationRequested)
                        return new List<WebLastDataTransferCrm>();

                    line = 4;
                    // Takes the first sync record listed for the user, not the newest one as the
                    // department overload does.
                    var sync = syncs?.FirstOrDefault(x => x.UserId == user.Id);

                    line = 5;
                    var lastSync = CalcLastSyncBySource(sync?.SyncInfo, user.Source);

                    line = 60;
                    var item = items?.FirstOrDefault(s => s.DepUserId == user.Id);

                    line = 61;
                    ret.Add(new WebLastDataTransferCrm()
                    {
                        DepUserId = user.Id,
                        DepId = user.DepId,
                        DisconnectedCount = item?.DisconnectedCount ?? 0,
                        hashId = sync?.HashId ?? 0,
                        LastConnectionTime = sync?.InsertTime ?? DateTime.MinValue,
                        LastSync = lastSync,
                        Source = user.Source,
                        SumRecieved = item?.SumRecieved ?? 0,
                        SumSent = item?.SumSent ?? 0,
                        Username = user.Name
                    });


                    line = 7;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//users is null:{users == null}//TokeIsCancellRequestes:{cancellationToken.IsCancellationRequested}//ItemCount:{items?.Count() ?? -1}//users:{users?.ToStringJson()}");

                return new List<WebLastDataTransferCrm>();
            }

            return ret;
        }

        /// <summary>
        /// Returns the user's last sync time as the latest of the timestamps that matter for their
        /// client source. A null SyncInfo, a source not listed in the switch, or an exception
        /// yields 1970-01-01.
        /// </summary>
        private DateTime CalcLastSyncBySource(SyncInformation syncInfo, ENSource source)
        {
            using var monitor = new JaegerMonitor();

            DateTime defaultValue = new DateTime(1970, 1, 1);
            if (syncInfo == null)
                return defaultValue;

            try
            {
                // These seven timestamps count for every source except External, which returns
                // FileInfo directly.
                List<DateTime> OrderByItems = new List<DateTime>()
                {
                    syncInfo.Depot,syncInfo.ProductGroup,syncInfo.ProductVahed,syncInfo.Product,syncInfo.CustomerGroup,syncInfo.CustomerTitle,syncInfo.Delivery
                };


                // Each case adds extra timestamps. Example: for SalesPersonV1 the list grows from
                // seven to twelve entries, and if Customer is the newest of the twelve, Customer's
                // time is returned. CustomerV1 adds only HesabTree and Customer.
                switch (source)
                {
                    case ENSource.External:
                        return syncInfo.FileInfo;
                    case ENSource.CustomerV1:
                        OrderByItems.Add(syncInfo.HesabTree);
                        OrderByItems.Add(syncInfo.Customer);
                        break;
                    case ENSource.SalesPersonV1:
                        OrderByItems.Add(syncInfo.HesabTree);
                        OrderByItems.Add(syncInfo.Customer);
                        OrderByItems.Add(syncInfo.HyperLink);
                        OrderByItems.Add(syncInfo.ContactUs);
                        OrderByItems.Add(syncInfo.FileInfo);
                        break;
                    case ENSource.WinWeserService:
                    case ENSource.CustomerV2:
                    case ENSource.WebAdmin:
                    case ENSource.SalesPersonV2:
                        OrderByItems.Add(syncInfo.FileInfo);
                        OrderByItems.Add(syncInfo.HyperLink);
                        OrderByItems.Add(syncInfo.ContactUs);
                        break;
                    default:
                        return defaultValue;
                }


                // Sorting in descending order and taking the first element gives the maximum. The
                // list always has at least seven entries here, so FirstOrDefault never falls back
                // to a default DateTime.
                return OrderByItems.OrderByDescending(s => s).FirstOrDefault();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return defaultValue;
            }
        }

        /// <summary>
        /// Runs the last-data-transfer procedure for one tafsil account. On an error it keeps any
        /// rows already read and adds the exception to the wrapper. The log entry carries the step
        /// reached, all three parameter values and the time spent, so a slow or failing call can be
        /// rerun by hand.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> GetDataFromDatabaseAsync(Guid tafsilGuid, int counts, DateTime PassedDate)
        {
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>> ret = new ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>()
            {
                value = new List<WebLastDataTransferCrm>()
            };

            int line = 0;
            // Started before the try so that the elapsed time in the error log covers connection
            // opening and execution.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Log_PacketSum_LastDataTransfer]", cn);
                    line = 3;
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 4;
                    cmd.Parameters.AddWithValue("@tafsilGuid", tafsilGuid);
                    cmd.Parameters.AddWithValue("@counts", counts);
                    cmd.Parameters.AddWithValue("@passedDate", PassedDate);

                    line = 5;
                    await cn.OpenAsync();
                    line = 6;
                    var dr = await cmd.ExecuteReaderAsync();
                    line = 7;
                    while (await dr.ReadAsync())
                        ret.value.Add(LoadDataLastDataTransfer(dr));

                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}//sp_Log_PacketSum_LastDataTransfer @tafsilGuid='{tafsilGuid}',@counts='{counts}',@passedDate='{PassedDate}'//Time:{sw.ElapsedMilliseconds}(ms)");

                ret.AddReturnedValue(ex);
            }

            return ret;
        }


        /// <summary>
        /// Searches transfer summaries by client source and date range. Results can be filtered by
        /// online state. The source filter is saved through StimulQuery, and the reference id it
        /// returns filters both the user list and the stored procedure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> Search(List<ENSource> source, DateTime dtBegin, DateTime? dtEnd, bool? OnLineState, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            List<WebLastDataTransferCrm> items = new List<WebLastDataTransferCrm>();
            var result = new ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>();

            // Holds elapsed-millisecond checkpoints, not step numbers; the error log joins them to
            // show how far the search got and how long each stage took.
            List<long> line = new List<long>();
            Stopwatch stopW = new Stopwatch();
            var userLst = new List<DepUserView>();

            stopW.Start();
            try
            {
                List<int> lstSource = new List<int>();

                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {

                    SqlCommand cmd = new SqlCommand("[SP_AggLog_Packet_GetAllBySource]", cn);

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@StartDate", dtBegin);
                    if (dtEnd.HasValue)
                    {
                        cmd.Parameters.AddWithValue("@EndDate", dtEnd);
                    }
                    else
                    {
                        // When no end date is given, a date three months after now is sent, so the
                        // range stays open toward the future.
                        cmd.Parameters.AddWithValue("@EndDate", DateTime.Now.AddMonths(3));
                    }

                    await cn.OpenAsync(token);

                    // Each ENSource value is cast to short, then turned into a string and parsed
                    // into the int list that StimulQuery saves.
                    if (source.Count > 0)
                    {
                        foreach (var item in source)
                        {
                            var sh = (short)item;
                            lstSource.Add(sh.ToString().ParseToInt(0));
                        }

                        var refId = await StimulQuery.SaveAsync(ENSource.External, lstSource, ClsConnection.ConnectionString);
                        line.Add(stopW.ElapsedMilliseconds);
                        // If saving the source list fails, @typeRefrencedId is not added and
                        // userLst stays empty. The merge then has no users to iterate, so the
                        // result is empty.
                        if (!refId.HasError)
                        {
                            userLst = await CLSUser.UserInstance.GetAllAsyncBySource(refId.value, token);
                            cmd.Parameters.AddWithValue("@typeRefrencedId", refId.value);
                        }
                    }
                    else
                    {
                        // With no source filter, every user is used and the procedure runs without
                        // @typeRefrencedId.
                        var users = await CLSUser.UserInstance.GetAllAsync(token);
                        userLst = users?.ToList();
                    }

                    var dr = await cmd.ExecuteReaderAsync(token);
                    line.Add(stopW.ElapsedMilliseconds);


                    while (await dr.ReadAsync(token))
                        items.Add(LoadDataLastDataTransferBySource(dr));

                    line.Add(stopW.ElapsedMilliseconds);
                    cn.Close();
                }

                // The Source read from each procedure row is not copied over; the merged rows take
                // Source from the user record.
                result.value = await CreateRetValue(userLst, items, token);

                // بررسی و تعیین وضعیت افرادی که در گذشته متصل شده اند
                var allUser = ConnectionManager.Instance.GetAllConnectionsData()?.Select(s => s.UserId);
                IEnumerable<int> connections = allUser;

                foreach (var item in result.value)
                {
                    // A user counts as online only if their DepUserId is among the UserIds of the
                    // current live connections; if the connection data is null, every row is
                    // offline.
                    item.IsOnline = (connections?.Any(a => a == item.DepUserId)) ?? false;
                }

                if (OnLineState.HasValue)
                    result.value = result.value.Where(p => p.IsOnline == OnLineState.Value).ToList();

                line.Add(stopW.ElapsedMilliseconds);
                stopW.Stop();
            }
            catch (OperationCanceledException ex)
            {
                result.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"line: {string.Join("،", line)}");
                result.AddReturnedValue(ex);
            }
            return result;
        }
        #endregion


        /// <summary>
        /// Synchronously loads packet-sum rows for one department and hashId within a date range.
        /// Errors are logged with the step reached, and the rows read before the failure are
        /// returned.
        /// </summary>
        public List<WebLogPacketSum> GetAllByDate(WebLogPacketSumModel model)
        {
            using var monitor = new JaegerMonitor();
            List<WebLogPacketSum> listModel = new List<WebLogPacketSum>();

            int line = 0;
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[SP_AggLog_Packet_GetByDate]", cn);
                    line = 3;
                    cmd.CommandType = CommandType.StoredProcedure;
                    line = 4;
                    cmd.Parameters.AddWithValue("@Depid", model.DepId);
                    cmd.Parameters.AddWithValue("@HashId", model.HashId);
                    // Both bounds are clamped to no earlier than five years before now. Example: a
                    // StartDate ten years back is sent as now minus five years, and an EndDate
                    // older than that cutoff is raised to the same cutoff.
                    cmd.Parameters.AddWithValue("@StartDate", model.StartDate > DateTime.Now.AddYears(-5) ? model.StartDate : DateTime.Now.AddYears(-5));
                    cmd.Parameters.AddWithValue("@EndDate", model.EndDate > DateTime.Now.AddYears(-5) ? model.EndDate : DateTime.Now.AddYears(-5));


                    line = 5;
                    cn.Open();
                    line = 6;
                    var dr = cmd.ExecuteReader();
                    line = 7;
                    while (dr.Read())
                        listModel.Add(LoadData(dr));
                    
                    // The reader is closed before the connection, once every row has been mapped
                    // with LoadData.
                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"line: {line}");
            }
            return listModel;

        }
    }
}
