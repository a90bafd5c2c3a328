using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceUI.Forms.Taradod
{
    /// <summary>
    /// The hourly leaves behind a leave balance (the leave report's and the checkout's "hourly" detail): one row per
    /// leave with its date, day and length, and their total. It only shows; the leaves are edited on the attendance.
    /// </summary>
    public class FrmMor_SaatiList : BaseForm
    {
        public FrmMor_SaatiList(string contextGuid, List<MorakhasiSaati> leaves) : base(contextGuid)
        {
            leaves ??= new List<MorakhasiSaati>();
            Text = "[لیست مرخصی های ساعتی]";
            RightToLeft = RightToLeft.Yes;
            Size = new System.Drawing.Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;
            var grid = new DataGridView
            {
                Name = "DGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = leaves.Select(p => new
                {
                    Date = Calendar.MiladiToCalture(p.DateFrom), Day = p.DayOfWeek, Time = Time.IntToTime(p.Duration)
                }).ToList()
            };
            var total = new Label
            {
                Name = "LblSum", Dock = DockStyle.Bottom, Height = 28,
                Text = "[جمع] : " + Time.IntToTime(leaves.Sum(p => p.Duration))
            };
            var close = new Button { Name = "BtnClose", Text = "[بازگشت]", Dock = DockStyle.Bottom, Height = 30 };
            close.Click += (_, _) => Close();
            Controls.Add(grid);
            Controls.Add(total);
            Controls.Add(close);
        }
    }
}
