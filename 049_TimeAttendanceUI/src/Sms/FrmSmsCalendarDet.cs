/*
 * A dialog that adds or edits one day of the no-SMS calendar on the SmsCalendar it is given, a new
 * one for an add. Date and description are filled in the constructor. The group list is fetched in
 * Load, and only then is the item's group selected. Save writes the three fields into the item and
 * closes with OK only when SaveAsync reports success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Sms;

namespace TimeAttendanceUI.Sms
{
    /// <summary>
    /// Adds or edits one day of the SMS calendar (FrmSmsCalendarList's add and edit buttons): the person group, the
    /// date on which no SMS is sent to it, and the reason. OK once saved.
    /// </summary>
    public class FrmSmsCalendarDet : BaseForm
    {
        private readonly SmsCalendar _item;
        /// <summary>
        /// Bound by Id, so SelectedValue is a group id and can be matched against the item's
        /// GroupId.
        /// </summary>
        private readonly ComboBox CmbGroup = new ComboBox { Name = "CmbGroup", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", ValueMember = "Id", Dock = DockStyle.Top };
        private readonly DateBoxFa TxtDate = new DateBoxFa { Name = "TxtDate", Dock = DockStyle.Top };
        private readonly TextBox TxtDescription = new TextBox { Name = "TxtDescription", Multiline = true, Height = 60, Dock = DockStyle.Top };
        private readonly Button BtnSave = new Button { Name = "BtnSave", Text = "ثبت", Dock = DockStyle.Bottom };

        public FrmSmsCalendarDet(string contextGuid) : this(contextGuid, new SmsCalendar(contextGuid))
        {
        }

        public FrmSmsCalendarDet(string contextGuid, SmsCalendar item) : base(contextGuid)
        {
            _item = item;
            Text = "تقویم عدم ارسال پیامک";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 200);
            // Controls docked to the top stack with the last one added at the very top, so they
            // are added bottom-up. On screen the order is group label, group, date label, date,
            // reason label, reason, with Save docked at the bottom.
            Controls.Add(TxtDescription);
            Controls.Add(new Label { Text = "علت عدم ارسال پیام", Dock = DockStyle.Top });
            Controls.Add(TxtDate);
            Controls.Add(new Label { Text = "تاریخ عدم ارسال پیام", Dock = DockStyle.Top });
            Controls.Add(CmbGroup);
            Controls.Add(new Label { Text = "گروه", Dock = DockStyle.Top });
            Controls.Add(BtnSave);
            // These fields can be filled at once; the group must wait until Load has the list.
            TxtDate.MiladiDate = item.DateM;
            TxtDescription.Text = item.Description;
            BtnSave.Click += BtnSave_Click;
            Load += FrmSmsCalendarDet_Load;
        }

        private async void FrmSmsCalendarDet_Load(object sender, EventArgs e)
        {
            try
            {
                // The false argument is passed through to PersonGroup.SelectAllAsync, which
                // chooses the groups offered.
                CmbGroup.DataSource = await PersonGroup.SelectAllAsync(ContextGuid, false, default);
                // If no group has the item's id, for example on a new item, nothing is selected
                // and Save asks for a group.
                CmbGroup.SelectedValue = _item.GroupId;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // A null value means no group is picked, and also covers a group list that failed
                // to load.
                if (CmbGroup.SelectedValue == null)
                {
                    MessageBox.Show(this, "لطفا گروه را انتخاب کنید.");
                    return;
                }
                // An id outside the short range makes Convert.ToInt16 throw, and the catch below
                // only logs it.
                _item.GroupId = Convert.ToInt16(CmbGroup.SelectedValue);
                // Only the day is stored; any time part is dropped.
                _item.DateM = TxtDate.MiladiDate.Date;
                _item.Description = TxtDescription.Text;
                // On a false result the dialog stays open without a message.
                if (await _item.SaveAsync())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
