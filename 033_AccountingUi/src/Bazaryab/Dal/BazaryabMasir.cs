/*
 * Wraps the BazaryabMasir stored procedures as data-object methods that data-bound controls can
 * call for fill, insert, update and delete. Each method builds a fresh DbObject_AccountingDal from
 * the connection string that the context GUID resolves to. SelectAll and DeleteRow are static and
 * take the context as an argument, while SelectRow, InsertRow and UpdateRow use the instance's
 * ContextGuid. Every method catches its own exceptions and logs them through WebErrorLog. A
 * failure reaches the caller only as an empty DsAccounting for reads or as 0 for writes.
 */
using System;
using System.Data.SqlClient;
using AccountingDal;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Dal
{
    [System.ComponentModel.DataObject]
    public class BazaryabMasir : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; set; }

        public BazaryabMasir(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Static, so a list can be filled with nothing but a context value. Rows come from the
        /// VBazaryabMasir procedure into a table named VBazaryabMasir, while SelectRow fills the
        /// BazaryabMasir table.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public static DsAccounting SelectAll(string contextGuid)
        {
            try
            {
                return new AccountingDal.DbObject_AccountingDal(contextGuid.GetSqlConnectionString()).RunProcedure<DsAccounting>("sp_VBazaryabMasir_SelectAll", new SqlParameter[] { }, "VBazaryabMasir");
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
                // The row comes back in the BazaryabMasir table of a new DsAccounting. On error an
                // empty DsAccounting is returned instead of null, so a caller reading Rows.Count
                // gets 0.
                SqlParameter[] parameters = {	new SqlParameter("ID", ID)};
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabMasir_SelectRow", parameters, "BazaryabMasir");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return new DsAccounting();
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public int InsertRow(int IDShahr, int IDNahiye, string Asli, string Faree, string Description)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // SqlParameter names must match the procedure's parameters. IDShahr and IDNahiye
                // are sent as given, and nothing here checks that they point at existing rows.
                SqlParameter[] parameters = {
				new SqlParameter("IDShahr", IDShahr),
				new SqlParameter("IDNahiye", IDNahiye),
				new SqlParameter("Asli", Asli),
				new SqlParameter("Faree", Faree),
				new SqlParameter("Description", Description)};
                return dbAccountingDal.RunProcedure("sp_BazaryabMasir_Insert", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, false)]
        public int UpdateRow(int ID, int IDShahr, int IDNahiye, string Asli, string Faree, string Description)
        {
            try
            {
                int lastSavedID = 0;
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                // ID identifies the row; the other five values are the same set that InsertRow
                // sends.
                SqlParameter[] parameters = {
				new SqlParameter("ID", ID),
				new SqlParameter("IDShahr", IDShahr),
				new SqlParameter("IDNahiye", IDNahiye),
				new SqlParameter("Asli", Asli),
				new SqlParameter("Faree", Faree),
				new SqlParameter("Description", Description)};
                return dbAccountingDal.RunProcedure("sp_BazaryabMasir_Update", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }

        /// <summary>
        /// Static and taking the context as an argument, so the instance's ContextGuid plays no
        /// part; it returns 0 after a logged failure.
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
                return dbAccountingDal.RunProcedure("sp_BazaryabMasir_DeleteRow", parameters, out lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return 0;
            }
        }
    }
}
