/*
 * Loads the material rows belonging to one master record by running a stored procedure and mapping
 * each row into a TolidMavadBusiness item. GetAllAsync obtains a database context for the given
 * transaction name, reads the rows in order, and hands each one to LoadDataAsync. Every item is
 * created with the context Guid captured in the constructor. Failures are logged and rethrown, and
 * the context is disposed only when no transaction name was given.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Model;
using System.Data.SqlClient;


namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    partial class TolidMavadVersion5PersistenceRepository : ITolidMavadRepository
    {
        /// <summary>
        /// Captured once at construction and passed to every item created; it is null when the
        /// holder or its context is null.
        /// </summary>
        private string ContextGuid;

        public ContextHolder DatabaseContext { get; private set; }
        private PrdSerialPersistanceRepository _serialRepo;

        public TolidMavadVersion5PersistenceRepository(ContextHolder dbContext, PrdSerialPersistanceRepository serial)
        {
            DatabaseContext = dbContext;
            ContextGuid=dbContext?.Context?.Guid;
            _serialRepo=serial;
        }

        /// <summary>
        /// Does nothing; the context's lifetime is handled per call in GetAllAsync instead.
        /// </summary>
        public void Dispose() { }

        public async Task<List<TolidMavadBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            List<TolidMavadBusiness> items = new List<TolidMavadBusiness>();
            // The transaction name selects the context, and the cast assumes an accounting
            // context, throwing InvalidCastException for any other kind.
            BaseModelContext context = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            var acc_context = (Acc_ModelContext)context;
            try
            {

                // The master GUID is the only parameter passed to the stored procedure.
                List<SqlParameter> options = new List<SqlParameter>() { new SqlParameter("@MasterGuid", masterGuid) };
                using (var dr = await acc_context.ExecuteReaderAsync("sp_Tolid_Mavad_SelectRowsByOrderID", options, tranName, token).ConfigureAwait(false))
                {
                    // Rows become items in reader order, and the token is passed to each read.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        items.Add(await LoadDataAsync(dr, tranName, token).ConfigureAwait(false));
                    dr.Close();
                }

            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with its original stack trace.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex,"");
                throw;
            }
            finally
            {
                // A context obtained for a named transaction stays open for the rest of that
                // transaction's work, so only a call without a transaction name disposes it.
                if (string.IsNullOrEmpty(tranName))
                    await acc_context.DisposeAsync().ConfigureAwait(false);
            }

            return items;
        }

        private async Task<TolidMavadBusiness> LoadDataAsync(DbDataReader dr, string tranName, CancellationToken token)
        {

            TolidMavadBusiness item = new TolidMavadBusiness(ContextGuid);
            try
            {
                // Each column is copied only when it is not DBNull, so a null column leaves that
                // property at the item's default value.
                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (Guid)dr["GUID"];
                if (dr["Quantity"] != DBNull.Value)
                    item.Quantity = PacketParser.Utilities.ParseToDecimal(dr["Quantity"].ToString(), 0, 3);
                if (dr["Price"] != DBNull.Value)
                    item.Price = (decimal)dr["Price"];
                if (dr["Serial"] != DBNull.Value)
                    item.Serial = dr["Serial"].ToString();
                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();
                if (dr["V2QT"] != DBNull.Value)
                    item.V2Qt = PacketParser.Utilities.ParseToDecimal(dr["V2QT"].ToString(), 0, 3);
                if (dr["V2Price"] != DBNull.Value)
                    item.V2Price = (decimal?)dr["V2Price"];

                // Product and depot are set through async setters that also receive the
                // transaction name.
                if (dr["ProductGuid"] != DBNull.Value)
                    await item.SetProductGuid((Guid)dr["ProductGuid"], PacketParser.Entities.EnSystem.Mobile, tranName).ConfigureAwait(false);

                if (dr["DepotGuid"] != DBNull.Value)
                    await item.SetDepotGuid((Guid)dr["DepotGuid"], PacketParser.Entities.EnSystem.Mobile, tranName).ConfigureAwait(false);

                if (dr["VGuid"] != DBNull.Value)
                    item.V2Guid = (Guid?)dr["VGuid"];
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so GetAllAsync's handler also sees it.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }

            return item;
        }
    }
}
