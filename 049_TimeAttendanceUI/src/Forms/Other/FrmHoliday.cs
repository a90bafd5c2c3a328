/*
 * A fixed-size dialog that adds or edits one Holiday record. The first constructor creates a new
 * Holiday and defaults the date box to today. The second takes an existing Holiday and copies its
 * fields into the controls through FillForm. On accept, GetData writes the controls back into that
 * same object, the occasion text is checked, and SaveAsync runs before the dialog closes with OK.
 * Enter moves focus forward, F5 triggers accept and Escape cancels.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Other;

using TimeAttendanceUI.Properties;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Other
{
    public class FrmHoliday : CacheBaseForm
    {
        #region Var

        /// <summary>
        /// The record shown and saved. In edit mode it is the caller's object, so GetData changes
        /// it in place before validation or saving.
        /// </summary>
        private readonly Holiday _cls;

        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        internal PanelEx PanelEx2;
        private TextBox TxtDesc;
        private TextBox TxtMonasebat;
        internal DateBoxFa FarsiDateDate;
        internal LabelX LabelX2;
        internal LabelX LabelX3;
        internal LabelX LabelX4;
        internal PictureBox PictureBox1;
        private CheckBoxX ChbTatili;

        #endregion

        #region Const Var

        /// <summary>
        /// Title text, translated and applied in FrmHoliday_Load.
        /// </summary>
        private string frm_Text = "[افزودن تاریخ]";

        #endregion

        #region Inti

        public FrmHoliday(string contextGuid)
            : base(contextGuid, false)
        {
            InitializeComponent();
            try
            {
                // New records start on the current date, converted to the calendar the application
                // displays.
                FarsiDateDate.Text = LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateTime.Now);
                frm_Text = "[افزودن تاریخ]";
                _cls = new Holiday(ContextGuid);
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        public FrmHoliday(string contextGuid, Holiday holiday, DateTime pDateM)
           : base(contextGuid, false)
        {
            InitializeComponent();
            try
            {
                Text = "ویرایش تاریخ";
                frm_Text = "[ویرایش تاریخ]";
                _cls = holiday;
                // Runs after InitializeComponent because it writes into the controls.
                FillForm();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // base.OnLoad runs first, so the Load handler has already translated the title when a
            // user without access has the dialog closed.
            if (UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationHolidays) return;
            Close();
        }

        #endregion

        #region Function

        private void FillForm()
        {
            try
            {
                FarsiDateDate.Text = Calendar.MiladiToCalture(_cls.DateM);
                TxtDesc.Text = _cls.Description;
                TxtMonasebat.Text = _cls.Monasebat;
                ChbTatili.Checked = _cls.StRasmi;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void GetData()
        {
            try
            {
                // Both text fields are trimmed and then passed through FixString before they are
                // stored.
                _cls.DateM = FarsiDateDate.MiladiDate;
                _cls.Description = PacketParser.Text.FixString(TxtDesc.Text.Trim());
                _cls.Monasebat = PacketParser.Text.FixString(TxtMonasebat.Text.Trim());
                _cls.StRasmi = ChbTatili.Checked;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        #endregion

        #region Event

      

            private CancellationTokenSource _loadDataToken;
        private async void BtnAccept_Click(object sender, System.EventArgs e)
        {
            // The guard keeps a hidden or disabled button from saving when it is reached through
            // F5's PerformClick.
            if (!BtnAccept.Visible || !BtnAccept.Enabled)
                return;
            try
            {
                GetData();
                // An official holiday (StRasmi) needs occasion text. Otherwise the user sees a
                // message, focus moves to the field, and the dialog stays open without saving.
                if (_cls.StRasmi && TxtMonasebat.Text == "")
                {
                    Utility.MessageBoxShow("[لطفا متن مناسبت را وارد کنید ]", ContextGuid);
                    TxtMonasebat.Focus();
                    return;
                }
               

                  // Each accept cancels the token of any earlier save and makes a new one for this
                  // save.
                  _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    CancellationToken token = _loadDataToken.Token;

                await _cls.SaveAsync(token)
                   ;


                // OK is set only after SaveAsync finishes. If the save throws, the exception is
                // logged and the dialog stays open.
                DialogResult = DialogResult.OK;
                Close();
                                    
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void FRMHoliday_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        // Enter moves focus forward through tab-stop controls, including nested
                        // ones, and wraps from the last control to the first.
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        // Going through PerformClick sends F5 through the same guard and
                        // validation as a mouse click.
                        BtnAccept.PerformClick();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        private void FrmHoliday_Load(object sender, EventArgs e)
        {
            try
            {
                // The title is translated at load time, replacing the text the constructor set.
                frm_Text = frm_Text.GetTranslate();
                Text = frm_Text;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Releases the designer container only when disposing is true, then lets the base release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelEx1 = new PanelEx();
            PanelEx2 = new PanelEx();
            ChbTatili = new CheckBoxX();
            PictureBox1 = new PictureBox();
            TxtDesc = new TextBox();
            TxtMonasebat = new TextBox();
            FarsiDateDate = new DateBoxFa();
            LabelX2 = new LabelX();
            LabelX3 = new LabelX();
            LabelX4 = new LabelX();
            BtnCancel = new ButtonX();
            BtnAccept = new ButtonX();
            panelEx1.SuspendLayout();
            PanelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(PanelEx2);
            panelEx1.Controls.Add(BtnCancel);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(351, 261);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // PanelEx2
            // 
            PanelEx2.CanvasColor = SystemColors.Control;
            PanelEx2.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx2.Controls.Add(ChbTatili);
            PanelEx2.Controls.Add(PictureBox1);
            PanelEx2.Controls.Add(TxtDesc);
            PanelEx2.Controls.Add(TxtMonasebat);
            PanelEx2.Controls.Add(FarsiDateDate);
            PanelEx2.Controls.Add(LabelX2);
            PanelEx2.Controls.Add(LabelX3);
            PanelEx2.Controls.Add(LabelX4);
            PanelEx2.DisabledBackColor = Color.Empty;
            PanelEx2.Location = new Point(7, 12);
            PanelEx2.Name = "PanelEx2";
            PanelEx2.Size = new Size(337, 199);
            PanelEx2.Style.Alignment = StringAlignment.Center;
            PanelEx2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx2.Style.Border = eBorderType.SingleLine;
            PanelEx2.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx2.Style.BorderWidth = 3;
            PanelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx2.Style.GradientAngle = 90;
            PanelEx2.TabIndex = 0;
            // 
            // ChbTatili
            // 
            ChbTatili.BackgroundStyle.CornerType = eCornerType.Square;
            ChbTatili.Location = new Point(147, 71);
            ChbTatili.Name = "ChbTatili";
            ChbTatili.Size = new Size(86, 23);
            ChbTatili.Style = eDotNetBarStyle.StyleManagerControlled;
            ChbTatili.TabIndex = 11;
            ChbTatili.Text = "[تعطیلی]";
            // 
            // PictureBox1
            // 
            PictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            PictureBox1.BorderStyle = BorderStyle.FixedSingle;
            PictureBox1.Image = Resources.calendar_today;
            PictureBox1.Location = new Point(287, 10);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(47, 52);
            PictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            PictureBox1.TabIndex = 10;
            PictureBox1.TabStop = false;
            // 
            // TxtDesc
            // 
            TxtDesc.Location = new Point(13, 100);
            TxtDesc.Multiline = true;
            TxtDesc.Name = "TxtDesc";
            TxtDesc.Size = new Size(220, 88);
            TxtDesc.TabIndex = 7;
            // 
            // TxtMonasebat
            // 
            TxtMonasebat.Location = new Point(13, 45);
            TxtMonasebat.Name = "TxtMonasebat";
            TxtMonasebat.Size = new Size(220, 20);
            TxtMonasebat.TabIndex = 5;
            // 
            // FarsiDateDate
            // 
            FarsiDateDate.AllowNull = false;
            FarsiDateDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            FarsiDateDate.BackcolorTooltip = Color.Red;
            FarsiDateDate.Border.CornerType = eCornerType.Square;
            FarsiDateDate.EnterToTab = true;
            FarsiDateDate.EscToClose = true;
            FarsiDateDate.FarsyDateStyle = DateBoxFa.ENFarsyDateStyle.Date;
            FarsiDateDate.FocusBackColor = Color.Yellow;
            FarsiDateDate.FocusFont = new Font("Times New Roman", 12F, FontStyle.Bold);
            FarsiDateDate.FocusForeColor = Color.Blue;
            FarsiDateDate.FocusTextSelect = true;
            FarsiDateDate.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FarsiDateDate.Location = new Point(143, 10);
            FarsiDateDate.MessageEmptyShowDialog = false;
            FarsiDateDate.MessegeEmpty = "";
            FarsiDateDate.MessegeEmptyInFormRight = true;
            FarsiDateDate.MessegeEmptyShowInForm = false;
            FarsiDateDate.MiladiDate = new DateTime(2021, 12, 6, 11, 2, 44, 27);
            FarsiDateDate.Name = "FarsiDateDate";
            FarsiDateDate.RightToLeft = RightToLeft.No;
            FarsiDateDate.Size = new Size(89, 23);
            FarsiDateDate.TabIndex = 1;
            FarsiDateDate.Text = "06/12/2021";
            FarsiDateDate.TextAlign = HorizontalAlignment.Center;
            FarsiDateDate.TootTipDelay = 500;
            // 
            // LabelX2
            // 
            LabelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX2.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LabelX2.Location = new Point(237, 10);
            LabelX2.Name = "LabelX2";
            LabelX2.Size = new Size(31, 23);
            LabelX2.TabIndex = 0;
            LabelX2.Text = "[تاریخ]";
            LabelX2.TextAlignment = StringAlignment.Far;
            // 
            // LabelX3
            // 
            LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX3.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LabelX3.Location = new Point(237, 45);
            LabelX3.Name = "LabelX3";
            LabelX3.Size = new Size(45, 23);
            LabelX3.TabIndex = 4;
            LabelX3.Text = "[مناسبت] :";
            LabelX3.TextAlignment = StringAlignment.Far;
            // 
            // LabelX4
            // 
            LabelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX4.BackgroundStyle.CornerType = eCornerType.Square;
            LabelX4.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            LabelX4.Location = new Point(237, 100);
            LabelX4.Name = "LabelX4";
            LabelX4.Size = new Size(72, 23);
            LabelX4.TabIndex = 6;
            LabelX4.Text = "[شرح]:";
            LabelX4.TextAlignment = StringAlignment.Far;
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            BtnCancel.Image = Resources.stop;
            BtnCancel.ImagePosition = eImagePosition.Top;
            BtnCancel.Location = new Point(7, 216);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(84, 34);
            BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnCancel.TabIndex = 2;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "[لغو] (Esc)";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            BtnAccept.Image = Resources.accept1;
            BtnAccept.ImagePosition = eImagePosition.Top;
            BtnAccept.Location = new Point(101, 216);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(84, 34);
            BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnAccept.TabIndex = 1;
            BtnAccept.Text = "[ذخیره] (F5)";
            BtnAccept.Click += new EventHandler(BtnAccept_Click);
            // 
            // FrmHoliday
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(351, 261);
            Controls.Add(panelEx1);
            MaximizeBox = false;
            MaximumSize = new Size(367, 300);
            MinimizeBox = false;
            MinimumSize = new Size(367, 300);
            Name = "FrmHoliday";
            StartPosition = FormStartPosition.CenterScreen;
            Load += new EventHandler(FrmHoliday_Load);
            KeyDown += new KeyEventHandler(FRMHoliday_KeyDown);
            panelEx1.ResumeLayout(false);
            PanelEx2.ResumeLayout(false);
            PanelEx2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
        }

        #endregion

    }
}
