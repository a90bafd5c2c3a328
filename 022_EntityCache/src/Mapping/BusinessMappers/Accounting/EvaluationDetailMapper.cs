/*
 * Copies the ten product-line fields of an evaluation detail between the business model and its
 * web entity in both directions, returning completed tasks because no step awaits anything. Each
 * single-item MapAsync either fills a destination the caller passes or creates one, and a null
 * source yields null. The two list overloads hand this mapper to the shared MapListAsync
 * extension, which applies the matching single-item overload to each element. Failures other than
 * cancellation are written to WebErrorLog and rethrown.
 */
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    internal class EvaluationDetailMapper : IItemAsyncMapper<EvaluationDetailModel, WebEvaluationDetail>,
       IItemAsyncMapper<WebEvaluationDetail, EvaluationDetailModel>
    {
        #region Singleton
        public static EvaluationDetailMapper Instance { get; private set; } = new EvaluationDetailMapper();
        #endregion Singleton
        /// <summary>
        /// Model-to-web direction: contextGuid, tranName and token are not read here, so the result
        /// depends only on source and on whether a destination was supplied.
        /// </summary>
        public Task<WebEvaluationDetail> MapAsync(string contextGuid, EvaluationDetailModel source, WebEvaluationDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was passed, and that
                // passed object is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination that is passed in is overwritten field by field and returned as
                // the same instance.
                if (destination == null)
                {
                    destination = new WebEvaluationDetail();
                }

                destination.ProductGuid = source.ProductGuid;
                destination.ProductName = source.ProductName;
                destination.IdProduct = source.IdProduct;
                destination.ProductGroupGuid = source.ProductGroupGuid;
                destination.ProductGroupName = source.ProductGroupName;
                destination.UnitName = source.UnitName;
                destination.LastEvaluationDateM = source.LastEvaluationDateM;
                destination.LastKardexPrice = source.LastKardexPrice;
                destination.LastQuantity = source.LastQuantity;
                destination.NewPrice = source.NewPrice;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged, then rethrown with "throw;" so the caller still
                // sees the original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Web-to-model copy of one product line; when no destination is passed, the new line is
        /// built with the company's rounding digits.
        /// </summary>
        public Task<EvaluationDetailModel> MapAsync(string contextGuid, WebEvaluationDetail source, EvaluationDetailModel destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // If the context has no cache or no language config, the null checks make the
                // constructor receive 0 digits; a destination the caller passes keeps its own
                // rounding setting.
                if (destination == null)
                {
                    // A new line rounds its prices to the company's rounding digits.
                    destination = new EvaluationDetailModel(ClsCache.GetCache(contextGuid)?.MultiLanguageConfig?.DigitForRound ?? (short)0);
                }

                destination.ProductGuid = source.ProductGuid;
                destination.ProductName = source.ProductName;
                destination.IdProduct = source.IdProduct;
                destination.ProductGroupGuid = source.ProductGroupGuid;
                destination.ProductGroupName = source.ProductGroupName;
                destination.UnitName = source.UnitName;
                destination.LastEvaluationDateM = source.LastEvaluationDateM;
                destination.LastKardexPrice = source.LastKardexPrice;
                destination.LastQuantity = source.LastQuantity;
                destination.NewPrice = source.NewPrice;

                return Task.FromResult(destination);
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
        /// The element type of source picks the direction: model items become web items here, and
        /// web items become models in the overload below.
        /// </summary>
        public Task<List<WebEvaluationDetail>> MapListAsync(string contextGuid, IEnumerable<EvaluationDetailModel> source, List<WebEvaluationDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        public Task<List<EvaluationDetailModel>> MapListAsync(string contextGuid, IEnumerable<WebEvaluationDetail> source, List<EvaluationDetailModel> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
