/*
 * Lists the stock evaluations that match a filter and opens one on double click. The constructor
 * sets the grid's columns. ReadAsync supplies the rows from EvaluationBusiness.GetAllAsync using
 * the stored filter. OnRowDoubleClickAsync reloads the selected row and shows it.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Evaluation;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Filters;

namespace AccountingUi.Evaluation
{
    /// <summary>
    /// The stock evaluations that the filter (frmEvaluationFilter) gathered, read by EvaluationBusiness.GetAllAsync;
    /// a double click opens the evaluation in frmEvaluation.
    /// </summary>
    public class frmEvaluationList : ListWindowBase
    {
        private readonly EvaluationFilter _filter;

        public IMenuAccess Access { get; }

        public frmEvaluationList(string contextGuid, EvaluationFilter filter, IMenuAccess access) : base(contextGuid, "ارزیابی ها", 900, 500)
        {
            // A null filter is replaced by an empty EvaluationFilter, so ReadAsync always has a
            // filter to pass.
            _filter = filter ?? new EvaluationFilter();
            Access = access;
            DGrid.AddBoundColumn(nameof(EvaluationModel.Id2), "شماره");
            DGrid.AddBoundColumn(nameof(EvaluationModel.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(EvaluationModel.SanadNo), "شماره سند");
            DGrid.AddBoundColumn(nameof(EvaluationModel.AnbarGardaniEzafeSum), "اضافی");
            DGrid.AddBoundColumn(nameof(EvaluationModel.AnbarGardaniKasrSum), "کسری");
            DGrid.AddBoundColumn(nameof(EvaluationModel.CashierName), "کاربر");
            DGrid.AddBoundColumn(nameof(EvaluationModel.Description), "توضیحات");
        }

        /// <summary>
        /// A null result stays null because of the ?. operator. Otherwise the rows are sorted by
        /// DateM, newest first, so an evaluation dated the 5th comes before one dated the 2nd.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await EvaluationBusiness.GetAllAsync(ContextGuid, _filter, CancellationToken.None))?.OrderByDescending(q => q.DateM).ToList();

        protected override async Task OnRowDoubleClickAsync()
        {
            var row = Selected<EvaluationModel>();
            // The evaluation is fetched again by its Guid instead of using the listed row. Nothing
            // opens if no row is selected or the lookup returns null.
            var evaluation = row == null ? null : await EvaluationBusiness.GetAsync(ContextGuid, row.Guid);
            if (evaluation != null)
                await new frmEvaluation(ContextGuid, evaluation).ShowAsync(this);
        }
    }
}
