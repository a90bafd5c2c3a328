/*
 * Loads the detail rows of one PrdAnbarGardaniBusiness master from the accounting context,
 * together with each row's product, its group relations and groups, its unit item and its depot.
 * Each row is mapped to a business object and added to the master's detail list as is. No kardex
 * lookup or real-quantity derivation is done here. Error handling and disposal match the
 * accounting variant: cancellation-like messages become OperationCanceledException, other errors
 * are logged and rethrown, and the context is disposed only when no transaction name is given.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniDetBajePersistenceRepository : PrdAnbarGardaniDetBasePersistenceRepository
    {
        public PrdAnbarGardaniDetBajePersistenceRepository(ContextHolder db, PrdSerialPersistanceRepositoryBase serialRepo) : base(db, serialRepo)
        {
        }


        public override async Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName = null)
        {
            var ctx = await dbContext.GetContextAsync(tranName, 300000).ConfigureAwait(false);
            var context = (Acc_ModelContext)ctx;

            using (new JaegerMonitor())
            {
                try
                {
                    // The Include chains load the related product, group, unit and depot data in
                    // the same query, so they are populated on each entity passed to MapAsync.
                    var q = context.PrdAnbarGardaniDet
                       .Where(x => x.MasterGuid == master.Guid).Include(q => q.Product)
                       .ThenInclude(q => q.ProductGroupRelations).ThenInclude(q => q.Group)
                       .Include(q => q.Depot)
                       .Include(q => q.Product.VahedItem);

                    if (q != null && q.Any())
                    {
                        foreach (var item in q)
                        {
                            if (item == null)
                            {
                                continue;
                            }

                            var anbarGardaniDetMapped = await MapFromDatabase.MapAsync(ContextGuid, item,
                                PrdAnbarGardaniDetBusiness
                                .GetFactory(ContextGuid, master), tranName, token).ConfigureAwait(false);

                            // The mapped result is added directly, with no null check and no
                            // amount, price or quantity adjustment.
                            master.AddToDetList(anbarGardaniDetMapped);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    #region Determine Exception Type

                    // Message text is used to spot cancellation or a closed connection hidden in
                    // other exception types, so callers see them as OperationCanceledException.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    #endregion

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With a transaction name the context stays open for the caller; without one
                    // this method disposes the context it obtained.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
