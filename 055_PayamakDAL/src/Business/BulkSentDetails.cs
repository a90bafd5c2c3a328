/*
 * Manages the numbers queued under a bulk-send batch in BulkSentDetails, with one row per batch
 * and number, loaded and saved through DAL.BulkSentDetails. The static methods fill a batch in one
 * step. They take either the numbers of chosen zones or, into BulkSentDetails_GSM, the distinct
 * numbers of chosen phone-book groups. RowsCountAsync counts the batch headers in BulkSent. Each
 * static method opens its own connection with a 60-second open timeout and, after logging an
 * error, reports failure as false or 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    public class BulkSentDetails
    {
        public string Mob { get; set; } = "";
        /// <summary>
        /// An object created here starts with statuse 1, while the bulk inserts below write 0.
        /// </summary>
        public short statuse { get; set; } = 1;

        public BulkSentDetails()
        {
        }

        public BulkSentDetails(short BulkID, string Mob)
        {
            try
            {
                LoadData(BulkID, Mob);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public short BulkID { get; set; }
        public Int32 RefrensedID { get; set; }
        private void LoadData(Int16 BulkID, String Mob)
        {
            try
            {
                DSSMS dssms = DAL.BulkSentDetails.SelectRow(BulkID, Mob);
                // The first matching row is used. When none matches, the fields keep their
                // defaults and BulkID stays 0.
                if (dssms.BulkSentDetails.Rows.Count >= 1)
                {
                    this.BulkID = dssms.BulkSentDetails[0].BulkID;
                    this.Mob = dssms.BulkSentDetails[0].Mob;
                    statuse = dssms.BulkSentDetails[0].Statuse;
                    RefrensedID = dssms.BulkSentDetails[0].RefrensedID;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Boolean Save()
        {
            try
            {
                // BulkID doubles as the loaded marker: 0 sends the row to InsertRow with BulkID 0,
                // and BulkID then takes the value InsertRow returns.
                if (BulkID == 0)
                {
                    BulkID = DAL.BulkSentDetails.InsertRow(BulkID, PacketParser.Text.FixString(Mob), statuse, RefrensedID);
                }
                else
                {
                    DAL.BulkSentDetails.UpdateRow(BulkID, PacketParser.Text.FixString(Mob), statuse, RefrensedID);
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static async Task<Boolean> Save_BulkAsync(List<Int16> ZipIDS, Int16 BulkID)
        {
            try
            {
                string tmpID = "";
                // Builds a quoted, comma-separated list, so IDs 3 and 7 give '3','7'. An empty
                // list leaves the IN () clause empty, which makes the statement invalid, so the
                // error is logged and false is returned.
                foreach (Int16 item in ZipIDS)
                {
                    if (tmpID.Trim() != "")
                    {
                        tmpID = tmpID + ",";
                    }
                    tmpID = tmpID + "'" + item + "'";
                }
                // Copies every number of the chosen zones into the batch, with statuse and
                // RefrensedID 0, in a single statement. The inner join with Zone drops numbers
                // whose zone row does not exist.
                string CommandText = "INSERT INTO [BulkSentDetails] SELECT " + BulkID + ",[Mob],0,0 FROM [ZoneMob] inner join Zone on Zone.id=ZoneMob.zipID where ZoneMob.zipID in(" + tmpID + ")";
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand(CommandText, cn);

 var source = new CancellationTokenSource(60000);
                await cn.OpenAsync(source.Token);
                cmd.ExecuteNonQuery();
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static async Task<Int32> RowsCountAsync()
        {
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("", cn);

                cmd.CommandText = "Select Count(*) from  BulkSent ";

                // IsNull keeps the scalar an Int32 even if the subquery yields null, so the cast
                // below holds.
                cmd.CommandText = @"Select IsNull((" + cmd.CommandText + "),0)";

                cmd.CommandType = CommandType.Text;


 var source = new CancellationTokenSource(60000);
                await cn.OpenAsync(source.Token);
                Int32 result = (Int32)cmd.ExecuteScalar();
                cn.Close();
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }


        public static async Task<bool> SaveBulkGroupNumber(List<Int16> GroupIDS, Int16 BulkID)
        {
            try
            {
                string tmpID = "";
                foreach (Int16 item in GroupIDS)
                {
                    if (tmpID.Trim() != "")
                    {
                        tmpID = tmpID + ",";
                    }
                    tmpID = tmpID + "'" + item + "'";
                }

                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                // Every distinct number from the groups is read below and inserted into the batch.
                SqlCommand cmd = new SqlCommand("select distinct [Mob1] from PhoneBook inner join PhoneBook_Group on PhoneBook_Group.ID=PhoneBook.GroupID where PhoneBook.GroupID in (" + tmpID + ")", cn);

 var source = new CancellationTokenSource(60000);
                await cn.OpenAsync(source.Token);
                // All numbers are read first because the open reader must be closed before the
                // same connection can run the inserts.
                List<string> numbers = new List<string>();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        numbers.Add(reader[0].ToString());
                    }
                }
                foreach (string number in numbers)
                {
                    // Each number is inserted with its own command, so n numbers cost n round
                    // trips, and a failure midway leaves the rows already inserted in place.
                    SqlCommand cmdResult = new SqlCommand("insert into BulkSentDetails_GSM Values (" + BulkID + " ,@Number ,0,0)", cn);
                    cmdResult.Parameters.AddWithValue("@Number", number);
                    cmdResult.ExecuteNonQuery();
                }
                cn.Close();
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
