/*
 * Converts evaluations in three directions: business object to business object, business object to
 * the WebEvaluation form, and WebEvaluation back to a business object. Each MapAsync overload
 * copies the same header fields. The two overloads that involve WebEvaluation also convert detail
 * rows through EvaluationDetailMapper.Instance, reading ListDetail on the business side and
 * DetailList on the web side. The MapListAsync overloads pass a sequence and this mapper to the
 * MapListAsync extension, and the element types of source and destination pick the overload.
 * Failures other than cancellation are logged through WebErrorLog.Instance before being rethrown.
 */
using EntityCache.Business.Evaluation;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class EvaluationMapper : IItemAsyncMapper<EvaluationBusiness, EvaluationBusiness>,
        IItemAsyncMapper<EvaluationBusiness, WebEvaluation>,
        IItemAsyncMapper<WebEvaluation, EvaluationBusiness>
    {
        #region Singleton
        /// <summary>
        /// A single shared instance; the mapper has no fields of its own, so one object can serve
        /// all three directions.
        /// </summary>
        public static EvaluationMapper Instance { get; private set; } = new EvaluationMapper();
        #endregion Singleton
        /// <summary>
        /// Business-to-business copy of the header fields only. Detail rows are not copied, so a
        /// reused destination keeps its own details and a fresh one keeps whatever
        /// GenerateDefaultAsync gave it.
        /// </summary>
        public async Task<EvaluationBusiness> MapAsync(string contextGuid, EvaluationBusiness source, EvaluationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives null. The caller's destination object is not cleared, only
                // not returned.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    // ConfigureAwait(false) lets the rest of the copy continue on any thread
                    // instead of resuming on the caller's captured context.
                    destination = await EvaluationBusiness.GenerateDefaultAsync(contextGuid).ConfigureAwait(false);
                }

                // ContextGuid comes from the caller, not from the source, so an evaluation taken
                // from another context is rebound to the one it is mapped into. This is set even
                // when a destination was passed in.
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
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is recorded through WebErrorLog and rethrown unchanged,
                // keeping its original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Business-to-web conversion. A fresh WebEvaluation needs no context to build, and no
        /// ContextGuid is assigned to it.
        /// </summary>
        public async Task<WebEvaluation> MapAsync(string contextGuid, EvaluationBusiness source, WebEvaluation destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new WebEvaluation();
                }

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
                // detailList
                if (source.ListDetail?.Any() == true)
                {
                    // Details are converted only when ListDetail is non-null and has at least one
                    // entry, since null?.Any() is null and null == true is false. Otherwise
                    // DetailList is left as it was: a reused destination holding three old rows,
                    // mapped from a source with none, keeps those three rows. Because null is
                    // passed as the destination list, each conversion builds a new list.
                    destination.DetailList = await EvaluationDetailMapper
                        .Instance.MapListAsync(contextGuid, source.ListDetail, null, tranName, token).ConfigureAwait(false);
                }

                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Web-to-business conversion. It copies the same header fields, sets the caller's
        /// ContextGuid and takes its details from DetailList.
        /// </summary>
        public async Task<EvaluationBusiness> MapAsync(string contextGuid, WebEvaluation source, EvaluationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // A default instance is built for this context when the caller supplies none.
                    destination = await EvaluationBusiness.GenerateDefaultAsync(contextGuid).ConfigureAwait(false);
                }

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
                // detailList
                if (source.DetailList?.Any() == true)
                {
                    // The web details are converted into a new list of business rows, using the
                    // same context, transaction name and token.
                    var workers = await EvaluationDetailMapper
                        .Instance.MapListAsync(contextGuid, source.DetailList, null, tranName, token).ConfigureAwait(false);

                    // The converted rows are handed to AddRangeToDetList rather than assigned, so
                    // how they combine with any rows already on a reused destination is up to that
                    // method.
                    destination.AddRangeToDetList(workers, false);
                }

                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Business list to business list. Like the two list overloads below, it calls the
        /// MapListAsync extension on the source sequence with this mapper, and the destination
        /// list's element type decides which MapAsync pairing applies.
        /// </summary>
        public Task<List<EvaluationBusiness>> MapListAsync(string contextGuid, IEnumerable<EvaluationBusiness> source, List<EvaluationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Business list to web list, paired with the business-to-web overload that also converts
        /// details.
        /// </summary>
        public Task<List<WebEvaluation>> MapListAsync(string contextGuid, IEnumerable<EvaluationBusiness> source, List<WebEvaluation> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Web list back to business list, paired with the web-to-business overload that rebuilds
        /// details.
        /// </summary>
        public Task<List<EvaluationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebEvaluation> source, List<EvaluationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
