/*
 * Builds a ReceptionBusiness object from a stored Reception entity. It copies the scalar fields,
 * resolves the tafsil reference asynchronously and parses the MetaData JSON. It then maps the four
 * detail collections (ListCheck, ListNaghd, ListBank, ListEnteghal) through their repositories'
 * MapFromDatabase mappers and appends the results. Cancellation passes straight through, selected
 * connection or cancel messages are turned into OperationCanceledException, and any other error is
 * logged and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Details;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ReceptionPersistenceRepositoryBase : IReceptionRepository, IEditableDelivery
    {
        private partial class mapper : IItemAsyncMapper<ReceptionBusiness, Reception>, IItemAsyncMapper<Reception, ReceptionBusiness>, IItemAsyncMapper<Reception, ReceptionReportBusiness>
        {
            /// <summary>
            /// Returns null for a null source; otherwise fills the supplied destination, or a new
            /// one when none is given, and returns that same instance.
            /// </summary>
            public async Task<ReceptionBusiness> MapAsync(string contextGuid, Reception source, ReceptionBusiness destination, CancellationToken token, string tranName)
            {
                if (source == null)
                    return null;

                try
                {

                    if (destination == null)
                        destination = new ReceptionBusiness(contextGuid, null);
                    // Set even on a supplied destination, so a reused object is bound to the
                    // current context before its setters run.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.IsChecked = source.IsChecked;
                    destination.Source = source.Source;
                    destination.Modified = source.Modified;
                    destination.IsTemp = source.IsTemp;
                    destination.AndroidIme = source.AndroidIme;
                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.SetId2(source.Id2);
                    // Awaited before the remaining fields are copied. The token and tranName pass
                    // through so the lookup runs under the same cancellation and transaction.
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Accounting, token, tranName).ConfigureAwait(false);
                    destination.UserGuid = source.UserGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Ip = source.Ip;
                    destination.LkSerial = source.LkSerial;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    // BeforeAccount is copied only when the cached source for this context is not
                    // SanadTarh; otherwise the destination keeps whatever BeforeAccount it already
                    // had.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.SanadTarh)
                        destination.SetBeforeAccount(source.BeforeAccount);
                    destination.SetAfterAccount(source.AfterAccount);
                    destination.Status = source.Status;
                    destination.DependencyType = source.DependencyType;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.PaymentMethod = source.PaymentMethod;
                    destination.DateMoaser = source.DateMoaser;
                    destination.TransferDate = source.TransferDate;
                    destination.StatusId = source.StatusId;
                    // A null or empty MetaData string leaves destination.MetaData untouched, so a
                    // reused destination keeps its earlier metadata.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = Json.FromJson<ReceptionMetaData>(source.MetaData);
                    destination.DateUtc = source.DateUtc;
                    destination.OrderGuid = source.OrderGuid;
                    destination.OrderType = source.OrderType;
                    destination.TafsilGuid2 = source.TafsilGuid2;
                    destination.TafsilGuid3 = source.TafsilGuid3;

                    // The check repository is cast through object to the concrete persistence
                    // repository to reach its MapFromDatabase mapper. The destination's current
                    // list is handed in as the target, and the mapped result is then appended.
                    var lstReceptionCheck = await ((ReceptionCheckMasterPersistenceRepository)(object)_receptionCheckRepo).MapFromDatabase.MapListAsync(contextGuid, source.ListCheck, destination?.ListCheck?.ToList(), tranName, token).ConfigureAwait(false);
                    destination.AddRangeToDetList(lstReceptionCheck);


                    // Same pattern for the ListNaghd details: map the entity list against the
                    // destination's current list, then append the result.
                    var lstReceptionNaghd = await _receptionNaghRepo.MapFromDatabase.MapListAsync(contextGuid, source.ListNaghd, destination?.ListNaghd?.ToList(), tranName, token).ConfigureAwait(false);
                    destination.AddRangeToDetList(lstReceptionNaghd);

                    // ListBank entries are mapped by the havale repository and appended the same
                    // way.
                    var lstReceptionHavale = await _receptionHavaleRepo.MapFromDatabase.MapListAsync(contextGuid, source.ListBank, destination?.ListBank?.ToList(), tranName, token).ConfigureAwait(false);
                    destination.AddRangeToDetList(lstReceptionHavale);

                    // ListEnteghal entries use the enteghal repository; the result is appended
                    // alongside the other detail lists.
                    var lstReceptionHavale1 = await _receptionEnteghalRepo.MapFromDatabase.MapListAsync(contextGuid, source.ListEnteghal, destination?.ListEnteghal?.ToList(), tranName, token).ConfigureAwait(false);
                    destination.AddRangeToDetList(lstReceptionHavale1);
                }
                catch (OperationCanceledException)
                {
                    // Caught first so a genuine cancellation is not logged by the general handler
                    // below.
                    throw;
                }
                catch (Exception ex)
                {
                    // Matches on message text, so a user cancel or closed connection surfaced as
                    // an ordinary exception is reported to callers as cancellation and skips
                    // logging.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Logs, then rethrows with the original stack trace intact.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                // Reached only when every mapping step succeeded; this is the same object the
                // caller passed in, if it passed one.
                return destination;
            }
        }
    }
}
