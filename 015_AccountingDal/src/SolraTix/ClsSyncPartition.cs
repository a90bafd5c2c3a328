/*
 * Static helpers that call stored procedures to keep track of sync partitions for each EntityPart.
 * Save writes a part's partition id and modification time. GetPartitions reads back the partition
 * ids stored for a part. The three Calc methods run parameterless recalculation procedures for
 * customers, products and HesabTree. Each method opens its own connection from the given
 * connection string and logs exceptions instead of throwing them, so a caller sees a failure only
 * as false, a short or empty list, or nothing at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PacketParser.Entities;
using Serilog;

namespace SolraTix
{
    public class ClsSyncPartition
    {
        /// <summary>
        /// Returns true without touching the database when updateSyncTime is false, so a caller
        /// that turns off sync-time writes still sees success. It returns false only when opening
        /// the connection or running the procedure throws.
        /// </summary>
        public static bool Save(short PartitionId, EntityPart SyncPart, DateTime Modified, string connectionString, bool updateSyncTime)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(Save), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsSyncPartition.cs", 60000);
            try
            {
                if (!updateSyncTime)
                {
                    return true;
                }

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_SyncPartition_Save", con) { CommandType = CommandType.StoredProcedure })
                    {
                        // These parameter names must match the ones sp_SyncPartition_Save
                        // declares, because SqlClient binds stored-procedure arguments by name.
                        cmd.Parameters.AddWithValue("@SyncPart", SyncPart);
                        cmd.Parameters.AddWithValue("@PartitionId", PartitionId);
                        cmd.Parameters.AddWithValue("@Datetime", Modified);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// Returns the ids from the first column of the result set in the order they are read. If
        /// an error occurs it is logged and shown through MessageDisplay, and the ids read before
        /// the failure are still returned, so an error can produce a partial list as well as an
        /// empty one.
        /// </summary>
        public static List<short> GetPartitions(EntityPart SyncPart, string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(GetPartitions), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsSyncPartition.cs", 60000);

            List<short> lstPartition = new List<short>();
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Get_Partition_By_SyncPart", con) { CommandType = CommandType.StoredProcedure })
                    {
                        // SyncPart is cast explicitly to short, so the procedure receives the
                        // enum's numeric value.
                        cmd.Parameters.AddWithValue("@SyncPart", (short)SyncPart);
                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Rows with a NULL id are skipped, so the list can be shorter than
                                // the result set.
                                if (dr[0] != DBNull.Value)
                                {
                                    // The unboxing cast works only if the column is a SQL
                                    // smallint. Any other column type throws InvalidCastException,
                                    // which ends the read and falls through to the catch.
                                    lstPartition.Add((short)dr[0]);
                                }
                            }

                            dr.Close();
                            con.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                MessageDisplay.MessageDisplayInstance.SetMessage($"getPartitions exception{SyncPart}//{e.Message}");
            }

            return lstPartition;
        }

        /// <summary>
        /// Runs sp_Customer_CalcPartitions with no parameters and discards any result set. Because
        /// errors are only logged, a caller cannot tell whether the recalculation happened.
        /// </summary>
        public static void Calc_Customer_Partitions(string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(Calc_Customer_Partitions), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsSyncPartition.cs", 60000);

            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Customer_CalcPartitions", con) { CommandType = CommandType.StoredProcedure })
                    {
                        con.Open();
                        // ExecuteReader is enough to run the procedure. No rows are read from it.
                        cmd.ExecuteReader();
                        con.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Works the same way as Calc_Customer_Partitions but runs sp_Products_CalcPartitions.
        /// Failures are only logged.
        /// </summary>
        public static void Calc_Products_Partitions(string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(Calc_Products_Partitions), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsSyncPartition.cs", 60000);

            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Products_CalcPartitions", con) { CommandType = CommandType.StoredProcedure })
                    {
                        con.Open();
                        cmd.ExecuteReader();
                        con.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Works the same way as Calc_Customer_Partitions but runs sp_HesabTree_CalcPartitions.
        /// Failures are only logged.
        /// </summary>
        public static void Calc_HesabTree_Partitions(string connectionString)
        {
            using JaegerMonitor jm = new JaegerMonitor(nameof(Calc_HesabTree_Partitions), @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\PelroTec\SolraTix\ClsSyncPartition.cs", 60000);

            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_HesabTree_CalcPartitions", con) { CommandType = CommandType.StoredProcedure })
                    {
                        con.Open();
                        cmd.ExecuteReader();
                        con.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
