/*
 * Maps the BulkSentDetails procedures, which address rows by the pair BulkID and Mob: SelectRow
 * and DeleteRow take only that pair, while InsertRow and UpdateRow also send Statuse and
 * RefrensedID. Every call works on its own DbObject, logs any exception and then returns an empty
 * set or 0 instead of throwing. SelectNextRow runs a procedure with no parameters, and it is the
 * only reader here that names its result table after the procedure rather than after the table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace PayamakDAL.DAL
{
	/// <summary>
	/// basic Class for BulkSentDetails
	/// </summary>
    [DataObject(true)]
	public class BulkSentDetails
	{
        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
		public static DataSet SelectAll()
		{
			try
			{
                return new DbObject().RunProcedure("sp_BulkSentDetails_SelectAll", new IDataParameter[] { }, "BulkSentDetails");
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
                // Both BulkID and Mob are sent, so a row is selected by the pair, not by BulkID
                // alone.
                return new DbObject().RunProcedure(
					"sp_BulkSentDetails_SelectRow",
					new IDataParameter[]
					{
						new SqlParameter("BulkID",BulkID),
						new SqlParameter("Mob",Mob),
					},
					"BulkSentDetails");
			}
			catch (Exception exc)
			{
				PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
				return new DSSMS();
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Insert, false)]
        public static Int16 InsertRow(Int16 BulkID, string Mob, Int16 Statuse, int RefrensedID)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                result = new DbObject().RunProcedure(
					"sp_BulkSentDetails_Insert",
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

			// The same Int16 narrowing applies as in the other inserts: a failure returns 0, and a
			// result above 32767 comes back changed by the cast.
			return (Int16)result;
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Update, false)]
        public static int UpdateRow(Int16 BulkID, string Mob, Int16 Statuse, int RefrensedID)
		{
			int RowsAffected = 0;
			int result = 0;
			try
			{
                // UpdateRow sends the same four parameters as InsertRow, so the caller must supply
                // both Statuse and RefrensedID even when changing only one.
                result = new DbObject().RunProcedure(
					"sp_BulkSentDetails_Update",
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
					"sp_BulkSentDetails_DeleteRow",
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
        /// <summary>
        /// Runs with no parameters, so any row it yields is chosen by the procedure alone; the
        /// table name argument is the procedure name instead of BulkSentDetails.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Fill, false)]
        public static DSSMS SelectNextRow()
        {
            try
            {
                return new DbObject().RunProcedure(
                    "sp_BulkSentDetails_SelectNextRow",
                    new IDataParameter[]
                    {
                    },
                    "sp_BulkSentDetails_SelectNextRow");
            }
            catch (Exception exc)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DSSMS();
            }
        }
	}
}
