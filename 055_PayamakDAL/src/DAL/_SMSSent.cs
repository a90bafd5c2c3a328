/*
 * Instance wrappers for writing SMSSent rows through stored procedures; this class has only
 * insert, update and delete. Each method creates a new DbObject, builds one SqlParameter per
 * argument in the order of its signature, and returns RunProcedure's int result. Exceptions are
 * logged through WebErrorLog and swallowed, and the method then returns 0.
 */
namespace PayamakDAL.DAL
{
    using PacketParser.Entities;
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;

    /// <summary>
    /// Exposed to design-time data sources through DataObject. With no Fill method, such a source
    /// cannot read SMSSent rows through this class.
    /// </summary>
    [DataObject(true)]
    public class _SMSSent
    {
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public int InsertRow(string Message, string Number, string FixMessage, DateTime DateM, string DateSH, int CustomerID, string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, bool DeliveryRequested, short DeliveryST, string RefrencedIDs, DateTime SendDateM, string SendDateSH, bool ST)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                // Eighteen values are sent on every call. DeliveryST is a short, so it is inferred
                // as smallint; the bools become bits. DateM and SendDateM are both inferred as SQL
                // datetime, so either one left at default(DateTime) is out of range and makes the
                // call throw and return 0. A null string gives a parameter with no value, which
                // SqlClient does not send.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("Message", Message), new SqlParameter("Number", Number), new SqlParameter("FixMessage", FixMessage), new SqlParameter("DateM", DateM), new SqlParameter("DateSH", DateSH), new SqlParameter("CustomerID", CustomerID), new SqlParameter("CustomerName", CustomerName), new SqlParameter("RStr1", RStr1), new SqlParameter("RStr2", RStr2), new SqlParameter("RStr3", RStr3), new SqlParameter("RStr4", RStr4), new SqlParameter("RStr5", RStr5), new SqlParameter("DeliveryRequested", DeliveryRequested), new SqlParameter("DeliveryST", DeliveryST), new SqlParameter("RefrencedIDs", RefrencedIDs), new SqlParameter("SendDateM", SendDateM), new SqlParameter("SendDateSH", SendDateSH), new SqlParameter("ST", ST) };
                // count receives RunProcedure's out value but is never read.
                return @do.RunProcedure("sp_SMSSent_Insert", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "InsertRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSSent.cs", 0x53);
                // A caught exception is logged and becomes 0, so a caller cannot tell this apart
                // from a call that returned 0.
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public int UpdateRow(int ID, string Message, string Number, string FixMessage, DateTime DateM, string DateSH, int CustomerID, string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, bool DeliveryRequested, short DeliveryST, string RefrencedIDs, DateTime SendDateM, string SendDateSH, bool ST)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                // Same eighteen values as InsertRow with ID first; every column is sent, so the
                // caller must pass the current values of the fields it leaves unchanged.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID), new SqlParameter("Message", Message), new SqlParameter("Number", Number), new SqlParameter("FixMessage", FixMessage), new SqlParameter("DateM", DateM), new SqlParameter("DateSH", DateSH), new SqlParameter("CustomerID", CustomerID), new SqlParameter("CustomerName", CustomerName), new SqlParameter("RStr1", RStr1), new SqlParameter("RStr2", RStr2), new SqlParameter("RStr3", RStr3), new SqlParameter("RStr4", RStr4), new SqlParameter("RStr5", RStr5), new SqlParameter("DeliveryRequested", DeliveryRequested), new SqlParameter("DeliveryST", DeliveryST), new SqlParameter("RefrencedIDs", RefrencedIDs), new SqlParameter("SendDateM", SendDateM), new SqlParameter("SendDateSH", SendDateSH), new SqlParameter("ST", ST) };
                return @do.RunProcedure("sp_SMSSent_Update", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "UpdateRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSSent.cs", 0x7b);
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public int DeleteRow(int ID)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID) };
                // Removes by ID only. On failure the logger runs and 0 is returned.
                return @do.RunProcedure("sp_SMSSent_DeleteRow", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "DeleteRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSSent.cs", 0x91);
                return 0;
            }
        }
    }
}
