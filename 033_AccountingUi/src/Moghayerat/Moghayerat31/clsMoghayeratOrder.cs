/*
 * Turns the rows of a stored query into order objects for one context. GetAllAsync opens a
 * connection built from the context string and runs the query text held in
 * Resources.MoghayeratOrder. It builds one object per row, and each constructor reads the current
 * reader row through LoadData. Errors are logged rather than thrown.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using AccountingDal.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Moghayerat.Moghayerat31;

public class clsMoghayeratOrder : IHasContext
{
    public Guid Guid { get; set; }
    public int Id2 { get; set; }
    public Document FactorType { get; set; }
    public string FactorTypeStr => FactorType.GetDisplay();
    public DateTime DateM { get; set; }
    /// <summary>
    /// Recomputed from DateM on each access; a NULL Date column leaves DateM at DateTime.MinValue,
    /// and that is what gets converted.
    /// </summary>
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    public Guid TafsilGuid { get; set; }
    public string TafsilName { get; set; }
    public Guid ProductTafsilGuid { get; set; }
    public string ProductTafsilName { get; set; }
    public decimal Sum { get; set; }
    public int SanadNo { get; set; }
    public string ContextGuid { get; private set; }

    /// <summary>
    /// The reader must already be positioned on a row, and only that row is read.
    /// </summary>
    public clsMoghayeratOrder(string contextGuid, SqlDataReader dr)
    {
        ContextGuid = contextGuid;
        LoadData(dr);
    }

    private void LoadData(SqlDataReader dr)
    {
        // Columns are read in this order, so if one cast throws, fields set before it keep their
        // values and the rest stay at their defaults.
        try
        {
            // A NULL column skips its assignment, leaving the default, such as Guid.Empty, 0 or
            // null.
            if (dr["Guid"] != DBNull.Value)
            {
                Guid = (Guid)dr["Guid"];
            }
            if (dr["Id2"] != DBNull.Value)
            {
                Id2 = (int)dr["Id2"];
            }
            if (dr["FactorType"] != DBNull.Value)
            {
                FactorType = (Document)dr["FactorType"];
            }
            if (dr["Date"] != DBNull.Value)
            {
                DateM = (DateTime)dr["Date"];
            }
            if (dr["TafsilGuid"] != DBNull.Value)
            {
                TafsilGuid = (Guid)dr["TafsilGuid"];
            }
            if (dr["TafsilName"] != DBNull.Value)
            {
                TafsilName = dr["TafsilName"].ToString();
            }
            if (dr["ProductTafsilGuid"] != DBNull.Value)
            {
                ProductTafsilGuid = (Guid)dr["ProductTafsilGuid"];
            }
            if (dr["ProductTafsilName"] != DBNull.Value)
            {
                ProductTafsilName = dr["ProductTafsilName"].ToString();
            }
            if (dr["TotalSum"] != DBNull.Value)
            {
                Sum = (decimal)dr["TotalSum"];
            }
            if (dr["SanadNo"] != DBNull.Value)
            {
                SanadNo = (int)dr["SanadNo"];
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public static async Task<List<clsMoghayeratOrder>> GetAllAsync(string contextGuid)
    {
        try
        {
            var list = new List<clsMoghayeratOrder>();

            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand(Resources.MoghayeratOrder, cn);

            await cn.OpenAsync();
            var dr = await cmd.ExecuteReaderAsync();
            // A query that returns no rows yields an empty list.
            while (await dr.ReadAsync())
            {
                list.Add(new clsMoghayeratOrder(contextGuid, dr));
            }
            return list;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // A connection or query failure returns null rather than an empty list, so callers
            // must check for null.
            return null;
        }
    }
}
