/*
 * Starts a lottery in two steps on one context: sp_Acc_Lottery_StartLottery is called with a count
 * and returns a set of order Guids, then sp_Acc_Lottery_InsertTOLottery is called once per Guid.
 * The Guids are returned to the caller in the order the procedure produced them. Context lookup,
 * error handling and disposal follow the same pattern as the other repositories: disposal happens
 * only when no transaction name is given.
 */
using EntityCache.Business.Accounting;
using JallaLio.Model;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class LotteryScorePersistenceRepository : LotteryScorePersistenceRepositoryBase
    {
        public LotteryScorePersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override async Task<List<Guid>> StartLottery(int count, CancellationToken token, String tranName)
        {
            using var monitor = new JaegerMonitor(); var dbContext0 = await dbContext.GetContextAsync(tranName).ConfigureAwait(false); var context = (Acc_ModelContext)dbContext0; try
            {
                List<Guid> resultGuids = new List<Guid>();
                List<SqlParameter> sqlParams = new List<SqlParameter>()
                {
                    new SqlParameter("Count",count)
                };
                using DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Lottery_StartLottery", sqlParams, tranName, token).ConfigureAwait(false);
                {
                    // Only the first column of each row is read, and it must be a non-null
                    // uniqueidentifier; a DBNull value fails the cast, and that error is logged
                    // and rethrown by the general catch.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        resultGuids.Add((Guid)dr[0]);
                    }
                    // The reader is closed before any insert command is issued, because the
                    // follow-up calls use the same context and its connection while the reader
                    // would otherwise still be open.
                    dr.Close();
                    // Inserts run one at a time in the order the Guids were read; for example,
                    // three returned Guids lead to three separate procedure calls, and an empty
                    // result skips the loop and returns an empty list.
                    foreach (var item in resultGuids)
                    {
                        sqlParams = new List<SqlParameter>()
                        {
                            new SqlParameter("OrderGuid",item)
                        };
                        await context.ExecuteNoneQueryAsync("sp_Acc_Lottery_InsertTOLottery", sqlParams, tranName, token).ConfigureAwait(false);
                    }
                    return resultGuids;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

    }
}
