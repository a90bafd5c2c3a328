/*
 * Loads cheque rows from the database into objects, along with their payment ("Pardakht") details.
 * GetAllAsync runs one SQL command taken from a resource over a connection built from the context
 * string. It creates one object per row, and each constructor reads the current row through
 * LoadData. Errors are logged rather than passed to callers, so callers may get a partial list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Moghayerat.Moghayerat49;

public class clsMoghayerat49 : IHasContext
{
    public Guid ChequeGuid { get; set; }

    public Guid? AsGuid { get; set; }

    public string ChequeNumber { get; set; }

    public DateTime ChequeDateM { get; set; }
    /// <summary>
    /// Computed on every read from ChequeDateM; nothing is cached, so it follows any change to
    /// ChequeDateM.
    /// </summary>
    public string ChequeDateSh { get { return Calendar.MiladiToShamsi(ChequeDateM); } }

    public decimal Price { get; set; }

    public string BankName { get; set; }

    public string TafsilName { get; set; }

    public int PardakhtNumber { get; set; }

    public DateTime? PardakhtDateM { get; set; }
    public string PardakhtDateSh { get { return Calendar.MiladiToShamsi(PardakhtDateM); } }

    public string ContextGuid { get; private set; }

    /// <summary>
    /// The reader must already be positioned on a row. If LoadData throws, the error is logged and
    /// the object is still returned, holding whatever fields were set before the failure.
    /// </summary>
    public clsMoghayerat49(string contextGuid, SqlDataReader dr)
    {
        try
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// On any failure the catch logs the error and returns the rows read so far, so an empty list
    /// can mean either no rows or a failure.
    /// </summary>
    public static async Task<List<clsMoghayerat49>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
    {
        var list = new List<clsMoghayerat49>();
        try
        {
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            {
                using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat49, cn))
                {
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            list.Add(new clsMoghayerat49(contextGuid, dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        return list;
    }

    private void LoadData(SqlDataReader dr)
    {
        try
        {
            // A NULL column is skipped and the property keeps its default: Guid.Empty, null, 0 or
            // DateTime.MinValue.
            if (dr["ChequeGuid"] != DBNull.Value)
            {
                ChequeGuid = (Guid)dr["ChequeGuid"];
            }

            if (dr["AsGuid"] != DBNull.Value)
            {
                AsGuid = (Guid)dr["AsGuid"];
            }

            if (dr["ChequeNumber"] != DBNull.Value)
            {
                ChequeNumber = dr["ChequeNumber"].ToString();
            }

            if (dr["ChequeDate"] != DBNull.Value)
            {
                ChequeDateM = (DateTime)dr["ChequeDate"];
            }

            if (dr["Price"] != DBNull.Value)
            {
                Price = (decimal)dr["Price"];
            }

            if (dr["BankName"] != DBNull.Value)
            {
                BankName = dr["BankName"].ToString();
            }

            if (dr["PardakhtTafsilName"] != DBNull.Value)
            {
                TafsilName = dr["PardakhtTafsilName"].ToString();
            }

            if (dr["PardakhtId2"] != DBNull.Value)
            {
                // Unboxing requires the exact stored type, so a bigint or smallint column here
                // would throw InvalidCastException.
                PardakhtNumber = (int)dr["PardakhtId2"];
            }

            if (dr["PardakhtDate"] != DBNull.Value)
            {
                PardakhtDateM = (DateTime)dr["PardakhtDate"];
            }

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // Rethrown to the constructor, which logs the same exception a second time.
            throw;
        }
    }
}
