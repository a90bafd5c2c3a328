/*
 * Wraps stored procedures for a table keyed by a mobile number. Each method builds a new DbObject,
 * passes named SqlParameters and returns whatever RunProcedure returns, so no state is shared
 * between calls. The two select methods log a thrown exception and hand back an empty DSSMS.
 * UpdateRow and DeleteRow log and return 0. InsertRow has no catch, so its database errors reach
 * the caller.
 */
namespace PayamakDAL.DAL
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using PacketParser.Entities;

    /// <summary>
    /// DataObject(true) exposes the class to design-time data source tooling, and each
    /// DataObjectMethod attribute marks which static method serves fill, insert, update or delete.
    /// </summary>
    [DataObject(true)]
    public class NewBlackList
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectAll()
        {
            try
            {
                return new DbObject().RunProcedure("sp_NewBlackList_SelectAll", new SqlParameter[0], "NewBlackList");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(Int64 Mob)
        {
            try
            {
                // Mob is boxed into SqlParameter's object overload, so the parameter type is
                // inferred from Int64 as BigInt.
                return new DbObject().RunProcedure("sp_NewBlackList_SelectRow", new SqlParameter[] { new SqlParameter("Mob", Mob) }, "NewBlackList");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(Int64 Mob)
        {
            int ID = 0;
            int Result = new DbObject().RunProcedure("sp_NewBlackList_Insert", new SqlParameter[] { 
				new SqlParameter ( "Mob" , Mob) , }, out ID);
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(Int64 Mob)
        {
            int ID = 0;
            // Result starts at 0 and stays 0 when RunProcedure throws, so a return of 0 covers
            // both a logged failure and a call that itself reported 0.
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_NewBlackList_Update", new SqlParameter[] { 
				new SqlParameter ( "Mob" , Mob) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(Int64 Mob)
        {
            int ID = 0;
            // The same shape as UpdateRow: a zeroed Result, the call inside try, and Result
            // returned whether or not the call threw.
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_NewBlackList_DeleteRow", new SqlParameter[] { 
				new SqlParameter ( "Mob" , Mob) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }
    }
}
