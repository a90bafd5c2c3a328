/*
 * Stores and reads support tickets through SQL Server stored procedures and hands them out as
 * WebTicket objects. The static row mapper LoadData(SqlDataReader) turns the current reader row
 * into a ticket, and the single-row load and every listing method use it. The batch Save first
 * checks that the department exists and then opens one connection for all items. The private
 * per-item Save writes each ticket on that connection, records its delivery status there too, and
 * returns a per-item result instead of throwing. A single shared instance is exposed through a
 * nested holder class, and the interface's async members wrap the synchronous methods.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using Server.Core.Connection;
using Server.Core.Ticket;
using BridaDor.bussiness;
using WebHesabDAL;

namespace BridaDor.Tickets
{

    public class ClsTicket : IDalTicket
    {


        /// <summary>
        /// Columns that may be null (SourceType, Source, DestinationType, Destination) are compared
        /// as text with DBNull's text, so a null column leaves the property at its default. The
        /// other columns are cast directly, so a DBNull in any of them throws InvalidCastException,
        /// which is logged and rethrown. Every mapped ticket is marked Synced, because it comes
        /// straight from the database.
        /// </summary>
        static WebTicket LoadData(SqlDataReader dr)
        {
            var wo = new WebTicket();
            try
            {
                wo.Guid = (Guid)dr["Guid"];
                if (dr["SourceType"].ToString() != DBNull.Value.ToString()) wo.SourceType = (TicketTargetEnum)dr["SourceType"];
                if (dr["Source"].ToString() != DBNull.Value.ToString()) wo.Source = (dr["Source"]).ToString();
                wo.Title = dr["Title"].ToString();
                wo.DateM = (DateTime)dr["DateM"];
                wo.DateSh = dr["DateSh"].ToString();
                wo.Desc = dr["Desc"].ToString();
                wo.PartGuid = (Guid)dr["PartGuid"];
                if (dr["DestinationType"].ToString() != DBNull.Value.ToString())
                    wo.DestinationType = (TicketTargetEnum)dr["DestinationType"];
                if (dr["Destination"].ToString() != DBNull.Value.ToString()) wo.Destination = (dr["Destination"]).ToString();
                // Unboxing to short only succeeds when the column's CLR type is exactly Int16; a
                // boxed Int32 here would throw even for small values.
                wo.DepId = (short)(dr["DepId"]);
                wo.TicketStatus = (TicketStatusEnum)dr["TicketStatus"];
                wo.Modified = (DateTime)dr["Modified"];
                wo.ServerStatus = ServerStatusForClient.Synced;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return wo;
        }
        /// <summary>
        /// Returns null when the procedure yields no row; any exception is logged and rethrown to
        /// the caller.
        /// </summary>
        public WebTicket LoadData(Guid guid)
        {
            using (
                var monitor = new JaegerMonitor(nameof(LoadData)))
            {
                try
                {
                    WebTicket wo = null;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Ticket_SelectRow", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            // Only the first row is mapped; any further rows the procedure might
                            // return are ignored.
                            if (dr.Read()) wo = LoadData(dr);
                            dr.Close();
                            cn.Close();
                            return wo;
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
        /// Returns one SaveResponse per non-null item it reached, in input order; null items are
        /// skipped and get no response. Cancellation is checked before the department lookup and
        /// before each item, and it is rethrown. Items saved before the cancellation stay written,
        /// because no transaction wraps the loop. Any other exception, including the
        /// missing-department one, is only logged, and the partial or empty list is returned.
        /// </summary>
        public async Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebTicket> lst, ENSource source, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor(nameof(Save)))
            {
                var ret = new List<SaveResponse>();

                try
                {
                    token.ThrowIfCancellationRequested();
                    var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(depId);

                    // A missing department stops the batch before any connection is opened; the
                    // caller then receives an empty list instead of an exception.
                    if (dep == null)
                        throw new Exception("DepId is null / Id:" + depId);
                    var useOldAndroid = dep.UseOldAndroid;

                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        foreach (var item in lst)
                        {
                            if (item == null)
                                continue;
                            token.ThrowIfCancellationRequested();
                            // The per-item Save catches its own errors, so one bad ticket yields a
                            // failed response and the loop carries on with the rest.
                            ret.Add(Save(cn, depId, hashId, item, source));
                        }

                        cn.Close();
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
                return ret;
            }

        }
        /// <summary>
        /// Needs an already open connection from the caller, and never throws for database errors;
        /// the failure is turned into a SaveResponse with SaveResultStatus false. It changes the
        /// caller's item by setting ServerStatus before the write.
        /// </summary>
        SaveResponse Save(SqlConnection cn, short depid, long hashId, WebTicket item, ENSource source)
        {
            using (var monitor = new JaegerMonitor(nameof(Save)))
            {
                var ret = new SaveResponse();
                try
                {

                    var cmd = new SqlCommand("[sp_Ticket_SaveSerializedData]", cn) { CommandType = CommandType.StoredProcedure };
                    item.ServerStatus = source == ENSource.Server ? ServerStatusForClient.SyncedFromServer : ServerStatusForClient.SyncedFromClient;
                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@SourceType", item.SourceType);
                    cmd.Parameters.AddWithValue("@Source", item.Source ?? "");
                    cmd.Parameters.AddWithValue("@Title", item.Title ?? "");
                    cmd.Parameters.AddWithValue("@DateM", ((DateTime)item.DateM));
                    // DateSh is computed here from DateM, so the item's own DateSh value is never
                    // sent to the database.
                    cmd.Parameters.AddWithValue("@DateSh", PacketParser.Calendar.MiladiToShamsi((DateTime)item.DateM));
                    cmd.Parameters.AddWithValue("@Desc", item.Desc ?? "");
                    cmd.Parameters.AddWithValue("@PartGuid", item.PartGuid);
                    cmd.Parameters.AddWithValue("@DestinationType", item.DestinationType);
                    cmd.Parameters.AddWithValue("@Destination", item.Destination ?? "");
                    cmd.Parameters.AddWithValue("@DepID", depid);
                    cmd.Parameters.AddWithValue("@TicketStatus", item.TicketStatus);
                    // True only when the save comes from the server source, matching the
                    // delivery-status branch below.
                    cmd.Parameters.AddWithValue("Sent2AccServer", (source == ENSource.Server));

                    cmd.ExecuteNonQuery();
                    // Delivery bookkeeping runs after the ticket write on the same connection. If
                    // it throws, the ticket row is already stored but the response still reports
                    // failure. Server saves update the existing delivery info; client saves record
                    // a new status carrying the sender's hashId.
                    if (source == ENSource.Server)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depid, cn, item.Guid, EntityPart.Ticket, true);
                    else
                    {
                        var x = new WebEntitiesDeliveryStatus { Guid = item.Guid, DepId = depid, SenderHashId = hashId, EntityPart = EntityPart.Ticket };
                        CLSEntitiesDeliveryStatus.Save(x, null, cn);
                    }

                    // The host reference is the text of HostPrefix followed by the ticket's Guid.
                    ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid;
                    ret.RequestRefrencedId = (Guid)item.Guid;
                    ret.Guid = (Guid)item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                    return ret;
                }
                catch (Exception ex)
                {
                    // On failure both Message and Shortmessage carry the exception message, and
                    // HostRefrenced and RequestRefrencedId are left unset.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false));
                    ret.Guid = (Guid)item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;
                    return ret;
                }
            }
        }

        /// <summary>
        /// Lists the tickets of one partition for the connected client. The Source filter depends
        /// on ticketTarget, and None returns an empty list without querying. Cancellation through
        /// connection.cancellationToken is checked between rows and returns null rather than
        /// throwing, so callers must tell null apart from an empty list. Errors are logged and
        /// rethrown.
        /// </summary>
        public async Task<IEnumerable<WebTicket>> GetAllAsync(TicketTargetEnum ticketTarget, IClsConnectionData connection, short partition)
        {
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {


                try
                {
                    var lst = new List<WebTicket>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd;
                        cmd = new SqlCommand("[sp_Ticket_SelectByPartitionAndSDGuid]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("HashId", connection.HashId);
                        cmd.Parameters.AddWithValue("DepID", connection.DepId);
                        cmd.Parameters.AddWithValue("PartitionId", partition);
                        // The user's account info is awaited before the switch, so it is fetched
                        // even for the None and Department targets that do not use it.
                        var userInfo = await connection.GetUserAccInfoAsync();
                        switch (ticketTarget)
                        {
                            case TicketTargetEnum.None:
                                return lst;
                            case TicketTargetEnum.Contact:
                                // The explicit cast throws InvalidCastException if the account
                                // info does not implement IHasJustGuid; a null account info gives
                                // Guid.Empty as the source.
                                cmd.Parameters.AddWithValue("Source", (((IHasJustGuid)userInfo)?.Guid ?? Guid.Empty).ToString());
                                break;
                            case TicketTargetEnum.Department:
                                cmd.Parameters.AddWithValue("Source", "");
                                break;
                            case TicketTargetEnum.Person:
                                cmd.Parameters.AddWithValue("Source", (connection.CustomerTafsilGuid).ToString());
                                break;
                            default:
                                // An undefined enum value is thrown here, then logged by the catch
                                // below and rethrown.
                                throw new ArgumentOutOfRangeException(nameof(ticketTarget), ticketTarget, null);
                        }
                        cn.Open();
                        // The reader is opened synchronously even though the method is async, so
                        // this call blocks its thread while the query runs.
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (connection.cancellationToken.IsCancellationRequested)
                                {
                                    dr.Close();
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }

                            dr.Close();
                            cmd.Connection.Close();
                            return lst;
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
        /// Lists a department's tickets between two dates, which are passed to the procedure
        /// unchanged. The token is not handed to OpenAsync or ReadAsync; it is only checked after
        /// each row is read, and a cancellation returns null instead of throwing. Errors are logged
        /// and rethrown.
        /// </summary>
        public async Task<IEnumerable<WebTicket>> GetAllAsync(short depId, DateTime date1, DateTime date2, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {

                try
                {
                    var lst = new List<WebTicket>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (var cmd = new SqlCommand("sp_Ticket_SelectAll", cn))
                        {
                            cmd.Parameters.AddWithValue("@DepID", depId);
                            cmd.Parameters.AddWithValue("@date1", date1);
                            cmd.Parameters.AddWithValue("@date2", date2);
                            cmd.CommandType = CommandType.StoredProcedure;
                            await cn.OpenAsync();

                            // ExecuteReader is synchronous, unlike the surrounding OpenAsync and
                            // ReadAsync calls.
                            using (var dr = cmd.ExecuteReader())
                            {
                                while (await dr.ReadAsync())
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        dr.Close();
                                        cn.Close();
                                        return null;
                                    }
                                    lst.Add(LoadData(dr));
                                }

                                dr.Close();
                                cn.Close();
                                return lst;
                            }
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
        /// Returns true once the procedure runs without error, and false after logging any
        /// exception; it does not report how many rows were removed.
        /// </summary>
        public static bool DeleteByDepId(short depId)
        {
            using (
                var monitor = new JaegerMonitor(nameof(DeleteByDepId)))
            {
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Ticket_DeleteDep", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the partition numbers read from the first column of each row; that column must
        /// unbox to short. Cancellation, checked per row, is rethrown, while any other error is
        /// logged and yields null instead of an empty list.
        /// </summary>
        public List<short> GetPartitions(short depId, CancellationToken cancellationToken)
        {
            using (
                var monitor = new JaegerMonitor(nameof(GetPartitions)))
            {
                try
                {
                    var ret = new List<short>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Ticket_SelectPartitions]", cn)
                        {
                            CommandType = CommandType.StoredProcedure,
                        };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                ret.Add((short)dr[0]);
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }

                    return ret;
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
                finally { }
            }
        }
        /// <summary>
        /// Lists the department's tickets that came from clients. Cancellation through the
        /// connection's token returns null between rows, and any logged error also returns null.
        /// OperationCanceledException and ThreadAbortException are the only exceptions passed on to
        /// the caller.
        /// </summary>
        public IEnumerable<WebTicket> GetallFromClients_ListForServer(IClsConnectionData connection)
        {
            using (
                var monitor = new JaegerMonitor(nameof(GetallFromClients_ListForServer)))
            {
                try
                {
                    var lst = new List<WebTicket>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Ticket_SelectAll_FromClients_ListForServer", cn);
                        cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (connection.cancellationToken.IsCancellationRequested)
                                {
                                    dr.Close();
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }

                    return lst;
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
                finally { }
            }
        }

        /// <summary>
        /// The instance lives in a nested class's static readonly field, so the runtime's type
        /// initializer creates it once and shares it across threads.
        /// </summary>
        public static ClsTicket TicketInstance => NestedTicket.TicketInstance;
        class NestedTicket
        {
            /// <summary>
            /// ClsTicket keeps no instance state, so one shared instance can serve concurrent
            /// calls; each method opens its own connection, and only the per-item Save borrows its
            /// caller's.
            /// </summary>
            public static readonly ClsTicket TicketInstance = new ClsTicket();
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<short>> global::Server.Core.Ticket.IDalTicket.GetPartitionsAsync(short depId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, cancellationToken));
        /// <summary>
        /// These wrappers run the synchronous method on the calling thread before Task.FromResult
        /// is built. An exception therefore reaches the caller directly at the call, not inside a
        /// faulted task.
        /// </summary>
        Task<IEnumerable<WebTicket>> global::Server.Core.Ticket.IDalTicket.GetallFromClients_ListForServerAsync(IClsConnectionData connection) => Task.FromResult<IEnumerable<WebTicket>>(GetallFromClients_ListForServer(connection));
        /// <summary>
        /// The completed task carries null when no ticket has the given Guid.
        /// </summary>
        Task<WebTicket> global::Server.Core.Ticket.IDalTicket.LoadDataAsync(System.Guid guid) => Task.FromResult<WebTicket>(LoadData(guid));
        // The interface names the ticket's target as EnTargetType; this class reads it as TicketTargetEnum (both short).
        Task<IEnumerable<WebTicket>> global::Server.Core.Ticket.IDalTicket.GetAllAsync(EnTargetType ticketTarget, Server.Core.Connection.IClsConnectionData connection, short partition) =>
            GetAllAsync((TicketTargetEnum)ticketTarget, connection, partition);
    }
}
