/*
 * Copies one EvaluationBusiness onto another, field by field, so an evaluation can be cloned or an
 * existing instance refreshed in place. MapAsync does the single-item copy. MapListAsync hands a
 * whole sequence and this mapper to MapperUtilities. The mapper keeps no per-call state, so the
 * one static Instance can be shared.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Evaluation;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class EvaluationMapper:
        IItemAsyncMapper<EvaluationBusiness, EvaluationBusiness>
    {
        public static EvaluationMapper Instance { get; private set; } = new EvaluationMapper();
        public async Task<EvaluationBusiness> MapAsync(string contextGuid
            , EvaluationBusiness source
            , EvaluationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task of null. Reassigning destination only
                // clears the local parameter, so a destination object the caller passed in is left
                // untouched and is simply not returned.
                if (source == null)
                {
                    destination = null; ;
                    return destination;
                }

                // With no destination, a default instance built by EvaluationBusiness for this
                // context is filled in. A supplied destination is overwritten in place, and fields
                // not listed below, such as ListDetail, keep their old values.
                if (destination == null)
                    destination =await EvaluationBusiness.GenerateDefaultAsync(contextGuid);

                destination.ContextGuid = contextGuid;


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

                return destination;
            }
            catch (Exception exc)
            {
                // The error is written to the static Serilog logger with an empty message and
                // rethrown with throw; so the caller still sees the original stack trace.
                Log.Error(exc, "");
                throw;
            }
        }


        public Task<List<EvaluationBusiness>> MapListAsync(string contextGuid
            , IEnumerable<EvaluationBusiness> source
            , List<EvaluationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
