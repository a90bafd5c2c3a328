using System.Data;
using System.Data.SqlClient;

namespace PayamakDAL
{
    /// <summary>
    /// Runs the SMS database's stored procedures over ClsConnection.ConnectionString, one connection a call.
    /// </summary>
    public class DbObject
    {
        private static SqlCommand BuildCommand(SqlConnection cn, string storedProcName, IDataParameter[] parameters)
        {
            var cmd = new SqlCommand(storedProcName, cn) { CommandType = CommandType.StoredProcedure };
            foreach (var p in parameters ?? new IDataParameter[0])
                cmd.Parameters.Add(p);
            return cmd;
        }

        /// <summary>
        /// Fills the table tableName of a new DSSMS with the procedure's rows.
        /// </summary>
        public DSSMS RunProcedure(string storedProcName, IDataParameter[] parameters, string tableName)
        {
            var ds = new DSSMS();
            using (var cn = new SqlConnection(ClsConnection.ConnectionString))
            using (var cmd = BuildCommand(cn, storedProcName, parameters))
            using (var da = new SqlDataAdapter(cmd))
            {
                da.Fill(ds, tableName);
                cmd.Parameters.Clear();
            }
            return ds;
        }

        /// <summary>
        /// Runs the procedure and returns its return value (the new ID of an insert); rowsAffected gets
        /// the count of rows it changed.
        /// </summary>
        public int RunProcedure(string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            using (var cn = new SqlConnection(ClsConnection.ConnectionString))
            using (var cmd = BuildCommand(cn, storedProcName, parameters))
            {
                var ret = new SqlParameter("ReturnValue", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue };
                cmd.Parameters.Add(ret);
                cn.Open();
                rowsAffected = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return ret.Value is int v ? v : 0;
            }
        }
    }
}
