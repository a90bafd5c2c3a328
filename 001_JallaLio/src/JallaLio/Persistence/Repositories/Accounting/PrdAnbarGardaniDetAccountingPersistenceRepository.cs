/*
 * Loads the detail rows of one PrdAnbarGardaniBusiness master from the accounting context and maps
 * each to a business object. Where a row has neither a positive amount nor a positive price, it
 * fills both from the latest kardex record. It also derives QtRealAmount from QtKasr or QtEzafe
 * when none is stored, then appends the row to the master's detail list. The context is disposed
 * at the end only when no transaction name was passed, so a caller using a named transaction keeps
 * its context.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniDetAccountingPersistenceRepository : PrdAnbarGardaniDetBasePersistenceRepository
    {
        public PrdAnbarGardaniDetAccountingPersistenceRepository(ContextHolder db, PrdSerialPersistanceRepositoryBase serialRepo) : base(db, serialRepo)
        {
        }


        public override async Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName = null)
        {
            var ctx = await dbContext.GetContextAsync(tranName, 300000).ConfigureAwait(false);
            // The cast runs before the try block, so if the holder returns another context type
            // the InvalidCastException escapes without the finally disposal.
            var context = (Acc_ModelContext)ctx;

            using (new JaegerMonitor())
            {
                try
                {
                    var q = context.PrdAnbarGardaniDet
                       .Where(x => x.MasterGuid == master.Guid);

                    if (q != null && q.Any())
                    {
                        foreach (var item in q)
                        {
                            var anbarGardaniDetMapped = await MapFromDatabase.MapAsync(ContextGuid, item,
                              PrdAnbarGardaniDetBusiness
                              .GetFactory(ContextGuid, master), tranName, token).ConfigureAwait(false);

                            if (anbarGardaniDetMapped != null)
                            {

                                // Kardex values replace the stored ones only when both Amount and
                                // UnitPrice are zero or negative. The one record taken is the last
                                // one by the master's DateM for this product and depot. Its
                                // remaining quantity is rounded to 3 decimals, and a null quantity
                                // or price becomes 0.
                                if (anbarGardaniDetMapped.Amount <= 0 && anbarGardaniDetMapped.UnitPrice <= 0)
                                {
                                    var kardex = (await KardexBusiness.GetLastRecordsByDateAsync(ContextGuid, master.DateM, anbarGardaniDetMapped.PrdGuid, anbarGardaniDetMapped.DptGuid, token, tranName, 1).ConfigureAwait(false))?.FirstOrDefault();
                                    if(kardex != null)
                                    {
                                        anbarGardaniDetMapped.Amount = Math.Round(kardex.RemQT ?? 0,3);
                                        anbarGardaniDetMapped.UnitPrice = kardex.RemUnitPrice ?? 0;
                                    }
                                }

                                // A stored QtRealAmount is kept. Otherwise QtEzafe is checked
                                // second, so it wins when both are positive: Amount 10, QtKasr 2,
                                // QtEzafe 3 gives 13. With neither positive, the value stays null.
                                if(!anbarGardaniDetMapped.QtRealAmount.HasValue)
                                {
                                    if (anbarGardaniDetMapped.QtKasr > 0)
                                    {
                                        anbarGardaniDetMapped.QtRealAmount = Math.Round((anbarGardaniDetMapped.Amount - anbarGardaniDetMapped.QtKasr), 3);
                                    }

                                    if (anbarGardaniDetMapped.QtEzafe > 0)
                                    {
                                        anbarGardaniDetMapped.QtRealAmount = Math.Round((anbarGardaniDetMapped.Amount + anbarGardaniDetMapped.QtEzafe), 3);
                                    }
                                }

                                master.AddToDetList(anbarGardaniDetMapped);

                            }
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

                    // Cancellation or a closed connection can arrive as a general exception, so
                    // they are detected by message text and turned into
                    // OperationCanceledException, giving callers one cancellation type.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    #endregion

                    // Any other failure is logged and then rethrown unchanged.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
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
}
