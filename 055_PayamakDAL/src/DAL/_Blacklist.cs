/*
 * Instance-method wrappers for the BlackList stored procedures, built like the other classes here.
 * Each call creates its own DbObject, maps arguments one-to-one onto SqlParameters and runs one
 * procedure. The reads return a DataSet or DSSMS. The writes keep a local ret that is set only
 * when RunProcedure returns normally. Because the methods are not static, a design-time data
 * source must create an instance before calling them. Exceptions are logged and swallowed, leaving
 * an empty result or 0.
 */
namespace PayamakDAL.DAL
{
    using PacketParser.Entities;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Marked for design-time data binding; the DataObjectMethod tags tell the designer which
    /// method to use for each operation.
    /// </summary>
    [DataObject(true)]
    public class _BlackList
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectAll()
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[0];
                // "BlackList" is passed together with the procedure name on both reads.
                return @do.RunProcedure("sp_BlackList_SelectAll", p, "BlackList");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectAll", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_Blacklist.cs", 0x1a);
                // An empty DataSet has no tables, so binding code should expect zero tables after
                // a failure.
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DSSMS SelectRow(int id)
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id) };
                // The read uses the DSSMS-returning call, unlike SelectAll, so callers get the
                // typed set.
                return @do.RunProcedure("sp_BlackList_SelectRow", p, "BlackList");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_Blacklist.cs", 0x2d);
                // On failure a new, unfilled DSSMS is returned, so callers should check its tables
                // for rows rather than test for null.
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public int InsertRow(string mob, DateTime dateM, string dateSh, string description, string rstr1, string rstr2, string rstr3, string rstr4, int rInt1, int rInt2, int rInt3, int rInt4)
        {
            // ret starts at 0, so the method returns 0 whenever RunProcedure throws.
            int count = 0;
            int ret = 0;
            try
            {
                DbObject @do = new DbObject();
                // All twelve values are sent every time, including the RSTR and RInt slots,
                // whether or not a caller uses them. dateM is inferred as SQL datetime: a default
                // DateTime (year 1) is below that type's range, so execution throws, the error is
                // logged and the method returns 0.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("Mob", mob), new SqlParameter("DateM", dateM), new SqlParameter("DateSH", dateSh), new SqlParameter("Description", description), new SqlParameter("RSTR1", rstr1), new SqlParameter("RSTR2", rstr2), new SqlParameter("RSTR3", rstr3), new SqlParameter("RSTR4", rstr4), new SqlParameter("RInt1", rInt1), new SqlParameter("RInt2", rInt2), new SqlParameter("RInt3", rInt3), new SqlParameter("RInt4", rInt4) };
                ret = @do.RunProcedure("sp_BlackList_Insert", p, out count);
            }
            catch (Exception exception)
            {
                // The error is only logged, and control falls through to return the unchanged ret.
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "InsertRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_Blacklist.cs", 0x4d);
            }
            return ret;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public int UpdateRow(int id, string mob, DateTime dateM, string dateSh, string description, string rstr1, string rstr2, string rstr3, string rstr4, int rInt1, int rInt2, int rInt3, int rInt4)
        {
            int count = 0;
            int ret = 0;
            try
            {
                DbObject @do = new DbObject();
                // Same list as InsertRow with ID first; every column is sent, so unchanged fields
                // must be passed in again.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id), new SqlParameter("Mob", mob), new SqlParameter("DateM", dateM), new SqlParameter("DateSH", dateSh), new SqlParameter("Description", description), new SqlParameter("RSTR1", rstr1), new SqlParameter("RSTR2", rstr2), new SqlParameter("RSTR3", rstr3), new SqlParameter("RSTR4", rstr4), new SqlParameter("RInt1", rInt1), new SqlParameter("RInt2", rInt2), new SqlParameter("RInt3", rInt3), new SqlParameter("RInt4", rInt4) };
                ret = @do.RunProcedure("sp_BlackList_Update", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "UpdateRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_Blacklist.cs", 0x6f);
            }
            // Still 0 here if the procedure threw, which is the same value as a call that returned
            // 0.
            return ret;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public int DeleteRow(int id)
        {
            int count = 0;
            int ret = 0;
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id) };
                // Only ID is sent; the out count is read into a local and then ignored.
                ret = @do.RunProcedure("sp_BlackList_DeleteRow", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "DeleteRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_Blacklist.cs", 0x85);
            }
            return ret;
        }
    }
}
