/*
 * Maps the sp_SMSOutBox_* stored procedures onto methods, and adds SelectNextMessage, which reads
 * a batch of rows through one of two procedures chosen by a Business.SmsType value. Reads return a
 * DataSet or a DSSMS cast from RunProcedure's result. Insert, update and delete return
 * RunProcedure's int. Each call uses a new DbObject, so no state is shared between methods.
 * InsertRow changes one input before sending it. Every exception is logged through
 * WebErrorLog.ErrorLogInstance.StartLog and turned into an empty result or 0.
 */
using System              ;
using System.Data         ;
using System.Data.SqlClient;
using PayamakDAL.Business;
using System.ComponentModel;
using PacketParser.Entities;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// Exposed to ASP.NET data-source designers; SelectNextMessage has no DataObjectMethod tag, so
	/// the designer does not list it among the tagged methods.
	/// </summary>
	[DataObject(true)]
	public class _SMSOutBox
	{
		[DataObjectMethod(DataObjectMethodType.Fill)]
		public DataSet SelectAll()
		{
			try {
				return new DbObject().RunProcedure("sp_SMSOutBox_SelectAll",
					new IDataParameter[]{
						}, "SMSOutBox");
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

				// The square brackets are T-SQL identifier delimiters, so this calls the same
				// procedure as the unbracketed name would.
				return (DSSMS)new DbObject().RunProcedure("[sp_SMSOutBox_SelectRow]",
					new IDataParameter[]{
						new SqlParameter("ID", ID),
						}, "SMSOutBox");
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A failed query or a failed DSSMS cast both end here, so the caller gets an empty
                // DSSMS and never null.
                return new DSSMS();
			}
		}

        /// <summary>
        /// Fetches up to count outgoing messages for one sending channel. Only SmsType.Gsm uses the
        /// GMS procedure; every other SmsType value falls through to the Web procedure.
        /// </summary>
        public DSSMS SelectNextMessage(Business.SmsType Type, int count)
        {
            try
            {
                // Only this comparison picks the procedure. For example, a value of Gsm with count
                // 10 runs the _GMS procedure with Count = 10, and any other value with the same
                // count runs the _Web procedure. The method does not check count, so a zero or
                // negative value goes to the procedure as given.
                if (Type == Business.SmsType.Gsm)
                {

                    return (DSSMS)new DbObject().RunProcedure("[sp_SMSOutBox_SelectNextRow_GMS]",
                        new IDataParameter[]{
                        new SqlParameter("Count", count),
                        }, "SMSOutBox");
                }
                else
                {
                    return (DSSMS)new DbObject().RunProcedure("[sp_SMSOutBox_SelectNextRow_Web]",
                        new IDataParameter[]{
                        new SqlParameter("Count", count),
                        }, "SMSOutBox");
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The caller receives an empty DSSMS on failure, so code that loops over the
                // returned rows simply finds none.
                return new DSSMS();
            }
        }


		/// <summary>
		/// Takes twenty-three arguments. The three DateTime-typed values (DateM and
		/// SchadulingDateM) are sent as SQL datetime, so a value before 1753 makes the call throw,
		/// be logged and return 0.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public int InsertRow(string Message, string Number,
			string FixMessage, System.DateTime DateM, string DateSH, int CustomerID, string CustomerName,
			string RStr1, string RStr2, string RStr3, string RStr4, string RStr5, System.DateTime SchadulingDateM,
			string ScadulingDateSH, short SchadulingType, short Priority, int DraftID, int SentBoxID, int DeletedItemsID, bool ST, string SenderNumber,
            int RefrencedID, int AccountID)
		{
			try {
                // An AccountID of exactly 10000 is stored as 0 before anything is sent; for
                // example, 10000 becomes 0 while 9999 or 10001 pass unchanged. UpdateRow does not
                // apply this change.
                if (AccountID == 10000) AccountID = 0;
				int identityID=0;

				// Whatever is passed for DraftID, SentBoxID and DeletedItemsID, this call sends
				// DBNull.Value for them, so a new row always gets SQL NULL in those three
				// parameters; UpdateRow is the call that sends real values for them.
				return new DbObject().RunProcedure("sp_SMSOutBox_Insert",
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
						new SqlParameter("SchadulingDateM", SchadulingDateM),
						new SqlParameter("ScadulingDateSH", ScadulingDateSH),
						new SqlParameter("SchadulingType", SchadulingType),
						new SqlParameter("Priority", Priority),
						new SqlParameter("DraftID", DBNull.Value),
						new SqlParameter("SentBoxID", DBNull.Value),
						new SqlParameter("DeletedItemsID", DBNull.Value),
						new SqlParameter("ST", ST),
                        new SqlParameter("SenderNumber", SenderNumber),
                        new SqlParameter("RefrencedID", RefrencedID),
                        new SqlParameter("AccountID", AccountID)
						}, out identityID);
			}
			catch (Exception ex)
			{
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return 0;
			}
		}

		/// <summary>
		/// Unlike InsertRow, this sends DraftID, SentBoxID and DeletedItemsID as given and does not
		/// change AccountID, so 10000 is stored as 10000 here.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public int UpdateRow(int ID, string Message,string Number, string FixMessage,
            System.DateTime DateM, string DateSH, int CustomerID,string CustomerName, string RStr1, string RStr2, string RStr3, string RStr4,
			string RStr5, System.DateTime SchadulingDateM, string ScadulingDateSH, short SchadulingType, short Priority,
            int DraftID, int SentBoxID, int DeletedItemsID, bool ST, string SenderNumber, int RefrencedID, int AccountID)
		{
			try {

				int identityID=0;
				// The int returned is RunProcedure's own result, or 0 from the catch below when
				// the update throws.
				return new DbObject().RunProcedure("sp_SMSOutBox_Update",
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
						new SqlParameter("SchadulingDateM", SchadulingDateM),
						new SqlParameter("ScadulingDateSH", ScadulingDateSH),
						new SqlParameter("SchadulingType", SchadulingType),
						new SqlParameter("Priority", Priority),
						new SqlParameter("DraftID", DraftID),
						new SqlParameter("SentBoxID", SentBoxID),
						new SqlParameter("DeletedItemsID", DeletedItemsID),
						new SqlParameter("ST", ST),
                        new SqlParameter("SenderNumber", SenderNumber),
                        new SqlParameter("RefrencedID", RefrencedID),
                        new SqlParameter("AccountID", AccountID)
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
				// Sends only ID; the int result comes from RunProcedure, and the catch below turns
				// any exception into 0.
				return new DbObject().RunProcedure("sp_SMSOutBox_DeleteRow",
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
