using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace AccountingUi.Moghayerat.Moghayerat48;

/// <summary>
/// One document of data check 48: its number lies outside the numbering range of the status it
/// carries. The rows come from the Moghayerat48 query, as the other numbered checks' rows do.
/// </summary>
public class clsMoghayerat48
{
    public Guid Guid { get; set; }
    public int Number { get; set; }
    public DateTime DateM { get; set; }
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    public string StatusTitle { get; set; }
    public int Id2From { get; set; }
    public int Id2To { get; set; }
    public string Description { get; set; }

    public clsMoghayerat48(SqlDataReader dr)
    {
        try
        {
            if (dr["Guid"] != DBNull.Value) Guid = (Guid)dr["Guid"];
            if (dr["Number"] != DBNull.Value) Number = (int)dr["Number"];
            if (dr["DateM"] != DBNull.Value) DateM = (DateTime)dr["DateM"];
            if (dr["StatusTitle"] != DBNull.Value) StatusTitle = dr["StatusTitle"].ToString();
            if (dr["Id2From"] != DBNull.Value) Id2From = (int)dr["Id2From"];
            if (dr["Id2To"] != DBNull.Value) Id2To = (int)dr["Id2To"];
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
    public static async Task<List<clsMoghayerat48>> GetAllAsync(string contextGuid)
    {
        var list = new List<clsMoghayerat48>();
        try
        {
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat48, cn))
            {
                await cn.OpenAsync();
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    while (await dr.ReadAsync())
                        list.Add(new clsMoghayerat48(dr));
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
