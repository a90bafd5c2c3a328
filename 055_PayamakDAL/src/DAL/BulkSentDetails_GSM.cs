/*
 * Gives the BulkSentDetails_GSM procedures the same BulkID-and-Mob interface as BulkSentDetails,
 * except that RefrensedID is a string here rather than an int. SelectAll is an instance method, so
 * callers need a BulkSentDetails_GSM object for it, while the other methods are static. InsertRow
 * also differs: it has no try/catch, so a database exception reaches the caller instead of being
 * logged and turned into 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// basic Class for BulkSentDetails_GSM
	/// </summary>
    [DataObject(true)]
	public class BulkSentDetails_GSM
	{
		/// <summary>
		/// The instance method SelectAll is reached through an object made with this empty
		/// constructor.
		/// </summary>
		public BulkSentDetails_GSM()
		{}

        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public DataSet SelectAll()
		{
			try
			{
                return new DbObject().RunProcedure("sp_BulkSentDetails_GSM_SelectAll", new IDataParameter[] { }, "BulkSentDetails_GSM");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DataSet();
            }
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public static DSSMS SelectRow(Int16 BulkID, string Mob)
		{
			try
			{
                return new DbObject().RunProcedure(
                    "sp_BulkSentDetails_GSM_SelectRow",
					new IDataParameter[]
					{
						new SqlParameter("BulkID",BulkID),
						new SqlParameter("Mob",Mob),
					},
					"BulkSentDetails_GSM");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				return new DSSMS();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Insert, false)]
        public static Int16 InsertRow(Int16 BulkID, string Mob, Int16 Statuse, string RefrensedID)
        {
            int result = 0;
            // Without a try block, any exception from building the parameters or running the
            // procedure propagates out of InsertRow.
            DbObject dbObject = new DbObject();
            IDataParameter[] parameters = new IDataParameter[]
                    {
                        new SqlParameter("BulkID",BulkID),
                        new SqlParameter("Mob",Mob),
                        new SqlParameter("Statuse",Statuse),
                        new SqlParameter("RefrensedID",RefrensedID)
                    };
            string opName = "sp_BulkSentDetails_GSM_Insert";
            // The out value lands in result and is dropped; the method returns RunProcedure's int
            // narrowed to Int16, without the 0 fallback used elsewhere.
            return (Int16)dbObject.RunProcedure(
                    opName,
                    parameters,
                    out result);
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Update, false)]
        public static int UpdateRow(Int16 BulkID, string Mob, Int16 Statuse, string RefrensedID)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                // RefrensedID goes in as a string, so the SqlParameter type is inferred from a
                // string value, not from an int as in BulkSentDetails.
                result = new DbObject().RunProcedure(
					"sp_BulkSentDetails_GSM_Update",
					new IDataParameter[]
					{
						new SqlParameter("BulkID",BulkID),
						new SqlParameter("Mob",Mob),
						new SqlParameter("Statuse",Statuse),
						new SqlParameter("RefrensedID",RefrensedID),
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
        public static int DeleteRow(Int16 BulkID, string Mob)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                result = new DbObject().RunProcedure(
					"sp_BulkSentDetails_GSM_DeleteRow",
					new IDataParameter[]
					{
						new SqlParameter("BulkID",BulkID),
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
