/*
 * Saves a sync partition record for a connection through the sp_SyncPartition_Save stored
 * procedure. Saves that share a HashId wait on one semaphore obtained from Locks. Failures come
 * back in the returned ReturnedSaveFuncInfo rather than as exceptions, except a
 * ThreadAbortException, which is rethrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core.Connection;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public static class ClsSyncPartition
    {
        /// <summary>
        /// Sends the connection's HashId and DepId along with the part, the partition id and the
        /// modified time.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(int PartitionId, EntityPart SyncPart, DateTime Modified,
              IClsConnectionData connection)
        {
            // line records how far the method got, so the error log shows which step failed.
            int line = 0;
            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                line = 1; line = 2;
                // There is one semaphore per HashId string, so saves for different hashes can run
                // in parallel while saves for the same hash run one at a time.
                var semaphore = await Locks.LocksInstance.GetSemaphoreAsync(connection.HashId.ToString());
                // The flag is set only after WaitAsync completes, so the finally block releases
                // only a semaphore this call actually holds.
                bool semaphorTaken=false;
                try
                {
                    await semaphore.WaitAsync(); semaphorTaken = true;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 3;
                        SqlCommand cmd = new SqlCommand("sp_SyncPartition_Save", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        line = 4;
                        cmd.Parameters.AddWithValue("@HashId", connection.HashId);
                        line = 5;
                        cmd.Parameters.AddWithValue("@SyncPart", SyncPart);
                        cmd.Parameters.AddWithValue("@PartitionId", PartitionId);
                        cmd.Parameters.AddWithValue("@Datetime", Modified);
                        cmd.Parameters.AddWithValue("@depId", connection.DepId);
                        line = 10;
                        line = 11;
                        await cn.OpenAsync();
                        line = 12;
                        await cmd.ExecuteNonQueryAsync();
                        line = 13;
                        cn.Close();

                    }
                }
                finally
                {
                    if (semaphorTaken) semaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded on the result instead of being rethrown.
                ret.AddErrorTokenIsCancelled();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // The log text restates the procedure call with its parameter values, including
                // the part cast to short, plus the last step reached.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//sp_SyncPartition_Save @HashId={connection.HashId} ,@SyncPart={(short)SyncPart} ,@Datetime='{Modified}' @depId={connection.DepId},PartitionId={PartitionId}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
