using System;
using System.Data.SqlClient;
using PacketParser.Entities;
using System.Windows.Forms;
namespace PayamakDAL.DAL
{
	/// <summary>
    /// DataAccessLayer Class for the PhoneBook_Title .
    /// </summary>
    [System.ComponentModel.DataObject(true)]   
    public class PhoneBook_Title
	{
		#region SelectAll
        /// <summary>
        /// This procedure load own all of the PhoneBook_Title.
        /// </summary>
		/// <returns>DSSMS data containing the PhoneBook_Title.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)] 
        public static DSSMS SelectAll()
		{
			// Any exception is logged and swallowed, so callers get an empty DSSMS instead of an
			// error and cannot tell a failure from an empty table.
			try
			{
				//
				//	Construct objects.
				//
				DbObject oDbObject = new DbObject();
				// The stored procedure takes no parameters, but RunProcedure is still given an
				// empty array rather than null.
				SqlParameter[] pSqlParameter = new SqlParameter[]{};
				//
				//	Return Dataset.
				//
				return oDbObject.RunProcedure("sp_PhoneBook_Title_SelectAll", pSqlParameter, "PhoneBook_Title");
			}
			catch (System.Exception ex)
			{
				// A failure is logged and turned into an empty dataset, so the caller sees zero
				// rows.
				WebErrorLog.ErrorLogInstance.StartLog(ex);
				return new DSSMS();
			}
		}
		#endregion

		#region SelectRow
        /// <summary>
        /// This procedure load own the row information from PhoneBook_Title.
        /// </summary>
        /// <param name="ID">Primary Key.</param>
		/// <returns>DSSMS data containing the PhoneBook_Title.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)] 
        public static DSSMS SelectRow(Int16 ID)
		{
			// ID is an Int16, so only keys in the range -32768..32767 can be looked up here.
			try
			{
				//
				//	Construct objects.
				//
				DbObject oDbObject = new DbObject();
				// The parameter name carries no "@" prefix; it must match what the procedure
				// declares once SqlClient resolves it.
				SqlParameter[] pSqlParameter = new SqlParameter[]
				{
					new SqlParameter("ID", ID)
				};
				//
				//	Return Dataset.
				//
				return oDbObject.RunProcedure("sp_PhoneBook_Title_SelectRow", pSqlParameter, "PhoneBook_Title");
			}
			catch (System.Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
				return new DSSMS();
			}
		}
		#endregion

		#region SelectRowByName
        /// <summary>
        /// This procedure load own the row information from PhoneBook_Title.
        /// </summary>
        /// <param name="Name">Title name.</param>
		/// <returns>DSSMS data containing the PhoneBook_Title.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)] 
        public static DSSMS SelectRowByName(string Name)
		{
			// A null Name is passed straight into the SqlParameter without any check.
			try
			{
				//
				//	Construct objects.
				//
				DbObject oDbObject = new DbObject();
				SqlParameter[] pSqlParameter = new SqlParameter[]
				{
					new SqlParameter("Name", Name)
				};
				//
				//	Return Dataset.
				//
				return oDbObject.RunProcedure("sp_PhoneBook_Title_SelectRowByName", pSqlParameter, "PhoneBook_Title");
			}
			catch (System.Exception ex)
			{
				// Failures are logged and give back an empty DSSMS, which looks the same as "no
				// title with this name".
				WebErrorLog.ErrorLogInstance.StartLog(ex);
				return new DSSMS();
			}
		}
		#endregion

		#region InsertRow
        /// <summary>
        /// This procedure insert a new information into PhoneBook_Title.
        /// </summary>
		/// <returns>Result of the procedure, 0 on error.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)] 
		public static int InsertRow(string Name, bool ST, string Field1, string Field2, string Field3, string Field4, string Field5)
		{
			// The procedure's result is returned, and 0 is also the value returned when an
			// exception is caught, so callers cannot separate the two.
			try
			{
				//
				//	Construct objects.
				//
				int iNewID = 0;
				DbObject oDbObject = new DbObject();
				// Field1..Field5 are sent exactly as given, without FixString, unlike the Business
				// classes.
				SqlParameter[] pSqlParameter = new SqlParameter[]
				{
					new SqlParameter("Name", Name),
					new SqlParameter("ST", ST),
					new SqlParameter("Field1", Field1),
					new SqlParameter("Field2", Field2),
					new SqlParameter("Field3", Field3),
					new SqlParameter("Field4", Field4),
					new SqlParameter("Field5", Field5)
				};
				//
				//	Return result.
				//
				return oDbObject.RunProcedure("sp_PhoneBook_Title_Insert", pSqlParameter, out iNewID); 
			}
			catch (System.Exception ex)
			{
				// The exception is logged and the insert reports 0.
				WebErrorLog.ErrorLogInstance.StartLog(ex); 
				return 0;
			}
		}
		#endregion

		#region UpdateRow
        /// <summary>
        /// This procedure change information into PhoneBook_Title.
        /// </summary>
		/// <returns>Result of the procedure, 0 on error.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
		public static int UpdateRow(Int16 ID, string Name, bool ST, string Field1, string Field2, string Field3, string Field4, string Field5)
		{
			// iNewID is only there to satisfy the out-parameter overload of RunProcedure and is
			// discarded.
			try
			{
				//
				//	Construct objects.
				//
				int iNewID = 0;
				DbObject oDbObject = new DbObject();
				SqlParameter[] pSqlParameter = new SqlParameter[]
				{
					new SqlParameter("ID", ID),
						 new SqlParameter("Name", Name),
						 new SqlParameter("ST", ST),
						 new SqlParameter("Field1", Field1),
						 new SqlParameter("Field2", Field2),
						 new SqlParameter("Field3", Field3),
						 new SqlParameter("Field4", Field4),
						 new SqlParameter("Field5", Field5)
				};
				//
				//	Return result.
				//
				return oDbObject.RunProcedure("sp_PhoneBook_Title_Update", pSqlParameter, out iNewID); 
			}
			catch (System.Exception ex)
			{
				// Any failure is logged and reported as 0.
				WebErrorLog.ErrorLogInstance.StartLog(ex); 
				return 0;
			}
		}
		#endregion

		#region DeleteRow
        /// <summary>
        /// This procedure delete a PhoneBook_Title information.
        /// </summary>
		/// <returns>Result of the procedure, 0 on error.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static int DeleteRow(Int16 ID)
		{
			// The delete result comes from RunProcedure; 0 covers both "nothing deleted" and an
			// exception.
			try
			{
				//
				//	Construct objects.
				//
				int iNewID = 0;
				DbObject oDbObject = new DbObject();
				SqlParameter[] pSqlParameter = new SqlParameter[]
				{
					new SqlParameter("ID", ID)
				};
				//
				//	Return result.
				//				
				return oDbObject.RunProcedure("sp_PhoneBook_Title_DeleteRow", pSqlParameter, out iNewID); 															 
			}
			catch (System.Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex); 
				return 0;
			}
		}
		#endregion
	}
}
