/*
 * Translates a name into its mapped display text using a lookup table loaded from the database by
 * the sp_L2F_SelectAll stored procedure. The table and its view are static, so all callers share
 * one cache. ConvertFA loads the table on first use, and Reset empties it so the next conversion
 * reloads it.
 */
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using PayamakDAL;

namespace PayamakPrint
{
    public class EN2FA
    {
        static public DSPrint DS = new DSPrint();
        static public DataView DV = new DataView();
        static public void GetData()
        {
            try
            {
                var con = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("sp_L2F_SelectAll", con);
                var da = new SqlDataAdapter(cmd);
                cmd.CommandType = CommandType.StoredProcedure;
                // Clearing first keeps a reload from appending duplicate rows; with duplicates, a
                // name would match two rows and would no longer be translated.
                DS.L2F.Clear();
                con.Open();
                da.Fill(DS.L2F);
                con.Close();
                DV.Table = DS.L2F;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetData", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\EN2FA.vb", 22);
                ProjectData.ClearProjectError();
            }
        }
        static public string ConvertFA(string En)
        {
            string result;
            try
            {
                // An empty table triggers a load on every call, including after a failed load or a
                // Reset.
                if (DS.L2F.Count == 0)
                {
                    GetData();
                }
                En = En.Replace("[", "");
                En = En.Replace("]", "");
                // Doubling single quotes keeps the RowFilter expression valid. For example, [Ab'c]
                // is stripped to Ab'c and filtered as LName='Ab''c'.
                DV.RowFilter = "LName='" + En.Replace("'", "''") + "'";
                // Only a single exact match is translated. No match or several matches return the
                // stripped input unchanged.
                if (DV.Count == 1)
                {
                    result = Conversions.ToString(DV[0]["FName"]);
                }
                else
                {
                    result = En;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "ConvertFA", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\EN2FA.vb", 40);
                // Any exception, such as one caused by a null input, yields an empty string
                // instead of the input.
                result = "";
                ProjectData.ClearProjectError();
            }

            return result;
        }

        static public void Reset()
        {
            DS.L2F.Clear();
        }
    }
}
