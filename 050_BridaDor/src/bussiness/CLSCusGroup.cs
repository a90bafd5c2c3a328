/*
 * Handles data access for customer groups stored in Web_CusGroup, implements IDalCusGroup and is
 * reached through a lazily created single instance. Every read, whether by Id, by Guid, by top
 * count or by modified date, maps its rows through the private LoadData(SqlDataReader). That
 * method prefers the group stored as serialized text and falls back to the plain columns. Saving
 * shares one open connection across a list of groups, writes each through a stored procedure,
 * records its delivery status and returns one SaveResponse per item. SendNotification uses GetAll
 * to push changed groups to each live connection of a department.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Server.Core;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSCusGroup : IDalCusGroup
    {
        /// <summary>
        /// The single instance is created the first time CusGroupInstance is read. The CLR type
        /// initializer ensures this happens once, even when several threads read it.
        /// </summary>
        private static class NestedCusGroup
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedCusGroup()
            {
            }

            internal static readonly CLSCusGroup CusGroupInstance = new CLSCusGroup();
        }

        /// <summary>
        /// Builds a group from the current row. If the serialized text gives an object with a Name,
        /// that object wins. Otherwise the columns fill it, on top of whatever was deserialized.
        /// </summary>
        private WebCusGroup LoadData(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new WebCusGroup();
                try
                {
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        // If deserialization yields null, a fresh group is used and the fallback
                        // below fills it from the columns.
                        ret = Serializable<WebCusGroup>.FromString(dr["SerializedData"].ToString()) ?? new WebCusGroup();
                        if (ret != null)
                        {
                            if (dr["ResetTime"] != DBNull.Value)
                                ret.ResetTime = (DateTime)dr["ResetTime"];

                            // The serialized Id is replaced only when it is zero or negative. For
                            // example, a serialized Id of 0 with an ID column of 5 gives 5.
                            if (ret.Id <= 0)
                                ret.Id = (short)dr["ID"];

                            // The early return is only taken when Name is non-empty. Without a
                            // name, the code below overwrites Id, Name, Description, Status, Guid
                            // and Special from the columns.
                            if (!string.IsNullOrEmpty(ret.Name))
                                return ret;
                        }

                    }


                    object o = null;
                    // The (short) cast unboxes, so the ID column must be smallint. Any other type
                    // throws, and the exception is logged and rethrown.
                    ret.Id = (short)dr["ID"];
                    if (dr["ResetTime"] != DBNull.Value)
                        ret.ResetTime = (DateTime)dr["ResetTime"];
                    ret.Name = dr["name"].ToString();
                    ret.Description = dr["description"].ToString();
                    // The column is spelled Statuse. A NULL value fails the bool cast and throws.
                    ret.Status = (bool)dr["Statuse"];
                    ret.Guid = (Guid)dr["Guid"];
                    // Special is parsed from its text with bool.TryParse, so text that is not a
                    // boolean leaves b false. For example, "True" gives true.
                    o = dr["Special"];
                    bool b = false;
                    if (o != null)
                    {
                        bool.TryParse(o.ToString(), out b);
                        ret.Special = b;
                    }
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
                finally
                {
                    // This finally block also runs when an exception is thrown. Any status other
                    // than Insert or Update is forced to Insert before the group is returned.
                    if (ret != null && ret.ServerStatus != ServerStatusForClient.Insert && ret.ServerStatus != ServerStatusForClient.Update)
                        ret.ServerStatus = ServerStatusForClient.Insert;
                }
                return ret;
            }
        }

        public static CLSCusGroup CusGroupInstance => NestedCusGroup.CusGroupInstance;
        /// <summary>
        /// One connection is opened and reused for every item. Null items are skipped. Failures of
        /// single items do not throw, because the private SaveAsync returns a failed SaveResponse,
        /// so the result list has one entry per non-null item. Cancellation is checked before each
        /// item and its exception is rethrown without logging.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebCusGroup> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new List<SaveResponse>();
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);
                        foreach (var item in lst)
                        {
                            if (item == null)
                                continue;
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, DepId, item,hashid,source));
                        }
                        cn.Close();
                    }
                }
                catch (OperationCanceledException ox)
                {

                    throw;
                }
                catch (Exception ex)
                {
                    ex.StartLog("1111111");
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Saves one group on an already open connection. The work runs synchronously despite the
        /// async signature. Groups coming from a Client are marked Update and all others Insert;
        /// this happens before serialization, so the stored text carries that status.
        /// </summary>
        private static async Task<SaveResponse> SaveAsync(SqlConnection cn, short DepId, WebCusGroup item,long hashId,ENSource source)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new SaveResponse();
                try
                {
                    if (source == ENSource.Client)
                        item.ServerStatus = ServerStatusForClient.Update;
                    else
                        item.ServerStatus = ServerStatusForClient.Insert;
                    using (var cmd = new SqlCommand("[sp_Web_CusGroup_SaveSerializedData]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", item.Id);
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@name", item.Name);
                        cmd.Parameters.AddWithValue("@description", item.Description);
                        cmd.Parameters.AddWithValue("@Statuse", item.Status);
                        cmd.Parameters.AddWithValue("@Special", item.Special);
                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                        cmd.ExecuteNonQuery();
                        // For client saves, the existing delivery record is updated. For other
                        // sources, a new delivery record is saved with the sender hashId and the
                        // CustomerGroup entity part.
                        if (source == ENSource.Client)
                            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.CustomerGroup);
                        else
                        {
                            var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                            {
                                Guid = item.Guid,
                                DepId = DepId,
                                SenderHashId = hashId,
                                EntityPart = EntityPart.CustomerGroup
                            };
                            CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                        }
                        // The host reference is ClsConnection.HostPrefix followed by the group
                        // Guid in text form.
                        ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                        ret.ReferencedId = 0;
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.SaveResultStatus = true;
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are not rethrown. They come back as a failed response with the
                    // exception message in both Message and Shortmessage, so the batch can go on
                    // with the next item.
                    ex.StartLog($"xxxxxx//DepId:{DepId}//Guid:{item?.Guid}//Id:{item?.Id}");
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;
                    return ret;
                }
            }
        }
        public async Task<List<WebCusGroup>> GetAllAsync(short top, short DPTID, bool JustActive, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebCusGroup>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("", cn) { CommandType = CommandType.Text };

                        cmd.Parameters.AddWithValue("@DepID", DPTID);
                        cmd.CommandText = "select top " + top.ToString() + " * from [Web_CusGroup]";

                        cmd.CommandText += " where ";
                        if (JustActive)
                        {
                            cmd.CommandText += " Statuse='true' and ";
                        }

                        cmd.CommandText += " DepID=@DepID ";


                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                ret.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches and reads at most one row. The work runs synchronously.
        /// </summary>
        public WebCusGroup LoadData(short DepId, short Id)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebCusGroup ret = null;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_CusGroup_SelectRow", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", DepId);

                        cmd.Parameters.AddWithValue("@Id", Id);


                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);

                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// The body is synchronous even though the method is marked async, and it returns null when
        /// no row matches the Guid.
        /// </summary>
        public async Task<WebCusGroup> LoadData(short DepId, Guid guid)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebCusGroup ret = null;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_CusGroup_SelectRowByGuid", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", DepId);

                        cmd.Parameters.AddWithValue("@guid", guid);


                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);

                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Gives the groups of a department as selected by the modified-date stored procedure. It
        /// returns null if cancellation is seen between rows.
        /// </summary>
        public List<WebCusGroup> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebCusGroup>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_CusGroup_SelectByModified", cn) { CommandType = CommandType.StoredProcedure };

                        cmd.Parameters.AddWithValue("@DepId", DepId);

                        cmd.Parameters.AddWithValue("@Modified", Modified);


                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                ret.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true even when no rows were deleted. Any exception is passed to StartLog and
        /// turned into false.
        /// </summary>
        public static bool DeleteByDepID(short DepID)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("delete from Web_CusGroup where DepID=@DepID", cn) { CommandType = CommandType.Text };
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return false;
                }
            }
        }

        /// <summary>
        /// This is an async void method, so callers cannot await it or observe its errors.
        /// Everything is caught inside, and one failing connection ends the loop for the remaining
        /// connections. For each connection, the groups changed since that connection's
        /// CustomerGroup sync time are sent as a read response. Connections with no changes are
        /// skipped.
        /// </summary>
        public async void SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids = null, List<Guid> guids = null)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var connDatas = ConnectionManager.Instance.GetConnectionsData(DepartmentId);

                    if (connDatas == null || connDatas.Count <= 0) return;

                    foreach (ClsConnectionData cl in connDatas)
                    {
                        if (cl == null)
                            continue;
                        var remoteSyncInfo = await cl.GetSyncInfoAsync();
                        var lstChange = GetAll(DepartmentId, remoteSyncInfo.CustomerGroup, default(CancellationToken));
                        if (lstChange == null || lstChange.Count <= 0)
                            continue;

                        cl?.SendPacketAsync(WebCusGroup.GenerateReadResponse(lstChange));
                    }
                }
                catch (Exception ex)
                {

                    ex.StartLog();
                }
            }
        }

        /// <summary>
        /// Wraps the synchronous LoadData by Id, and its result is already complete when the task
        /// is returned.
        /// </summary>
        async Task<ICusGroup?> IDalCusGroup.GetAsync(short DepId, short Id)
        {
            return LoadData(DepId, Id);
        }

        async Task<ICusGroup?> IDalCusGroup.GetAsync(short depId, Guid guid)
        {
            // AsyncContext.Run runs the Guid lookup to completion on its own context and returns
            // the group, which may be null.
            return Nito.AsyncEx.AsyncContext.Run(()=>   LoadData(depId, guid));
        }

        async Task<List<WebCusGroup>?> IDalCusGroup.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            // A null result caused by cancellation in GetAll is passed on unchanged to the
            // interface caller.
            return GetAll(DepId, Modified, cancellationToken);
        }
    }
}
