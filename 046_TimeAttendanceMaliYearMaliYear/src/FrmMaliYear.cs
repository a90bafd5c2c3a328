/*
 * Edits one fiscal year's title and database name in a small fixed dialog. The constructor gets
 * the year from ClsMaliYear and fills both boxes. OK trims the two boxes back into that same
 * object, calls Save and closes with DialogResult OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Database;
using TimeAttendanceDAL.Utility;

namespace TimeAttendance.MaliYear.MaliYear
{
    /// <summary>
    /// A fiscal year's title and database: a new year (no number) or the saved year of that number. OK saves it to
    /// the year list (ClsMaliYear).
    /// </summary>
    public class FrmMaliYear : BaseForm
    {
        private readonly ClsMaliYear _year;

        private TextBox TxtTitle;
        private TextBox TxtDbName;
        private DevComponents.DotNetBar.ButtonX BtnOk;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private Label LblTitle;
        private Label LblDbName;

        public FrmMaliYear(string contextGuid) : this(contextGuid, 0)
        {
        }

        public FrmMaliYear(string contextGuid, int id) : base(contextGuid)
        {
            // Zero, which the one-argument constructor passes, builds a new empty year; any other
            // id goes to ClsMaliYear(id).
            _year = id == 0 ? new ClsMaliYear() : new ClsMaliYear(id);
            InitializeComponent();
            TxtTitle.Text = _year.Title;
            TxtDbName.Text = _year.DbName;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Both boxes must hold more than whitespace; otherwise nothing is saved and the
                // dialog stays open.
                if (string.IsNullOrWhiteSpace(TxtTitle.Text) || string.IsNullOrWhiteSpace(TxtDbName.Text))
                {
                    Utility.MessageBoxShowError("[عنوان و نام بانک اطلاعاتی را وارد کنید]", ContextGuid);
                    return;
                }

                _year.Title = TxtTitle.Text.Trim();
                _year.DbName = TxtDbName.Text.Trim();
                _year.Save();
                // Reached only when Save returns without throwing; a failure is logged and shown,
                // and the dialog stays open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                Utility.MessageBoxShowError(ex.Message, ContextGuid);
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            TxtTitle = new TextBox();
            TxtDbName = new TextBox();
            BtnOk = new DevComponents.DotNetBar.ButtonX();
            BtnCancel = new DevComponents.DotNetBar.ButtonX();
            LblTitle = new Label();
            LblDbName = new Label();
            SuspendLayout();
            LblTitle.Location = new Point(220, 20);
            LblTitle.Size = new Size(110, 21);
            LblTitle.Text = "[Onvan]";
            TxtTitle.Location = new Point(20, 20);
            TxtTitle.Name = "TxtTitle";
            TxtTitle.Size = new Size(190, 21);
            TxtTitle.TabIndex = 0;
            LblDbName.Location = new Point(220, 55);
            LblDbName.Size = new Size(110, 21);
            LblDbName.Text = "[DatabaseName]";
            TxtDbName.Location = new Point(20, 55);
            TxtDbName.Name = "TxtDbName";
            TxtDbName.RightToLeft = RightToLeft.No;
            TxtDbName.Size = new Size(190, 21);
            TxtDbName.TabIndex = 1;
            BtnOk.Location = new Point(115, 95);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new Size(95, 30);
            BtnOk.TabIndex = 2;
            BtnOk.Text = "[ثبت]";
            BtnOk.Click += BtnOk_Click;
            BtnCancel.Location = new Point(20, 95);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(90, 30);
            BtnCancel.TabIndex = 3;
            BtnCancel.Text = "[انصراف]";
            BtnCancel.Click += BtnCancel_Click;
            AcceptButton = BtnOk;
            CancelButton = BtnCancel;
            ClientSize = new Size(340, 140);
            Controls.AddRange(new Control[] { LblTitle, TxtTitle, LblDbName, TxtDbName, BtnOk, BtnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmMaliYear";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[CreateSaleKari]";
            ResumeLayout(false);
        }
    }
}
