/*
 * Gives data-bound pages access to the BazaryabShahr stored procedures, where a row is an ID and a
 * Name. Every method builds a new DbObject_AccountingDal from the connection string resolved from
 * a context GUID. The static SelectAll and DeleteRow take that GUID as an argument, and the
 * instance methods take it from ContextGuid. No exception leaves the class: each one is logged
 * through WebErrorLog, after which reads return an empty DsAccounting and writes return 0.
 */
using System;
using System.Data.SqlClient;
using AccountingDal;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Dal
{
    [System.ComponentModel.DataObject]
    public class BazaryabShahr : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }

        public BazaryabShahr(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Static, so a list can be filled from just a context value, with all rows going into the
        /// BazaryabShahr table.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public static DsAccounting SelectAll(string contextGuid)
        {
            try
            {
                return new AccountingDal.DbObject_AccountingDal(contextGuid.GetSqlConnectionString()).RunProcedure<DsAccounting>("sp_BazaryabShahr_SelectAll", new SqlParameter[] { }, "BazaryabShahr");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                // An empty DsAccounting rather than null, so a control bound to a failed read
                // shows no rows instead of throwing.
                return new DsAccounting();
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectRow(int ID)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // Fetches by ID into the same BazaryabShahr table, and a failure still returns a
                // usable, empty DsAccounting.
                SqlParameter[] parameters = {	new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabShahr_SelectRow", parameters, "BazaryabShahr");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DsAccounting();
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public int InsertRow(string Name)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // Name is the only value sent; nothing here trims it or replaces a null.
                SqlParameter[] parameters = {
				new SqlParameter("Name", Name)};
                return dbAccountingDal.RunProcedure("sp_BazaryabShahr_Insert", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, false)]
        public int UpdateRow(int ID, string Name)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // ID chooses the row and Name carries its new value. The int from RunProcedure is
                // passed straight back, or 0 after a logged exception.
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID),
				new SqlParameter("Name", Name)};
                return dbAccountingDal.RunProcedure("sp_BazaryabShahr_Update", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        /// <summary>
        /// Static and independent of any instance, so the context argument alone chooses the
        /// database.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, false)]
        public static int DeleteRow(string contextGuid, int ID)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(contextGuid.GetSqlConnectionString());
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure("sp_BazaryabShahr_DeleteRow", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }
    }
}
