/*
 * Edits one GharardadDetNew line in a dialog. The constructor copies the line's type, name,
 * amount, description and decrease flag into the controls, and the type and name cannot be
 * changed. On accept, only the amount, decrease flag and description are written back into the
 * held object, then the dialog returns OK and closes. Caption texts are translated on Load, and
 * exceptions from accept or load are logged rather than shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Gharardads
{
	public class FrmGharardadDet : FormCustom.FormExtention
	{
		private readonly GharardadDetNew _gharardadDet;

		private IContainer components;
		private PanelEx panelEx1;
		private TextBoxX TXTTitle;
		private LabelX labelX2;
		private LabelX labelX4;
		private LabelX labelX3;
		private TextBoxFa TXTAccount;
		private LabelX lblPrice;
		internal ComboBoxEx CMBType;
		private TextBoxX TXTDescription;
		private LabelX labelX5;
		private ButtonX BtnCancel;
		private ButtonX BtnAccept;
		private ComboItem comboItem1;
		private ComboItem comboItem2;
		private LabelX labelX6;
		private ComboItem comboItem3;
		private NumericUpDown numHesabdariCode;
		private NumericUpDown NumCodeTafsil;
		private CheckBoxX ChBxIsDecreese;

		private string frm_Text = "[ویرایش حساب در قرارداد خاص]";

		public FrmGharardadDet(string contextGuid, GharardadDetNew pGharardadDet)
			: base(contextGuid, true, true)
		{
			InitializeComponent();

			this._gharardadDet = pGharardadDet;

			Text = "ویرایش حساب در قرارداد خاص";
			this.frm_Text = "[ویرایش حساب در قرارداد خاص]";

			// LoadData runs before FillForm, so the controls are locked and registered before any
			// values are shown.
			LoadData();

			FillForm();
		}

		public void FillForm()
		{
			// TypeAccount is 1-based against the three combo items, so 2 selects index 1. Values
			// below 1 leave the combo unselected.
			if (_gharardadDet.TypeAccount >= 1)
			{
				CMBType.SelectedIndex = _gharardadDet.TypeAccount - 1;
			}
			TXTTitle.Text = _gharardadDet.Name;
			TXTAccount.Text = _gharardadDet.nValue.ToString("N0");
			TXTDescription.Text = _gharardadDet.Desc;
			ChBxIsDecreese.Checked = _gharardadDet.IsDecrease;
		}

		private void LoadData()
		{
			CMBType.Enabled = false;
			TXTTitle.Enabled = false;
			// For HesabId 5 or 6 the amount stays read-only, though its current value is still
			// saved on accept.
			if (_gharardadDet.HesabId == 5
			    || _gharardadDet.HesabId == 6)
			{
				TXTAccount.Enabled = false;
			}
			// These controls are added to the base form's objsCanEmpty collection.
			objsCanEmpty.Add(numHesabdariCode);
			objsCanEmpty.Add(NumCodeTafsil);
			objsCanEmpty.Add(TXTTitle);
			objsCanEmpty.Add(CMBType);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			OK_Click += new CrmEventHandler(BtnAccept_Click);
			BtnCancel.Click += base.BtnCancel_Click;
		}

		private void BtnAccept_Click(object sender, EventArgs e)
		{
			// This handler is attached both to BtnAccept.Click and to OK_Click, so it returns
			// early unless the button is visible and enabled.
			if (!this.BtnAccept.Visible || !this.BtnAccept.Enabled) return;
			try
			{
				_gharardadDet.nValue = TXTAccount.Text.ParseToDecimal(decimal.Zero, 0);
				_gharardadDet.IsDecrease = ChBxIsDecreese.Checked;
				_gharardadDet.Desc = TXTDescription.Text;
				DialogResult = DialogResult.OK;
				ResetControlChanged();
				Close();
			}
			catch (Exception cch)
			{
                // When an error is logged, the dialog stays open and DialogResult is left
                // unchanged.
                WebErrorLog.ErrorLogInstance.StartLog(cch);
			}
		}

		private void FrmGharardadDet_Load(object sender, EventArgs e)
		{
			try
			{
				this.frm_Text = this.frm_Text.GetTranslate();
				comboItem1.Text = "[حقوق و مزایا]".GetTranslate();
				comboItem2.Text = "[کسورات]".GetTranslate();
				comboItem3.Text = "[ســـایــر]".GetTranslate();
			}
			catch (Exception exception)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exception);
			}
		}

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
			this.ChBxIsDecreese = new CheckBoxX();
			this.NumCodeTafsil = new NumericUpDown();
			this.numHesabdariCode = new NumericUpDown();
			this.labelX6 = new LabelX();
			this.BtnCancel = new ButtonX();
			this.BtnAccept = new ButtonX();
			this.TXTDescription = new TextBoxX();
			this.labelX5 = new LabelX();
			this.CMBType = new ComboBoxEx();
			this.comboItem1 = new ComboItem();
			this.comboItem2 = new ComboItem();
			this.comboItem3 = new ComboItem();
			this.labelX4 = new LabelX();
			this.labelX3 = new LabelX();
			this.TXTAccount = new TextBoxFa();
			this.lblPrice = new LabelX();
			this.TXTTitle = new TextBoxX();
			this.labelX2 = new LabelX();
			this.panelEx1.SuspendLayout();
			((ISupportInitialize)this.NumCodeTafsil).BeginInit();
			((ISupportInitialize)this.numHesabdariCode).BeginInit();
			this.SuspendLayout();
			// 
			// panelEx1
			// 
			this.panelEx1.CanvasColor = SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			this.panelEx1.Controls.Add(this.ChBxIsDecreese);
			this.panelEx1.Controls.Add(this.NumCodeTafsil);
			this.panelEx1.Controls.Add(this.numHesabdariCode);
			this.panelEx1.Controls.Add(this.labelX6);
			this.panelEx1.Controls.Add(this.BtnCancel);
			this.panelEx1.Controls.Add(this.BtnAccept);
			this.panelEx1.Controls.Add(this.TXTDescription);
			this.panelEx1.Controls.Add(this.labelX5);
			this.panelEx1.Controls.Add(this.CMBType);
			this.panelEx1.Controls.Add(this.labelX4);
			this.panelEx1.Controls.Add(this.labelX3);
			this.panelEx1.Controls.Add(this.TXTAccount);
			this.panelEx1.Controls.Add(this.lblPrice);
			this.panelEx1.Controls.Add(this.TXTTitle);
			this.panelEx1.Controls.Add(this.labelX2);
			this.panelEx1.Dock = DockStyle.Fill;
			this.panelEx1.Location = new Point(0, 0);
			this.panelEx1.Margin = new System.Windows.Forms.Padding(0);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Size = new Size(404, 281);
			this.panelEx1.Style.Alignment = StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.Border = eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.panelEx1.Style.GradientAngle = 90;
			this.panelEx1.TabIndex = 0;
			// 
			// ChBxIsDecreese
			// 
			this.ChBxIsDecreese.BackgroundStyle.Class = "";
			this.ChBxIsDecreese.BackgroundStyle.CornerType = eCornerType.Square;
			this.ChBxIsDecreese.Location = new Point(14, 116);
			this.ChBxIsDecreese.Name = "ChBxIsDecreese";
			this.ChBxIsDecreese.Size = new Size(298, 23);
			this.ChBxIsDecreese.Style = eDotNetBarStyle.StyleManagerControlled;
			this.ChBxIsDecreese.TabIndex = 10;
			this.ChBxIsDecreese.Text = "[محاسبه بر اساس روزهای کاری]";
			// 
			// NumCodeTafsil
			// 
			this.NumCodeTafsil.Location = new Point(14, 8);
			this.NumCodeTafsil.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
			this.NumCodeTafsil.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.NumCodeTafsil.Name = "NumCodeTafsil";
			this.NumCodeTafsil.Size = new Size(114, 21);
			this.NumCodeTafsil.TabIndex = 3;
			this.NumCodeTafsil.TextAlign = HorizontalAlignment.Center;
			this.NumCodeTafsil.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.NumCodeTafsil.Visible = false;
			// 
			// numHesabdariCode
			// 
			this.numHesabdariCode.Location = new Point(206, 8);
			this.numHesabdariCode.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
			this.numHesabdariCode.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHesabdariCode.Name = "numHesabdariCode";
			this.numHesabdariCode.Size = new Size(106, 21);
			this.numHesabdariCode.TabIndex = 1;
			this.numHesabdariCode.TextAlign = HorizontalAlignment.Center;
			this.numHesabdariCode.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHesabdariCode.Visible = false;
			// 
			// labelX6
			// 
			this.labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX6.BackgroundStyle.Class = "";
			this.labelX6.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX6.Location = new Point(134, 9);
			this.labelX6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX6.Name = "labelX6";
			this.labelX6.Size = new Size(60, 19);
			this.labelX6.TabIndex = 2;
			this.labelX6.Text = "[کد تفصیلی] :";
			this.labelX6.TextAlignment = StringAlignment.Far;
			this.labelX6.Visible = false;
			// 
			// BtnCancel
			// 
			this.BtnCancel.AccessibleRole = AccessibleRole.PushButton;
			this.BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
			this.BtnCancel.DialogResult = DialogResult.Cancel;
			this.BtnCancel.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.BtnCancel.ForeColor = Color.Black;
			this.BtnCancel.Image = Resources.stop;
			this.BtnCancel.ImagePosition = eImagePosition.Right;
			this.BtnCancel.Location = new Point(14, 244);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.RightToLeft = RightToLeft.Yes;
			this.BtnCancel.Size = new Size(117, 34);
			this.BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
			this.BtnCancel.TabIndex = 16;
			this.BtnCancel.TabStop = false;
			this.BtnCancel.Text = "[لغو] (Esc)";
			// 
			// BtnAccept
			// 
			this.BtnAccept.AccessibleRole = AccessibleRole.PushButton;
			this.BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
			this.BtnAccept.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.BtnAccept.ForeColor = Color.Black;
			this.BtnAccept.Image = Resources.accept1;
			this.BtnAccept.ImagePosition = eImagePosition.Right;
			this.BtnAccept.Location = new Point(137, 244);
			this.BtnAccept.Name = "BtnAccept";
			this.BtnAccept.RightToLeft = RightToLeft.Yes;
			this.BtnAccept.Shortcuts.Add(eShortcut.F5);
			this.BtnAccept.Size = new Size(111, 34);
			this.BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
			this.BtnAccept.TabIndex = 15;
			this.BtnAccept.Text = "[ذخیره](F5)";
			this.BtnAccept.Click += new EventHandler(this.BtnAccept_Click);
			// 
			// TXTDescription
			// 
			this.TXTDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.TXTDescription.Border.Class = "TextBoxBorder";
			this.TXTDescription.Border.CornerType = eCornerType.Square;
			this.TXTDescription.Location = new Point(14, 145);
			this.TXTDescription.Multiline = true;
			this.TXTDescription.Name = "TXTDescription";
			this.TXTDescription.Size = new Size(298, 93);
			this.TXTDescription.TabIndex = 12;
			// 
			// labelX5
			// 
			this.labelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX5.BackgroundStyle.Class = "";
			this.labelX5.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX5.Location = new Point(320, 145);
			this.labelX5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX5.Name = "labelX5";
			this.labelX5.Size = new Size(80, 19);
			this.labelX5.TabIndex = 11;
			this.labelX5.Text = "[شرح] :";
			this.labelX5.TextAlignment = StringAlignment.Far;
			// 
			// CMBType
			// 
			this.CMBType.DisplayMember = "name";
			this.CMBType.DrawMode = DrawMode.OwnerDrawFixed;
			this.CMBType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CMBType.Enabled = false;
			this.CMBType.FormattingEnabled = true;
			this.CMBType.ItemHeight = 15;
			this.CMBType.Items.AddRange(new object[] { this.comboItem1, this.comboItem2, this.comboItem3 });
			this.CMBType.Location = new Point(14, 62);
			this.CMBType.Name = "CMBType";
			this.CMBType.Size = new Size(298, 21);
			this.CMBType.Style = eDotNetBarStyle.StyleManagerControlled;
			this.CMBType.TabIndex = 7;
			this.CMBType.TabStop = false;
			this.CMBType.ValueMember = "id";
			// 
			// comboItem1
			// 
			this.comboItem1.FontSize = 12f;
			this.comboItem1.FontStyle = FontStyle.Bold;
			this.comboItem1.Text = "[حقوق و مزایا]";
			this.comboItem1.TextAlignment = StringAlignment.Far;
			// 
			// comboItem2
			// 
			this.comboItem2.FontSize = 12f;
			this.comboItem2.FontStyle = FontStyle.Bold;
			this.comboItem2.Text = "[کسورات]";
			this.comboItem2.TextAlignment = StringAlignment.Far;
			// 
			// comboItem3
			// 
			this.comboItem3.FontSize = 12f;
			this.comboItem3.FontStyle = FontStyle.Bold;
			this.comboItem3.Text = "[ســـایــر]";
			this.comboItem3.TextAlignment = StringAlignment.Far;
			// 
			// labelX4
			// 
			this.labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX4.Location = new Point(320, 62);
			this.labelX4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX4.Name = "labelX4";
			this.labelX4.Size = new Size(80, 19);
			this.labelX4.TabIndex = 6;
			this.labelX4.Text = "[نوع] :";
			this.labelX4.TextAlignment = StringAlignment.Far;
			// 
			// labelX3
			// 
			this.labelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX3.Location = new Point(318, 9);
			this.labelX3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new Size(80, 19);
			this.labelX3.TabIndex = 0;
			this.labelX3.Text = "[کد معین] :";
			this.labelX3.TextAlignment = StringAlignment.Far;
			this.labelX3.Visible = false;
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
			this.TXTAccount.Location = new Point(14, 89);
			this.TXTAccount.MaxLength = 19;
			this.TXTAccount.Name = "TXTAccount";
			this.TXTAccount.SendShiftTabAfterDown = true;
			this.TXTAccount.SendShiftTabAfterEnter = true;
			this.TXTAccount.SendTabAfterEnter = true;
			this.TXTAccount.SendTabAfterUP = true;
			this.TXTAccount.ShowHorofi = TextBoxFa.ENShowHorofi.ToolTip;
			this.TXTAccount.ShowToolTipText = true;
			this.TXTAccount.Size = new Size(298, 21);
			this.TXTAccount.TabIndex = 9;
			this.TXTAccount.Text = "0";
			this.TXTAccount.ToolTipPostFix = "";
			this.TXTAccount.TootTipDelay = 1000;
			// 
			// lblPrice
			// 
			this.lblPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lblPrice.BackgroundStyle.Class = "";
			this.lblPrice.BackgroundStyle.CornerType = eCornerType.Square;
			this.lblPrice.Location = new Point(320, 89);
			this.lblPrice.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.lblPrice.Name = "lblPrice";
			this.lblPrice.Size = new Size(80, 19);
			this.lblPrice.TabIndex = 8;
			this.lblPrice.Text = "[مبلغ]:";
			this.lblPrice.TextAlignment = StringAlignment.Far;
			// 
			// TXTTitle
			// 
			this.TXTTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.TXTTitle.Border.Class = "TextBoxBorder";
			this.TXTTitle.Border.CornerType = eCornerType.Square;
			this.TXTTitle.Enabled = false;
			this.TXTTitle.Location = new Point(14, 35);
			this.TXTTitle.Name = "TXTTitle";
			this.TXTTitle.Size = new Size(298, 21);
			this.TXTTitle.TabIndex = 5;
			// 
			// labelX2
			// 
			this.labelX2.BackgroundStyle.Class = "";
			this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX2.Location = new Point(320, 37);
			this.labelX2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new Size(80, 19);
			this.labelX2.TabIndex = 4;
			this.labelX2.Text = "[نام حساب]:";
			this.labelX2.TextAlignment = StringAlignment.Far;
			// 
			// FrmGharardadDet
			// 
			this.AutoScaleDimensions = new SizeF(7f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new Size(404, 303);
			this.Controls.Add(this.panelEx1);
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(420, 342);
			this.Name = "FrmGharardadDet";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "[افزودن مزایا و کسورات]*";
			this.Load += new EventHandler(this.FrmGharardadDet_Load);
			this.Controls.SetChildIndex(this.panelEx1, 0);
			this.panelEx1.ResumeLayout(false);
			this.panelEx1.PerformLayout();
			((ISupportInitialize)this.NumCodeTafsil).EndInit();
			((ISupportInitialize)this.numHesabdariCode).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
