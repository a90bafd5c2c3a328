using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace WebHesabDAL
{
    /// <summary>
    /// A list of ids saved in the StimulQuery table under one new reference id, which a stored procedure then
    /// joins on (as the desktop's StimulQueryBusiness saves its lists): the rows keep the ids in order and the
    /// list's kind (source) as their second key.
    /// </summary>
    public static class StimulQuery
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SaveAsync(ENSource source, List<int> ids, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                using var cn = new SqlConnection(connectionString);
                await cn.OpenAsync();
                using var tran = cn.BeginTransaction();
                var next = new SqlCommand("SELECT ISNULL(MAX(RefrencedId), 0) + 1 FROM StimulQuery WITH (UPDLOCK)", cn, tran);
                ret.value = Convert.ToInt32(await next.ExecuteScalarAsync());
                for (var i = 0; i < ids.Count; i++)
                {
                    var cmd = new SqlCommand("INSERT INTO StimulQuery (RefrencedId, Id, [Order], Date, SecondKey) VALUES (@refId, @id, @order, GETDATE(), @key)", cn, tran);
                    cmd.Parameters.AddWithValue("@refId", ret.value);
                    cmd.Parameters.AddWithValue("@id", ids[i]);
                    cmd.Parameters.AddWithValue("@order", i + 1);
                    cmd.Parameters.AddWithValue("@key", source.ToString());
                    await cmd.ExecuteNonQueryAsync();
                }
                tran.Commit();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
