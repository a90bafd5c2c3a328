using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace AccountingUi.Moghayerat.Moghayerat54;

/// <summary>
/// One document of data check 54 (the visitors) that the Moghayerat54 query finds at fault, read
/// as the other numbered checks read their rows.
/// </summary>
public class clsMoghayerat54
{
    public Guid Guid { get; set; }
    public int Number { get; set; }
    public DateTime DateM { get; set; }
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    public string Description { get; set; }

    public clsMoghayerat54(SqlDataReader dr)
    {
        try
        {
            if (dr["Guid"] != DBNull.Value) Guid = (Guid)dr["Guid"];
            if (dr["Number"] != DBNull.Value) Number = (int)dr["Number"];
            if (dr["DateM"] != DBNull.Value) DateM = (DateTime)dr["DateM"];
            if (dr["Description"] != DBNull.Value) Description = dr["Description"].ToString();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Never throws: on any failure it logs and returns the rows read so far.
    /// </summary>
    public static async Task<List<clsMoghayerat54>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
    {
        var list = new List<clsMoghayerat54>();
        try
        {
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat54, cn))
            {
                await cn.OpenAsync(token);
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    while (await dr.ReadAsync())
                        list.Add(new clsMoghayerat54(dr));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        return list;
    }
}
