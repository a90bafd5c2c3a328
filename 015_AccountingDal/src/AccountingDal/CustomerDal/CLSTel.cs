/*
 * Looks up a customer id for a phone number or a scanned code with single-value SQL queries
 * against Customers, HesabTree and CustomerCards. CalcNumber tries its lookups in a fixed order,
 * each one only while the id found so far is 0. CalcBarcode passes its text to SearchInCode. Every
 * lookup goes through ExecuteScalar, which opens its own connection for each query and binds the
 * single @Parameter value. A result of 0 stands for both no match and a failure.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;

namespace AccountingDal.CustomerDal
{
    public class CLSTel
    {
        public static void CalcNumber(string contextGuid, PacketParser.Entities.CRM.NumberEventArgument e)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                // The order is: mobile columns (when e.Mobile is set), phone columns with
                // e.Number, phone columns with e.CallerIdNumber, an exact match over all columns,
                // an ends-with match, and finally an ends-with match on the last nine characters
                // for mobiles.
                int CustID = 0;
      
                if (e.Mobile)
                {
                    CustID = SearchInMob(contextGuid, e.Number);
                }

                if (CustID == 0)
                {
                    CustID = SearchInTel(contextGuid, e.Number);
                }

                if (CustID == 0)
                {
                    CustID = SearchInTel(contextGuid, e.CallerIdNumber);
                }

                if (CustID == 0)
                {
                    CustID = SearchAll(contextGuid, e.Number);
                }

                if (CustID == 0)
                {
                    CustID = SearchAll_Like(contextGuid, e.Number);
                }

                if (CustID == 0)
                {
                    if (e.Mobile)
                    {
                        // Keeps the last nine characters, so "09121234567" becomes "121234567" and
                        // is searched as "%121234567". A Number shorter than nine characters
                        // throws here and ends in the catch.
                        CustID = SearchAll_Like(contextGuid, e.Number.Substring(e.Number.Length - 9, 9));
                    }
                    else
                    {
                        CustID = SearchAll_Like(contextGuid, e.Number);
                    }
                }
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static void CalcBarcode(string contextGuid, string barcode)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                SearchInCode(contextGuid, barcode);
            }

            catch (Exception ex)
            {
               Serilog.Log.Error(ex, "");
            }
        }

        static int SearchInMob(string contextGuid, string mobe)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                return ExecuteScalar(contextGuid, "Select top 1 id from Customers Where STATUS='True' and (Mob1=@Parameter or Mob2=@Parameter)", mobe);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return default;
            }
        }

        public static int SearchInCode(string contextGuid, string code)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                // Non-digits are removed first. A string that is then empty, or too long to parse
                // as a long, returns 0 without running a query.
                code = PacketParser.Text.RemoveNoNumbers(code);
                if (code == "")
                {
                    return 0;
                }

                if (!long.TryParse(code, out _))
                {
                    return 0;
                }


                // ExecuteScalar already returns an int, so the ToString and TryParse round trip
                // keeps its value. A matching HesabTree code wins; CustomerCards is searched by
                // card number only when that lookup gives 0.
                int.TryParse(ExecuteScalar(contextGuid, "SELECT top 1 [HesabID] FROM [HesabTree] where ST='True' and [HesabType]=1 and [Code]=@Parameter", code).ToString(), out int CustID);
                if (CustID != 0)
                {
                    return CustID;
                }
                else
                {
                    int.TryParse(ExecuteScalar(contextGuid, "SELECT top 1 [CustID] FROM [CustomerCards] where [CardNO]=@Parameter", code).ToString(), out CustID);
                    return CustID;
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Code:" + code);
                return default;
            }
        }
        static int SearchInTel(string contextGuid, string Tel)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                return ExecuteScalar(contextGuid, "Select top 1 id from Customers Where STATUS='True' and (Tel1=@Parameter or tel2=@Parameter or fax=@Parameter) ", Tel);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return default;
            }
        }

        static int SearchAll(string contextGuid, string number)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                return ExecuteScalar(contextGuid, "Select top 1 id from Customers Where STATUS='True' and (Tel1=@Parameter or tel2=@Parameter or Fax=@Parameter or add1=@Parameter or add2=@Parameter or Description=@Parameter or Zip=@Parameter)", number);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return default;
            }
        }

        static int SearchAll_Like(string contextGuid, string number)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                // The '%' goes only in front, so this matches columns that end with the number:
                // "5551234" matches "0215551234" but not "5551234 ext".
                return ExecuteScalar(contextGuid, "Select top 1 id from Customers Where STATUS='True' and (Tel1 like @Parameter or tel2 like @Parameter or Fax like @Parameter or add1 like @Parameter or add2 like @Parameter or Description like @Parameter or Zip like @Parameter)", '%' + number);

            }
            catch (Exception ex)
            {
               Serilog.Log.Error(ex, "");
                return default;
            }
        }

        static int ExecuteScalar(string contextGuid, string commandtext, string parameter)
        {
            using JaegerMonitor log = new JaegerMonitor();
            try
            {
                using SqlConnection SqlCnn = new(contextGuid.GetSqlConnectionString());
                using SqlCommand SqlCmd = new(commandtext, SqlCnn);
                SqlCmd.Parameters.AddWithValue("@Parameter", parameter);
                SqlCnn.Open();
                string CustID = SqlCmd.ExecuteScalar().ToString();
                SqlCnn.Close();
                return CustID.ParseToInt();
            }
            catch (Exception ex)
            {
               Serilog.Log.Error(ex, "");
                return default;
            }
        }
    }
}
