/*
 * Instance wrappers for the BoxTree stored procedures. Each method makes a new DbObject, builds
 * SqlParameters from its arguments and calls RunProcedure once. Both reads return DSSMS. The
 * writes start ret at 0 and overwrite it only when the procedure returns normally. Errors are
 * logged through WebErrorLog and never rethrown, so callers must read an empty DSSMS or 0 as a
 * possible failure.
 */
namespace PayamakDAL.DAL
{
    using PacketParser.Entities;
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;

    /// <summary>
    /// DataObject and the per-method tags expose this class to design-time data sources, which must
    /// create an instance because the methods are not static.
    /// </summary>
    [DataObject(true)]
    public class _BoxTree
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DSSMS SelectAll()
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[0];
                // Passes "BoxTree" with the procedure name; the result is returned as DSSMS, not
                // as a plain DataSet.
                return @do.RunProcedure("sp_BoxTree_SelectAll", p, "BoxTree");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectAll", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_BoxTree.cs", 0x19);
                // A new DSSMS with no rows is returned after logging, so a failed read looks like
                // an empty table.
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DSSMS SelectRow(int id)
        {
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id) };
                return @do.RunProcedure("sp_BoxTree_SelectRow", p, "BoxTree");
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "SelectRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_BoxTree.cs", 0x2d);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public int InsertRow(int id, int parentId, string code, string name, bool st, string description)
        {
            int count = 0;
            int ret = 0;
            try
            {
                DbObject @do = new DbObject();
                // Unlike the other insert methods here, the caller supplies ID. The parameter list
                // is the same as in UpdateRow; only the procedure name differs. st is sent as a
                // bit and code as nvarchar.
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id), new SqlParameter("ParentID", parentId), new SqlParameter("Code", code), new SqlParameter("Name", name), new SqlParameter("ST", st), new SqlParameter("Description", description) };
                // count is filled by RunProcedure and never used; ret takes the call's own int
                // result.
                ret = @do.RunProcedure("sp_BoxTree_Insert", p, out count);
            }
            catch (Exception exception)
            {
                // Logging replaces the exception, and ret stays 0 for the return below.
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "InsertRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_BoxTree.cs", 0x48);
            }
            return ret;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public int UpdateRow(int id, int parentId, string code, string name, bool st, string description)
        {
            int count = 0;
            int ret = 0;
            try
            {
                DbObject @do = new DbObject();
                SqlParameter[] p = new SqlParameter[] { new SqlParameter("ID", id), new SqlParameter("ParentID", parentId), new SqlParameter("Code", code), new SqlParameter("Name", name), new SqlParameter("ST", st), new SqlParameter("Description", description) };
                // Every field, ID included, is written each time, so partial updates need the
                // caller to read the current row first.
                ret = @do.RunProcedure("sp_BoxTree_Update", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "UpdateRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_BoxTree.cs", 0x63);
            }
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
                // If the procedure throws, ret stays 0 and the caller cannot tell that from a call
                // that returned 0.
                ret = @do.RunProcedure("sp_BoxTree_DeleteRow", p, out count);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "DeleteRow", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakDAL\DAL\_BoxTree.cs", 120);
            }
            return ret;
        }
    }
}
