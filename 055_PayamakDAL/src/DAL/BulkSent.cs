/*
 * Wraps the BulkSent stored procedures as static calls, each building a fresh DbObject and
 * SqlParameter values named after the procedure arguments. Reads use the RunProcedure overload
 * that takes a result table name, and writes use the one with an out row count. Each method
 * catches any exception, passes it to the WebErrorLog instance, and returns an empty DataSet, an
 * empty DSSMS or 0, so to the caller a failure looks the same as an empty or zero answer. The
 * DataObject attributes let design-time data-source tools list these methods by their Fill,
 * Insert, Update or Delete role.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// basic Class for BulkSent
	/// </summary>
    [DataObject(true)]
	public class BulkSent
	{
        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public static DataSet SelectAll()
		{
			try
			{
				 // An empty parameter array is passed rather than null, and the result table is
				 // named BulkSent.
				 return new DbObject().RunProcedure("sp_BulkSent_SelectAll",new IDataParameter[]{},"BulkSent");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				// On failure the caller gets an empty DataSet rather than null, so it can be read
				// without a null check.
				return new DataSet();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public static DSSMS SelectRow(Int16 ID)
		{
			try
			{
                // Whatever RunProcedure returns is handed back as a DSSMS; because ID is Int16,
                // only IDs from -32768 to 32767 can be looked up.
                return new DbObject().RunProcedure(
					"sp_BulkSent_SelectRow",
					new IDataParameter[]
					{
						new SqlParameter("ID",ID),
					},
					"BulkSent");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				return new DSSMS();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Insert, false)]
        public static Int16 InsertRow(string Message, string Description, DateTime DateM, string DateSH, Int16 Part, int Count, int CountSent, int CountUnknown, int CountNotSent, decimal Cost, Int16 ST)
		{
			// RowsAffected receives the out count but is never returned; only result reaches the
			// caller.
			int RowsAffected = 0;
			int result = 0;
			try
			{
                result = new DbObject().RunProcedure(
					"sp_BulkSent_Insert",
					new IDataParameter[]
					{
						new SqlParameter("Message",Message),
						new SqlParameter("Description",Description),
						new SqlParameter("DateM",DateM),
						new SqlParameter("DateSH",DateSH),
						new SqlParameter("Part",Part),
						new SqlParameter("Count",Count),
						new SqlParameter("CountSent",CountSent),
						new SqlParameter("CountUnknown",CountUnknown),
						new SqlParameter("CountNotSent",CountNotSent),
						new SqlParameter("Cost",Cost),
						new SqlParameter("ST",ST),
						},
                    out RowsAffected);
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
			}

			// The int result is narrowed to Int16, so in an unchecked context 40000 would wrap to
			// -25536; after a caught failure this returns 0.
			return (Int16)result;
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Update, false)]
        public static int UpdateRow(Int16 ID, string Message, string Description, DateTime DateM, string DateSH, Int16 Part, Int32 Count, Int32 CountSent, Int32 CountUnknown, Int32 CountNotSent, decimal Cost, Int16 ST)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                result = new DbObject().RunProcedure(
					"sp_BulkSent_Update",
					new IDataParameter[]
					{
						new SqlParameter("ID",ID),
						new SqlParameter("Message",Message),
						new SqlParameter("Description",Description),
						new SqlParameter("DateM",DateM),
						new SqlParameter("DateSH",DateSH),
						new SqlParameter("Part",Part),
						new SqlParameter("Count",Count),
						new SqlParameter("CountSent",CountSent),
						new SqlParameter("CountUnknown",CountUnknown),
						new SqlParameter("CountNotSent",CountNotSent),
						new SqlParameter("Cost",Cost),
						new SqlParameter("ST",ST),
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
        public static int DeleteRow(Int16 ID)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                result = new DbObject().RunProcedure(
					"sp_BulkSent_DeleteRow",
					new IDataParameter[]
					{
						new SqlParameter("ID",ID),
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
