/*
 * Wraps the BazaryabSUP stored procedures, whose rows carry a SUPID, a BAZID, a MantagheID and a
 * Description. Unlike the sibling data classes, every method here is an instance method that reads
 * ContextGuid, so an object must be built with a context before any call. Each method opens its
 * own DbObject_AccountingDal and logs any exception through WebErrorLog without rethrowing. Failed
 * writes return 0 and failed row reads return an empty DsAccounting, but a failed SelectAll
 * returns null.
 */
using System;
using System.Data.SqlClient;
using AccountingDal;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Dal
{
    [System.ComponentModel.DataObject]
    public class BazaryabSUP : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }

        public BazaryabSUP(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// On error this returns null rather than an empty DsAccounting, so callers must check for
        /// null before reading the BazaryabSUP table.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectAll()
        {
            try
            {
                return new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString()).RunProcedure<DsAccounting>("sp_BazaryabSUP_SelectAll", new SqlParameter[] { }, "BazaryabSUP");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return null;
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectRow(int ID)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // Looks up a row by its own ID. SelectRowByBazaryabID below looks up by BazaryabID
                // instead, and both fill the BazaryabSUP table.
                SqlParameter[] parameters = {	new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabSUP_SelectRow", parameters, "BazaryabSUP");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DsAccounting();
            }
        }


        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectRowByBazaryabID(int BazaryabID)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // Filters by the BazaryabID parameter rather than by ID. Nothing here limits the
                // result to one row, so callers should read every row in the BazaryabSUP table.
                SqlParameter[] parameters = {	new SqlParameter("BazaryabID", BazaryabID)};
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabSUP_SelectRowByBazaryabID", parameters, "BazaryabSUP");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DsAccounting();
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public int InsertRow(int SUPID, int BAZID, int MantagheID, string Description)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // The four values are sent as named parameters of sp_BazaryabSUP_Insert. The IDs
                // are passed as given, with no range or existence check here.
                SqlParameter[] parameters = {
				new SqlParameter("SUPID", SUPID),
				new SqlParameter("BAZID", BAZID),
				new SqlParameter("MantagheID", MantagheID),
				new SqlParameter("Description", Description)};
                return dbAccountingDal.RunProcedure("sp_BazaryabSUP_Insert", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, false)]
        public int UpdateRow(int ID, int SUPID, int BAZID, int MantagheID, string Description)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // ID identifies the row; the remaining four parameters are the same set that
                // InsertRow sends.
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID),
				new SqlParameter("SUPID", SUPID),
				new SqlParameter("BAZID", BAZID),
				new SqlParameter("MantagheID", MantagheID),
				new SqlParameter("Description", Description)};
                return dbAccountingDal.RunProcedure("sp_BazaryabSUP_Update", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        /// <summary>
        /// This is an instance method, unlike the static DeleteRow of the other data classes, so
        /// the database is chosen by the object's ContextGuid.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, false)]
        public int DeleteRow(int ID)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure("sp_BazaryabSUP_DeleteRow", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }
    }
}
