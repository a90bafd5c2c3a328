using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// The add and edit window of a person lookup row (title and description), as FRMKhST is for
    /// Per_Khedmat: the list windows of the job titles, parts, kinds of employment and places of
    /// service open it through the classes below. Register (F5) saves the row and closes with OK;
    /// Esc cancels; Enter moves to the next field.
    /// </summary>
    public class FrmPersonLookupRow<T, TKey> : CacheBaseForm, IHasContext
        where T : PersonLookupRow<T, TKey> where TKey : struct
    {
        protected readonly T Row;
        private readonly string _caption;
        private CancellationTokenSource _saveToken;
        protected readonly DevComponents.DotNetBar.Controls.TextBoxX TxtType = new DevComponents.DotNetBar.Controls.TextBoxX();
        protected readonly DevComponents.DotNetBar.Controls.TextBoxX TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
        internal readonly DevComponents.DotNetBar.ButtonX BtnRegister = new DevComponents.DotNetBar.ButtonX();
        internal readonly DevComponents.DotNetBar.ButtonX Btncancela = new DevComponents.DotNetBar.ButtonX();

        /// <summary>
        /// Add mode when row is null (a new, unsaved row), else edit mode on the caller's row.
        /// </summary>
        protected FrmPersonLookupRow(string contextGuid, T row, T newRow, string caption)
            : base(contextGuid, false)
        {
            _caption = caption;
            Row = row ?? newRow;
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            ClientSize = new Size(378, 158);
            AddField(caption + " :", TxtType, 15);
            AddField("توضیحات :", TxtDesc, 45);
            BtnRegister.Text = "ثبت(F5)";
            BtnRegister.SetBounds(200, 118, 80, 28);
            BtnRegister.Click += BtnRegister_Click;
            Btncancela.Text = "لغـو(Esc)";
            Btncancela.SetBounds(100, 118, 80, 28);
            Btncancela.TabStop = false;
            Btncancela.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            Controls.Add(BtnRegister);
            Controls.Add(Btncancela);
            KeyDown += Form_KeyDown;
            Text = (row == null ? "افزودن " : "ویرایش ") + caption;
            TxtType.Text = Row.Name;
            TxtDesc.Text = Row.Desc;
        }

        /// <summary>
        /// Puts a labelled text box on the next line; the field turns yellow while it has the focus.
        /// </summary>
        protected void AddField(string label, TextBox box, int top)
        {
            var lbl = new DevComponents.DotNetBar.LabelX { Text = label, TextAlignment = StringAlignment.Far };
            lbl.SetBounds(265, top, 100, 23);
            box.SetBounds(15, top, 245, 21);
            box.Enter += (s, e) => { box.SelectAll(); box.BackColor = Color.Yellow; };
            box.Leave += (s, e) => box.BackColor = Color.White;
            Controls.Add(lbl);
            Controls.Add(box);
        }

        /// <summary>
        /// Copies the fields into the row; FrmWorkT adds its code.
        /// </summary>
        protected virtual void GetData()
        {
            Row.Name = PacketParser.Text.FixString(TxtType.Text.Trim());
            Row.Desc = PacketParser.Text.FixString(TxtDesc.Text.Trim());
        }

        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            if (!BtnRegister.Visible || !BtnRegister.Enabled) return;
            try
            {
                if (TxtType.Text.Trim() == "")
                {
                    Utility.MessageBoxShowError("لطفا " + _caption + " را پر کنید", ContextGuid);
                    TxtType.Focus();
                    return;
                }
                GetData();
                _saveToken?.Cancel();
                _saveToken = new CancellationTokenSource();
                if (!await Row.SaveAsync(_saveToken.Token))
                    return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    e.Handled = true;
                    SelectNextControl(ActiveControl, true, true, true, true);
                    break;
                case Keys.F5:
                    e.Handled = true;
                    BtnRegister.PerformClick();
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                _saveToken?.Cancel();
                _saveToken?.Dispose();
                _saveToken = null;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}

namespace TimeAttendanceUI.Forms.Person.Work
{
    /// <summary>
    /// عنوان شغلی: FrmWorkTMain's add and edit window, with the title's code besides.
    /// </summary>
    public class FrmWorkT : FrmPersonLookupRow<Per_WorkTitle, int>
    {
        private readonly DevComponents.DotNetBar.Controls.TextBoxX TxtCode = new DevComponents.DotNetBar.Controls.TextBoxX();

        public FrmWorkT(string contextGuid, Per_WorkTitle row = null)
            : base(contextGuid, row, new Per_WorkTitle(contextGuid), "عنوان شغلی")
        {
            AddField("کد :", TxtCode, 88);
            TxtCode.Text = Row.Code;
        }

        protected override void GetData()
        {
            base.GetData();
            Row.Code = PacketParser.Text.FixString(TxtCode.Text.Trim());
        }
    }
}

namespace TimeAttendanceUI.Forms.Person.Part
{
    /// <summary>
    /// بخش خدمت: FRMPartMain's add and edit window.
    /// </summary>
    public class FRMPart : FrmPersonLookupRow<Per_Part, short>
    {
        public FRMPart(string contextGuid, Per_Part row = null)
            : base(contextGuid, row, new Per_Part(contextGuid), "بخش خدمت") { }
    }
}

namespace TimeAttendanceUI.Forms.Person.TypeEstekhdam
{
    /// <summary>
    /// نوع استخدام: FRMTypeEmain's add and edit window.
    /// </summary>
    public class FRMTypeE : FrmPersonLookupRow<Per_Typeestekhdam, short>
    {
        public FRMTypeE(string contextGuid, Per_Typeestekhdam row = null)
            : base(contextGuid, row, new Per_Typeestekhdam(contextGuid), "نوع استخدام") { }
    }
}

namespace TimeAttendanceUI.Forms.Person.KhedmatPlace
{
    /// <summary>
    /// محل خدمت: FRMKhedmatPMain's add and edit window.
    /// </summary>
    public class FrmKhedmatP : FrmPersonLookupRow<Per_KhedmatPlace, short>
    {
        public FrmKhedmatP(string contextGuid, Per_KhedmatPlace row = null)
            : base(contextGuid, row, new Per_KhedmatPlace(contextGuid), "محل خدمت") { }
    }
}
