/*
 * Loads the detail rows of one master from the accounting context and maps each one to a business
 * object. Along the way it fills in a missing amount and unit price from the latest kardex record
 * and derives QtRealAmount from QtKasr or QtEzafe. Each mapped row is added to the master, and
 * serials linked to the row through PrdSerialDetails are attached to the master. The context is
 * disposed at the end only when no transaction name was given.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniDetPersistenceRepository : PrdAnbarGardaniDetBasePersistenceRepository
    {
        #region Properties
        public ClsCache Cache
        {
            get
            {
                // The cache is looked up by ContextGuid on every get; nothing is stored in this
                // class.
                return ClsCache.GetCache(ContextGuid);
            }
        }
        #endregion

        #region Constructors
        public PrdAnbarGardaniDetPersistenceRepository(ContextHolder db, PrdSerialPersistanceRepositoryBase serialRepo) : base(db, serialRepo)
        {
        }
        #endregion

        #region Methods
        public async override Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName)
        {
            // When tranName is empty this method owns the context and disposes it in the finally
            // block. Otherwise the caller's transaction keeps it open.
            var m = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext c = (Acc_ModelContext)m;

            using (var _monitor = new JaegerMonitor(60000))
            {
                try
                {
                    // The query is deferred, so Any() and the foreach each run it against the
                    // database.
                    var items = c.PrdAnbarGardaniDet
                        .Where(x => x.MasterGuid == master.Guid);
                    if (items != null && items.Any())
                    {
                        // This query only decides whether any serials of this document type exist
                        // at all; the rows for each detail are filtered again below.
                        var serials = c.PrdSerialDetails?.Where(q => q.AsType == Document.AnbarGardani);

                        foreach (var anbarGardaniDet in items)
                        {
                            var anbarGardaniDetMapped = await MapFromDatabase.MapAsync(ContextGuid, anbarGardaniDet, PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, master, null, null), tranName, token);
                            if (anbarGardaniDetMapped != null)
                            {
                                // Both values must be zero or negative for this to run; a row with
                                // Amount 0 and UnitPrice 5 keeps its values.
                                if (anbarGardaniDetMapped.Amount <= 0 && anbarGardaniDetMapped.UnitPrice <= 0)
                                {
                                    // Only one kardex record is requested, for the master's date,
                                    // product and department. A null RemQT becomes 0 and is
                                    // rounded to 3 decimals.
                                    var _lastKardexRecord = (await KardexBusiness.GetLastRecordsByDateAsync(ContextGuid, master.DateM, anbarGardaniDetMapped.PrdGuid, anbarGardaniDetMapped.DptGuid, token, tranName, 1))?.FirstOrDefault();
                                    if (_lastKardexRecord != null)
                                    {
                                        anbarGardaniDetMapped.Amount = Math.Round(_lastKardexRecord.RemQT.GetValueOrDefault(), 3);
                                        anbarGardaniDetMapped.UnitPrice = _lastKardexRecord.RemUnitPrice.GetValueOrDefault();
                                    }
                                }

                                // A stored QtRealAmount is never overwritten, and it stays null
                                // when neither QtKasr nor QtEzafe is positive. For example, Amount
                                // 10 with QtKasr 2 gives 8.
                                if (anbarGardaniDetMapped.QtRealAmount == null)
                                {
                                    if (anbarGardaniDetMapped.QtKasr > 0)
                                    {
                                        anbarGardaniDetMapped.QtRealAmount = Math.Round(anbarGardaniDetMapped.Amount - anbarGardaniDetMapped.QtKasr, 3);
                                    }

                                    // This check runs after the QtKasr one, so when both are
                                    // positive this result is the one kept.
                                    if (anbarGardaniDetMapped.QtEzafe > 0)
                                    {
                                        anbarGardaniDetMapped.QtRealAmount = Math.Round(anbarGardaniDetMapped.Amount + anbarGardaniDetMapped.QtEzafe, 3);
                                    }
                                }

                                master.AddToDetList(anbarGardaniDetMapped);
                            }
                            if (serials != null && serials.Any())
                            {
                                var relatedSerials = c.PrdSerialDetails
                                    .Where(q => q.DetailGuid == anbarGardaniDet.Guid
                                                && q.AsType == Document.AnbarGardani)
                                    ?.Select(q => q.MasterGuid);

                                if (relatedSerials != null && relatedSerials.Any())
                                {
                                    List<PrdSerialBusiness> listSerial = new List<PrdSerialBusiness>();
                                    foreach (Guid key in relatedSerials)
                                    {
                                        // Each related MasterGuid is loaded through the serial
                                        // repository in the same transaction, and keys that return
                                        // null are skipped.
                                        var serial = await _serialRepo.GetAsync(key, token, tranName);
                                        if (serial != null)
                                            listSerial.Add(serial);
                                    }

                                    if (listSerial.Count > 0)
                                    {
                                        await master.AddRangeToSerialListAsync(EnSystem.Acc, anbarGardaniDetMapped, listSerial, token, tranName);
                                    }
                                }
                            }
                        }
                    }
                }
                catch(ThreadAbortException)
                {
                    throw;
                }
                catch(OperationCanceledException)
                {
                    throw;
                }
                catch (Exception db)
                {
                    // A failure whose message carries the cancellation text is turned into
                    // OperationCanceledException, so callers handle it like the token being
                    // cancelled. Any other error is logged and rethrown unchanged.
                    if (db.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();
                    else
                    {
                        WebErrorLog.Instance.StartLog(db);
                        throw;
                    }
                }
                finally
                {
                    // This runs on success and on every exception path, so a context the method
                    // opened itself is not left open.
                    if (String.IsNullOrEmpty(tranName))
                        await c.DisposeAsync();
                }

            }

        }
        #endregion
    }
}
