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
    /// The lottery winners (برندگان قرعه کشی) of a status between two dates: date, time, status and description.
    /// The search box narrows the list (LotteryBusiness.GetAllAsync); Delete removes the selected winner.
    /// </summary>
    public class FRMListLottery : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly ComboBox CMBStatus;
        private readonly DateTimePicker DTPFrom;
        private readonly DateTimePicker DTPTo;
        private readonly TextBox TXTSearch;

        public IMenuAccess Access { get; private set; }

        public FRMListLottery(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            var filter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            CMBStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            foreach (LotteryStatus status in Enum.GetValues(typeof(LotteryStatus)))
                CMBStatus.Items.Add(status);
            CMBStatus.SelectedItem = LotteryStatus.QoreKeshiShode;
            DTPFrom = new DateTimePicker { Width = 120, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Width = 120, Value = DateTime.Today };
            TXTSearch = new TextBox { Width = 160 };
            var btnShow = ListFormParts.NewButton("نمایش");
            btnShow.Click += async (s, e) => await LoadDataAsync();
            filter.Controls.AddRange(new Control[] { CMBStatus, DTPFrom, DTPTo, TXTSearch, btnShow });

            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(LotteryBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.Time), "ساعت");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.StatusName), "وضعیت");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.Description), "توضیحات");
            var buttons = ListFormParts.NewButtonBar();
            var btnDelete = ListFormParts.NewButton("حذف (Del)");
            btnDelete.Click += async (s, e) => await DeleteAsync();
            buttons.Controls.Add(btnDelete);
            Controls.Add(DGrid);
            Controls.Add(filter);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "برندگان قرعه کشی", 800, 480, centerParent: false);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.Delete && DGrid.Focused) await DeleteAsync();
                else if (e.KeyCode == Keys.Escape) Close();
            };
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
                var list = await LotteryBusiness.GetAllAsync(ContextGuid, TXTSearch.Text, default,
                    (LotteryStatus)CMBStatus.SelectedItem, DTPFrom.Value.Date, DTPTo.Value.Date.AddDays(1), Guid.Empty);
                if (IsDisposed) return;
                DGrid.DataSource = list ?? new System.Collections.Generic.List<LotteryBusiness>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is LotteryBusiness item)) return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف اطمینان دارید؟"), Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                var res = await item.RemoveAsync();
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text);
                    return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
