using System;
using System.Data;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using Serilog;

namespace BackUpDLL.Assistance
{
    /// <summary>
    /// Closing helpers for ADO.NET connections and transactions, used in finally blocks: each
    /// reports a failure in its result instead of throwing, so the caller's own error stays first.
    /// </summary>
    public static class SqlUtilities
    {
        /// <summary>Closes an open connection; a closed one is left as it is.</summary>
        public static ReturnedSaveFuncInfo CloseConnection(this SqlConnection cn)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (cn != null && cn.State != ConnectionState.Closed) cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>Rolls back a transaction that is still live (one with a connection).</summary>
        public static ReturnedSaveFuncInfo RollBackTran(this SqlTransaction tr)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (tr?.Connection != null) tr.Rollback();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
