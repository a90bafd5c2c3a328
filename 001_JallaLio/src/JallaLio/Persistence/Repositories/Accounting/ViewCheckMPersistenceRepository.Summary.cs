/*
 * Calls the stored procedure sp_Acc_ReceptionCheck_Summary and turns each returned row into a
 * ChequeMSummaryViewModel holding a state, a cheque count and a sum. The context comes from
 * dbContext and is disposed only when tranName is empty. The reader is closed by its using block
 * before that disposal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal partial class ViewCheckMPersistenceRepository
    {
        /// <summary>
        /// Count and sum of the received cheques per state; an absent date is left out of the
        /// parameters, so the procedure's own bound applies.
        /// </summary>
        public override async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ret = new List<ChequeMSummaryViewModel>();
                var param = new List<SqlParameter>();
                if (date1.HasValue)
                    param.Add(new SqlParameter("@date1", date1.Value));
                if (date2.HasValue)
                    param.Add(new SqlParameter("@date2", date2.Value));
                // The name is run as a stored procedure. When both dates are null the parameter
                // list is empty, and the procedure is called with no arguments.
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_ReceptionCheck_Summary", param, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        var row = new ChequeMSummaryViewModel();
                        // Each column is checked for DBNull separately, so a null column leaves
                        // that property at its default and the row is still added. The casts unbox
                        // directly, so Status must arrive as the enum's underlying type,
                        // ChequeCount as int and ChequeSum as decimal. Any other column type
                        // throws InvalidCastException.
                        if (dr["Status"] != DBNull.Value)
                            row.Status = (ENUMCheck)dr["Status"];
                        if (dr["ChequeCount"] != DBNull.Value)
                            row.Count = (int)dr["ChequeCount"];
                        if (dr["ChequeSum"] != DBNull.Value)
                            row.Sum = (decimal)dr["ChequeSum"];
                        ret.Add(row);
                    }
                }
                return ret;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
