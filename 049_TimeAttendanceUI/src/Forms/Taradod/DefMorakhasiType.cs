/*
 * A dialog for adding or editing a leave kind. Both public constructors funnel into the private
 * one, which builds a single column of controls and copies the kind's name and five flags into
 * them. On accept, those values are written back into the same TypeMorakhasi object, and it is
 * then inserted or updated depending on which constructor was used.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Taradod
{
    /// <summary>
    /// The add and edit window of a leave kind (the leave kinds' list DefMorakhasiTypeMain opens it): its name and what
    /// it counts toward (pay, insurance, additions, deductions, tax). Accept stores the kind and closes with OK; a kind
    /// needs a name.
    /// </summary>
    public class DefMorakhasiType : BaseForm
    {
        /// <summary>
        /// This is the object the caller passed in, or a fresh one for a new kind. Accept writes
        /// the edits into it before storing, so it already holds them when InsertAsync or
        /// UpdateAsync runs.
        /// </summary>
        private readonly TypeMorakhasi _kind;
        /// <summary>
        /// Only the choice of public constructor sets this. It decides between InsertAsync and
        /// UpdateAsync.
        /// </summary>
        private readonly bool _isNew;
        private readonly TextBox TxtName = new() { Name = "TxtName", Width = 250 };
        private readonly CheckBox ChkHoghogh = new() { Name = "ChkHoghogh", Text = "[مشمول حقوق]", AutoSize = true };
        private readonly CheckBox ChkBimeh = new() { Name = "ChkBimeh", Text = "[بیمه]", AutoSize = true };
        private readonly CheckBox ChkEzafat = new() { Name = "ChkEzafat", Text = "[مزایا]", AutoSize = true };
        private readonly CheckBox ChkKosorat = new() { Name = "ChkKosorat", Text = "[کسورات]", AutoSize = true };
        private readonly CheckBox ChkMaliyat = new() { Name = "ChkMaliyat", Text = "[مالیات]", AutoSize = true };
        private readonly Button BtnAccept = new() { Name = "BtnAccept", Text = "[تایید]" };

        /// <summary>
        /// A new kind starts from an empty TypeMorakhasi bound to this context.
        /// </summary>
        public DefMorakhasiType(string contextGuid) : this(contextGuid, new TypeMorakhasi(contextGuid), true)
        {
        }

        public DefMorakhasiType(string contextGuid, TypeMorakhasi kind) : this(contextGuid, kind, false)
        {
        }

        /// <summary>
        /// Both public constructors end here, so layout and filling are the same for new and edited
        /// kinds.
        /// </summary>
        private DefMorakhasiType(string contextGuid, TypeMorakhasi kind, bool isNew) : base(contextGuid)
        {
            _kind = kind;
            _isNew = isNew;
            Text = isNew ? "[نوع مرخصی جدید]" : "[ویرایش نوع مرخصی]";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 240);
            // Top-down flow with no wrapping stacks the controls in one column, in the order they
            // are added below.
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.AddRange(new Control[]
            {
                new Label { Text = "[نام]", AutoSize = true }, TxtName, ChkHoghogh, ChkBimeh, ChkEzafat, ChkKosorat, ChkMaliyat,
                BtnAccept
            });
            Controls.Add(panel);
            // The controls start from the kind's stored values, so a new kind shows whatever a
            // fresh TypeMorakhasi holds.
            TxtName.Text = kind.Name;
            ChkHoghogh.Checked = kind.Hoghogh;
            ChkBimeh.Checked = kind.Bimeh;
            ChkEzafat.Checked = kind.Ezafat;
            ChkKosorat.Checked = kind.Kosorat;
            ChkMaliyat.Checked = kind.Maliyat;
            // Pressing Enter anywhere in the window runs the same handler as clicking accept.
            AcceptButton = BtnAccept;
            BtnAccept.Click += BtnAccept_Click;
        }

        /// <summary>
        /// The handler is async void, so any exception must be caught here or it would escape the
        /// event.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or whitespace-only name stops before anything is written to the kind,
                // and the window stays open.
                if (string.IsNullOrWhiteSpace(TxtName.Text))
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Warning, "[نام نوع مرخصی را وارد کنید]");
                    TxtName.Focus();
                    return;
                }

                _kind.Name = TxtName.Text.Trim();
                _kind.Hoghogh = ChkHoghogh.Checked;
                _kind.Bimeh = ChkBimeh.Checked;
                _kind.Ezafat = ChkEzafat.Checked;
                _kind.Kosorat = ChkKosorat.Checked;
                _kind.Maliyat = ChkMaliyat.Checked;
                // A false result from the store leaves the window open with no message from this
                // method. Only true closes it with OK.
                if (!(_isNew ? await _kind.InsertAsync() : await _kind.UpdateAsync()))
                    return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions from storing are shown to the user and the window stays open.
                Utility.MessageBoxShowError(ex.Message, ContextGuid);
            }
        }
    }
}
