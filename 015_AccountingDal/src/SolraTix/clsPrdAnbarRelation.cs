using JallaLio.AssistanceClasses;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Reads a product's depot links from the version-5 Products_anbar_relation table.
    /// </summary>
    public class clsPrdAnbarRelation
    {
        /// <summary>
        /// Fills prd.PrdAnbarRelation with one row per depot the product is linked to. The list is
        /// assigned only after every row is read, so a failure leaves the product's list as it was;
        /// errors are logged, not thrown. The stock amount is left for the Kardex fill that the
        /// transfer runs later.
        /// </summary>
        public static async Task list_Server_WebPrdAnbarRelationAsync(WebProduct prd, string connectionString)
        {
            using var m = new JaegerMonitor();

            try
            {
                var ret = new List<WebPrdAnbarRelation>();

                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("select Products_anbar.GUID As AnbarGuid from Products_anbar_relation inner join Products_anbar on Products_anbar_relation.id_anbar=Products_anbar.ID where Products_anbar_relation.id_products=@PrdId", cn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@PrdId", prd.Id);
                    await cn.OpenAsync();

                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            if (dr["AnbarGuid"] == DBNull.Value) continue;
                            ret.Add(new WebPrdAnbarRelation
                            {
                                PrdGuid = prd.Guid,
                                AnbarGuid = (Guid)dr["AnbarGuid"],
                                Modified = DateTime.Now
                            });
                        }
                    }
                }

                prd.PrdAnbarRelation = ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
