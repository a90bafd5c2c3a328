/*
 * Reads two reference tables used for attendance payroll, tax brackets and yearly labor-law rates,
 * through stored procedures and returns them as lists on a shared singleton. Each Get method opens
 * its own connection, runs a parameterless procedure and hands every row to a matching item
 * mapper. The mappers catch their own exceptions, log them and return the partly filled object, so
 * a bad column never stops the list. Connection and query errors are logged with a progress marker
 * and rethrown to the caller.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness.Attendance.LaborLaw
{
    public class ClsLaborLaw
    {
        /// <summary>
        /// Same lazily created singleton as the other data classes: the nested class's empty static
        /// constructor delays creating the instance until its first access.
        /// </summary>
        public static ClsLaborLaw LaborLawInstance => NestedLaborLaw.LaborLawInstance;
        class NestedLaborLaw
        {
            static NestedLaborLaw() { }
            internal static readonly ClsLaborLaw LaborLawInstance = new ClsLaborLaw();
        }
        #region  TaxTable
        /// <summary>
        /// Maps one tax bracket row, and a NULL column keeps the property's default. The unboxing
        /// casts need matching column types, smallint for Year and decimal for the amounts and
        /// percentage. Any other type makes the cast throw, and every later property in the row
        /// stays unset.
        /// </summary>
        WebTaxTable WebTaxTableItem(SqlDataReader dr)
        {
            WebTaxTable cl = new WebTaxTable();
            try
            {
                if (dr["StartDateM"].ToString() != DBNull.Value.ToString())
                    cl.StartDateM = (System.DateTime)dr["StartDateM"];

                if (dr["StartDateSh"].ToString() != DBNull.Value.ToString())
                    cl.StartDateSh = dr["StartDateSh"].ToString();

                if (dr["EndDateM"].ToString() != DBNull.Value.ToString())
                    cl.EndDateM = (System.DateTime)dr["EndDateM"];

                if (dr["EndDateSh"].ToString() != DBNull.Value.ToString())
                    cl.EndDateSh = dr["EndDateSh"].ToString();

                if (dr["Year"].ToString() != DBNull.Value.ToString())
                    cl.Year = (System.Int16)dr["Year"];

                if (dr["FromPrice"].ToString() != DBNull.Value.ToString())
                    cl.FromPrice = (System.Decimal)dr["FromPrice"];

                if (dr["ToPrice"].ToString() != DBNull.Value.ToString())
                    cl.ToPrice = (System.Decimal)dr["ToPrice"];

                if (dr["TaxPercentage"].ToString() != DBNull.Value.ToString())
                    cl.TaxPercentage = (System.Decimal)dr["TaxPercentage"];

                if (dr["InitialValue"].ToString() != DBNull.Value.ToString())
                    cl.InitialValue = (System.Decimal)dr["InitialValue"];

                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    cl.Description = dr["Description"].ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return cl;
        }
        public List<WebTaxTable> GetTaxTableLst()
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                List<WebTaxTable> lst = new List<WebTaxTable>();
                // Logged marker: 0 if the command cannot be built, 3 right after it is built, and
                // 5 from opening the connection onward, since 4 is replaced before any call that
                // can fail.
                int LocalErr = 0;

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[Sp_Att_TaxTable_SelectAll]", cn);
                        LocalErr = 3;
                        cmd.CommandType = CommandType.StoredProcedure;

                        LocalErr = 4;

                        LocalErr = 5;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(WebTaxTableItem(dr));
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "line: " + LocalErr);
                    throw;
                }
                // Reached only on success; the list is empty when the procedure returns no rows.
                return lst;
            }
        }
        #endregion
        #region  LaborLawDet
        /// <summary>
        /// Maps one yearly rate row and advances LocalErr before each column, so the log shows
        /// where it stopped. For example, a failure on DaysOnMonth is logged as line:9, with Sal
        /// through the three insurance coefficients already set.
        /// </summary>
        WebLaborLawDet LaborLawDetItem(SqlDataReader dr)
        {
            int LocalErr = 0;
            WebLaborLawDet cl = new WebLaborLawDet();
            try
            {
                LocalErr = 1;
                if (dr["Sal"].ToString() != DBNull.Value.ToString())
                    cl.Sal = (System.Int16)dr["Sal"];

                LocalErr = 2;
                if (dr["DailyWage"].ToString() != DBNull.Value.ToString())
                    cl.DailyWage = (System.Decimal)dr["DailyWage"];

                LocalErr = 3;
                if (dr["Bon"].ToString() != DBNull.Value.ToString())
                    cl.Bon = (System.Decimal)dr["Bon"];

                LocalErr = 4;
                if (dr["HaghMaskan"].ToString() != DBNull.Value.ToString())
                    cl.HaghMaskan = (System.Decimal)dr["HaghMaskan"];

                LocalErr = 5;
                if (dr["HaghSpouse"].ToString() != DBNull.Value.ToString())
                    cl.HaghSpouse = (System.Decimal)dr["HaghSpouse"];

                LocalErr = 6;
                // The column is unboxed as Double, the type SQL float columns are read as, then
                // narrowed to float, which can round away digits beyond single precision.
                if (dr["CoefficientInsuranceEmployer"].ToString() != DBNull.Value.ToString())
                    cl.CoefficientInsuranceEmployer = (float)(Double)dr["CoefficientInsuranceEmployer"];

                LocalErr = 7;
                if (dr["CoefficientInsuranceUnemployment"].ToString() != DBNull.Value.ToString())
                    cl.CoefficientInsuranceUnemployment = (float)(Double)dr["CoefficientInsuranceUnemployment"];

                LocalErr = 8;
                if (dr["CoefficientInsuranceInsured"].ToString() != DBNull.Value.ToString())
                    cl.CoefficientInsuranceInsured = (float)(Double)dr["CoefficientInsuranceInsured"];

                LocalErr = 9;
                if (dr["DaysOnMonth"].ToString() != DBNull.Value.ToString())
                    cl.DaysOnMonth = (System.Int16)dr["DaysOnMonth"];

                LocalErr = 10;
                // Decimal unboxing requires a decimal or money column; any other type throws here
                // and is logged with marker 10.
                if (dr["OvertimeCoefficient"].ToString() != DBNull.Value.ToString())
                    cl.OvertimeCoefficient = (System.Decimal)dr["OvertimeCoefficient"];

                LocalErr = 11;
                // The formula text is copied as stored; nothing here parses or validates it.
                if (dr["RewardFormul"].ToString() != DBNull.Value.ToString())
                    cl.RewardFormul = dr["RewardFormul"].ToString();

                LocalErr = 12;
                if (dr["SevrancePayFormul"].ToString() != DBNull.Value.ToString())
                    cl.SevrancePayFormul = dr["SevrancePayFormul"].ToString();
                LocalErr = 13;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "line:" + LocalErr);
            }
            return cl;
        }
        public List<WebLaborLawDet> GetLaborLawDetLst()
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                List<WebLaborLawDet> lst = new List<WebLaborLawDet>();
                // The marker values follow the same sequence as in GetTaxTableLst, so a logged 5
                // covers opening the connection, running the query and reading rows.
                int LocalErr = 0;

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[Sp_Att_LaborLawDet_SelectAll]", cn);
                        LocalErr = 3;
                        cmd.CommandType = CommandType.StoredProcedure;

                        LocalErr = 4;

                        LocalErr = 5;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                                lst.Add(LaborLawDetItem(dr));
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "line: " + LocalErr);
                    // Rethrows after logging, so the caller sees the original exception with its
                    // stack trace intact.
                    throw;
                }
                return lst;
            }
        }
        #endregion
    }
}
