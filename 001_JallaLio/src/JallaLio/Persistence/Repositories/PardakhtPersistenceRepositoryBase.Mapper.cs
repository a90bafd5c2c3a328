/*
 * Turns stored payment entities into business objects in two shapes. One is a full
 * PardakhtBusiness with its child collections. The other is a flat PardakhtReportBusiness that
 * holds the stored totals instead of the child rows. The full mapping copies scalar fields, sets
 * the accounts and Tafsil through setter methods, then maps each of five child collections through
 * the matching child repository's MapFromDatabase mapper and adds the results to the destination.
 * Both single-item methods return null for a null source, create a destination when none is given,
 * and handle exceptions the same way. The list methods hand each item back to this mapper through
 * MapperUtilities.MapListAsync.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Persistence.Repository;
using JallaLio.Persistence.Repositories;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Internal;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{

    public abstract partial class PardakhtPersistenceRepositoryBase : IPardakhtRepository
    {
        private partial class mapper : IItemAsyncMapper<PardakhtBusiness, Entities.Pardakht>

            , IItemAsyncMapper<Entities.Pardakht, PardakhtBusiness>
            , IItemAsyncMapper<Entities.Pardakht, PardakhtReportBusiness>
        {
            /// <summary>
            /// Builds the full business object. A passed destination is overwritten field by field,
            /// and its current child lists are given to the child mappers as their targets, so a
            /// reused object goes through the same path as a new one.
            /// </summary>
            public async Task<PardakhtBusiness> MapAsync(string contextGuid, Entities.Pardakht source, PardakhtBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using block disposes the monitor on every exit, including the early null
                // return and each rethrow.
                using (JaegerMonitor monitor = new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields null even when the caller passed a destination, and
                        // that passed object is left untouched.
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }
                        if (destination == null)
                        {
                            destination = new PardakhtBusiness(contextGuid);
                        }
                        // A new destination already gets contextGuid through its constructor.
                        // Setting it here also stamps the caller's context on a reused
                        // destination.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.SetAfterAccount(source.AfterAccount);
                        destination.SetBeforeAccount(source.BeforeAccount);
                        destination.IsTemp = source.IsTemp;
                        destination.AndroidIme = source.AndroidIme;
                        destination.TransferDate = source.TransferDate;
                        destination.CpuSerial = source.CpuSerial;
                        destination.Date = source.Date;
                        destination.DateSabt = source.DateSabt;
                        destination.Description = source.Description;
                        destination.HddSerial = source.HddSerial;
                        destination.SetId2(source.Id2, token);
                        destination.MoeinGuid = source.MoeinGuid;
                        // Tafsil is the only scalar field set by an awaited call, and it receives
                        // the token and tranName. A cancellation or failure here leaves a passed
                        // destination with only the fields above this line updated.
                        await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.HesabdariShakhes4, token, tranName).ConfigureAwait(false);
                        destination.UserGuid = source.UserGuid;
                        destination.Ip = source.Ip;
                        destination.IsRead = source.IsRead;
                        destination.LkSerial = source.LkSerial;
                        destination.SanadNo = source.SanadNo;
                        destination.SanadSt = source.SanadSt;
                        destination.StatusId = source.StatusId;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DateUtc = source.DateUtc;
                        destination.DateMoaser = source.DateMoaser;
                        destination.TafsilGuid2 = source.TafsilGuid2;
                        destination.TafsilGuid3 = source.TafsilGuid3;
                        destination.Source = source.Source;
                        destination.Status = source.Status;
                        // Each child collection is mapped and awaited before the next one starts.
                        // The destination's current list is copied with ToList, or null if it has
                        // none, and passed as the target. The mapped list is then added back with
                        // the flag true and EnSystem.HesabdariShakhes4. The same pattern repeats
                        // for all five collections.
                        var chequeM = await _pardakhtCheckMRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckM, destination.CheckM?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.AddRangeToChequeMList(chequeM, true, EnSystem.HesabdariShakhes4);
                        var chequeSh = await _pardakhtCheckShRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckSh, destination.CheckSh?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.AddRangeToChequeShList(chequeSh, true, EnSystem.HesabdariShakhes4);
                        var naghd = await _pardakhtNaghdRepo.MapFromDatabase.MapListAsync(contextGuid, source.Naghd, destination.Naghd?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.AddRangeToNaghdList(naghd, true, EnSystem.HesabdariShakhes4);
                        var bank = await _pardakhtBankRepo.MapFromDatabase.MapListAsync(contextGuid, source.Bank, destination.Bank?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.AddRangeToBankList(bank, true, EnSystem.HesabdariShakhes4);
                        var enteghal = await _pardakhtEnteghalShRepo.MapFromDatabase.MapListAsync(contextGuid, source.Enteghal, destination.Enteghal?.ToList(), tranName, token).ConfigureAwait(false);
                        destination.AddRangeToEnteghalList(enteghal, true, EnSystem.HesabdariShakhes4);
                        destination.Source = source.Source;
                        // MetaData is parsed from JSON only when the stored text is non-empty. If
                        // it is empty, a reused destination keeps the MetaData it already had.
                        if (!string.IsNullOrEmpty(source.MetaData))
                        {
                            destination.MetaData = PacketParser.Json.FromJson<PardakhtMetaData>(source.MetaData);
                        }
                        return destination;
                    }
                    catch (OperationCanceledException)
                    {
                        // A genuine cancellation propagates unchanged and is not logged.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Failures whose message contains either of these two texts are reported
                        // as cancellation. A new OperationCanceledException is thrown, so the
                        // original exception and its stack trace are dropped and nothing is
                        // logged.
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        // Every other failure is logged first and then rethrown with throw, which
                        // keeps the original stack trace.
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }
            /// <summary>
            /// Maps many business objects to entities. MapperUtilities receives this mapper as the
            /// item mapper, along with tranName and the value 20.
            /// </summary>
            public Task<List<Entities.Pardakht>> MapListAsync(string contextGuid, IEnumerable<PardakhtBusiness> source, List<Entities.Pardakht> destination = null, string tranName = "", CancellationToken token = default)
                 => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            /// <summary>
            /// The same list mapping in the opposite direction. The compiler picks the overload
            /// from the element types of source and destination.
            /// </summary>
            public Task<List<PardakhtBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Pardakht> source, List<PardakhtBusiness> destination = null, string tranName = "", CancellationToken token = default)
                 => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);


            /// <summary>
            /// Builds the flat report row. Nothing here is awaited, and no child collection is
            /// mapped. The report relies on the totals stored on the entity, so it costs no further
            /// lookups.
            /// </summary>
            public async Task<PardakhtReportBusiness> MapAsync(string contextGuid, Entities.Pardakht source, PardakhtReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new PardakhtReportBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.AndroidIme = source.AndroidIme;
                    destination.CpuSerial = source.CpuSerial;
                    // The entity's Date is stored in the report's DateM, not in a property named
                    // Date.
                    destination.DateM = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.Id2 = source.Id2;
                    // The report keeps the accounts by Guid and reads Moein and Tafsil from the cache
                    // when asked for them.
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    // The user who recorded the payment appears in the report as the cashier.
                    // CashierName comes from the CashierItem navigation further down.
                    destination.CashierGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.SanadNo = source.SanadNo;
                    // SanadSt and StatusId are converted with explicit casts to the report's short
                    // and int types.
                    destination.SanadSt = (short)source.SanadSt;
                    // The five Sum fields are copied as stored, not recomputed from child rows.
                    // SumBank becomes SumHavale.
                    destination.SumChequeM = source.SumCheckM;
                    destination.SumChequeSh = source.SumCheckSh;
                    destination.SumEnteghal = source.SumEnteghal;
                    destination.SumHavale = source.SumBank;
                    destination.SumNaghd = source.SumNaghd;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AfterAccount = source.AfterAccount;
                    destination.BeforeAccount = source.BeforeAccount;
                    destination.IsTemp = source.IsTemp;
                    destination.ServerStatus = source.ServerStatus;
                    destination.TransferDate = source.TransferDate;
                    destination.Source = source.Source;
                    destination.StatusId = (int)source.StatusId;
                    // If TafsilItem is null, the group Guid falls back to Guid.Empty. Likewise
                    // CashierName stays null when CashierItem is null.
                    destination.TafsilGroupGuid = source.TafsilItem?.TafsilGroupGuid ?? Guid.Empty;
                    destination.CashierName = source.CashierItem?.Name;
                    destination.Source = source.Source;
                    destination.Status = source.Status;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same exception handling as the full mapper: either of these two message
                    // texts is reported as a fresh OperationCanceledException without logging.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                     ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other exception is logged and rethrown unchanged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Maps many entities to report rows through the same utility, with this mapper,
            /// tranName and 20.
            /// </summary>
            public Task<List<PardakhtReportBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Pardakht> source, List<PardakhtReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
                 => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        }
    }

}
