using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace AccountingUi.Moghayerat;

/// <summary>
/// A document a numbered data check finds at fault (checks 48, 54, 57): its guid, number, date and
/// description, read from the check's query (its Moghayerat resource), as the other numbered
/// checks read their rows.
/// </summary>
public abstract class MoghayeratDocumentRow
{
    public Guid Guid { get; set; }
    public int Number { get; set; }
    public DateTime DateM { get; set; }
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    public string Description { get; set; }

    protected MoghayeratDocumentRow(SqlDataReader dr)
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
    protected static async Task<List<T>> ReadAllAsync<T>(string contextGuid, string query, Func<SqlDataReader, T> row, CancellationToken token)
    {
        var list = new List<T>();
        try
        {
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(query, cn))
            {
                await cn.OpenAsync(token);
                using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                {
                    while (await dr.ReadAsync())
                        list.Add(row(dr));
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
