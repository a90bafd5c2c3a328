/*
 * Loads the daily aggregated sales report. GetAll calls the sp_Tajmi_Daily stored procedure for a
 * set of scales and a date range, and LoadData turns each returned row into one ClsTajmi_Daily.
 * Errors from the query are not thrown: they are recorded in the returned result and logged.
 * Callers must therefore check the result as well as the list.
 */
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ScaleDal_CSharp.Classes.Reports;

public class ClsTajmi_Daily : IReportTajmi_Daily
{
    public string PrdName { get; set; }
    public string DateSh { get; set; }
    public string PrdCode { get; set; }
    public double Qt_Sum { get; set; }
    public decimal Price_Sum { get; set; }

    /// <summary>
    /// Shows the summed quantity with '/' in place of '.', so 12.5 becomes "12/5", while a whole
    /// number such as 3 shows as "3".
    /// </summary>
    public string QT_SumDisplay => Qt_Sum.ToString().Replace(".", "/");

    /// <summary>
    /// گزارش روزانه تجمیع
    /// </summary>
    public static ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>> GetAll(
        string ScaleIDs, DateTime date1, DateTime date2, string connectionString)
    {
        // The list starts empty, so on failure the caller gets the rows read before the error,
        // never null.
        var retVal = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>>()
        {
            value = new List<ClsTajmi_Daily>()
        };

        try
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("sp_Tajmi_Daily", con)
                {
                    CommandType = CommandType.StoredProcedure,
                };
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                cmd.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);
                cmd.Parameters.AddWithValue("@Date1", date1);
                cmd.Parameters.AddWithValue("@Date2", date2);

                con.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        retVal.value.Add(LoadData(dr));
                    }

                    dr.Close();
                    con.Close();

                }
            }


        }
        catch (Exception ex)
        {
            retVal.AddReturnedValue(ex);
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return retVal;
    }

    /// <summary>
    /// A column holding DBNull leaves its property at the default. The casts to decimal and double
    /// fail if the column comes back as another SQL type; the error is logged and the partly filled
    /// object is still returned and added.
    /// </summary>
    private static ClsTajmi_Daily LoadData(SqlDataReader dr)
    {
        var retVal = new ClsTajmi_Daily();


        try
        {
            if (dr["PRDName"] != DBNull.Value)
                retVal.PrdName = dr["PRDName"].ToString();
            if (dr["dateSH"] != DBNull.Value)
                retVal.DateSh = dr["dateSH"].ToString();
            if (dr["PRDCode"] != DBNull.Value)
                retVal.PrdCode = dr["PRDCode"].ToString();
            if (dr["Price_Sum"] != DBNull.Value)
                retVal.Price_Sum = (decimal)dr["Price_Sum"];
            if (dr["QT_Sum"] != DBNull.Value)
                retVal.Qt_Sum = (double)dr["QT_Sum"];
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return retVal;
    }
}
