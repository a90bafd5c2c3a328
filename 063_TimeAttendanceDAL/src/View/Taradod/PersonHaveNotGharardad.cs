/*
 * Reads the rows of the sp_Person_HaveNotGharardad stored procedure for the given personnel ids
 * and maps each row to an object with an id, a full name and two codes. GetAllAsync opens a
 * connection from the context key, sends the ids as one comma-separated string and collects one
 * object per row in the order returned. The constructor is the only place the columns are read,
 * and both methods log any exception before rethrowing it.
 */
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.View.Taradod
{
    public class PersonHaveNotGharardad
    {
        /// <summary>
        /// شماره فردی
        /// </summary>
        public int PersonId { get; set; }
        /// <summary>
        /// نام و نام‌خانوادگی اشخاص فعال بدون قرارداد
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// کد تفصیل
        /// </summary>
        public string CodeTafsil { get; set; }
        /// <summary>
        /// کد معین
        /// </summary>
        public string CodeMoein { get; set; }

        public PersonHaveNotGharardad(SqlDataReader dr)
        {
            try
            {
                // Each column is copied only when it is not DBNull, so a null column leaves its
                // property at its default: 0 for PersonId and null for the strings. Id must hold
                // an int, otherwise the cast throws, and the exception is logged and rethrown.
                if (dr["Id"].ToString() != DBNull.Value.ToString()) PersonId = (int)dr["Id"];
                if (dr["FullName"].ToString() != DBNull.Value.ToString()) FullName = dr["FullName"].ToString();
                if (dr["CodeTafsil"].ToString() != DBNull.Value.ToString()) CodeTafsil = dr["CodeTafsil"].ToString();
                if (dr["CodeMoein"].ToString() != DBNull.Value.ToString()) CodeMoein = dr["CodeMoein"].ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<List<PersonHaveNotGharardad>> GetAllAsync(string contextGuid, List<int> logIds, CancellationToken token = default)
        {
            try
            {
                var ret = new List<PersonHaveNotGharardad>();
                // The connection string comes from the context key, so each call reaches the
                // database tied to that key.
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("sp_Person_HaveNotGharardad", cn))
                {
                    // Ids [3, 7, 12] are sent as "3,7,12".
                    cmd.Parameters.AddWithValue("@LogonPersonelIDs", string.Join(",", logIds));
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    await cn.OpenAsync(token);
                    // ExecuteReaderAsync is not given the token, so cancellation is seen only when
                    // the connection opens and on each row read.
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(new PersonHaveNotGharardad(dr));
                        cn.Close();
                        dr.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from opening, executing or mapping are logged and then rethrown
                // unchanged, so callers still receive the exception.
                Log.Error(ex, "");
                throw;
            }
        }



    }
}
