/*
 * Starts a lottery in two passes on one context. A stored procedure given the count returns a set
 * of order guids, and then each guid is passed on its own to a second procedure. The list returned
 * is the same list of guids that was sent to the inserts. The context is disposed here only when
 * tranName is empty.
 */
using JallaLio.Model;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class LotteryScorePersistenceRepository : LotteryScorePersistenceRepositoryBase
    {
        public LotteryScorePersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override async Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var resultGuids = new List<Guid>();
                var param = new List<System.Data.SqlClient.SqlParameter>
                {
                    new("Count",count),
                };
                using var dr = await context.ExecuteReaderAsync("sp_Acc_Lottery_StartLottery", param, tranName, token, CommandType.StoredProcedure);
                while (await dr.ReadAsync())
                {
                    // The first column must hold a Guid; any other value throws, and the error is
                    // logged and rethrown.
                    resultGuids.Add((Guid)dr[0]);
                }
                // The reader is closed before the insert calls because the same context runs them.
                dr.Close();
                // An empty result skips the inserts and returns an empty list.
                foreach (var guid in resultGuids)
                {
                    param = new List<System.Data.SqlClient.SqlParameter>
                    {
                        new("OrderGuid",guid),
                    };
                    await context.ExecuteNoneQueryAsync("sp_Acc_Lottery_InsertTOLottery", param, tranName, token);
                }
                return resultGuids;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
    }

}
