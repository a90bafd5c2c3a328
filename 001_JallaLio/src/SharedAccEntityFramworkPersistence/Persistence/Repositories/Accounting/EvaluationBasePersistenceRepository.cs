/*
 * Copies an EvaluationBusiness into the Evaluation persistence entity for the abstract repository
 * base, whose derived class supplies GetAllDetailsAsync. The nested mapper fills either a
 * caller-supplied entity or a new one field by field. It then derives DateUtc from the DateM it
 * has just copied, so that assignment must stay after DateM. A null source yields a completed task
 * holding null. Any exception is logged through WebErrorLog and rethrown unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Evaluation;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using EntityCache.Cache.Repository.Accounting;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal abstract partial class EvaluationBasePersistenceRepository : PersistenceRepository<
        EvaluationBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation>,
        IEvaluationRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.List<PacketParser.BusinessLayer.Models.Evaluation.EvaluationDetailModel>> GetAllDetailsAsync(System.Guid? guid, System.DateTime dateM, System.Threading.CancellationToken token, string tranName = "");
        #region mapping model
        private partial class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation, EvaluationBusiness>, // Entity To Service
            IItemAsyncMapper<EvaluationBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation> // Service To Entity
        {
            /// <summary>
            /// Runs synchronously and returns a completed task. Passing an existing entity as
            /// destination updates it in place, and members not assigned below keep their previous
            /// values.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation> MapAsync(string contextGuid, EvaluationBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null even when a destination was passed in, so callers
                    // cannot count on getting back the object they supplied.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation();
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.DateM = source.DateM;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.AnbarGardaniEzafeGuid = source.AnbarGardaniEzafeGuid;
                    destination.AnbarGardaniKasrGuid = source.AnbarGardaniKasrGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // Computed from the value just copied into DateM, so moving this line above
                    // that assignment would convert whatever date the destination held before. For
                    // a DateTime of Local kind in a zone at +03:30, a DateM of 12:00 gives a
                    // DateUtc of 08:30.
                    destination.DateUtc = destination.DateM.ToUniversalTime();
                    return Task.FromResult(destination);
                }
                catch (Exception exp)
                {
                    // The exception is logged with an empty second argument and then rethrown, so
                    // callers still see the original failure with its stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
            }
        }
        #endregion

    }
}
