/*
 * Maps the five sp_SMSDraft_* stored procedures onto methods in the same way as the other tables
 * here. SelectAll and SelectRow return a DataSet, and InsertRow, UpdateRow and DeleteRow return
 * the int from the DbObject.RunProcedure overload that takes an out argument. Each call uses a
 * fresh DbObject, so no state is kept between calls. Failures are logged through
 * WebErrorLog.ErrorLogInstance.StartLog and come back as an empty DataSet or 0.
 */
using System              ;
using System.Data         ;
using System.Data.SqlClient;
using System.ComponentModel;
using PacketParser.Entities;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// Marked for ASP.NET data-source designers, which pick each method by its DataObjectMethod
	/// type.
	/// </summary>
	[DataObject(true)]
	public class _SMSDraft
	{
		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectAll()
		{
			try {

				// An empty parameter array is still passed, because this RunProcedure overload
				// takes the array along with the string "SMSDraft".
				return new DbObject().RunProcedure("sp_SMSDraft_SelectAll",
					new IDataParameter[]{
						}, "SMSDraft");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                // An empty DataSet with no tables stands in for any failure here, including a
                // missing procedure or a lost connection.
                return new DataSet();
			}
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectRow(int ID)
		{
			try {

				// Only ID is sent, and its value is not checked.
				return new DbObject().RunProcedure("sp_SMSDraft_SelectRow",
					new IDataParameter[]{
						new SqlParameter("ID", ID),
						}, "SMSDraft");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return new DataSet();
			}
		}

		/// <summary>
		/// Fifteen values are sent with no ID. DateM and DraftDateM are DateTime values, so they
		/// reach SQL Server as datetime, and a value before 1753 makes the call throw, be logged
		/// and return 0. Each DateTime value is paired with a string value (DateSH, DraftDateSH)
		/// that the method neither checks nor derives from it.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public int InsertRow(string Message, string Number,
			string FixMessage, System.DateTime DateM, string DateSH, int CustomerID, string CustomerName,
			string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, System.DateTime DraftDateM,
			string DraftDateSH, bool ST)
		{
			try {
				int identityID=0;

				return new DbObject().RunProcedure("sp_SMSDraft_Insert",
					new IDataParameter[]{
						new SqlParameter("Message", Message),
						new SqlParameter("Number", Number),
						new SqlParameter("FixMessage", FixMessage),
						new SqlParameter("DateM", DateM),new SqlParameter("DateSH", DateSH),
						new SqlParameter("CustomerID", CustomerID),
						new SqlParameter("CustomerName", CustomerName),
						new SqlParameter("RStr1", RStr1),
						new SqlParameter("RStr2", RStr2),
						new SqlParameter("RStr3", RStr3),
						new SqlParameter("RStr4", RStr4),
						new SqlParameter("RStr5", RStr5),
						new SqlParameter("DraftDateM", DraftDateM),
						new SqlParameter("DraftDateSH", DraftDateSH),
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
		/// ID goes first and picks the row; the other fifteen values match InsertRow one for one.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public int UpdateRow(int ID, string Message,
			string Number, string FixMessage, System.DateTime DateM, string DateSH, int CustomerID,
			string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4,
			string RStr5, System.DateTime DraftDateM, string DraftDateSH, bool ST)
		{
			try {

				int identityID=0;
				return new DbObject().RunProcedure("sp_SMSDraft_Update",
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
						new SqlParameter("DraftDateM", DraftDateM),
						new SqlParameter("DraftDateSH", DraftDateSH),
						new SqlParameter("ST", ST)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // 0 stands in for any exception here, and RunProcedure may also return 0, so a 0
                // result alone does not separate the two cases.
                return 0;
			}
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public int DeleteRow(int ID)
		{
			try {
				int identityID=0;
				// Sends only ID; the caller gets RunProcedure's int, or 0 from the catch.
				return new DbObject().RunProcedure("sp_SMSDraft_DeleteRow",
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
