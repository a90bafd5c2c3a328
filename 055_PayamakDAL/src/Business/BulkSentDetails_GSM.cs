/*
 * Mirrors BulkSentDetails for the BulkSentDetails_GSM table: one row per batch and number, loaded,
 * saved and deleted through DAL.BulkSentDetails_GSM, with RefrensedID held as text. The two static
 * methods each fill a batch with one INSERT ... SELECT, taking either the numbers of chosen zones
 * or the Mob1 numbers of chosen phone-book groups. Failures are logged through WebErrorLog and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    public class BulkSentDetails_GSM
    {
        public BulkSentDetails_GSM()
        {
        }

        public BulkSentDetails_GSM(Int16 bulkId, String mob)
        {
            try
            {
                LoadData(bulkId, mob);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// BulkID is set only by loading or by Save's insert, so a new object always inserts on its
        /// first Save.
        /// </summary>
        public Int16 BulkID { get; private set; }
        public string Mob { get; set; } = "";
        public string RefrensedID { get; set; } = "";
        public short statuse { get; set; }

        private void LoadData(Int16 bulkId, string mob)
        {
            try
            {
                DSSMS dssms = DAL.BulkSentDetails_GSM.SelectRow(bulkId, mob);
                // The first matching row is used; with none, the defaults stay and BulkID remains
                // 0.
                if (dssms.BulkSentDetails_GSM.Rows.Count >= 1)
                {
                    this.BulkID = dssms.BulkSentDetails_GSM[0].BulkID;
                    Mob = dssms.BulkSentDetails_GSM[0].Mob;
                    statuse = dssms.BulkSentDetails_GSM[0].Statuse;
                    RefrensedID = dssms.BulkSentDetails_GSM[0].RefrensedID;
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
                if (BulkID == 0)
                {
                    // The insert is sent BulkID 0, and BulkID then takes the value InsertRow
                    // returns.
                    BulkID = DAL.BulkSentDetails_GSM.InsertRow(BulkID, PacketParser.Text.FixString(Mob), statuse, PacketParser.Text.FixString(RefrensedID));
                }
                else
                {
                    DAL.BulkSentDetails_GSM.UpdateRow(BulkID, PacketParser.Text.FixString(Mob), statuse, PacketParser.Text.FixString(RefrensedID));
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public Boolean Delete()
        {
            try
            {
                // Deletes by batch and number; an object that was never loaded or saved sends
                // BulkID 0.
                DAL.BulkSentDetails_GSM.DeleteRow(this.BulkID, Mob);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
        public static async Task<bool> Save_BulkAsync(List<Int16> zipIds, Int16 bulkId)
        {
            try
            {
                var tmpId = "";
                // Same quoted list as in BulkSentDetails, so IDs 3 and 7 give '3','7'; an empty
                // list makes the statement invalid and yields false.
                foreach (Int16 item in zipIds)
                {
                    if (tmpId.Trim() != "")
                    {
                        tmpId = tmpId + ",";
                    }
                    tmpId = tmpId + "'" + item + "'";
                }
                // Copies the numbers of the chosen zones into the batch with statuse and
                // RefrensedID 0; the inner join with Zone drops numbers with no zone row.
                var commandText = "INSERT INTO [BulkSentDetails_GSM] SELECT " + bulkId +
                                  ",[Mob],0,0 FROM [ZoneMob] inner join Zone on Zone.id=ZoneMob.zipID where ZoneMob.zipID in(" + tmpId +
                                  ")";
                var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand(commandText, cn);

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

        public static async Task<Boolean> Save_BulkGroupAsync(List<Int16> groupIds, short bulkId)
        {
            try
            {
                var tmpId = "";
                foreach (Int16 item in groupIds)
                {
                    if (tmpId.Trim() != "")
                    {
                        tmpId = tmpId + ",";
                    }
                    tmpId = tmpId + "'" + item + "'";
                }
                // Unlike SaveBulkGroupNumber in BulkSentDetails, this copies Mob1 without
                // DISTINCT, so a number listed in two chosen groups gets two rows.
                var commandText = "INSERT INTO [BulkSentDetails_GSM] SELECT " + bulkId +
                                  " as [BulkID],[Mob1],0 as [Statuse],0 as [RefrensedID] FROM [PhoneBook] inner join PhoneBook_Group on PhoneBook_Group.ID=PhoneBook.GroupID where PhoneBook.GroupID in(" +
                                  tmpId + ")";
                var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand(commandText, cn);

 // The token limits only the open to 60 seconds; the insert then runs synchronously.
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
    }
}
