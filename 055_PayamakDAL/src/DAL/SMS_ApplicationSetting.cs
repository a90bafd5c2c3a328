/*
 * Reads and writes named application settings through stored procedures, keyed by the Name string
 * and carrying a value and the acting UserID. Each call creates its own DbObject and returns what
 * RunProcedure returns. SelectAll is an instance method, so it needs an object of this class,
 * while the rest are static. InsertRow and SaveValue both carry the Insert attribute and send the
 * same three parameters to different procedures. InsertRow has no catch and lets errors through,
 * while SaveValue, UpdateRow and DeleteRow log and return 0.
 */
namespace PayamakDAL.DAL
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using PacketParser.Entities;

    [DataObject(true)]
    public class SMS_ApplicationSetting
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectAll()
        {
            try
            {
                return new DbObject().RunProcedure("sp_SMS_ApplicationSetting_SelectAll", new SqlParameter[0], "SMS_ApplicationSetting");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(string Name)
        {
            try
            {
                return new DbObject().RunProcedure("sp_SMS_ApplicationSetting_SelectRow", new SqlParameter[] { new SqlParameter("Name", Name) }, "SMS_ApplicationSetting");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // On error a new, empty DSSMS is returned rather than null, so an empty result may
                // mean either no matching setting or a logged failure.
                return new DSSMS();
            }
        }


        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(string Name, string Val, int UserID)
        {
            int ID = 0;
            int Result = new DbObject().RunProcedure("sp_SMS_ApplicationSetting_Insert", new SqlParameter[] { 
				new SqlParameter ( "Name" , Name) ,
				new SqlParameter ( "Val" , Val) ,
				new SqlParameter ( "UserID" , UserID) , }, out ID);
            return Result;
        }
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int SaveValue(string Name, string Val, int UserID)
        {
            int ID = 0;
            // Result stays 0 if RunProcedure throws, so 0 is the failure value once the error has
            // been logged.
            int Result = 0;
            try
            {

                Result = new DbObject().RunProcedure("sp_SMS_ApplicationSetting_SaveValue", new SqlParameter[] { 
                new SqlParameter ( "Name" , Name) ,
                new SqlParameter ( "Val" , Val) ,
                new SqlParameter ( "UserID" , UserID) , }, out ID);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(string Name, string Val, int UserID)
        {
            int ID = 0;
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_SMS_ApplicationSetting_Update", new SqlParameter[] { 
				new SqlParameter ( "Name" , Name) ,
				new SqlParameter ( "Val" , Val) ,
				new SqlParameter ( "UserID" , UserID) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(string Name)
        {
            int ID = 0;
            // Same shape as UpdateRow: a zeroed Result, the call inside try, and Result returned
            // whether or not the call threw.
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_SMS_ApplicationSetting_DeleteRow", new SqlParameter[] { 
				new SqlParameter ( "Name" , Name) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }
    }
}
