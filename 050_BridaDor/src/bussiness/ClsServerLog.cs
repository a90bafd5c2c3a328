/*
 * Implements IServerLog by writing one server log row through sp_serverLog_Insert asynchronously,
 * retrying when that fails. After each failure it waits one second and calls itself again with
 * tryCount lowered by one. Only when the retries run out is the exception logged and added to the
 * returned ReturnedSaveFuncInfo, so database errors do not throw to the caller.
 */
namespace BridaDor.bussiness
{
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;

    using Server.Core;

    using WebHesabDAL;

    using System;
    using System.Data.SqlClient;
    using System.Threading;
    using System.Threading.Tasks;

    public class ClsServerLog : IServerLog
    {
        #region Methods

        /// <summary>
        /// With the default tryCount of 10, the write is attempted up to 11 times (10 down to 0),
        /// with about ten seconds of waits in total.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InsertLogAsync(string ip, short part, short subPart, string description, CancellationToken token, short tryCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_serverLog_Insert]", cn)
                                             {
                                                 CommandType = System.Data.CommandType.StoredProcedure
                                             };
                        cmd.Parameters.AddWithValue("ip", ip);
                        cmd.Parameters.AddWithValue("part", part);
                        cmd.Parameters.AddWithValue("subPart", subPart);
                        cmd.Parameters.AddWithValue("description", description);

                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                    }

                }
                catch (Exception ex)
                {
                    // A cancellation raised through the token by OpenAsync or ExecuteNonQueryAsync
                    // is caught here as well, so it is retried like any other error.
                    if (tryCount > 0)
                    {
                        // The delay is not given the token, so cancelling does not cut a wait
                        // short.
                        await Task.Delay(1000);
                        // The pre-decrement passes the lowered count into the retry. The retry's
                        // own result is returned unchanged.
                        return await InsertLogAsync(ip, part, subPart, description, token, --tryCount);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #endregion
    }
}
