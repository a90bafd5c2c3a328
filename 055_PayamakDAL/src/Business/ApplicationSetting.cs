/*
 * Wraps one row of the SMS_ApplicationSetting data set. The constructor reads the row for a name
 * through DAL.SMS_ApplicationSetting.SelectRow, and Save writes Val and UserId back, inserting or
 * updating depending on whether a row was loaded. Database errors are handed to WebErrorLog and
 * swallowed, so a failed load leaves the empty defaults in place.
 */
using System;
using PacketParser;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    public class ApplicationSetting
    {
        public ApplicationSetting(string name)
        {
            try
            {
                LoadData(name);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public string Name { get; set; } = "";
        public string Val { get; set; } = "";
        public Int32 UserId { get; set; }

        private void LoadData(string name)
        {
            try
            {
                DSSMS ds = DAL.SMS_ApplicationSetting.SelectRow(name);
                // Only an exact single match fills the properties; zero or several rows leave Name
                // empty, and that later sends Save down the insert path.
                if (ds.SMS_ApplicationSetting.Rows.Count == 1)
                {
                    Name = ds.SMS_ApplicationSetting[0].Name;
                    Val = ds.SMS_ApplicationSetting[0].Val;
                    // A null UserID in the row keeps UserId at 0.
                    if (!ds.SMS_ApplicationSetting[0].IsUserIDNull())
                    { UserId = ds.SMS_ApplicationSetting[0].UserID; }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The name argument, not the Name property, is what gets written; Name only chooses
        /// between insert and update.
        /// </summary>
        public Boolean Save(string name)
        {
            try
            {
                // A setting that was not loaded takes the insert path, and a loaded one updates
                // the row with the given name.
                if (Name == "")
                {
                    DAL.SMS_ApplicationSetting.InsertRow(PacketParser.Text.FixString(name), PacketParser.Text.FixString(Val), UserId);
                }
                else
                {
                    DAL.SMS_ApplicationSetting.UpdateRow(PacketParser.Text.FixString(name), PacketParser.Text.FixString(Val), UserId);
                }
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
