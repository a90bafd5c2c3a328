/*
 * Reads the detail rows of one master record from the Products_AnbarGardani_Detail table and turns
 * each row into a WebPrdAnbarGardaniDet. The async list method first asks
 * SqlServerTableInformation about that table and returns null when nothing comes back. Otherwise
 * it opens a connection from the context guid's connection string, queries by MasterGuid, and
 * passes each row to LoadData. LoadData copies non-null columns into the entity. Failures are
 * logged through Serilog and rethrown.
 */
using JallaLio.AssistanceClasses;
using Extensions = PacketParser.Extensions;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    public class clsPrdAnbarGardaniDet
    {
        #region Server

        public static async Task<List<WebPrdAnbarGardaniDet>> list_Server_AnbarGardaniDetailAsync(Guid masterGuid, CancellationToken token, string contextGuid)
        {
            try
            {
                var tbls = await SqlServerTableInformation.GetAllAsync(sqlConnectionString: Extensions.GetSqlConnectionString(
                    contextGuid: contextGuid),
                    new[] { "Products_AnbarGardani_Detail" });
                // A null result means no table information came back, which callers can tell apart
                // from an empty list, which means the table has no matching rows.
                if (tbls == null || !tbls.Any())
                {
                    return null;
                }

                var lDet = new List<WebPrdAnbarGardaniDet>();
                SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid));
                SqlDataReader dr;

                string psSQL;
                psSQL = "Select * From Products_AnbarGardani_Detail Where MasterGuid=@MasterGuid";
                cn.Open();
                SqlCommand myCommand = new SqlCommand(psSQL, cn);
                myCommand.Parameters.AddWithValue("@MasterGuid", masterGuid);
                dr = myCommand.ExecuteReader();
                while (dr.Read())
                {
                    // Cancellation is checked between rows. It stops the loop and returns the rows
                    // read so far instead of throwing.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    lDet.Add(LoadData(dr));
                }
                dr.Close();
                cn.Close();

                return lDet;
            }
            catch (OperationCanceledException)
            {
                // Cancellation and thread aborts pass through without the error log that the
                // general catch below writes.
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        private static WebPrdAnbarGardaniDet LoadData(SqlDataReader dr)
        {
            var item = new WebPrdAnbarGardaniDet();
            try
            {
                // Guid, Status and Modified are not read from the row. Loading the same row twice
                // gives two different Guids.
                item.Guid = Guid.NewGuid();
                item.Status = true;
                item.Modified = DateTime.Now;
                if (dr["MasterGuid"] != DBNull.Value)
                {
                    item.MasterGuid = (Guid)dr["MasterGuid"];
                }
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    item.PrdGuid = (Guid)dr["ProductGuid"];
                }
                if (dr["DepotGuid"] != DBNull.Value)
                {
                    item.DptGuid = (Guid)dr["DepotGuid"];
                }
                if (dr["UnitPrice"] != DBNull.Value)
                {
                    item.UnitPrice = (decimal)dr["UnitPrice"];
                }
                if (dr["QTEzafe"] != DBNull.Value)
                {
                    // The unboxing casts need the column's exact CLR type, for example SQL float
                    // for double. A mismatch throws InvalidCastException, which is logged and
                    // rethrown.
                    item.QtEzafe = (double)dr["QTEzafe"];
                }
                if (dr["QTKasr"] != DBNull.Value)
                {
                    item.QtKasr = (double)dr["QTKasr"];
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }
        #endregion

    }
}
