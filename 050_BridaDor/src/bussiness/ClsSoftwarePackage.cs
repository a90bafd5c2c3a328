/*
 * Fetches the newest software package for a given source and channel through a stored procedure
 * and maps the first returned row into a SoftwarePackage. GetLatest owns the connection and the
 * error handling inside a monitor scope. LoadData only reads columns from a reader already
 * positioned on a row. Exceptions are logged and reported through the result's errors instead of
 * being thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public static class ClsSoftwarePackage
    {
        public async static Task<ReturnedSaveFuncInfoWithValue<SoftwarePackage>> GetLatest(ENSource source, PackageChannel channel) 
        {
            var ret = new ReturnedSaveFuncInfoWithValue<SoftwarePackage>();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {

            
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_softwarePackage_getLatest]", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cn.Open();

                    // Enums are sent as int values, while LoadData reads the same columns back as
                    // short before casting.
                    cmd.Parameters.AddWithValue("source", (int)source);
                    cmd.Parameters.AddWithValue("channel", (int)channel);

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        // Only the first row is read; with no rows, ret comes back with value
                        // unset and no error.
                        if (await dr.ReadAsync())
                        {
                            ret.value = await LoadData(dr);
                        }
                        else
                            return ret;
                    }


                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddError(ex.Message);
            }
            return ret;
            }
        }


        private static async Task<SoftwarePackage> LoadData(SqlDataReader dr)
        {
            SoftwarePackage ret = new SoftwarePackage();

            ret.Id = Convert.ToInt32(dr["id"]);
            ret.Version = dr["version"].ToString();
            // descriptionUrl may be NULL, and in that case DescriptionUrl stays unset.
            if (dr["descriptionUrl"] != DBNull.Value)
                ret.DescriptionUrl = dr["descriptionUrl"].ToString();
            ret.CreationDate = (DateTime)dr["creationDate"];
            ret.Source = (ENSource)(short)dr["source"];
            ret.Channel = (PackageChannel)(short)dr["channel"];
            ret.Url = dr["url"].ToString();

            return ret;
        }
    }
}
