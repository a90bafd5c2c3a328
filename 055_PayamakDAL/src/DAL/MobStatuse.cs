/*
 * Stores per-number counters through the MobStatuse procedures, using the Mob string as the only
 * selector for select, update and delete. Insert and update send Count, Failed, Success and
 * UnKnown as Int16 values, so each counter passed in is limited to 32767. As in the other DAL
 * classes, each method logs any exception and returns an empty set or 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// basic Class for MobStatuse
	/// </summary>
    [DataObject(true)]
	public class MobStatuse
	{
		public MobStatuse()
		{}

        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public static DataSet SelectAll()
		{
			try
			{
                return new DbObject().RunProcedure("sp_MobStatuse_SelectAll", new IDataParameter[] { }, "MobStatuse");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				return new DataSet();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]

        public static DSSMS SelectRow(string Mob)
		{
			try
			{
                return new DbObject().RunProcedure(
					"sp_MobStatuse_SelectRow",
					new IDataParameter[]
					{
						new SqlParameter("Mob",Mob),
					},
					"MobStatuse");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				return new DSSMS();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Insert, false)]
        public static int InsertRow(string Mob, Int16 Count, Int16 Failed, Int16 Success, Int16 UnKnown)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                // Unlike the other inserts, the result is returned as an int without narrowing, so
                // no Int16 truncation applies.
                result = new DbObject().RunProcedure(
					"sp_MobStatuse_Insert",
					new IDataParameter[]
					{
						new SqlParameter("Mob",Mob),
						new SqlParameter("Count",Count),
						new SqlParameter("Failed",Failed),
						new SqlParameter("Success",Success),
						new SqlParameter("UnKnown",UnKnown),
						},
                    out RowsAffected);
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
			}

			return result;
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Update, false)]
        public static int UpdateRow(string Mob, Int16 Count, Int16 Failed, Int16 Success, Int16 UnKnown)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                // All four counters are required parameters of UpdateRow, so a caller changing one
                // must still supply values for the others.
                result = new DbObject().RunProcedure(
					"sp_MobStatuse_Update",
					new IDataParameter[]
					{
						new SqlParameter("Mob",Mob),
						new SqlParameter("Count",Count),
						new SqlParameter("Failed",Failed),
						new SqlParameter("Success",Success),
						new SqlParameter("UnKnown",UnKnown),
						},
                    out RowsAffected);
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
			}

			return result;
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Delete, false)]
        public static int DeleteRow(string Mob)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                // Deletes by Mob alone; RowsAffected is filled but not returned, so the caller
                // sees only result, which is 0 after a logged failure.
                result = new DbObject().RunProcedure(
					"sp_MobStatuse_DeleteRow",
					new IDataParameter[]
					{
						new SqlParameter("Mob",Mob),
						},
                    out RowsAffected);
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
			}

			return result;
		}

	}
}
