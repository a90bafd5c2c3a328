/*
 * Loads lottery records for one status, a date range and a customer by running the
 * sp_Acc_Lottery_SelectAll stored procedure through Entity Framework, then maps the rows to
 * business objects. The context is fetched by transaction name and is disposed here only when no
 * name is given. Cancellation passes straight through, two connection-failure messages are turned
 * into cancellation, and any other error is logged and rethrown.
 */
using EntityCache.Business.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class LotteryPersistenceRepository : LotteryPersistenceRepositoryBase
    {
        public LotteryPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override async Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, String tranName)
        {
            using var monitor = new JaegerMonitor(); var dbContext0 = await dbContext.GetContextAsync(tranName).ConfigureAwait(false); var context = (Acc_ModelContext)dbContext0; try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>()
                {
                    new("@Status",(Int16)status),
                    new("@Date1",date1),
                    new("@Date2",date2),
                    new("@CusGuid",cusGuid),
                };
                // Wrapping the query in a List runs it immediately, so every row is read while the
                // context is still open, before mapping starts and before the finally block can
                // dispose it.
                var dbData = new List<Lottery>(context.Lottery.FromSqlRaw("sp_Acc_Lottery_SelectAll @Status, @Date1, @Date2, @CusGuid", sqlParams.ToArray()));
                var listLotteryBusiness = await MapFromDatabase.MapListAsync(ContextGuid, dbData, token: token).ConfigureAwait(false);
                return listLotteryBusiness;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // An error carrying either text is replaced by a bare OperationCanceledException,
                // so the original exception is dropped and nothing is logged.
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
