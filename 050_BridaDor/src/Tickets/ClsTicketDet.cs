/*
 * Reads and writes ticket detail rows in SQL Server through stored procedures and turns each
 * result row into a WebTicketDet. Every query method opens its own connection from
 * WebHesabDAL.ClsConnection.ConnectionString. The batch Save instead checks the department, opens
 * one connection and passes it to the per-item Save, which writes the row and then records
 * delivery status on that same connection. All row mapping goes through the private
 * LoadData(SqlDataReader), so each select procedure must return the column names it reads. The
 * explicit interface members at the end wrap the synchronous methods in completed tasks.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using Server.Core.Connection;
using Server.Core.Ticket;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace BridaDor.Tickets
{
    /// <summary>
    /// Implements IDalTicketDet and holds no fields. Callers can share the instance from
    /// TicketDetInstance, and the public constructor still allows separate instances, which behave
    /// the same.
    /// </summary>
    public class ClsTicketDet : IDalTicketDet
    {
        /// <summary>
        /// The first read of this property touches NestedTicketDet, whose static field initializer
        /// then builds the shared instance. Every later read returns that same object.
        /// </summary>
        public static ClsTicketDet TicketDetInstance => NestedTicketDet.TicketDetInstance;

        public ClsTicketDet()
        { }

        private class NestedTicketDet
        {
            // Explicit static constructor to tell C# compiler 
            // not to mark type as beforefieldinit 

            static NestedTicketDet()
            { }

            internal static readonly ClsTicketDet TicketDetInstance = new ClsTicketDet();
        }

        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read and got true.
        /// Guid, TicketGuid, DateM, Modified, DepId and Seen are cast directly, so a NULL or a
        /// different SQL type in any of them throws InvalidCastException, which is logged and
        /// rethrown. DepId must arrive as smallint for the short cast to succeed.
        /// </summary>
        private static WebTicketDet LoadData(SqlDataReader dr)
        {
            WebTicketDet webTicketDet = new WebTicketDet();
            try
            {
                webTicketDet.Guid = (Guid)dr["Guid"];
                webTicketDet.MasterGuid = (Guid)dr["TicketGuid"];
                webTicketDet.DateM = (DateTime)dr["DateM"];
                webTicketDet.DateSh = dr["DateSh"].ToString();
                // Optional columns are assigned only when their text form differs from that of
                // DBNull, so a database NULL leaves the property at its default. The enum columns
                // are unboxed straight to TicketTargetEnum, which needs the stored type to match
                // the enum's underlying type.
                if (dr["SourceType"].ToString() != DBNull.Value.ToString()) webTicketDet.SourceType = (TicketTargetEnum)dr["SourceType"];
                if (dr["Source"].ToString() != DBNull.Value.ToString()) webTicketDet.Source = dr["Source"].ToString();
                if (dr["Desc"].ToString() != DBNull.Value.ToString()) webTicketDet.Desc = dr["Desc"].ToString();
                if (dr["NextDateM"].ToString() != DBNull.Value.ToString()) webTicketDet.NextDateM = (DateTime)dr["NextDateM"];
                webTicketDet.Modified = (DateTime)dr["Modified"];
                if (dr["SourceName"].ToString() != DBNull.Value.ToString()) webTicketDet.SourceName = dr["SourceName"].ToString();
                if (dr["DestinationType"].ToString() != DBNull.Value.ToString()) webTicketDet.DestinationType = (TicketTargetEnum)dr["DestinationType"];
                if (dr["Destination"].ToString() != DBNull.Value.ToString()) webTicketDet.Destination = dr["Destination"].ToString();
                webTicketDet.DepId = (short)dr["DepId"];
                webTicketDet.Seen = (bool)dr["Seen"];
                if (dr["InsertDate"].ToString() != DBNull.Value.ToString()) webTicketDet.InsertDate = (DateTime)dr["InsertDate"];
                // Every row loaded here is marked Saved, because no status column is read from the
                // database.
                webTicketDet.ServerStatus = ServerStatusForClient.Saved;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return webTicketDet;
        }

        /// <summary>
        /// Returns null when sp_TicketDet_SelectRow yields no row. If it yields several rows, only
        /// the first is mapped. Errors are logged and rethrown.
        /// </summary>
        public WebTicketDet LoadData(Guid guid)
        {
            // The monitor scope covers the whole call, including the error logging, and is
            // disposed on every exit path.
            using (new JaegerMonitor())
            {
                try
                {
                    WebTicketDet ret = null;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_TicketDet_SelectRow", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read()) ret = LoadData(dr);
                            dr.Close();
                            cn.Close();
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
        /// Saves a batch for one department over a single shared connection. A missing department
        /// aborts the batch before any row is written. Per-item failures come back as SaveResponse
        /// entries rather than exceptions. Cancellation is checked before the department lookup and
        /// before each item, and it propagates as OperationCanceledException. Any other exception
        /// is logged, and the responses collected so far are returned.
        /// </summary>
        public async Task<List<SaveResponse>> Save(short depId, long hashId, List<WebTicketDet> lst, ENSource source, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                var ret = new List<SaveResponse>();
                try
                {
                    token.ThrowIfCancellationRequested();
                    // The department is only checked for null; the loaded object is not used after
                    // that.
                    var dep = await bussiness.ClsDepartment.DepartmentInstance.LoadDataAsync(depId);

                    if (dep is null)
                        throw new Exception($"DepId is null / Id:{depId}");

                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        foreach (WebTicketDet item in lst)
                        {
                            // Null entries produce no response, so the returned list can be
                            // shorter than lst and cannot be matched to it by index.
                            if (item == null) continue;
                            token.ThrowIfCancellationRequested();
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
        /// Saves one detail on a connection the caller has opened; it neither opens nor closes cn.
        /// On success it returns SaveResultStatus true. On any exception it logs the item and
        /// returns SaveResultStatus false with the exception message, and never throws. The detail
        /// row and its delivery record are written by separate commands with no transaction here,
        /// so if the delivery step fails, the detail row stays written while the response reports
        /// failure.
        /// </summary>
        public SaveResponse Save(SqlConnection cn, short depid, long hashId, WebTicketDet item, ENSource source)
        {
            using (new JaegerMonitor())
            {
                var ret = new SaveResponse();
                try
                {
                    var cmd = new SqlCommand("[sp_TicketDet_SaveSerializedData]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };
                    using (cmd)
                    {
                        // ServerStatus is not sent as a parameter; it changes only the caller's
                        // object, and it is set even if the save fails afterwards. Android sources
                        // become Received and all other sources become Saved.
                        item.ServerStatus = source == ENSource.Android ? ServerStatusForClient.Received : ServerStatusForClient.Saved;
                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        cmd.Parameters.AddWithValue("@TicketGuid", item.MasterGuid);
                        cmd.Parameters.AddWithValue("@DateM", item.DateM);
                        // DateSh is always recomputed from DateM, so any DateSh the client sent is
                        // ignored.
                        cmd.Parameters.AddWithValue("@DateSh", Calendar.MiladiToShamsi(item.DateM));
                        cmd.Parameters.AddWithValue("@SourceType", item.SourceType);
                        // Null strings are sent as empty strings, so the procedure never receives
                        // NULL for Source, Desc, SourceName or Destination.
                        cmd.Parameters.AddWithValue("@Source", item.Source ?? "");
                        cmd.Parameters.AddWithValue("@Desc", item.Desc ?? "");
                        // NextDateM counts as absent unless it is later than
                        // Utilities.MinValidDateTime; in that case NULL and an empty NextDateSh
                        // are sent. NextDateSh comes from Calendar.MiladiToCalture, not from the
                        // MiladiToShamsi call used for DateSh.
                        if (item.NextDateM > Utilities.MinValidDateTime)
                        {
                            cmd.Parameters.AddWithValue("@NextDateM", item.NextDateM);
                            cmd.Parameters.AddWithValue("@NextDateSh", Calendar.MiladiToCalture(item.NextDateM));
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@NextDateM", DBNull.Value);
                            cmd.Parameters.AddWithValue("@NextDateSh", "");
                        }
                        cmd.Parameters.AddWithValue("@SourceName", item.SourceName ?? "");
                        // DestinationType is passed explicitly as short, while SourceType goes in
                        // as the enum value and AddWithValue infers its parameter type.
                        cmd.Parameters.AddWithValue("@DestinationType", (short)item.DestinationType);
                        cmd.Parameters.AddWithValue("@Destination", item.Destination ?? "");
                        cmd.Parameters.AddWithValue("@DepID", depid);
                        // Sent2AccServer is true only for Android sources, which matches the
                        // delivery branch below.
                        cmd.Parameters.AddWithValue("Sent2AccServer", source == ENSource.Android);
                        cmd.Parameters.AddWithValue("@Seen", item.Seen);
                        cmd.ExecuteNonQuery();

                        // Android items go through UpdateDeliveryInfo for this Guid. Items from
                        // other sources instead save a WebEntitiesDeliveryStatus tagged with the
                        // sender's hashId. Both calls run on the same open connection.
                        if (source == ENSource.Android)
                        {
                            BridaDor.bussiness.CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depid, cn, item.Guid,
                                EntityPart.TicketDet, true, 0, "", "", null);
                        }
                        else
                        {
                            var cle = new WebEntitiesDeliveryStatus
                            {
                                Guid = item.Guid,
                                DepId = depid,
                                SenderHashId = hashId,
                                EntityPart = EntityPart.TicketDet
                            };
                            BridaDor.bussiness.CLSEntitiesDeliveryStatus.Save(cle, null, cn);
                        }
                        // HostRefrenced is HostPrefix with the Guid's text appended. For example,
                        // a prefix "p" and a Guid g give "p" followed by g's default 36-character
                        // form.
                        ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid;
                        ret.RequestRefrencedId = item.Guid;
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.SaveResultStatus = true;
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // Failure responses carry the Guid and the message but leave HostRefrenced and
                    // RequestRefrencedId unset.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false)); ;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;

                    return ret;
                }
            }
        }

        /// <summary>
        /// Deletes all detail rows of one ticket. It returns true whenever the command runs, even
        /// if no row matched. Errors are logged and rethrown, so it never returns false.
        /// </summary>
        public bool DeleteByTicketGuid(Guid ticketGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_TicketDet_DeleteByTicket", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@TicketGuid", ticketGuid);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                { }
            }
        }

        /// <summary>
        /// Returns the ticket's details in the order the procedure yields them. A ticket with no
        /// details gives an empty list, not null.
        /// </summary>
        public List<WebTicketDet> GetAll(Guid ticketGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var lst = new List<WebTicketDet>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_TicketDet_SelectByTicket", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@ticketGuid", ticketGuid);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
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
                finally
                { }
            }
        }

        /// <summary>
        /// Fetches one department partition's details for a target type. connection must be
        /// non-null because HashId and DepId are read before the switch. The Source parameter
        /// selects rows: the user's account Guid for User, an empty string for Public, and the
        /// customer Guid for Customer. None returns an empty list before the connection opens. An
        /// undefined enum value throws ArgumentOutOfRangeException, which is logged and rethrown.
        /// </summary>
        public List<WebTicketDet> GetAll(TicketTargetEnum ticketTarget, IClsConnectionData connection, short partition)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var lst = new List<WebTicketDet>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_TicketDet_SelectByPartitionAndSDGuid]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("HashId", connection.HashId);
                        cmd.Parameters.AddWithValue("DepID", connection.DepId);
                        cmd.Parameters.AddWithValue("PartitionId", partition);
                        switch (ticketTarget)
                        {
                            case TicketTargetEnum.None:
                                return lst;
                            case TicketTargetEnum.User:
                                cmd.Parameters.AddWithValue("Source", (connection?.UserAccGuid ?? Guid.Empty).ToString());
                                break;
                            case TicketTargetEnum.Public:
                                cmd.Parameters.AddWithValue("Source", "");
                                break;
                            case TicketTargetEnum.Customer:
                                cmd.Parameters.AddWithValue("Source", connection.CustomerTafsilGuid.ToString());
                                break;

                            default:
                                throw new ArgumentOutOfRangeException(nameof(ticketTarget), ticketTarget, null);
                        }
                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation is checked once per row. It returns null and
                                // discards the rows gathered so far, so callers must tell null
                                // (cancelled) apart from an empty list.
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
        /// Lists a department's partition numbers, and each row's first column must be smallint for
        /// the short cast. Cancellation throws, while any other error is logged and yields null
        /// instead of throwing.
        /// </summary>
        public List<short> GetPartitions(short depId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var lst = new List<short>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_TicketDet_SelectPartitions]", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@DepID", depId);

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // A throw inside the loop still disposes the reader and connection
                                // through the using blocks before the catch below rethrows it.
                                cancellationToken.ThrowIfCancellationRequested();
                                lst.Add((short)dr[0]);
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
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                { }
            }
        }

        /// <summary>
        /// Returns the department's details from sp_TicketDet_SelectAll_FromClients_ListForServer,
        /// sending only connection.DepId. It returns null when connection.cancellationToken is
        /// signalled during the read, and also on any error other than OperationCanceledException
        /// or ThreadAbortException, which are rethrown. An empty result gives an empty list.
        /// </summary>
        public List<WebTicketDet> GetallFromClients_ListForServer(IClsConnectionData connection)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebTicketDet>();

                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (var cmd = new SqlCommand("sp_TicketDet_SelectAll_FromClients_ListForServer", cn))
                        {
                            cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    if (connection.cancellationToken.IsCancellationRequested)
                                    {
                                        dr.Close();
                                        cn.Close();
                                        return null;
                                    }
                                    ret.Add(LoadData(dr));
                                }
                                dr.Close();
                                cn.Close();
                                return ret;
                            }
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
                finally
                { }
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebTicketDet>> global::Server.Core.Ticket.IDalTicketDet.GetAllAsync(System.Guid ticketGuid) => Task.FromResult<List<WebTicketDet>>(GetAll(ticketGuid));
        /// <summary>
        /// Each wrapper runs its synchronous method to completion before returning an already
        /// completed Task, so the calling thread is held for the whole database call. Exceptions
        /// are thrown from the call itself rather than from awaiting the task.
        /// </summary>
        Task<List<short>> global::Server.Core.Ticket.IDalTicketDet.GetPartitionsAsync(short depId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, cancellationToken));
        /// <summary>
        /// A null from cancellation or a logged error becomes the task's result, not a faulted
        /// task.
        /// </summary>
        Task<List<WebTicketDet>> global::Server.Core.Ticket.IDalTicketDet.GetallFromClients_ListForServerAsync(IClsConnectionData connection) => Task.FromResult<List<WebTicketDet>>(GetallFromClients_ListForServer(connection));
        /// <summary>
        /// When the row is not found, the task's result is null.
        /// </summary>
        Task<WebTicketDet> global::Server.Core.Ticket.IDalTicketDet.LoadDataAsync(System.Guid guid) => Task.FromResult<WebTicketDet>(LoadData(guid));
        // The interface names the ticket's target as EnTargetType; this class reads it as TicketTargetEnum (both short).
        Task<List<WebTicketDet>> global::Server.Core.Ticket.IDalTicketDet.GetAllAsync(EnTargetType ticketTarget, Server.Core.Connection.IClsConnectionData connection, short partition) =>
            Task.FromResult(GetAll((TicketTargetEnum)ticketTarget, connection, partition));
    }
}
