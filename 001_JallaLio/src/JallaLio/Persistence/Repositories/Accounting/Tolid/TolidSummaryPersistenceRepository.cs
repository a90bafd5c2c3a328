/*
 * Loads the detail rows of a production summary for one master record and date by running the
 * stored procedure sp_TolidSummary_Details and turning each result row into a detail business
 * object. GetAllAsync owns the database reader and the error handling, and LoadData maps a single
 * current row. A database context bound to a named transaction is left open for its owner; one
 * opened without a transaction name is disposed here.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid.Summary;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidSummaryPersistenceRepository : TolidSummaryPersistenceRepositoryBase
    {
        public TolidSummaryPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns null rather than a partial list if the repository is disposed or the token is
        /// cancelled between rows. A null master throws here because master.Guid is read when the
        /// parameters are built.
        /// </summary>
        public override async Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master, DateTime dateM, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();

            // The context is looked up by transaction name, so it can be shared with other
            // repositories taking part in the same transaction.
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                List<TolidSummaryDetailBusiness> ret = new();

                List<SqlParameter> sqlParams = new()
                {
                    new SqlParameter("@DateM", dateM),
                    new SqlParameter("@MasterGuid", master.Guid),
                };

                // The procedure takes only the date and the master Guid; all row shaping happens
                // in LoadData.
                using var dr = await dbcontext.ExecuteReaderAsync("sp_TolidSummary_Details", sqlParams, tranName, token, CommandType.StoredProcedure, 30);
                while (await dr.ReadAsync(token))
                {
                    // Checked once per row, so a long result set stops at the next row instead of
                    // being read to the end.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return null;
                    }

                    ret.Add(LoadData(master, dr));
                }
                dr.Close();
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Errors whose message reports a user cancel or a closed connection become
                // OperationCanceledException, so callers see one cancel type. All other errors are
                // logged and rethrown unchanged.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // An empty transaction name means this call opened the context itself, so it must
                // release it. With a name, the transaction owner still needs the context.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }
            }

        }
        /// <summary>
        /// Copies each column only when it is not DBNull, so a null column leaves the property at
        /// its default. A null master gives MasterGuid Guid.Empty.
        /// </summary>
        private TolidSummaryDetailBusiness LoadData(TolidSummaryBusiness master, System.Data.Common.DbDataReader dr)
        {
            TolidSummaryDetailBusiness ret = new(ContextGuid);
            try
            {
                ret.MasterGuid = master?.Guid ?? Guid.Empty;
                // Set to the load time, not read from the row.
                ret.Modified = DateTime.Now;
                if (dr["PRDGuid"] != DBNull.Value)
                {
                    ret.ProductGuid = (Guid)dr["PRDGuid"];
                }
                if (dr["PRDCode"] != DBNull.Value)
                {
                    ret.PrdCode = dr["PRDCode"].ToString();
                }
                if (dr["PRDName"] != DBNull.Value)
                {
                    ret.PrdName = dr["PRDName"].ToString();
                }
                if (dr["VahedName"] != DBNull.Value)
                {
                    ret.VahedName = dr["VahedName"].ToString();
                }
                if (dr["GuidGroup"] != DBNull.Value)
                {
                    ret.GroupGuid = (Guid)dr["GuidGroup"];
                }
                if (dr["GroupName"] != DBNull.Value)
                {
                    ret.GroupName = dr["GroupName"].ToString();
                }
                if (dr["DPTGuid"] != DBNull.Value)
                {
                    ret.DepotGuid = (Guid)dr["DPTGuid"];
                }
                if (dr["DPTName"] != DBNull.Value)
                {
                    ret.DepotName = dr["DPTName"].ToString();
                }
                if (dr["RealAmount"] != DBNull.Value)
                {
                    // The value is unboxed as double and then converted, so the column must come
                    // back as a float. A decimal column would throw InvalidCastException, which is
                    // logged and rethrown.
                    ret.RealAmount = (decimal)(double)dr["RealAmount"];
                }
                if (dr["AvailableAmount"] != DBNull.Value)
                {
                    ret.AvailableAmount = (decimal)(double)dr["AvailableAmount"];
                }
                if (dr["ProducedAmount"] != DBNull.Value)
                {
                    ret.ProducedAmount = (decimal)(double)dr["ProducedAmount"];
                }
                if (dr["Guid"] != DBNull.Value)
                {
                    ret.Guid = (Guid)dr["Guid"];
                }
                else
                {
                    // Rows with no Guid get a new one, so reloading the same row yields a
                    // different Guid each time.
                    ret.Guid = Guid.NewGuid();
                }
                if (dr["TolidGuid"] != DBNull.Value)
                {
                    ret.TolidGuid = (Guid?)dr["TolidGuid"];
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            return ret;
        }
    }
}
