using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    /// <summary>
    /// Splits one day line of a shift in three at two dates inside its range: ClsShiftDet1 runs from the line's start
    /// to the day before the first date, ClsShiftDet2 from the first date to the second, ClsShiftDet3 from the day
    /// after the second date to the line's end. Each part keeps the line's hours, days and description, so FrmShift
    /// can then edit the middle one.
    /// </summary>
    public class FrmShiftSplit : BaseForm
    {
        private readonly ShiftDet _source;
        private readonly MaskedTextBox _txtFrom = new MaskedTextBox { Mask = "0000/00/00", Width = 100 };
        private readonly MaskedTextBox _txtTo = new MaskedTextBox { Mask = "0000/00/00", Width = 100 };

        public ShiftDet ClsShiftDet1 { get; private set; }
        public ShiftDet ClsShiftDet2 { get; private set; }
        public ShiftDet ClsShiftDet3 { get; private set; }

        public FrmShiftSplit(string contextGuid, ShiftDet shiftDet) : base(contextGuid)
        {
            _source = shiftDet;
            Text = "تقسیم بازه شیفت";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            panel.Controls.Add(new Label { AutoSize = true, Text = $"بازه: {shiftDet.DateStartCalture} - {shiftDet.DateFinishCalture}" });
            panel.Controls.Add(new Label { AutoSize = true, Text = "بازه میانی از تاریخ / تا تاریخ" });
            var dates = new FlowLayoutPanel { Size = new Size(230, 30) };
            dates.Controls.Add(_txtFrom);
            dates.Controls.Add(_txtTo);
            panel.Controls.Add(dates);
            var btnAccept = new Button { Text = "تایید", AutoSize = true };
            var btnCancel = new Button { Text = "انصراف", AutoSize = true, DialogResult = DialogResult.Cancel };
            btnAccept.Click += BtnAccept_Click;
            var buttons = new FlowLayoutPanel { Size = new Size(230, 36) };
            buttons.Controls.Add(btnAccept);
            buttons.Controls.Add(btnCancel);
            panel.Controls.Add(buttons);
            Controls.Add(panel);
            ClientSize = panel.PreferredSize + new System.Drawing.Size(12, 12);
            AcceptButton = btnAccept;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The three parts of the line split at from and to (the middle part is from..to); false, with no parts, when
        /// the dates are not strictly inside the line's range in that order.
        /// </summary>
        public async Task<bool> SplitAsync(DateTime from, DateTime to)
        {
            if (from.Date <= _source.DateStartM.Date || to.Date < from.Date || to.Date >= _source.DateFinishM.Date)
                return false;
            ClsShiftDet1 = await ShiftDet.Clone_ShiftDetAysnc(ContextGuid, _source);
            ClsShiftDet2 = await ShiftDet.Clone_ShiftDetAysnc(ContextGuid, _source);
            ClsShiftDet3 = await ShiftDet.Clone_ShiftDetAysnc(ContextGuid, _source);
            ClsShiftDet1.DateFinishM = from.Date.AddSeconds(-1);
            ClsShiftDet2.DateStartM = from.Date;
            ClsShiftDet2.DateFinishM = to.Date.AddDays(1).AddSeconds(-1);
            ClsShiftDet3.DateStartM = to.Date.AddDays(1);
            return true;
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                if (!await SplitAsync(Utilities.CalendarToMiladi(_txtFrom.Text), Utilities.CalendarToMiladi(_txtTo.Text)))
                {
                    Utility.MessageBoxShowError("[تاریخ ها باید درون بازه شیفت باشند]", ContextGuid);
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
