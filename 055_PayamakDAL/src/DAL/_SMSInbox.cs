/*
 * Maps the five sp_SMSInbox_* stored procedures onto methods, each using a new DbObject. SelectAll
 * returns a plain DataSet, while SelectRow casts its result to DSSMS so callers get that type.
 * Insert, update and delete send their values as SqlParameters and return RunProcedure's int.
 * Every exception is logged through WebErrorLog.ErrorLogInstance.StartLog and replaced by an empty
 * DataSet, an empty DSSMS or 0.
 */
using System              ;
using System.Data         ;
using System.Data.SqlClient;
using System.ComponentModel;
using PacketParser.Entities;

namespace PayamakDAL.DAL
{
	[DataObject(true)]
	public class _SMSInbox
	{
		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectAll()
		{
			try {

				// No parameters are sent; the string "SMSInbox" matches the one SelectRow passes.
				return new DbObject().RunProcedure("sp_SMSInbox_SelectAll",
					new IDataParameter[]{
						}, "SMSInbox");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return new DataSet();
			}
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DSSMS SelectRow(int ID)
		{
			try {

				// The result of RunProcedure is cast to DSSMS. If the object it returns cannot be
				// cast, the InvalidCastException is caught below like any other error, and the
				// caller gets an empty DSSMS rather than the rows.
				return (DSSMS)new DbObject().RunProcedure("sp_SMSInbox_SelectRow",
					new IDataParameter[]{
						new SqlParameter("ID", ID),
						}, "SMSInbox");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                // The caller therefore always gets a DSSMS, never null, even when the call fails.
                return new DSSMS();
			}
		}

		/// <summary>
		/// Thirteen values are sent with no ID. DateM is a DateTime, so it is typed as SQL
		/// datetime, and DateTime.MinValue makes the call throw, be logged and return 0.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public int InsertRow(string Message, string Number,
			string FixMessage, System.DateTime DateM, string DateSH, int CustomerID, string CustomerName,
			string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, bool ST)
		{
			try {
				int identityID=0;

				// If a string argument is null, its SqlParameter Value stays null, and SqlClient
				// treats it as not supplied instead of sending SQL NULL.
				return new DbObject().RunProcedure("sp_SMSInbox_Insert",
					new IDataParameter[]{
						new SqlParameter("Message", Message),
						new SqlParameter("Number", Number),
						new SqlParameter("FixMessage", FixMessage),
						new SqlParameter("DateM", DateM),
						new SqlParameter("DateSH", DateSH),
						new SqlParameter("CustomerID", CustomerID),
						new SqlParameter("CustomerName", CustomerName),
						new SqlParameter("RStr1", RStr1),
						new SqlParameter("RStr2", RStr2),
						new SqlParameter("RStr3", RStr3),
						new SqlParameter("RStr4", RStr4),
						new SqlParameter("RStr5", RStr5),
						new SqlParameter("ST", ST)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
			}
		}

		/// <summary>
		/// ID comes first to select the row, followed by the same thirteen values as InsertRow.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public int UpdateRow(int ID, string Message,
			string Number, string FixMessage, System.DateTime DateM, string DateSH, int CustomerID,
			string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, bool ST)
		{
			try {

				int identityID=0;
				return new DbObject().RunProcedure("sp_SMSInbox_Update",
					new IDataParameter[]{
						new SqlParameter("ID",  ID),
						new SqlParameter("Message", Message),
						new SqlParameter("Number", Number),
						new SqlParameter("FixMessage", FixMessage),
						new SqlParameter("DateM", DateM),
						new SqlParameter("DateSH", DateSH),
						new SqlParameter("CustomerID", CustomerID),
						new SqlParameter("CustomerName", CustomerName),
						new SqlParameter("RStr1", RStr1),
						new SqlParameter("RStr2", RStr2),
						new SqlParameter("RStr3", RStr3),
						new SqlParameter("RStr4", RStr4),
						new SqlParameter("RStr5", RStr5),
						new SqlParameter("ST", ST)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
			}
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public int DeleteRow(int ID)
		{
			try {
				int identityID=0;
				// Only ID is sent; the int result comes from RunProcedure, or is 0 when an
				// exception was logged.
				return new DbObject().RunProcedure("sp_SMSInbox_DeleteRow",
					new IDataParameter[]{
						new SqlParameter("ID", ID)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
			}
		}
	}
}
