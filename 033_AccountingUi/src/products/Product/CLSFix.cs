/*
 * Renumbers product codes in the database picked by a context string through stored procedures,
 * then blanks the code of every product whose statuse column is 'False'. Each method opens its own
 * connection, runs one command with thirty times the command's default timeout, and reports
 * success as a bool, logging any exception to the shared web error log instead of throwing. The
 * one-argument overloads start at 100.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccountingUi.Products.Product
{
    public class CLSFix
    {
        /// <summary>
        /// Delegates with a start value of 100; any exception is logged and gives false.
        /// </summary>
        public static bool RenewAllCodes(string contextGuid)
        {
            try
            {
                return RenewAllCodes(contextGuid, 100);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return false;
        }

        public static bool RenewAllCodes(string contextGuid, int start)
        {
            try
            {
                SqlConnection mycon = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand com_ = new SqlCommand("sp_Products_RenewAllCodes", mycon);
                // With the SqlCommand default of 30 seconds, this allows 900 seconds.
                com_.CommandTimeout = com_.CommandTimeout * 30;
                com_.CommandType = CommandType.StoredProcedure;
                // The caller's start value reaches the procedure as @Start.
                com_.Parameters.Add("@Start", SqlDbType.Int).Value = start;

                mycon.Open();
                com_.ExecuteNonQuery();
                mycon.Close();

                // Runs only after the procedure succeeds, so newly assigned codes on disabled
                // products are blanked again; its bool result is ignored, so true is returned even
                // if this step fails.
                resetDisableProductsCodes(contextGuid);

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return false;
        }

        public static bool RenewEmptyCodes(string contextGuid)
        {
            try
            {
                return RenewEmptyCodes(contextGuid, 100);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return false;
        }

        /// <summary>
        /// Same flow as the two-argument RenewAllCodes, but calls SP_Products_RenewEmptyCodes.
        /// </summary>
        public static bool RenewEmptyCodes(string contextGuid, int Start)
        {
            try
            {
                SqlConnection mycon = new SqlConnection(contextGuid.GetSqlConnectionString());
                SqlCommand com_ = new SqlCommand("SP_Products_RenewEmptyCodes", mycon);
                com_.CommandTimeout = com_.CommandTimeout * 30;
                com_.CommandType = CommandType.StoredProcedure;
                com_.Parameters.Add("@Start", SqlDbType.Int).Value = Start;

                mycon.Open();
                com_.ExecuteNonQuery();
                mycon.Close();

                resetDisableProductsCodes(contextGuid);

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static bool resetDisableProductsCodes(string contextGuid)
        {
            try
            {
                SqlConnection mycon = new SqlConnection(contextGuid.GetSqlConnectionString());
                // Matches statuse against the text 'False' and writes an empty string, not NULL,
                // into id_Products.
                string query = "Update Products set id_Products='' where statuse='False'";
                SqlCommand com_ = new SqlCommand(query, mycon);
                com_.CommandTimeout = com_.CommandTimeout * 30;
                com_.CommandType = CommandType.Text;

                mycon.Open();
                com_.ExecuteNonQuery();
                mycon.Close();

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
    }
}
