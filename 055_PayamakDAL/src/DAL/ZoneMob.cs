/*
 * Stores pairs of a string Mob and an Int16 ZIPID through stored procedures, and select and delete
 * use Mob as the only lookup value. Each static call builds its parameters, runs them on a new
 * DbObject and returns what that call gives. Exceptions are logged and turned into an empty
 * DataSet, a new DSSMS or 0.
 */
namespace PayamakDAL.DAL {
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Data.SqlClient;
	using System.ComponentModel;

	/// <summary>
	/// [ZoneMob] table data access class.
	/// </summary>
	[DataObject(true)]
	public class ZoneMob {

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DataSet SelectAll() {
			try {
				return new DbObject().RunProcedure("sp_ZoneMob_SelectAll", new SqlParameter[] {}, "ZoneMob");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DataSet(); }
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public static DSSMS SelectRow(String Mob) {
			try {
				// The string Mob selects the row, not a numeric ID, and SqlParameter infers an
				// NVarChar type from the string value.
				return new DbObject().RunProcedure("sp_ZoneMob_SelectRow", new SqlParameter[] {new SqlParameter("Mob", Mob)}, "ZoneMob");
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return new DSSMS(); }
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static int InsertRow(String Mob, Int16 ZIPID) {
			try {
				int identityVal = 0;
				return new DbObject().RunProcedure("sp_ZoneMob_Insert", new[] {new SqlParameter("Mob", Mob), new SqlParameter("ZIPID", ZIPID)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static int UpdateRow(String Mob, Int16 ZIPID) {
			try {
				int identityVal = 0;
				// This sends the same two parameters as InsertRow, and there is no separate key
				// argument apart from Mob.
				return new DbObject().RunProcedure("sp_ZoneMob_Update", new[] {new SqlParameter("Mob", Mob), new SqlParameter("ZIPID", ZIPID)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static int DeleteRow(String Mob) {
			try {
				int identityVal = 0;
				// Only Mob is sent. A result of 0 comes back either from the procedure or from a
				// caught exception.
				return new DbObject().RunProcedure("sp_ZoneMob_DeleteRow", new[] {new SqlParameter("Mob", Mob)}, out identityVal);
			} catch (Exception exc) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc); return 0; }
		}
	}
}
