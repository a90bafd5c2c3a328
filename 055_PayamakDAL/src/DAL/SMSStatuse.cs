/*
 * Wraps the SMSStatuse stored procedures: a full select, a select by short ID, and insert, update
 * and delete, each opening a new DbObject per call. Every method catches exceptions and logs them
 * through WebErrorLog. It then falls back to an empty data set or to 0. SelectAll is declared as a
 * plain DataSet while SelectRow returns DSSMS.
 */
namespace PayamakDAL.DAL
{
    using System;
	using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
	using PacketParser.Entities;

    [DataObject(true)]
    public class SMSStatuse
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DataSet SelectAll()
        {
            try
            {
                return new DbObject().RunProcedure("sp_SMSStatuse_SelectAll", new SqlParameter[0], "SMSStatuse");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DataSet();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(Int16 ID)
        {
            try
            {
                // ID is an Int16, so the boxed value gives the parameter a SmallInt type.
                return new DbObject().RunProcedure("sp_SMSStatuse_SelectRow", new SqlParameter[] { new SqlParameter("ID", ID) }, "SMSStatuse");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(Int16 ID, string Name,object icon)
        {
            try
            {
                int iD = 0;
                var db = new DbObject();
                SqlParameter[] zz;
                // When icon is null the icon parameter is left out of the array altogether, so the
                // procedure is called with only ID and Name; UpdateRow, by contrast, always sends
                // icon.
                if (icon != null)
                {
                    zz = new SqlParameter[] {
				                    new SqlParameter ( "ID" , ID) ,
				                    new SqlParameter ( "Name" , Name) ,
				                    new SqlParameter ( "icon" , icon) ,
			                    };
                }
                else
                {
                    zz = new SqlParameter[] {
                                    new SqlParameter ( "ID" , ID) ,
                                    new SqlParameter ( "Name" , Name) ,
                                };
                }

                return db.RunProcedure("sp_SMSStatuse_Insert", zz, out iD);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // 0 is the error value for all three write methods here, so it cannot be told
                // apart from a call that itself returned 0.
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(Int16 ID, string Name,object icon)
        {
            try
            {
                int iD = 0;
                // ID selects the row and Name and icon are sent exactly as given, with no null
                // check on either.
                return new DbObject().RunProcedure("sp_SMSStatuse_Update", new SqlParameter[] { 
				new SqlParameter ( "ID" , ID) ,
				new SqlParameter ( "Name" , Name) ,
				new SqlParameter ( "icon" , icon) , }, out iD);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(Int16 ID)
        {
            try
            {
                int iD = 0;
                return new DbObject().RunProcedure("sp_SMSStatuse_DeleteRow", new SqlParameter[] { 
				new SqlParameter ( "ID" , ID) , }, out iD);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
            }
        }
    }
}
