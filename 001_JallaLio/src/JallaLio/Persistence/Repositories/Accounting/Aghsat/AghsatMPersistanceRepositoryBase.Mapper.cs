/*
 * Turns a stored AghsatM row into an AghsatMBusiness object for a given context. MapAsync either
 * fills a business object the caller passes in or creates one bound to contextGuid. It copies each
 * column across, parses the stored MetaData JSON into AghsatMMetaData and marks the result
 * Synchronized. Failures are logged through WebErrorLog and rethrown, while cancellation passes
 * through without being logged.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Aghsat
{
    public abstract class AghsatMPersistanceRepositoryBase :
          PersistenceSyncRepository<AghsatMBusiness, Entities.Accounting.Aghsat.AghsatM>,
          IAghsatMRepository
    {

        /// <summary>
        /// The mapper has no fields, so each call depends only on its arguments, and one instance
        /// can be shared.
        /// </summary>
        public class MapperClass :
           IItemAsyncMapper<AghsatMBusiness, Entities.Accounting.Aghsat.AghsatM>,
           IItemAsyncMapper<Entities.Accounting.Aghsat.AghsatM, AghsatMBusiness>
        {
            /// <summary>
            /// Runs synchronously and returns an already completed task, so any exception is thrown
            /// straight to the caller instead of being carried in the task. The token and tranName
            /// parameters are not read.
            /// </summary>
            public Task<AghsatMBusiness> MapAsync(string contextGuid, Entities.Accounting.Aghsat.AghsatM source, AghsatMBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was passed, and that
                    // destination is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The object cast compares references directly, which bypasses any == operator
                    // the business type may overload.
                    if ((object)destination == null)
                    {

                        destination = new AghsatMBusiness(contextGuid);
                    }
                    // This is set even on a reused destination, so an object mapped under a new
                    // context takes that context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.GuidGroup = source.GuidGroup;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;

                    destination.HostRefrenced = source.HostRefrenced;

                    // Every mapped object ends up Synchronized, whatever state a reused
                    // destination had before.
                    destination.ChangeStatus = EntityChangeSt.Synchronized;
                    // The stored MetaData text is parsed as JSON. A parse failure lands in the
                    // general catch below and is logged.
                    destination.MetaData = Json.FromJson<AghsatMMetaData>(source.MetaData);
                    destination.RasGiriType = source.RasGiriType;
                    destination.VajhEltezam = source.VajhEltezam;
                    destination.DateUtc = source.DateUtc;

                    destination.SanadNo = source.SanadNo;

                    destination.VajhEltezamModified = source.VajhEltezamModified;

                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;

                    destination.ReceptionSum = source.ReceptionSum;
                    destination.ReceptionDateM = source.ReceptionDateM;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this text is replaced by a bare
                    // OperationCanceledException, which drops the original exception and its
                    // stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other error is logged and then rethrown with throw; so the original
                    // stack trace is kept.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }



        }
    }
}
