/*
 * Instance wrappers for the DeliveryReport stored procedures. Each method creates a DbObject, maps
 * its arguments onto named SqlParameters and returns RunProcedure's result from inside the try.
 * Unlike the sibling classes, both reads are typed as a plain DataSet. Any exception is logged
 * through WebErrorLog and turned into an empty DataSet or 0, so errors never reach the caller.
 */
namespace PayamakDAL.DAL
{
    using PacketParser.Entities;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// The DataObject attributes let a design-time data source find the class and its tagged
    /// operations; it must create an instance, as the methods are not static.
    /// </summary>
    [DataObject(true)]
    public class _DeliveryReport
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectAll()
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[0];
                // Passes "DeliveryReport" with the procedure name.
                return @do.RunProcedure("sp_DeliveryReport_SelectAll", p, "DeliveryReport");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectAll", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSDeliveryReport.cs", 0x1a);
                // The fallback DataSet has no tables at all, so code that indexes the first table
                // will fail unless it checks the count.
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectRow(int ID)
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID) };
                // Returns a DataSet for a single ID; callers read the matching row, if there is
                // one, from its table.
                return @do.RunProcedure("sp_DeliveryReport_SelectRow", p, "DeliveryReport");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSDeliveryReport.cs", 0x2d);
                // This fallback is the same as SelectAll's, so a failed lookup and a missing ID
                // both have to be checked through the returned tables.
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public int InsertRow(string Number, string RefrencedIDS, DateTime DateM, string DateSH, int CustomerID, string CustomerName, bool ST)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                // DateM becomes a SQL datetime, so a default DateTime (year 1) is out of range and
                // makes the call throw and return 0. ST is sent as a bit. A null string gives an
                // unset parameter that SqlClient does not send.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("Number", Number), new SqlParameter("RefrencedIDS", RefrencedIDS), new SqlParameter("DateM", DateM), new SqlParameter("DateSH", DateSH), new SqlParameter("CustomerID", CustomerID), new SqlParameter("CustomerName", CustomerName), new SqlParameter("ST", ST) };
                // The out count is discarded, and the int result of RunProcedure is returned as it
                // is.
                return @do.RunProcedure("sp_DeliveryReport_Insert", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "InsertRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSDeliveryReport.cs", 0x49);
                // A logged failure returns 0, the same value a successful call may return.
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public int UpdateRow(int ID, string Number, string RefrencedIDS, DateTime DateM, string DateSH, int CustomerID, string CustomerName, bool ST)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                // The same seven fields as the insert, with ID first; all of them are overwritten,
                // so unchanged values must be passed back in.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID), new SqlParameter("Number", Number), new SqlParameter("RefrencedIDS", RefrencedIDS), new SqlParameter("DateM", DateM), new SqlParameter("DateSH", DateSH), new SqlParameter("CustomerID", CustomerID), new SqlParameter("CustomerName", CustomerName), new SqlParameter("ST", ST) };
                return @do.RunProcedure("sp_DeliveryReport_Update", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "UpdateRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSDeliveryReport.cs", 0x66);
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
                // Only the key goes to the procedure; the result is RunProcedure's int, and the
                // out count is dropped.
                return @do.RunProcedure("sp_DeliveryReport_DeleteRow", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "DeleteRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSDeliveryReport.cs", 0x7c);
                return 0;
            }
        }
    }
}
