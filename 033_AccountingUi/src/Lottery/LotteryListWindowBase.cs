using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using PacketParser.Entities;

namespace AccountingUi.Lottery
{
    /// <summary>
    /// What the two lottery lists share (FRMListLottery, FRMListScores): the filter strip above the grid (a status,
    /// the dates from and to, and Show that reads the list again), in an 800×480 window.
    /// </summary>
    public abstract class LotteryListWindowBase : ListWindowBase
    {
        protected readonly FlowLayoutPanel FilterStrip;
        protected readonly ComboBox CMBStatus;
        protected readonly DateTimePicker DTPFrom;
        protected readonly DateTimePicker DTPTo;

        public IMenuAccess Access { get; private set; }

        /// <param name="status">The status shown first.</param>
        /// <param name="beforeShow">Further filter controls, placed before Show.</param>
        protected LotteryListWindowBase(string contextGuid, string title, IMenuAccess access, LotteryStatus status,
            bool autoColumns, params Control[] beforeShow)
            : base(contextGuid, title, 800, 480, centerParent: false, autoColumns: autoColumns)
        {
            Access = access;
            FilterStrip = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            CMBStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            foreach (LotteryStatus item in Enum.GetValues(typeof(LotteryStatus)))
                CMBStatus.Items.Add(item);
            CMBStatus.SelectedItem = status;
            DTPFrom = new DateTimePicker { Width = 120, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Width = 120, Value = DateTime.Today };
            var btnShow = ListFormParts.NewButton("نمایش");
            btnShow.Click += async (s, e) => await ReloadAsync();
            FilterStrip.Controls.AddRange(new Control[] { CMBStatus, DTPFrom, DTPTo });
            FilterStrip.Controls.AddRange(beforeShow);
            FilterStrip.Controls.Add(btnShow);
            Controls.Add(FilterStrip);
        }
    }
}
