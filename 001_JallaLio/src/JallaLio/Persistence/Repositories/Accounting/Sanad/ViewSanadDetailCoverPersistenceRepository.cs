/*
 * Reads the rows a stored procedure reports as invalid sanad detail relations and maps each one
 * into a ViewSanadDetailCoverBusiness. The public method owns the reader loop, the ordering and
 * the context lifetime. LoadData turns one reader row into one object. Both share the same error
 * handling. Errors whose messages contain the cancel or closed-connection texts become
 * OperationCanceledException, and all others are logged and rethrown.
 */
using JallaLio.Model;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Sanad;

namespace JallaLio.Persistence.Repositories.Accounting.Sanad
{
    internal class ViewSanadDetailCoverPersistenceRepository : SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad.ViewSanadDetailCoverBasePersistenceRepository
    {
        public ViewSanadDetailCoverPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override async Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(CancellationToken token, string tranName)
        {
            // This runs before the try, so a failure getting the context goes straight to the
            // caller and the finally block does not dispose anything.
            BaseModelContext c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<ViewSanadDetailCoverBusiness> list = new List<ViewSanadDetailCoverBusiness>();
                DbDataReader dr = await c.ExecuteReaderAsync("sp_Acc_ViewSanadDetailCover_GetAllInvalidatedRelations",
                            null, tranName, token).ConfigureAwait(false);
                // Each ReadAsync observes the token, so cancellation can stop the loop between
                // rows.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    list.Add(LoadData(dr));
                }
                dr.Close();

                // OrderBy is deferred and stable, so sorting happens when the caller enumerates.
                // Rows with equal AsTypeDocument keep the order the procedure returned them in.
                return list?.OrderBy(q => q.AsTypeDocument);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Matching these message texts treats a cancelled command or a closed connection
                // as a cancellation, which is rethrown unlogged like a real
                // OperationCanceledException.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // The context is disposed here only when no transaction name was given; with a
                // name it stays open after the call.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Each column is read by name, so a column missing from the procedure's result throws, and
        /// that error is logged and rethrown.
        /// </summary>
        private ViewSanadDetailCoverBusiness LoadData(DbDataReader dr)
        {
            try
            {
                ViewSanadDetailCoverBusiness q = new ViewSanadDetailCoverBusiness(ContextGuid);
                // Every column is skipped on DBNull, leaving that property as the constructor set
                // it, so database nulls never reach the casts.
                if (dr["Guid"] != System.DBNull.Value)
                {
                    q.Guid = (Guid)dr["Guid"];
                }
                if (dr["DebitMoeinGuid"] != System.DBNull.Value)
                {
                    // These are unboxing casts, so the column's runtime type must match exactly.
                    // For example, a bigint SanadNo or a float Qt would throw InvalidCastException
                    // rather than convert.
                    q.DebitMoeinGuid = (Guid?)dr["DebitMoeinGuid"];
                }
                if (dr["DebitTafsilGuid"] != System.DBNull.Value)
                {
                    q.DebitTafsilGuid = (Guid?)dr["DebitTafsilGuid"];
                }
                if (dr["Date"] != System.DBNull.Value)
                {
                    q.Date = (DateTime)dr["Date"];
                }
                if (dr["AsGuid"] != System.DBNull.Value)
                {
                    q.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != System.DBNull.Value)
                {
                    // Unboxing to an enum only works when the column's type equals the enum's
                    // underlying type, and any stored number is accepted even if no enum member
                    // has it.
                    q.AsType = (PacketParser.Entities.DocumentDet)dr["AsType"];
                }
                if (dr["Debit"] != System.DBNull.Value)
                {
                    q.Debit = (decimal)dr["Debit"];
                }
                if (dr["Credit"] != System.DBNull.Value)
                {
                    q.Credit = (decimal)dr["Credit"];
                }
                if (dr["CashierGuid"] != System.DBNull.Value)
                {
                    q.CashierGuid = (Guid?)dr["CashierGuid"];
                }
                if (dr["SanadNo"] != System.DBNull.Value)
                {
                    q.SanadNo = (int)dr["SanadNo"];
                }
                if (dr["SanadSt"] != System.DBNull.Value)
                {
                    q.SanadSt = (PacketParser.Entities.SanadSt)dr["SanadSt"];
                }
                if (dr["Id2"] != System.DBNull.Value)
                {
                    q.Id2 = (int)dr["Id2"];
                }
                if (dr["CreditMoeinGuid"] != System.DBNull.Value)
                {
                    q.CreditMoeinGuid = (Guid?)dr["CreditMoeinGuid"];
                }
                if (dr["CreditTafsilGuid"] != System.DBNull.Value)
                {
                    q.CreditTafsilGuid = (Guid?)dr["CreditTafsilGuid"];
                }
                if (dr["Qt"] != System.DBNull.Value)
                {
                    q.Qt = (decimal)dr["Qt"];
                }
                if (dr["Price"] != System.DBNull.Value)
                {
                    q.Price = (decimal)dr["Price"];
                }
                if (dr["Qt2"] != System.DBNull.Value)
                {
                    q.Qt2 = (decimal)dr["Qt2"];
                }
                if (dr["RDiscount"] != System.DBNull.Value)
                {
                    q.RDiscount = (decimal)dr["RDiscount"];
                }
                if (dr["RBazaryab"] != System.DBNull.Value)
                {
                    q.RBazaryab = (decimal)dr["RBazaryab"];
                }
                if (dr["Serial"] != System.DBNull.Value)
                {
                    // Text columns go through ToString, so these never fail on type the way the
                    // casted columns can.
                    q.Serial = dr["Serial"].ToString();
                }
                if (dr["SanadDesc"] != System.DBNull.Value)
                {
                    q.SanadDesc = dr["SanadDesc"].ToString();
                }
                if (dr["RDesc"] != System.DBNull.Value)
                {
                    q.RDesc = dr["RDesc"].ToString();
                }
                if (dr["ProductGuid"] != System.DBNull.Value)
                {
                    q.ProductGuid = (Guid?)dr["ProductGuid"];
                }
                if (dr["DepotGuid"] != System.DBNull.Value)
                {
                    q.DepotGuid = (Guid?)dr["DepotGuid"];
                }
                if (dr["VahedGuid"] != System.DBNull.Value)
                {
                    q.VahedGuid = (Guid?)dr["VahedGuid"];
                }
                if (dr["DateMoaser"] != System.DBNull.Value)
                {
                    q.DateMoaser = (DateTime?)dr["DateMoaser"];
                }
                if (dr["DecimalGuid"] != System.DBNull.Value)
                {
                    q.DecimalGuid = (Guid?)dr["DecimalGuid"];
                }
                if (dr["DecimalQt"] != System.DBNull.Value)
                {
                    q.DecimalQt = (decimal)dr["DecimalQt"];
                }
                if (dr["DecimalPrice"] != System.DBNull.Value)
                {
                    q.DecimalPrice = (decimal)dr["DecimalPrice"];
                }
                if (dr["DetailGuid"] != System.DBNull.Value)
                {
                    q.DetailGuid = (Guid?)dr["DetailGuid"];
                }
                if (dr["Modified"] != System.DBNull.Value)
                {
                    q.Modified = (DateTime)dr["Modified"];
                }
                if (dr["AsTypeDocument"] != System.DBNull.Value)
                {
                    q.AsTypeDocument = (PacketParser.Entities.Document)dr["AsTypeDocument"];
                }
                if (dr["TafsilGuid2"] != System.DBNull.Value)
                {
                    q.TafsilGuid2 = (Guid?)dr["TafsilGuid2"];
                }
                if (dr["TafsilGuid3"] != System.DBNull.Value)
                {
                    q.TafsilGuid3 = (Guid?)dr["TafsilGuid3"];
                }
                if (dr["TafsilGuid4"] != System.DBNull.Value)
                {
                    q.TafsilGuid4 = (Guid?)dr["TafsilGuid4"];
                }
                return q;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // This repeats the caller's message check, so a failure inside a row is classified
                // the same way wherever it happens.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
