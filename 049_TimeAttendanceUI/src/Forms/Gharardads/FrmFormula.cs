using System;
using System.Drawing;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// A formula line of a contract (written for this build from the contract window's calls, no part held it): its
    /// name, whether it adds to or takes from the pay, its formula and description; OK (F5) closes with the line in
    /// GharardadDet (HesabId -1, the formula lines' account), a new one or the edited one it was opened with.
    /// </summary>
    public class FrmFormula : FormCustom.FormExtention
    {
        private readonly GharardadDetNew _line;
        private readonly TextBox _txtName = new TextBox(), _txtFormula = new TextBox(), _txtDesc = new TextBox();
        private readonly ComboBox _cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly Button BtnAccept = new Button { Text = "[ثبت] (F5)" };

        public GharardadDetNew GharardadDet { get; private set; }

        public FrmFormula(string contextGuid, GharardadNew gharardad, GharardadDetNew line = null) : base(contextGuid)
        {
            _line = line;
            Text = "[فرمول]";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new Size(420, 190);
            StartPosition = FormStartPosition.CenterParent;
            _cmbType.Items.AddRange(new object[] { "[مزایا]", "[کسورات]" });
            AddRow(0, "[نام]:", _txtName);
            AddRow(1, "[نوع]:", _cmbType);
            AddRow(2, "[فرمول]:", _txtFormula);
            AddRow(3, "[توضیحات]:", _txtDesc);
            BtnAccept.SetBounds(12, 130, 100, 28);
            BtnAccept.Click += (s, e) => Accept();
            Controls.Add(BtnAccept);
            OK_Click += (s, e) => Accept();
            Cancel_Click += BtnCancel_Click;
            _txtName.Text = line?.Name ?? "";
            _txtFormula.Text = line?.Formula ?? "";
            _txtDesc.Text = line?.Desc ?? "";
            _cmbType.SelectedIndex = line != null && line.TypeAccount != 1 ? 1 : 0;
        }

        private void AddRow(int row, string caption, Control input)
        {
            Controls.Add(new Label { Text = caption, Bounds = new Rectangle(310, 12 + row * 28, 100, 22) });
            input.SetBounds(12, 12 + row * 28, 290, 22);
            Controls.Add(input);
        }

        /// <summary>A line needs a name and a formula.</summary>
        private void Accept()
        {
            if (_txtName.Text.Trim() == "" || _txtFormula.Text.Trim() == "")
            {
                TimeAttendanceDAL.Utility.Utility.MessageBoxShowError("[نام و فرمول را وارد کنید]", ContextGuid);
                return;
            }
            short type = (short)(_cmbType.SelectedIndex == 0 ? 1 : 2);
            GharardadDet = _line == null
                ? new GharardadDetNew(ContextGuid, type, 0, _txtFormula.Text, _txtName.Text, _txtDesc.Text) { HesabId = -1 }
                : new GharardadDetNew(ContextGuid, _line) { TypeAccount = type, Formula = _txtFormula.Text, Name = _txtName.Text, Desc = _txtDesc.Text };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
