/*
 * Runs a stored procedure that selects lottery rows by status, date range and customer guid, then
 * maps those rows into LotteryBusiness objects. The context comes from the holder by tranName.
 * With no transaction name the method owns the context and disposes it at the end; otherwise it
 * stays open for the caller. Any failure is logged and rethrown.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class LotteryPersistenceRepository : LotteryPersistenceRepositoryBase
    {
        public LotteryPersistenceRepository(ContextHolder db)
            : base(db)
        {

        }
        public override async Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Status is sent as its short value. The four parameter names must match the
                // placeholders in the SQL text below.
                var param = new List<SqlParameter>()
                {
                    new SqlParameter("@Status",(short)status),
                    new SqlParameter("@Date1",date1),
                    new SqlParameter("@Date2",date2),
                    new SqlParameter("@CusGuid",cusGuid),
                };
                // Copying the rows into a List runs the query here, so all rows are read before
                // mapping starts.
                var query = new List<Entities.Accounting.Lottery>(context.Lottery.FromSqlRaw(@"sp_Acc_Lottery_SelectAll @Status, @Date1, @Date2, @CusGuid", param.ToArray()));
                var result = await MapFromDatabase.MapListAsync(contextGuid: ContextGuid, query, mapTo: default(List<LotteryBusiness>), tranName: "", token);
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A named transaction keeps using this context after the method returns, so it is
                // disposed only when tranName is empty.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
    }

}
