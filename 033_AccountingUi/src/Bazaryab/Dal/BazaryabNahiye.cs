/*
 * Wraps the BazaryabNahiye stored procedures as data-object methods for rows that carry only an ID
 * and a Name. Each call opens a new DbObject_AccountingDal on the connection string resolved from
 * the context GUID. The static SelectAll and DeleteRow take that GUID as an argument, and the
 * instance methods use the ContextGuid set by the constructor. Exceptions are logged through
 * WebErrorLog and swallowed, so reads fall back to an empty DsAccounting and writes fall back to
 * 0.
 */
using System;
using System.Data.SqlClient;
using AccountingDal;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Dal
{
    [System.ComponentModel.DataObject]
    public class BazaryabNahiye : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }

        public BazaryabNahiye(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Fills the BazaryabNahiye table of the returned DsAccounting with every row. It works as
        /// a static Fill target because no instance is needed.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public static DsAccounting SelectAll(string contextGuid)
        {
            try
            {
                return new AccountingDal.DbObject_AccountingDal(contextGuid.GetSqlConnectionString()).RunProcedure<DsAccounting>("sp_BazaryabNahiye_SelectAll", new SqlParameter[] { }, "BazaryabNahiye");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DsAccounting();
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectRow(int ID)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // Takes a single ID parameter. The result lands in the same BazaryabNahiye table
                // that SelectAll fills, so both can be bound the same way.
                SqlParameter[] parameters = {	new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabNahiye_SelectRow", parameters, "BazaryabNahiye");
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
                // Only Name is sent. The returned int is whatever RunProcedure reports for
                // sp_BazaryabNahiye_Insert, or 0 when an exception was logged.
                SqlParameter[] parameters = {
				new SqlParameter("Name", Name)};
                return dbAccountingDal.RunProcedure("sp_BazaryabNahiye_Insert", parameters, out lastSavedID);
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
                // ID selects the row and Name is its new value; no default is put in place of a
                // null Name here.
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID),
				new SqlParameter("Name", Name)};
                return dbAccountingDal.RunProcedure("sp_BazaryabNahiye_Update", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        /// <summary>
        /// Static, so deleting needs no instance, and ID is the only parameter.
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
                return dbAccountingDal.RunProcedure("sp_BazaryabNahiye_DeleteRow", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }
    }
}
