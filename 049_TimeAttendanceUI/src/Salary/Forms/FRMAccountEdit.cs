/*
 * Shows one salary detail entry in a small dialog: its name read-only, plus its amount and
 * description for editing. The constructor fills the boxes from the entry. Accepting sets
 * DialogResult.OK and closes the form. The caller then reads the edited values through
 * AccountChange and DescChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL.Dal.Salary;
using PacketParser.Entities;
using TimeAttendanceUI.Properties;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using System.Globalization;

namespace TimeAttendanceUI.Salary.Forms
{
    public class FrmAccountEdit : FormExtention
    {
        private readonly FishDetJson _fishDet;

        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private TextBoxX TXTTitle;
        private LabelX labelX2;
        private TextBoxFa TXTAccount;
        private LabelX labelX1;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private TextBoxX TxtDesc;
        private LabelX labelX3;

        /// <summary>
        /// Parses the box text each time it is read, so callers get the amount as it stands when
        /// they ask, normally after the dialog returns OK.
        /// </summary>
        public decimal AccountChange => TXTAccount.Text.ParseToDecimal();

        public string DescChange => TxtDesc.Text;

        private string Frm_Text = "[ویرایش مبلغ]";

        public FrmAccountEdit(string contextGuid, FishDetJson pdet) : base(contextGuid, true, true)
        {
            InitializeComponent();
            _fishDet = pdet;
            FillForm();
            Frm_Text = "[ویرایش مبلغ]";
        }

        private void FillForm()
        {
            TXTTitle.Text = _fishDet.Name;
            // Invariant culture keeps a period as the decimal separator whatever the user's
            // locale, so 1500.5 is shown as "1500.5".
            TXTAccount.Text = _fishDet.TmpValue.ToString(CultureInfo.InvariantCulture);
            TxtDesc.Text = _fishDet.Description;
            objsCanEmpty.Add(TxtDesc);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The same handler is also attached to the button's Click in InitializeComponent, so
            // it can be reached by more than one route.
            OK_Click += BtnAccept_Click;
            BtnCancel.Click += BtnCancel_Click;
        }

        #region Events

        private void BtnAccept_Click(object sender, EventArgs e)
        {
            // Ignores the request while the accept button is hidden or disabled, which covers the
            // OK_Click route that does not go through the button.
            if (!BtnAccept.Visible || !BtnAccept.Enabled)
                return;

            try
            {
                DialogResult = DialogResult.OK;
                ResetControlChanged();
                this.Close();
            }
            catch (Exception ex1)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex1);
            }
        }

        private void FrmAccountEdit_Load(object sender, EventArgs e)
        {
            try
            {
                // Replaces the designer caption with the translated edit title when the form
                // loads.
                Frm_Text = Frm_Text.GetTranslate();
                this.Text = Frm_Text;
            }
            catch (Exception ex1)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex1);
            }
        }

        #endregion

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
            this.panelEx1 = new PanelEx();
            this.TxtDesc = new TextBoxX();
            this.labelX3 = new LabelX();
            this.BtnCancel = new ButtonX();
            this.BtnAccept = new ButtonX();
            this.TXTAccount = new TextBoxFa();
            this.labelX1 = new LabelX();
            this.TXTTitle = new TextBoxX();
            this.labelX2 = new LabelX();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.TxtDesc);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.TXTAccount);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.TXTTitle);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(293, 174);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // TxtDesc
            // 
            this.TxtDesc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = eCornerType.Square;
            this.TxtDesc.Location = new Point(14, 67);
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.Size = new Size(218, 33);
            this.TxtDesc.TabIndex = 5;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX3.Location = new Point(237, 66);
            this.labelX3.Margin = new Padding(3, 2, 3, 2);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new Size(44, 19);
            this.labelX3.TabIndex = 4;
            this.labelX3.Text = "[شرح]:";
            this.labelX3.TextAlignment = StringAlignment.Far;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            this.BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = Resources.stop;
            this.BtnCancel.ImagePosition = eImagePosition.Right;
            this.BtnCancel.Location = new Point(14, 110);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = RightToLeft.Yes;
            this.BtnCancel.Size = new Size(103, 34);
            this.BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 7;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            this.BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = Resources.accept1;
            this.BtnAccept.ImagePosition = eImagePosition.Right;
            this.BtnAccept.Location = new Point(129, 110);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = RightToLeft.Yes;
            this.BtnAccept.Size = new Size(103, 34);
            this.BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 6;
            this.BtnAccept.Text = "[ذخیره]  (F5)";
            this.BtnAccept.Click += new EventHandler(this.BtnAccept_Click);
            // 
            // TXTAccount
            // 
            this.TXTAccount.AllowEmpty = true;
            this.TXTAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTAccount.BackColorTextBoxWhenFocus = Color.Yellow;
            this.TXTAccount.BackColorTextBoxWhenLostFocus = Color.White;
            this.TXTAccount.BackcolorTooltip = Color.Red;
            this.TXTAccount.CurrencyFormat = "";
            this.TXTAccount.ForeColorTooltip = Color.Black;
            this.TXTAccount.GetColoresFromSettingDLL = true;
            this.TXTAccount.HandleKeydown = true;
            this.TXTAccount.Location = new Point(14, 39);
            this.TXTAccount.MaxLength = 19;
            this.TXTAccount.Name = "TXTAccount";
            this.TXTAccount.SendShiftTabAfterDown = true;
            this.TXTAccount.SendShiftTabAfterEnter = true;
            this.TXTAccount.SendTabAfterEnter = true;
            this.TXTAccount.SendTabAfterUP = true;
            this.TXTAccount.ShowHorofi = TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTAccount.ShowToolTipText = true;
            this.TXTAccount.Size = new Size(218, 21);
            this.TXTAccount.TabIndex = 3;
            this.TXTAccount.Text = "0";
            this.TXTAccount.ToolTipPostFix = "";
            this.TXTAccount.TootTipDelay = 1000;
            this.TXTAccount.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelX1
            // 
            this.labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX1.Location = new Point(237, 39);
            this.labelX1.Margin = new Padding(3, 2, 3, 2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new Size(53, 19);
            this.labelX1.TabIndex = 2;
            this.labelX1.Text = "[مبلغ] :";
            this.labelX1.TextAlignment = StringAlignment.Far;
            // 
            // TXTTitle
            // 
            this.TXTTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTTitle.Border.Class = "TextBoxBorder";
            this.TXTTitle.Border.CornerType = eCornerType.Square;
            this.TXTTitle.Enabled = false;
            this.TXTTitle.Location = new Point(14, 12);
            this.TXTTitle.Name = "TXTTitle";
            this.TXTTitle.Size = new Size(218, 21);
            this.TXTTitle.TabIndex = 1;
            this.TXTTitle.TabStop = false;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            this.labelX2.Location = new Point(237, 12);
            this.labelX2.Margin = new Padding(3, 2, 3, 2);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new Size(53, 19);
            this.labelX2.TabIndex = 0;
            this.labelX2.Text = "[عنوان]:";
            this.labelX2.TextAlignment = StringAlignment.Far;
            // 
            // FrmAccountEdit
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(293, 174);
            this.Controls.Add(this.panelEx1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAccountEdit";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[افزودن مزایا و کسورات]*";
            this.Load += new EventHandler(this.FrmAccountEdit_Load);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
