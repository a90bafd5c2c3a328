/*
 * Reads the rows of the sp_Fix_SanadLevel procedure into clsSanadMoghayerat objects. Each object
 * carries the document id, type, number, account code and name, date and description, with DateSh
 * computed from DateM for display.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingUi.SanadUi.SanadEdit;

public class clsSanadMoghayerat
{
    // ───────────────────── خصوصيات ─────────────────────
    public                     int           SanadId     { get; set; }
    public                     EnSanadType   SanadType   { get; set; }
    public                     int           SanadNo     { get; set; }
    public                     long          CodeKol     { get; set; }
    public                     DateTime      DateM       { get; set; }
    public                     string        DateSh      => PacketParser.Calendar.MiladiToShamsi(DateM);
    public                     string        KolName     { get; set; }
    public                     string        Description { get; set; }

    // ───────────────────── ایجاد از SqlDataReader ─────────────────────
    public clsSanadMoghayerat(SqlDataReader dr)
    {
        LoadData(dr);
    }

    private void LoadData(SqlDataReader dr)
    {
        try
        {
            // Errors are logged, not thrown, and fields are read in this order, so a failed cast
            // skips the rest. For example, a Code column that is not bigint leaves SanadNo, DateM,
            // KolName and Description at their defaults.
            if (dr["IDSanad"] != DBNull.Value) SanadId = (int)dr["IDSanad"];
            if (dr["SanadType"] != DBNull.Value) SanadType = (EnSanadType)dr["SanadType"];
            if (dr["Code"] != DBNull.Value) CodeKol = (long)dr["Code"];
            if (dr["SanadNo"] != DBNull.Value) SanadNo = (int)dr["SanadNo"];
            if (dr["Date"] != DBNull.Value) DateM = (DateTime)dr["Date"];

            if (dr["Name"] != DBNull.Value) KolName = dr["Name"].ToString();
            if (dr["Description"] != DBNull.Value) Description = dr["Description"].ToString();
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    // ───────────────────── فراخوانی SP و پر کردن لیست ─────────────────────
    public static async Task<List<clsSanadMoghayerat>> GetAllAsync(string contextGuid)
    {
        var list = new List<clsSanadMoghayerat>();

        try
        {
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_Fix_SanadLevel]", cn)
            {
                CommandType = System.Data.CommandType.StoredProcedure
            };

            await cn.OpenAsync();
            using var dr = await cmd.ExecuteReaderAsync();
            // Rows are read synchronously after the async open and execute; the using declarations
            // dispose the reader, command and connection when the method ends.
            while (dr.Read())
                list.Add(new clsSanadMoghayerat(dr));
            cn.Close();
        }
        catch (Exception e)
        {
            // Failures are only logged, so callers get whatever rows were added before the error,
            // possibly none, and never null.
            Serilog.Log.Error(e, "");
        }

        return list;
    }
}
