/*
 * Reads sanad status report rows from the database into model lists: one query selects every row
 * of a view, and the other runs a stored procedure filtered by a date. Both take a context from
 * the shared holder by transaction name and stream rows through a data reader. Each row goes to a
 * private loader that copies its non-null columns onto a new model. A context fetched without a
 * transaction name is disposed when the query ends, while one tied to a named transaction is left
 * open for the caller. Cancellation-style database errors become OperationCanceledException, and
 * other failures are logged and rethrown.
 */
using JallaLio.Model;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Sanad;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Overrides the two report queries of its base repository, using the dbContext holder and the
    /// IsDisposed flag it inherits.
    /// </summary>
    class SanadStatusReportPersistenceRepository : SanadStatusReportPersistenceRepositoryBase
    {
        #region constructor
        public SanadStatusReportPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion

        /// <summary>
        /// Returns null rather than a partial list if the repository is disposed or the token fires
        /// between rows, so callers must handle null as well as an empty list for a view with no
        /// rows.
        /// </summary>
        public override async Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(System.Threading.CancellationToken token, string tranName ="")
        {
            var c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Plain text query with no parameters, so every row of the view is returned.
                const string strCommand = "select * from View_SanadStatusReport_ErrorTime";
                var list = new List<SanadStatusReportErrorTimeModel>();
                using (var dr = await c.ExecuteReaderAsync(strCommand, null, tranName, token, System.Data.CommandType.Text).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Checked after each successful read, so rows already collected are
                        // dropped when this returns null.
                        if (this.IsDisposed || token.IsCancellationRequested) return null;
                        list.Add(LoadData(dr));
                    }
                    return list;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Cancellation and closed-connection failures are recognised by message text and
                // surface as OperationCanceledException without being logged, so a change in that
                // wording would send them to the error log instead.
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    // Any other failure is logged here and then rethrown with its original stack.
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
            finally
            {
                // The method owns the context only when tranName is empty, for example "" disposes
                // it here, while "T1" leaves it open because later work in that named transaction
                // still needs it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public override async Task<IEnumerable<SanadStatusReportForceUpdateModel>> GetAllForceUpdateAsync(DateTime dateMoasser, System.Threading.CancellationToken token, string tranName ="")
        {
            // The monitor scope encloses the whole query, including the context disposal in
            // finally.
            using (new JaegerMonitor())
            {
                var c = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    const string strCommand = "sp_Acc_SanadStatusReport_GetAllForForceUpdate";
                    var list = new List<SanadStatusReportForceUpdateModel>();
                    var filter = new List<System.Data.SqlClient.SqlParameter>
                    {
                        new System.Data.SqlClient.SqlParameter("@DateM", dateMoasser)
                    };
                    // Runs as a stored procedure, so the @DateM parameter is bound by name rather
                    // than placed in the command text.
                    using (var dr = await c.ExecuteReaderAsync(strCommand, filter, tranName, token, System.Data.CommandType.StoredProcedure).ConfigureAwait(false))
                    {
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // Same early exit as the view query: a disposed repository or a
                            // cancelled token yields null, not the rows read so far.
                            if (this.IsDisposed || token.IsCancellationRequested) return null;
                            list.Add(LoadForceUpdateData(dr));
                        }
                        dr.Close();
                        return list;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    if (exception.Message.Contains("Operation cancelled by user.") ||
                        exception.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exception);
                        throw;
                    }
                }
                finally
                {
                    // Same ownership rule as the view query: only a context fetched without a
                    // transaction name is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #region @@ HELPERS @@
        /// <summary>
        /// Maps the current reader row, and a DBNull column is skipped, leaving that property at
        /// whatever the new model holds by default.
        /// </summary>
        private SanadStatusReportErrorTimeModel LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var item = new SanadStatusReportErrorTimeModel();

                if (dr["AsGuid"] != DBNull.Value)
                {
                    item.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // AsType is read through its string form and ParseToShort instead of being
                    // unboxed, and the resulting short is cast to Document.
                    item.AsType = (Document)PacketParser.Utilities.ParseToShort(dr["AsType"].ToString());
                }
                if (dr["Id2"] != DBNull.Value)
                {
                    // Direct unboxing casts need the column's exact stored type, so an int column
                    // read as long throws InvalidCastException, which is logged and rethrown.
                    item.Id2 = (long)dr["Id2"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    // Column names differ from the property names: DateM fills SanadDateM and
                    // ErrorDate fills ErrorDateM.
                    item.SanadDateM = (DateTime)dr["DateM"];
                }
                if (dr["ErrorDate"] != DBNull.Value)
                {
                    item.ErrorDateM = (DateTime)dr["ErrorDate"];
                }
                if (dr["StatusId"] != DBNull.Value)
                {
                    item.StatusId = (int)dr["StatusId"];
                }
                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps one row of the stored procedure's result with the same null-skipping rule as
        /// LoadData.
        /// </summary>
        private SanadStatusReportForceUpdateModel LoadForceUpdateData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var item = new SanadStatusReportForceUpdateModel();

                if (dr["SanadGuid"] != DBNull.Value)
                {
                    item.SanadGuid = (Guid)dr["SanadGuid"];
                }
                if (dr["SanadType"] != DBNull.Value)
                {
                    // Parsed through its string form before the Document cast, like AsType in the
                    // view mapping.
                    item.SanadType = (Document)PacketParser.Utilities.ParseToShort(dr["SanadType"].ToString());
                }
                if (dr["StatusId"] != DBNull.Value)
                {
                    // The row's StatusId becomes the current status and is kept apart from
                    // TargetStatusId, which is read below.
                    item.CurrentStatusId = (int)dr["StatusId"];
                }
                if (dr["SanadDate"] != DBNull.Value)
                {
                    item.SanadDate = (DateTime)dr["SanadDate"];
                }
                if (dr["InactivityDays"] != DBNull.Value)
                {
                    // Unboxed as int, so the column must hold an int value.
                    item.InactivityDays = (int)dr["InactivityDays"];
                }
                if (dr["ActivityDate"] != DBNull.Value)
                {
                    item.ActivityDate = (DateTime)dr["ActivityDate"];
                }
                if (dr["TargetStatusId"] != DBNull.Value)
                {
                    item.TargetStatusId = (int)dr["TargetStatusId"];
                }

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
        }
        #endregion
    }
}
