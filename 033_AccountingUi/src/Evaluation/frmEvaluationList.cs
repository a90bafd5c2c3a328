using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Evaluation;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Evaluation
{
    /// <summary>
    /// The stock evaluations that the filter (frmEvaluationFilter) gathered, read by EvaluationBusiness.GetAllAsync;
    /// a double click opens the evaluation in frmEvaluation.
    /// </summary>
    public class frmEvaluationList : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly EvaluationFilter _filter;

        public IMenuAccess Access { get; }

        public frmEvaluationList(string contextGuid, EvaluationFilter filter, IMenuAccess access) : base(contextGuid)
        {
            _filter = filter ?? new EvaluationFilter();
            Access = access;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(EvaluationModel.Id2), "شماره");
            DGrid.AddBoundColumn(nameof(EvaluationModel.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(EvaluationModel.SanadNo), "شماره سند");
            DGrid.AddBoundColumn(nameof(EvaluationModel.AnbarGardaniEzafeSum), "اضافی");
            DGrid.AddBoundColumn(nameof(EvaluationModel.AnbarGardaniKasrSum), "کسری");
            DGrid.AddBoundColumn(nameof(EvaluationModel.CashierName), "کاربر");
            DGrid.AddBoundColumn(nameof(EvaluationModel.Description), "توضیحات");
            DGrid.CellDoubleClick += async (s, e) => await OpenAsync();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "ارزیابی ها", 900, 500);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await EvaluationBusiness.GetAllAsync(ContextGuid, _filter, CancellationToken.None);
                if (IsDisposed) return;
                DGrid.DataSource = list?.OrderByDescending(q => q.DateM).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task OpenAsync()
        {
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is EvaluationModel row)) return;
                var evaluation = await EvaluationBusiness.GetAsync(ContextGuid, row.Guid);
                if (evaluation != null)
                    await new frmEvaluation(ContextGuid, evaluation).ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
