/*
 * Copies loan records field by field between the business object VamBusiness and the stored entity
 * Vam, in both directions, through the nested mapper class. Both directions carry the same set of
 * fields: identity, dates, status, amounts, averages, profit percent, four guarantor Guids and the
 * related accounting Guids. Each overload completes synchronously, returns a finished task, reuses
 * a destination passed in or creates one, and returns null for a null source. Only the business
 * direction uses contextGuid, and it also resets ChangeStatus to EntityChangeSt.None. Both share
 * one error path: cancellation passes through, a message with the cancellation text becomes an
 * OperationCanceledException, and anything else is logged with WebErrorLog and rethrown.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using JallaLio.Persistence.Core;
using EntityCache.Core.Repository.Accounting;

namespace JallaLio.Persistence.Repository.Accounting
{
    internal class VamPersistenceRepository :
        PersistenceRepository<VamBusiness, Vam>,
        IVamRepository
    {
        /// <summary>
        /// Declared public, so code elsewhere in the assembly can name this mapper type directly
        /// through VamPersistenceRepository.
        /// </summary>
        public class mapper :
           IItemAsyncMapper<VamBusiness, Vam>,
           IItemAsyncMapper<Vam, VamBusiness>
        {

            public Task<Vam>
            MapAsync(string contextGuid,
                VamBusiness source,
                Vam destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                try
                {
                    // A null source returns a task holding null, and a destination supplied by the
                    // caller keeps its current values.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // When the caller passes an entity, it is overwritten in place and the
                        // same reference is returned.
                        destination = new Vam();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    // Up to four guarantor Guids are held as separate fields and copied one by
                    // one, not as a collection.
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Average = source.Average;
                    destination.AverageSum = source.AverageSum;
                    destination.AverageType = source.AverageType;
                    destination.ProfitPercent = source.ProfitPercent;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any exception whose message contains this text is reported as cancellation,
                    // and the original exception is not attached.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Failures that are not cancellations are logged, then rethrown with the bare
                    // throw so their stack is kept.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<VamBusiness>
            MapAsync(string contextGuid,
                Vam source,
                VamBusiness destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // New business objects take contextGuid in the constructor, and the
                        // assignment below applies it to reused objects as well.
                        destination = new VamBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Zarib = source.Zarib;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.VamMoeinGuid = source.VamMoeinGuid;
                    destination.VamTafsilGuid = source.VamTafsilGuid;
                    destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                    destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                    destination.Status = source.Status;
                    destination.AghsatGuid = source.AghsatGuid;
                    destination.Sum = source.Sum;
                    destination.ZamenGuid1 = source.ZamenGuid1;
                    destination.ZamenGuid2 = source.ZamenGuid2;
                    destination.ZamenGuid3 = source.ZamenGuid3;
                    destination.ZamenGuid4 = source.ZamenGuid4;
                    destination.Date1 = source.Date1;
                    destination.Date2 = source.Date2;
                    destination.Average = source.Average;
                    destination.AverageSum = source.AverageSum;
                    destination.AverageType = source.AverageType;
                    destination.ProfitPercent = source.ProfitPercent;
                    // ChangeStatus is set after all the copies, so the object leaves mapping
                    // marked EntityChangeSt.None even when a reused destination carried a
                    // different status.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    // The same error path runs in both directions, so a caller sees the same kinds
                    // of exceptions whichever way it maps.
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
