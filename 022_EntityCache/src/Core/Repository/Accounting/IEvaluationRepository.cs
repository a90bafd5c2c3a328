/*
 * Evaluation repository contract on IRepository: filtered model lists, details for an optional
 * Guid at a date, the next Id2 value, and lookups by number or by an anbargardani Guid.
 */
using EntityCache.Business.Evaluation;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IEvaluationRepository : IRepository<EvaluationBusiness>
    {
        Task<IEnumerable<EvaluationModel>> GetAllAsync(EvaluationFilter filter, CancellationToken token, string tranName);
        /// <summary>
        /// guid is nullable; implementations receive it together with dateM.
        /// </summary>
        Task<List<EvaluationDetailModel>> GetAllDetailsAsync(Guid? guid, DateTime dateM, CancellationToken token, string tranName);
        Task<int> GetNextId2Async(CancellationToken token, string tranName);

        Task<EvaluationBusiness> GetAsync(int number, CancellationToken token, string tranName);

        Task<EvaluationBusiness> GetByAnbargardaniAsync(Guid anbarGardaniGuid, CancellationToken token, string tranName);
    }
}
