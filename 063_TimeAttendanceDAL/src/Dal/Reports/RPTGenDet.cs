/*
 * Stores the parameter rows of a report definition through stored procedures, keyed by the parent
 * report's ID in RepID. GetAllAsync and LoadDataAsync build instances through LoadData. SaveAsync
 * only inserts, so RPTGen.SaveDetailsAsync calls DeleteAsync for the report first and then saves
 * each row, which keeps the stored set equal to the in-memory list.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PacketParser;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Reports
{
    [Serializable]
    public class RPTGenDet
    {
        /// <summary>
        /// Key passed to GetSqlConnectionString. Rows read from the database take the caller's
        /// value, and RPTGen.DeserializeALLAsync sets it again on the rows it loads.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// ID of the owning RPTGen; SaveDetailsAsync overwrites it with the saved report's id
        /// before each insert.
        /// </summary>
        public int RepID { get; set; } = 0;

        public string ParameterName { get; set; } = "";

        public short Order { get; set; } = 0;

        public bool Visible { get; set; } = true;

        public RPTGenDet()
        {
        }
        
        public RPTGenDet(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>
        /// Looks up one row by report id and parameter name and returns null when none matches.
        /// </summary>
        internal static async Task<RPTGenDet> LoadDataAsync(int pID, string PName, string contextGuid, CancellationToken token = default)
        {
            try
            {
                RPTGenDet ret = null;
                using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("sp_ReportGeneratorDHozor_SelectRow", cn);
                cmd.Parameters.AddWithValue("RepID", pID);
                cmd.Parameters.AddWithValue("ParameterName", PName);
                cmd.CommandType = CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                SqlDataReader dr = cmd.ExecuteReader();
                if (await dr.ReadAsync(token))
                    ret = LoadData(contextGuid, dr);

                cn.Close();

                return ret;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// A NULL column leaves the property at its default. Order must come back as smallint and
        /// Visible as bit, since the direct casts throw on other types; the error is logged and
        /// rethrown.
        /// </summary>
        private static RPTGenDet LoadData(string contextGuid, SqlDataReader dr)
        {
            RPTGenDet ret = new RPTGenDet();
            try
            {
                ret.ContextGuid = contextGuid;
                if (dr["RepID"].ToString() != DBNull.Value.ToString())
                    ret.RepID = (int)dr["RepID"];
                if (dr["ParameterName"].ToString() != DBNull.Value.ToString())
                    ret.ParameterName = dr["ParameterName"].ToString();
                if (dr["Order"].ToString() != DBNull.Value.ToString())
                    ret.Order = (short)dr["Order"];
                if (dr["Visible"].ToString() != DBNull.Value.ToString())
                    ret.Visible = (bool)dr["Visible"];
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
           
            return ret;
        }

        /// <summary>
        /// Calls the insert procedure with the four fields. Callers remove the report's rows first,
        /// as SaveDetailsAsync does, so that a repeated save replaces the rows rather than adding
        /// to them.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("RepID", RepID);
                cmd.Parameters.AddWithValue("ParameterName", ParameterName.FixString());
                cmd.Parameters.AddWithValue("Order", Order);
                cmd.Parameters.AddWithValue("Visible", Visible);
                await cn.OpenAsync(token);
                cmd.CommandText = "dbo.sp_ReportGeneratorDHozor_Insert";


                cmd.ExecuteReader();
                cn.Close();

                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Removes every parameter row for pRepID in one call; SaveDetailsAsync runs it before
        /// re-inserting.
        /// </summary>
        public static async Task<bool> DeleteAsync(string contextGuid, int pRepID, CancellationToken token = default)
        {
            try
            {
                using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("[dbo].[sp_ReportGeneratorDHozor_DeleteRow]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("RepID", pRepID);
                await cn.OpenAsync(token);                
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close();

                return true;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Returns the rows for pRepID in the order the procedure yields them, or an empty list
        /// when there are none.
        /// </summary>
        public static async Task<List<RPTGenDet>> GetAllAsync(string contextGuid, int pRepID, CancellationToken token = default)
        {           
            
                List<RPTGenDet> ret = new List<RPTGenDet>();
                
                try
                {
                    using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand cmd = new SqlCommand("[sp_ReportGeneratorDHozor_SelectAll]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("RepID", pRepID);
                await cn.OpenAsync(token);
                SqlDataReader dr = cmd.ExecuteReader();
                    while (await dr.ReadAsync(token))
                        ret.Add(LoadData(contextGuid, dr));
                    cn.Close();
                }
                catch (Exception ex)
                {
                    // Errors are logged and rethrown, so a failure never returns an empty or partial
                    // list as if it were complete.
                    ex.StartLog();
                    throw;
                }
                
                return ret;            
        }
    }
}
