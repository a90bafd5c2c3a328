/*
 * Reads report rows through a stored procedure and maps each row into a SarNakhReportBusiness
 * object. GetAllAsync builds SQL parameters only for filter values that are set, runs the
 * procedure on a context obtained by transaction name, and hands each reader row to LoadData. Both
 * methods turn errors whose message mentions a user cancel or a closed connection into
 * OperationCanceledException, and log and rethrow any other error. The context is disposed at the
 * end only when no transaction name was given.
 */
using JallaLio.Model;
using EntityCache.Business.Global.Tasks.SarNakh;
using PacketParser.Entities;
using PacketParser.Filters.Global;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

namespace JallaLio.Persistence.Repositories
{
    internal class SarNakhPersistenceRepository : SarNakhPersistenceRepositoryBase
    {
        public SarNakhPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// Returns null rather than a partial list when the repository is disposed or the token is
        /// cancelled after the reader opens or between rows. An empty result set gives an empty
        /// list.
        /// </summary>
        public async override Task<IEnumerable<SarNakhReportBusiness>> GetAllAsync(SarNakhFilter filter, CancellationToken token, string tranName = null)
        {
            List<SarNakhReportBusiness> LstResult = new List<SarNakhReportBusiness>();

            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                #region Parameters

                var parameters = new List<SqlParameter>();

                // Only set filter values become parameters, so the procedure receives nothing for
                // an unset one. A null filter sends no parameters at all.
                if (filter?.Status != null)
                {
                    parameters.Add(new SqlParameter("@Status", filter.Status.Value));
                }
                if (filter?.StatusId != null)
                {
                    parameters.Add(new SqlParameter("@StatusId", filter.StatusId.Value));
                }
                if (filter?.DateFrom != null)
                {
                    parameters.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                }
                if (filter?.DateTo != null)
                {
                    parameters.Add(new SqlParameter("@DateTo", filter.DateTo.Value));
                }
                // Guid filters also count as unset when equal to Guid.Empty. For example, a
                // CashierGuid of Guid.Empty adds no @CashierGuid parameter.
                if ((filter?.CashierGuid ?? Guid.Empty) != Guid.Empty)
                {
                    parameters.Add(new SqlParameter("@CashierGuid", filter.CashierGuid.Value));
                }
                if ((filter?.IntroductionGuid ?? Guid.Empty) != Guid.Empty)
                {
                    parameters.Add(new SqlParameter("@IntroductionGuid", filter.IntroductionGuid.Value));
                }

                #endregion

                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Global_Sarnakh_GetAll", parameters, tranName, token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    // Checked before the first read, so a cancel during execution returns null
                    // without mapping any rows.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return null;
                    }
                    while (await dr.ReadAsync().ConfigureAwait(false))
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
                        LstResult.Add(LoadData(dr));
                    }
                }
                return LstResult;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Matching on the message text turns these provider errors into cancellation.
                // Callers then handle them like a token cancel, and they are not written to the
                // error log.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context belongs to that transaction and stays open.
                // Disposing it here would break later calls made in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #region LoadData
        private SarNakhReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                SarNakhReportBusiness item = new SarNakhReportBusiness();

                #region Values

                // Each column is copied only when it is not DBNull, so a null column leaves the
                // property at its default. The casts need the column's runtime type to match. For
                // example, StatusId must come back as a 16-bit integer, or the cast throws
                // InvalidCastException.
                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                if (dr["Company"] != DBNull.Value)
                {
                    item.Company = dr["Company"].ToString();
                }
                if (dr["FullName"] != DBNull.Value)
                {
                    item.FullName = dr["FullName"].ToString();
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.CashierGuid = (Guid)dr["CashierGuid"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    item.Modified = (DateTime)dr["Modified"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    item.Status = (Boolean)dr["Status"];
                }
                if (dr["StatusId"] != DBNull.Value)
                {
                    item.StatusId = (Int16)dr["StatusId"];
                }
                if (dr["IntroductionGuid"] != DBNull.Value)
                {
                    item.IntroductionGuid = (Guid)dr["IntroductionGuid"];
                }
                if (dr["CashierName"] != DBNull.Value)
                {
                    item.CashierName = dr["CashierName"].ToString();
                }
                if (dr["StatusName"] != DBNull.Value)
                {
                    item.StatusName = dr["StatusName"].ToString();
                }
                if (dr["IntroName"] != DBNull.Value)
                {
                    item.IntroName = dr["IntroName"].ToString();
                }
                if (dr["CreationDate"] != DBNull.Value)
                {
                    item.CreationDate = (DateTime)dr["CreationDate"];
                }
                // The IsLinked column is turned into text and parsed by Utilities.ParseToBoolean.
                // The result is stored in IsChangedToCustomer, not in a property named after the
                // column.
                if (dr["IsLinked"] != DBNull.Value)
                {
                    item.IsChangedToCustomer = PacketParser.Utilities.ParseToBoolean(dr["IsLinked"].ToString());
                }
                #endregion

                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same message-based mapping as GetAllAsync. A mapping error, such as a
                // missing column or a failed cast, is logged and rethrown to the read loop.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

    }
}
