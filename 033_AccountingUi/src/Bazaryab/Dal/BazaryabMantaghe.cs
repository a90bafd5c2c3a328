/*
 * Runs the region stored procedures through DbObject_AccountingDal, creating a new instance with
 * the context's connection string on every call. SelectRow fills the "BazaryabMantaghe" table of a
 * DsAccounting. Insert, update and delete go through Run, which returns the procedure's integer
 * result. Failures are logged through WebErrorLog and turned into an empty dataset or 0. The
 * DataObject attributes let design-time data sources find these methods by role.
 */
using System;
using System.Data.SqlClient;
using AccountingDal;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Bazaryab.Dal
{
    /// <summary>
    /// Data-access wrapper for marketer regions, in the pattern of the other Bazaryab tables: one stored
    /// procedure per operation (sp_BazaryabMantaghe_*), values as parameters, errors logged and swallowed.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class BazaryabMantaghe : PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Resolved into a connection string on each call, so changing it redirects later calls.
        /// </summary>
        public string ContextGuid { get; set; }

        public BazaryabMantaghe(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Looks up one region by ID.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill, false)]
        public DsAccounting SelectRow(int ID)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                SqlParameter[] parameters = { new SqlParameter("ID", ID) };
                return dbAccountingDal.RunProcedure<DsAccounting>("sp_BazaryabMantaghe_SelectRow", parameters, "BazaryabMantaghe");
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                // A failed call returns an empty dataset, the same shape as a lookup that finds
                // nothing.
                return new DsAccounting();
            }
        }

        /// <summary>
        /// The row's ID comes from the table; the caller's ID (0 for a new region) is not sent.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert, false)]
        public int InsertRow(int ID, string Name, string Description)
            => Run("sp_BazaryabMantaghe_Insert", new SqlParameter("Name", Name), new SqlParameter("Description", Description));

        /// <summary>
        /// Unlike insert, update sends the ID, so it selects which row changes.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, false)]
        public int UpdateRow(int ID, string Name, string Description)
            => Run("sp_BazaryabMantaghe_Update", new SqlParameter("ID", ID), new SqlParameter("Name", Name),
                new SqlParameter("Description", Description));

        /// <summary>
        /// Only the ID is sent; the procedure's result comes back through Run.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, false)]
        public int DeleteRow(int ID)
            => Run("sp_BazaryabMantaghe_DeleteRow", new SqlParameter("ID", ID));

        /// <summary>What the procedure returns; 0 where it fails.</summary>
        private int Run(string procedure, params SqlParameter[] parameters)
        {
            try
            {
                DbObject_AccountingDal dbAccountingDal = new DbObject_AccountingDal(ContextGuid.GetSqlConnectionString());
                return dbAccountingDal.RunProcedure(procedure, parameters, out int lastSavedID);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                // Callers cannot tell an exception from a procedure that returned 0; both come
                // back as 0.
                return 0;
            }
        }
    }
}
