/*
 * Loads the aggregated sales report. GetAll runs SP_Tajmi_report for a set of scales, a date range
 * and a FactoreNo1 to FactoreNo2 range, and LoadData maps each row to one ClsTajmi_Report.
 * Failures are added to the result and written to Serilog instead of being thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace ScaleDal_CSharp.Classes.Reports;

public class ClsTajmi_Report : IReportTajmi
{
    public string PrdName { get; set; }
    public string PrdCode { get; set; }
    public double TotalQt { get; set; }
    public decimal TotalSum { get; set; }
    public int ScaleId { get; set; }

    /// <summary>
    /// ScaleIDs goes to the procedure as one string, so SP_Tajmi_report decides how it is split.
    /// The result list starts empty, so rows read before an error are kept.
    /// </summary>
    public static ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>> GetAll(string ScaleIDs,
        DateTime date1, DateTime date2, int FactoreNo1, int FactoreNo2, string connectionString)
    {
        var retVal = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>>()
        {
            value = new()
        };
        try
        {
            using (var con = new SqlConnection(connectionString))
            {
                using var cmd = new SqlCommand("SP_Tajmi_report", con)
                { CommandType = CommandType.StoredProcedure, };
                SqlDataAdapter da = new(cmd);
                cmd.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);
                cmd.Parameters.AddWithValue("@Date1", date1);
                cmd.Parameters.AddWithValue("@Date2", date2);
                cmd.Parameters.AddWithValue("@Factore1", FactoreNo1);
                cmd.Parameters.AddWithValue("@Factore2", FactoreNo2);

                con.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                        retVal.value.Add(LoadData(dr));

                    dr.Close();
                    con.Close();

                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and added to the result, beside the rows read before the failure.
            retVal.AddReturnedValue(ex);
            Serilog.Log.Error(ex, "");
        }

        return retVal;
    }

    /// <summary>
    /// Null columns keep their defaults (null strings, 0). TotalQT and TotalSum are unboxed
    /// directly, so they must come back as SQL float and decimal. Otherwise the cast throws, the
    /// error is logged, and the partly filled row is still returned.
    /// </summary>
    private static ClsTajmi_Report LoadData(SqlDataReader dr)
    {
        var retVal = new ClsTajmi_Report();

        try
        {
            if (dr["PRDName"] != DBNull.Value)
                retVal.PrdName = dr["PRDName"].ToString();
            if (dr["PRDCode"] != DBNull.Value)
                retVal.PrdCode = dr["PRDCode"].ToString();
            if (dr["TotalQT"] != DBNull.Value)
                retVal.TotalQt = (double)dr["TotalQT"];
            if (dr["TotalSum"] != DBNull.Value)
                retVal.TotalSum = (decimal)dr["TotalSum"];

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }

        return retVal;
    }
}
