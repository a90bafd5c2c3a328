/*
 * Stores, lists and removes buffered packets keyed by a hash id through stored procedures. They
 * are exposed as static methods and also through the IDalBufferPackets interface on one shared
 * instance. Insert writes one packet, SelectAll reads every row for a hash id and maps each row
 * with LoadData, and Delete removes the rows for a hash id. Each call opens its own connection
 * from ClsConnection.ConnectionString, so calls share no connection state. Errors are logged
 * through WebErrorLog and not rethrown: writes fail silently, and reads return null.
 */
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.Assistance
{
    public class ClsBufferPacket : IDalBufferPackets
    {
        /// <summary>
        /// Lazily built singleton. The nested class's empty static constructor keeps its field from
        /// being initialized before this property is first read, and the runtime's type
        /// initialization creates the instance only once.
        /// </summary>
        public static ClsBufferPacket BufferPacketInstance => NestedBufferPacket.BufferPacketInstance;
        class NestedBufferPacket
        {
            static NestedBufferPacket() { }
            internal static readonly ClsBufferPacket BufferPacketInstance = new ClsBufferPacket();
        }

        /// <summary>
        /// Maps the reader's current row to a BufferPacket, and a NULL column leaves that property
        /// at its default. The unboxing casts need exact column types: int for HashId and smallint
        /// for PacketType and PacketAction. Any other type makes the cast throw, the error is
        /// logged and null is returned for that row.
        /// </summary>
        private static BufferPacket LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {
                    BufferPacket item = new BufferPacket();
                    if (((dr)["HashId"] != DBNull.Value))
                        item.HashId = (System.Int32)dr["HashId"];
                    if (((dr)["InsertTime"] != DBNull.Value))
                        item.InsertTime = (System.DateTime)dr["InsertTime"];
                    if (((dr)["Content"] != DBNull.Value))
                        item.Content = (System.Byte[])dr["Content"];
                    if (((dr)["PacketType"] != DBNull.Value))
                        item.PacketType = (PacketType)(System.Int16)dr["PacketType"];
                    if (((dr)["PacketAction"] != DBNull.Value))
                        item.PacketAction = (PacketAction)(System.Int16)dr["PacketAction"];

                    return item;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        public static void Insert(BufferPacket BufferPackets)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        // Enums are sent as short so that they match the smallint values LoadData
                        // unboxes when reading back.
                        SqlCommand cmd = new SqlCommand("[Sp_BufferPackets_Insert]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("HashId", BufferPackets.HashId);
                        cmd.Parameters.AddWithValue("InsertTime", BufferPackets.InsertTime);
                        cmd.Parameters.AddWithValue("Content", BufferPackets.Content);
                        cmd.Parameters.AddWithValue("PacketType", (short)BufferPackets.PacketType);
                        cmd.Parameters.AddWithValue("PacketAction", (short)BufferPackets.PacketAction);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// Returns an empty list when no rows match and null when the query fails. Rows that
        /// LoadData could not map are left out, so the result can hold fewer items than the table
        /// has rows.
        /// </summary>
        public static List<BufferPacket> SelectAll(int hashId)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                List<BufferPacket> data = new List<BufferPacket>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("[Sp_BufferPackets_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("HashId", hashId);
                            cn.Open();
                            using (SqlDataReader dr = cmd.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    var BufferPacket = LoadData(dr);
                                    if (BufferPacket != null)
                                        data.Add(BufferPacket);
                                }

                                dr.Close();
                                cn.Close();
                                return data;
                            }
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
        /// Removes rows by hash id; a failure is logged and swallowed, so the caller cannot tell
        /// whether anything was deleted.
        /// </summary>
        public static void Delete(int hashid)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[Sp_BufferPackets_Delete]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("HashId", hashid);

                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// The method contains no await, so Insert runs synchronously on the caller's thread and
        /// the returned task is already complete.
        /// </summary>
        async Task IDalBufferPackets.InsertAsync(BufferPacket BufferPacket)
        {
            Insert(BufferPacket);
        }
        async Task IDalBufferPackets.DeleteAsync(int Hashid)
        {
            Delete(Hashid);
        }
        /// <summary>
        /// The short id widens to int for SelectAll, and the task's result can be null when the
        /// query failed.
        /// </summary>
        async Task<List<BufferPacket>> IDalBufferPackets.GetAllAsync(short HashId)
        {
            return SelectAll(HashId);
        }
    }
}
