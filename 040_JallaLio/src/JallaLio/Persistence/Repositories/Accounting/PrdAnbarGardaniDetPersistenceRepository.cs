/*
 * Loads the detail rows of a PrdAnbarGardaniBusiness master and attaches them, with their serials,
 * to that master. Each row is mapped to a business object. When both its Amount and UnitPrice are
 * zero or less, they are filled from the latest kardex record at the master's date. A missing
 * QtRealAmount is derived from Amount with QtKasr or QtEzafe. The mapped row is added to the
 * master's detail list, then linked Kharid serials are loaded through _serialRepo and added as a
 * batch. The context is disposed here only when tranName is empty.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdAnbarGardaniDetPersistenceRepository : PrdAnbarGardaniDetBasePersistenceRepository
    {

        public PrdAnbarGardaniDetPersistenceRepository(ContextHolder db, PrdSerialPersistanceRepositoryBase serialRepo) : base(db, serialRepo)
        {

        }

        public override async Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            using var monitor = new JaegerMonitor();
            try
            {
                var anbarGardaniDets = context.PrdAnbarGardaniDet.Where(x => x.MasterGuid == master.Guid);
                if (anbarGardaniDets != null && anbarGardaniDets.Any())
                {
                    // This query is used only to test whether any Kharid serial rows exist at all,
                    // before the lookup for each row.
                    var serials = context.PrdSerialDetails?.Where(q => q.AsType == (int)EnAccessType.Kharid);
                    foreach (var anbarGardaniDet in anbarGardaniDets)
                    {
                        var anbarGardaniDetMapped = await MapFromDatabase.MapAsync(contextGuid: ContextGuid, anbarGardaniDet, PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, master), tranName, token);
                        if (anbarGardaniDetMapped != null)
                        {
                            // The fallback runs only when both values are zero or less. A row with
                            // a positive price and a zero amount keeps its values.
                            if (anbarGardaniDetMapped.Amount <= 0 && anbarGardaniDetMapped.UnitPrice <= 0)
                            {
                                var kardexRecords = await KardexBusiness.GetLastRecordsByDateAsync(contextGuid: ContextGuid, date: master.DateM, prdGuid: anbarGardaniDetMapped.PrdGuid, dptGuid: anbarGardaniDetMapped.DptGuid, token: token, coa: 1);
                                if (kardexRecords != null && kardexRecords.Any())
                                {
                                    // Math.Round with no mode rounds halves to even, so a
                                    // remaining quantity of 12.5 becomes 12 and 13.5 becomes 14.
                                    anbarGardaniDetMapped.Amount = Math.Round(kardexRecords.FirstOrDefault()?.RemQT ?? 0, 0);
                                    anbarGardaniDetMapped.UnitPrice = kardexRecords.FirstOrDefault().RemUnitPrice ?? 0;
                                }
                            }
                            // An existing QtRealAmount is kept. If both QtKasr and QtEzafe are
                            // positive, the second assignment wins: Amount 10, QtKasr 2 and
                            // QtEzafe 3 give 13. If neither is positive, it stays null.
                            if (anbarGardaniDetMapped.QtRealAmount == null)
                            {
                                if (anbarGardaniDetMapped.QtKasr > 0)
                                {
                                    anbarGardaniDetMapped.QtRealAmount = Math.Round(anbarGardaniDetMapped.Amount - anbarGardaniDetMapped.QtKasr, 0);
                                }
                                if (anbarGardaniDetMapped.QtEzafe > 0)
                                {
                                    anbarGardaniDetMapped.QtRealAmount = Math.Round(anbarGardaniDetMapped.Amount + anbarGardaniDetMapped.QtEzafe, 0);
                                }
                            }
                            master.AddToDetList(anbarGardaniDetMapped);
                        }
                        if (serials != null && serials.Any())
                        {
                            // Collects the serial master guids whose detail row is this one.
                            var query = context.PrdSerialDetails.Where(q => q.DetailGuid == anbarGardaniDet.Guid && q.AsType == (int)EnAccessType.Kharid)?.Select(q => q.MasterGuid);
                            if (query != null && query.Any())
                            {
                                var listSerial = new System.Collections.Generic.List<PrdSerialBusiness>();
                                foreach (var item in query)
                                {
                                    // Serials that the repository does not return are skipped.
                                    var serialItem = await _serialRepo.GetAsync(item, token, tranName);
                                    if (serialItem != null)
                                    {
                                        listSerial.Add(serialItem);
                                    }
                                }
                                // The master receives the serials only when at least one was
                                // found.
                                if (listSerial.Count > 0)
                                {
                                    await master.AddRangeToSerialListAsync(EnSystem.Acc, anbarGardaniDetMapped, listSerial, token, tranName);
                                }
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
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
