/*
 * Reads production summary detail rows for one master record and date from the stored procedure
 * sp_TolidSummary_Details. GetAllAsync obtains a context for the transaction name, streams the
 * reader, and turns each row into a TolidSummaryDetailBusiness through LoadData. The context is
 * disposed here only when no transaction name is given. Under a named transaction it is left open
 * for the owner of that transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid.Summary;
using EntityCache.Core.Repository.Accounting.Tolid.Summary;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidSummaryPersistenceRepository : TolidSummaryPersistenceRepositoryBase
    {
        public TolidSummaryPersistenceRepository(ContextHolder db) : base(db)
        {

        }


        /// <summary>
        /// Rows come from the stored procedure filtered by date and master Guid. A SQL error whose
        /// message contains "By User" is swallowed without logging, so the caller gets whatever rows
        /// were read before it, possibly an empty list; any other SQL error is logged and rethrown.
        /// </summary>
        public override async Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master, DateTime dateM, CancellationToken token, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            var res = new List<TolidSummaryDetailBusiness>();

            var ctx = (await dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
            try
            {
                // The master must not be null here, because its Guid is read directly. A null
                // master raises an exception that the general catch logs and rethrows.
                var prm = new List<SqlParameter>
                {
                    new("@DateM", dateM),
                    new("@MasterGuid", master.Guid)
                };

                using var dr = await ctx.ExecuteReaderAsync("sp_TolidSummary_Details", prm, tranName, token,
                    CommandType.StoredProcedure);
                // The token reaches the command execution but not this read loop, so the loop runs
                // to the last row once the reader is open.
                while (await dr.ReadAsync())
                {
                    res.Add(LoadData(master, dr));
                }

                dr.Close();
            }
            catch (SqlException e)
            {
                if (!e.Message.Contains("By User"))
                {
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Non-SQL exceptions are logged and rethrown, like SQL errors whose message does not
                // contain "By User".
                throw;
            }
            finally
            {
                // With an empty transaction name the context belongs to this call and is disposed
                // even when an exception escapes. A named transaction keeps its context open.
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }

            return res;
        }



        /// <summary>
        /// Columns that are DBNull are skipped, so the matching properties keep the defaults given
        /// by the business object's constructor. MasterGuid falls back to Guid.Empty for a null
        /// master, and Modified is stamped with the read time rather than taken from the row.
        /// </summary>
        private TolidSummaryDetailBusiness LoadData(TolidSummaryBusiness master, DbDataReader dr)
        {

            var item = new TolidSummaryDetailBusiness(ContextGuid)
            {
                MasterGuid = master?.Guid ?? Guid.Empty,
                Modified = DateTime.Now

            };
            try
            {

                if (dr["PRDGuid"] != DBNull.Value)
                {
                    // Unboxing with (Guid) requires the column to hold a uniqueidentifier value.
                    // Any other type throws InvalidCastException, which the catch logs and
                    // rethrows.
                    item.ProductGuid = (Guid)dr["PRDGuid"];
                }

                if (dr["PRDCode"] != DBNull.Value)
                {
                    item.PrdCode = dr["PRDCode"].ToString();
                }

                if (dr["PRDName"] != DBNull.Value)
                {
                    item.PrdName = dr["PRDName"].ToString();
                }

                if (dr["VahedName"] != DBNull.Value)
                {
                    item.VahedName = dr["VahedName"].ToString();
                }

                if (dr["GuidGroup"] != DBNull.Value)
                {
                    item.GroupGuid = (Guid)dr["GuidGroup"];
                }

                if (dr["GroupName"] != DBNull.Value)
                {
                    item.GroupName = dr["GroupName"].ToString();
                }

                if (dr["DPTGuid"] != DBNull.Value)
                {
                    item.DepotGuid = (Guid)dr["DPTGuid"];
                }

                if (dr["DPTName"] != DBNull.Value)
                {
                    item.DepotName = dr["DPTName"].ToString();
                }

                if (dr["RealAmount"] != DBNull.Value)
                {
                    // The boxed value must be exactly a double, which is SQL float, before it is
                    // converted to decimal. For example, 2.5 becomes 2.5m, while a SQL decimal
                    // column would fail the unboxing cast.
                    item.RealAmount = (decimal)(double)dr["RealAmount"];
                }

                if (dr["AvailableAmount"] != DBNull.Value)
                {
                    item.AvailableAmount = (decimal)(double)dr["AvailableAmount"];
                }

                if (dr["ProducedAmount"] != DBNull.Value)
                {
                    item.ProducedAmount = (decimal)(double)dr["ProducedAmount"];
                }

                if (dr["Guid"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["Guid"];
                }
                else
                {
                    // A row without a Guid gets a fresh random one, so reading the same row twice
                    // gives two different Guids.
                    item.Guid = Guid.NewGuid();
                }

                if (dr["TolidGuid"] != DBNull.Value)
                {
                    item.TolidGuid = (Guid)dr["TolidGuid"];
                }

            }
            catch (Exception e)
            {
                // The partly filled item is discarded and the error propagates to GetAllAsync,
                // which logs it again in its own general catch.
                Log.Error(e, "");
                throw;
            }

            return item;
        }




    }



}
