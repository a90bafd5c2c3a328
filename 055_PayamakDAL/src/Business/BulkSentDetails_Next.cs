/*
 * Reads the next queued bulk message on construction through DAL.BulkSentDetails.SelectNextRow and
 * exposes its batch, number and text as read-only values.
 */
using System;
using PayamakDAL.DAL;
using PacketParser.Entities;


namespace PayamakDAL.Business
{
    public class BulkSentDetails_Next
    {

        public String Number { get; } = "";
        public string Message { get; } = "";
        public BulkSentDetails_Next()
        {
            try
            {
                DSSMS dssms = DAL.BulkSentDetails.SelectNextRow();
                // With no queued row, or on an error, BulkID stays 0 and Number and Message stay
                // empty, so BulkID 0 marks an empty result.
                if (dssms.sp_BulkSentDetails_SelectNextRow.Rows.Count > 0)
                {
                    BulkID = dssms.sp_BulkSentDetails_SelectNextRow[0].BulkID;
                    Number = dssms.sp_BulkSentDetails_SelectNextRow[0].Mob;
                    Message = dssms.sp_BulkSentDetails_SelectNextRow[0].Message;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public Int16 BulkID { get; }
    }
}
