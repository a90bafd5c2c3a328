/*
 * Maps the five sp_SMSDelete_* stored procedures onto methods. Two reads return a DataSet, and the
 * insert, update and delete calls return the int that RunProcedure gives back. Each method creates
 * its own DbObject, so the class holds no state and its methods can be called in any order. Any
 * exception is passed to WebErrorLog.ErrorLogInstance.StartLog and replaced by an empty result, so
 * none of these methods throws to its caller.
 */
using System              ;
using System.Data         ;
using System.Data.SqlClient;
using System.ComponentModel;
using PacketParser.Entities;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// DataObject(true), together with the DataObjectMethod tags on the methods, lets ASP.NET
	/// data-source designers such as ObjectDataSource list this class and offer its Fill, Insert,
	/// Update and Delete methods.
	/// </summary>
	[DataObject(true)]
	public class _SMSDelete
	{
		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectAll()
		{
			try {

				// The procedure takes no parameters, so the array is empty; the string "SMSDelete"
				// is passed in the same place as in SelectRow.
				return new DbObject().RunProcedure("sp_SMSDelete_SelectAll",
					new IDataParameter[]{
						}, "SMSDelete");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                // A new DataSet has no tables, so a caller that reads Tables[0] must check
                // Tables.Count first, or a logged failure becomes an IndexOutOfRangeException in
                // its own code.
                return new DataSet();
			}
		}

		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectRow(int ID)
		{
			try {

				// ID is passed through unchecked; zero, negative or unknown IDs are left for the
				// procedure to handle.
				return new DbObject().RunProcedure("sp_SMSDelete_SelectRow",
					new IDataParameter[]{
						new SqlParameter("ID", ID),
						}, "SMSDelete");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return new DataSet();
			}
		}

		/// <summary>
		/// Sends sixteen values with no ID, while UpdateRow sends the same values after an ID.
		/// DateM and DeleteDateM are DateTime values, so SqlClient types them as SQL datetime; a
		/// value before the year 1753, such as DateTime.MinValue, throws there, is logged and makes
		/// the method return 0.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public int InsertRow(string Message, string Number,
			string FixMessage, System.DateTime DateM, string DateSH, int CustomerID, string CustomerName,
			string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, short BoxType,
			System.DateTime DeleteDateM, string DeleteDateSH, bool ST)
		{
			try {
				int identityID=0;

				// A null string argument leaves that SqlParameter's Value null, which SqlClient
				// sends as not supplied rather than as SQL NULL, so the procedure's default
				// applies or the call fails.
				return new DbObject().RunProcedure("sp_SMSDelete_Insert",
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
						new SqlParameter("BoxType", BoxType),
						new SqlParameter("DeleteDateM", DeleteDateM),
						new SqlParameter("DeleteDateSH", DeleteDateSH),
						new SqlParameter("ST", ST)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The same 0 can also come from RunProcedure itself, so a 0 result alone does not
                // show whether the call was logged as a failure.
                return 0;
			}
		}

		/// <summary>
		/// Selects the target row by ID and then overwrites it with the same sixteen values that
		/// InsertRow takes.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public int UpdateRow(int ID, string Message,
			string Number, string FixMessage, System.DateTime DateM, string DateSH, int CustomerID,
			string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4,
			string RStr5, short BoxType, System.DateTime DeleteDateM, string DeleteDateSH, bool ST)
		{
			try {

				int identityID=0;
				return new DbObject().RunProcedure("sp_SMSDelete_Update",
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
						new SqlParameter("BoxType", BoxType),
						new SqlParameter("DeleteDateM", DeleteDateM),
						new SqlParameter("DeleteDateSH", DeleteDateSH),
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
				// ID is the only value sent; the result is the int from RunProcedure, or 0 when
				// the catch below runs.
				return new DbObject().RunProcedure("sp_SMSDelete_DeleteRow",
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
