using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Lottery
{
    /// <summary>
    /// The customers' lottery scores (امتیازات) of a status between two dates: date, score, expiry, status and
    /// description, read by LotteryScoreBusiness.GetAllAsync.
    /// </summary>
    public class FRMListScores : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly ComboBox CMBStatus;
        private readonly DateTimePicker DTPFrom;
        private readonly DateTimePicker DTPTo;

        public IMenuAccess Access { get; private set; }

        public FRMListScores(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            var filter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            CMBStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            foreach (LotteryStatus status in Enum.GetValues(typeof(LotteryStatus)))
                CMBStatus.Items.Add(status);
            CMBStatus.SelectedItem = LotteryStatus.QoreKeshiNashode;
            DTPFrom = new DateTimePicker { Width = 120, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Width = 120, Value = DateTime.Today };
            var btnShow = ListFormParts.NewButton("نمایش");
            btnShow.Click += async (s, e) => await LoadDataAsync();
            filter.Controls.AddRange(new Control[] { CMBStatus, DTPFrom, DTPTo, btnShow });

            DGrid = ListFormParts.NewGrid();
            Controls.Add(DGrid);
            Controls.Add(filter);
            ListFormParts.SetLook(this, "امتیازات", 800, 480, centerParent: false);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await LotteryScoreBusiness.GetAllAsync(ContextGuid, DTPFrom.Value.Date, DTPTo.Value.Date.AddDays(1),
                    (LotteryStatus)CMBStatus.SelectedItem, Guid.Empty);
                if (IsDisposed) return;
                DGrid.DataSource = (list ?? Enumerable.Empty<LotteryScoreBusiness>())
                    .OrderByDescending(q => q.DateM)
                    .Select(q => new
                    {
                        Date = PacketParser.Calendar.MiladiToShamsi(q.DateM),
                        q.Score,
                        Expiration = PacketParser.Calendar.MiladiToShamsi(q.ExpirationDate),
                        Status = PacketParser.Utilities.GetDisplay(q.Status),
                        q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
