/*
 * Runs the select, insert, update and delete stored procedures for zone records, and each static
 * method hands its parameters to a fresh DbObject. IDs here are Int16, so InsertRow narrows the
 * int it gets from the insert procedure to that width, while UpdateRow and DeleteRow return the
 * int as it is. No state is kept between calls. Exceptions in the try blocks are logged and
 * replaced by an empty DataSet, a new DSSMS or 0.
 */
namespace PayamakDAL.DAL {
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Data.SqlClient;
	using System.ComponentModel;

	/// <summary>
	/// [Zone] table data access class.
	/// </summary>
	[DataObject(true)]
	public class Zone {

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DataSet SelectAll() {
			try {
				return new DbObject().RunProcedure("sp_Zone_SelectAll", new SqlParameter[] {}, "Zone");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DataSet(); }
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DSSMS SelectRow(Int16 ID) {
			try {
				// Because the parameter's value is an Int16, SqlParameter infers a SmallInt type
				// from it. A failure returns an empty DSSMS, not null.
				return new DbObject().RunProcedure("sp_Zone_SelectRow", new SqlParameter[] {new SqlParameter("ID", ID)}, "Zone");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DSSMS(); }
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Int16 InsertRow(string ZIP, String Address, String North, String South, String East, String West, Int16 Count, Int16 CountEtebari, Int16 CountDaemi) {
			try {
				int identityVal = 0;
				// The int from RunProcedure is cast to Int16. In an unchecked context, a value
				// above 32767 wraps around, so 40000 becomes -25536. A caught exception also
				// yields 0.
				return (Int16)new DbObject().RunProcedure("sp_Zone_Insert", new[] {new SqlParameter("ZIP", ZIP), new SqlParameter("Address", Address), new SqlParameter("North", North), new SqlParameter("South", South), new SqlParameter("East", East), new SqlParameter("West", West), new SqlParameter("Count", Count), new SqlParameter("CountEtebari", CountEtebari), new SqlParameter("CountDaemi", CountDaemi)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static int UpdateRow(Int16 ID, string ZIP,  String Address, String North, String South, String East, String West, Int16 Count, Int16 CountEtebari, Int16 CountDaemi) {
			try {
				int identityVal = 0;
				// Unlike InsertRow, this returns the int without narrowing it. ID comes first, and
				// the other parameters follow InsertRow's order.
				return new DbObject().RunProcedure("sp_Zone_Update", new[] {new SqlParameter("ID", ID), new SqlParameter("ZIP", ZIP), new SqlParameter("Address", Address), new SqlParameter("North", North), new SqlParameter("South", South), new SqlParameter("East", East), new SqlParameter("West", West), new SqlParameter("Count", Count), new SqlParameter("CountEtebari", CountEtebari), new SqlParameter("CountDaemi", CountDaemi)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static int DeleteRow(Int16 ID) {
			try {
				int identityVal = 0;
				// Only the Int16 ID is sent. A result of 0 can mean either a logged failure or a
				// real 0 from the procedure.
				return new DbObject().RunProcedure("sp_Zone_DeleteRow", new[] {new SqlParameter("ID", ID)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}
	}
}
