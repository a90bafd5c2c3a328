/*
 * Runs stored procedures for SMS template records behind static methods: each call builds a
 * SqlParameter array from its arguments, creates a new DbObject and runs a procedure named after
 * the table and the operation. No state is kept between calls and no call order is needed, because
 * every call gets its own DbObject. Exceptions raised inside each try block are handed to the
 * error log rather than rethrown, and a default value is returned instead.
 */
namespace PayamakDAL.DAL {
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Data.SqlClient;
	using System.ComponentModel;

	/// <summary>
	/// [SMSTemplate] table data access class.
	/// </summary>
	[DataObject(true)]
	public class SMSTemplate {

		/// <summary>
		/// DataObject(true) and the DataObjectMethod tags let design-time data binding tools, such
		/// as ObjectDataSource, list these methods as fill, insert, update or delete operations.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DataSet SelectAll() {
			try {
				// The empty parameter array runs the procedure with no arguments, and the third
				// argument names the table that the results fill. On failure, an empty DataSet
				// with no tables is returned, so check the table count before reading Tables[0].
				return new DbObject().RunProcedure("sp_SMSTemplate_SelectAll", new SqlParameter[] {}, "SMSTemplate");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DataSet(); }
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DSSMS SelectRow(Int32 ID) {
			try {
				// This has the same call shape as SelectAll, but the result is declared as DSSMS.
				// On failure, a new unfilled DSSMS is returned rather than null.
				return new DbObject().RunProcedure("sp_SMSTemplate_SelectRow", new SqlParameter[] {new SqlParameter("ID", ID)}, "SMSTemplate");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DSSMS(); }
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static int InsertRow(String Title, String Content, DateTime DateRegister, String DateregisterPersian, String GroupName, Int32 Count, Int32 TopST, Int32 EndST, Boolean Status) {
			try {
				int identityVal = 0;
				// Parameter names match the method's arguments one for one. The int that
				// RunProcedure gives is passed straight back, and a caught exception also returns
				// 0, so a result of 0 alone does not show whether the call failed.
				return new DbObject().RunProcedure("sp_SMSTemplate_Insert", new[] {new SqlParameter("Title", Title), new SqlParameter("Content", Content), new SqlParameter("DateRegister", DateRegister), new SqlParameter("DateregisterPersian", DateregisterPersian), new SqlParameter("GroupName", GroupName), new SqlParameter("Count", Count), new SqlParameter("TopST", TopST), new SqlParameter("EndST", EndST), new SqlParameter("Status", Status)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static int UpdateRow(Int32 ID, String Title, String Content, DateTime DateRegister, String DateregisterPersian, String GroupName, Int32 Count, Int32 TopST, Int32 EndST, Boolean Status) {
			try {
				int identityVal = 0;
				// ID is sent first, followed by every column value in InsertRow's order. As with
				// InsertRow, any caught exception returns 0.
				return new DbObject().RunProcedure("sp_SMSTemplate_Update", new[] {new SqlParameter("ID", ID), new SqlParameter("Title", Title), new SqlParameter("Content", Content), new SqlParameter("DateRegister", DateRegister), new SqlParameter("DateregisterPersian", DateregisterPersian), new SqlParameter("GroupName", GroupName), new SqlParameter("Count", Count), new SqlParameter("TopST", TopST), new SqlParameter("EndST", EndST), new SqlParameter("Status", Status)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static int DeleteRow(Int32 ID) {
			try {
				int identityVal = 0;
				// Only the ID is sent. A result of 0 may come from the procedure or from a logged
				// exception.
				return new DbObject().RunProcedure("sp_SMSTemplate_DeleteRow", new[] {new SqlParameter("ID", ID)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}
	}
}
