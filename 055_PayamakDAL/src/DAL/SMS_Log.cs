/*
 * Stores and edits log entries through stored procedures, keyed by an int ID. Each entry carries a
 * part ID, name and type, plus a title and description. It also holds a DateTime alongside a
 * separate DateSH string, the acting user, the Ser_Old and Ser_New strings, and an action code and
 * name. Every method logs a thrown exception through WebErrorLog and returns an empty data set or
 * 0 instead. SelectAll is an instance method and the others are static.
 */
namespace PayamakDAL.DAL
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using PacketParser.Entities;

    [DataObject(true)]
    public class SMS_Log
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public DataSet SelectAll()
        {
            try
            {
                return new DbObject().RunProcedure("sp_SMS_Log_SelectAll", new SqlParameter[0], "SMS_Log");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(int ID)
        {
            try
            {
                // The int ID is boxed into SqlParameter's object overload, giving an Int
                // parameter.
                return new DbObject().RunProcedure("sp_SMS_Log_SelectRow", new SqlParameter[] { new SqlParameter("ID", ID) }, "SMS_Log");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(int PartID, string PartName, short PartType, string Title, string Description, DateTime DateM, string DateSH, short userID, string Ser_Old, string Ser_New, short Action, string ActionName, short Part)
        {
            try
            {
                int ID = 0;
                // Sends all thirteen fields but no ID; UpdateRow adds ID in front to pick the row
                // it changes.
                return new DbObject().RunProcedure("sp_SMS_Log_Insert", new SqlParameter[] { 
				new SqlParameter ( "PartID" , PartID) ,
				new SqlParameter ( "PartName" , PartName) ,
				new SqlParameter ( "PartType" , PartType) ,
				new SqlParameter ( "Title" , Title) ,
				new SqlParameter ( "Description" , Description) ,
				new SqlParameter ( "DateM" , DateM) ,
				new SqlParameter ( "DateSH" , DateSH) ,
				new SqlParameter ( "userID" , userID) ,
				new SqlParameter ( "Ser_Old" , Ser_Old) ,
				new SqlParameter ( "Ser_New" , Ser_New) ,
				new SqlParameter ( "Action" , Action) ,
				new SqlParameter ( "ActionName" , ActionName) ,
				new SqlParameter ( "Part" , Part) , }, out ID);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // 0 is returned after logging, the same value the update and delete methods give
                // on failure.
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(int ID, int PartID, string PartName, short PartType, string Title, string Description, DateTime DateM, string DateSH, short userID, string Ser_Old, string Ser_New, short Action, string ActionName, short Part)
        {
            try
            {
                // ID2 exists because the parameter ID already takes that name; it only receives
                // RunProcedure's out value.
                int ID2 = 0;
                // Same thirteen fields as InsertRow, in the same order, with the key ID in front.
                return new DbObject().RunProcedure("sp_SMS_Log_Update", new SqlParameter[] { 
				new SqlParameter ( "ID" , ID) ,
				new SqlParameter ( "PartID" , PartID) ,
				new SqlParameter ( "PartName" , PartName) ,
				new SqlParameter ( "PartType" , PartType) ,
				new SqlParameter ( "Title" , Title) ,
				new SqlParameter ( "Description" , Description) ,
				new SqlParameter ( "DateM" , DateM) ,
				new SqlParameter ( "DateSH" , DateSH) ,
				new SqlParameter ( "userID" , userID) ,
				new SqlParameter ( "Ser_Old" , Ser_Old) ,
				new SqlParameter ( "Ser_New" , Ser_New) ,
				new SqlParameter ( "Action" , Action) ,
				new SqlParameter ( "ActionName" , ActionName) ,
				new SqlParameter ( "Part" , Part) , }, out ID2);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(int ID)
        {
            try
            {
                int ID2 = 0;
                // Only the key is sent; no other field is needed to remove a row.
                return new DbObject().RunProcedure("sp_SMS_Log_DeleteRow", new SqlParameter[] { 
				new SqlParameter ( "ID" , ID) , }, out ID2);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }
    }
}
