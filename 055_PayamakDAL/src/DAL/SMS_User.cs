/*
 * Static wrappers that run the SMS_User stored procedures. Each method builds a new DbObject,
 * packs its arguments into SqlParameter objects named after the procedure's parameters, and passes
 * them to RunProcedure. Read methods also pass the string "SMS_User" with the call. Write methods
 * use the out-count overload and return its int result. Nothing is kept between calls, so the
 * methods can be called in any order. Any exception is logged through WebErrorLog and replaced by
 * an empty DataSet, an empty DSSMS or 0.
 */
namespace PayamakDAL.DAL
{
    using PacketParser.Entities;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// DataObject(true) and the DataObjectMethod tags let design-time tools such as
    /// ObjectDataSource find this class and offer its tagged methods for select, insert, update and
    /// delete.
    /// </summary>
    [DataObject(true)]
    public class SMS_User
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DataSet SelectAll()
        {
            try
            {
                DbObject @do = new DbObject();
                // An empty array is passed instead of null, so the procedure gets no arguments.
                SqlParameter[] p = new SqlParameter[0];
                return @do.RunProcedure("sp_SMS_User_SelectAll", p, "SMS_User");
            }
            catch (Exception exception)
            {
                // A new DataSet has no tables, so callers must check for a missing table rather
                // than assume one named SMS_User is present.
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectAll", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 0x1c);
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(int ID)
        {
            try
            {
                DbObject @do = new DbObject();
                // ID is an int variable, so the (string, object) constructor is chosen and the SQL
                // type is inferred as Int. Passing the literal 0 here would bind the SqlDbType
                // overload instead.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID) };
                return @do.RunProcedure("sp_SMS_User_SelectRow", p, "SMS_User");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 0x2f);
                return new DSSMS();
            }
        }

        /// <summary>
        /// This method has no DataObjectMethod tag, so designers that filter on that attribute will
        /// not offer it. A null Name gives a parameter with no value, which SqlClient treats as not
        /// supplied.
        /// </summary>
        public static DSSMS SelectRowByName(string Name)
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("Name", Name) };
                return @do.RunProcedure("sp_SMS_User_SelectRowByName", p, "SMS_User");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectRowByName", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 0x41);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(string Name, int Code, bool Status, string Password, string Description)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                // The bool Status is sent as a bit and the strings as nvarchar. No ID is sent, so
                // this method does not choose the new row's key.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("Name", Name), new SqlParameter("Code", Code), new SqlParameter("Status", Status), new SqlParameter("Password", Password), new SqlParameter("Description", Description) };
                // count gets RunProcedure's out value and is then dropped; only the method's own
                // int result is returned.
                return @do.RunProcedure("sp_SMS_User_Insert", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "InsertRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 92);
                // Returning 0 after logging means a failure looks the same as a call whose result
                // really was 0.
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(int ID, string Name, int Code, bool Status, string Password, string Description)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID), new SqlParameter("Name", Name), new SqlParameter("Code", Code), new SqlParameter("Status", Status), new SqlParameter("Password", Password), new SqlParameter("Description", Description) };
                // All six values are always sent, so a caller has to pass the current values of
                // the fields it does not mean to change.
                return @do.RunProcedure("sp_SMS_User_Update", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "UpdateRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 120);
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(int ID)
        {
            try
            {
                int count = 0;
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", ID) };
                // Only the key is sent; the result is whatever int RunProcedure gives back, and
                // the out count is dropped.
                return @do.RunProcedure("sp_SMS_User_DeleteRow", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "DeleteRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_SMSUser.cs", 0x8e);
                return 0;
            }
        }
    }
}
