/*
 * Dialog for creating or editing an SMS user, with a code, a name, a password typed twice and a
 * description. The editing constructor fills the boxes from the SMSUser it is given. The other
 * constructor starts from a new SMSUser and asks for the next code when the form loads. Accept
 * (the button or F5) copies the box values into that shared user object, checks the passwords and
 * saves it. Only a save that succeeds closes the form with OK; Escape or the exit button closes it
 * with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using PacketParser;
using PayamakDAL.Business;
using Serilog;

namespace PayamakUi.Users
{
	public class FRMUser : CacheBaseForm
	{
		/// <summary>
		/// The user being edited; GetData writes into it and SaveAsync persists it.
		/// </summary>
		private SMSUser _cls;
		private IContainer components;
		private GroupPanel groupPanel1;
		private GroupPanel groupPanel2;
		private TextBoxX TxtPassWord;
		private TextBoxX TxtUser;
		private Label labelX1;
		private Label labelX2;
		private Label LabelX5;
		private Label LabelX4;
		private Label LabelX3;
		internal ButtonX BtnExit;
		internal ButtonX BtnAccept;
		private TextBoxX TxtCode;
		private TextBoxX TxtDescription;
		private TextBoxX TxtPassWord2;

		public FRMUser(string contextGuid, SMSUser user)
			: base(contextGuid)
		{
			// This only fires for keys typed inside child boxes because InitializeComponent sets
			// KeyPreview.
			this.KeyDown += this.FRMUserList_KeyDown;
			try
			{
				InitializeComponent();
				_cls = user;
				TxtCode.Text = _cls.Code.ToString();
				TxtUser.Text = _cls.Name;
				TxtPassWord.Text = _cls.Password;
				TxtPassWord2.Text = _cls.Password;
				TxtDescription.Text = _cls.Description;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public FRMUser(string contextGuid)
			: base(contextGuid)
		{
			this.KeyDown += this.FRMUserList_KeyDown;
			try
			{
				InitializeComponent();
				_cls = new SMSUser();
				// Setting the code here raises TxtCode_TextChanged, which checks the code again.
				Load += async (s, e) => TxtCode.Text = (await SMSUser.NextCodeAsync()).ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public async void BtnAccept_Click(object sender, EventArgs e)
		{
			try
			{
				// Returns when F5 triggers a click on a button that is disabled or hidden.
				if (!BtnAccept.Enabled || !BtnAccept.Visible)
				{
					return;
				}
				// Runs before validation, so _cls is already changed even when CheckData rejects
				// the input.
				GetData();
				if (!CheckData())
				{
					return;
				}
				// When the save returns false, the form stays open with the values the user
				// entered.
				if (await _cls.SaveAsync())
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void GetData()
		{
			try
			{
				_cls.Name = PacketParser.Text.FixString(TxtUser.Text.Trim()).Trim();
				_cls.Password = PacketParser.Text.FixString(TxtPassWord.Text.Trim()).Trim();
				// Unlike the other fields, the code text is not trimmed before it is parsed.
				_cls.Code = Utilities.ParseToInt(PacketParser.Text.FixString(TxtCode.Text), 0);
				_cls.Description = PacketParser.Text.FixString(TxtDescription.Text.Trim()).Trim();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void BtnExit_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private bool CheckData()
		{
			try
			{
				// The checks read the raw box text while GetData stores trimmed values, so padding
				// spaces count toward the 4-character minimum.
				if (TxtPassWord.Text != TxtPassWord2.Text)
				{
					MessageBox.Show(" رمز عبور و تکرار آن مطابقت ندارد لطفا دوباره هر دو کادر را وارد کنید", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					TxtPassWord.Text = "";
					TxtPassWord2.Text = "";
					TxtPassWord.Focus();
					return false;
				}
				if (TxtPassWord.Text.Length < 4)
				{
					MessageBox.Show(" تعداد کاراکتر های رمز عبور باید حداقل 4 کاراکتر باشد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					TxtPassWord.Text = "";
					TxtPassWord2.Text = "";
					TxtPassWord.Focus();
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		private void TxtCode_Enter(object sender, EventArgs e)
		{
			try
			{
				((Control)sender).BackColor = System.Drawing.Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TxtCode_Leave(object sender, EventArgs e)
		{
			try
			{
				((Control)sender).BackColor = System.Drawing.Color.White;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void FRMUserList_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					Close();
					break;
				case Keys.F5:
					BtnAccept.PerformClick();
					break;
				case Keys.Return:
					// Return moves focus to the next box, as Tab would.
					SendKeys.Send("{Tab}");
					break;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void TxtCode_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// int.Parse throws on empty or non-numeric text, and the catch below only logs it.
				int code2IdAsync = await SMSUser.Code2IdAsync(int.Parse(TxtCode.Text));
				// When the code maps to no id and this user's Id is also 0, the code is replaced
				// with the next code.
				if (code2IdAsync == 0 & code2IdAsync == _cls.Id)
				{
					TxtCode.Text = (await SMSUser.NextCodeAsync()).ToString();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		protected override void Dispose(bool disposing)
		{
			components?.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FRMUser));
			this.groupPanel1 = new GroupPanel();
			this.BtnExit = new ButtonX();
			this.BtnAccept = new ButtonX();
			this.groupPanel2 = new GroupPanel();
			this.TxtCode = new TextBoxX();
			this.TxtDescription = new TextBoxX();
			this.TxtPassWord2 = new TextBoxX();
			this.LabelX5 = new Label();
			this.LabelX4 = new Label();
			this.LabelX3 = new Label();
			this.TxtPassWord = new TextBoxX();
			this.TxtUser = new TextBoxX();
			this.labelX1 = new Label();
			this.labelX2 = new Label();
			this.groupPanel1.SuspendLayout();
			this.groupPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupPanel1
			// 
			this.groupPanel1.CanvasColor = SystemColors.Control;
			this.groupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.groupPanel1.Controls.Add(this.BtnExit);
			this.groupPanel1.Controls.Add(this.BtnAccept);
			this.groupPanel1.Controls.Add(this.groupPanel2);
			this.groupPanel1.DisabledBackColor = Color.Empty;
			this.groupPanel1.Dock = DockStyle.Fill;
			this.groupPanel1.Location = new Point(0, 0);
			this.groupPanel1.Name = "groupPanel1";
			this.groupPanel1.RightToLeft = RightToLeft.Yes;
			this.groupPanel1.Size = new Size(181, 281);
			this.groupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
			this.groupPanel1.Style.BackColorGradientAngle = 90;
			this.groupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
			this.groupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderBottomWidth = 1;
			this.groupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.groupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderLeftWidth = 1;
			this.groupPanel1.Style.BorderRight = eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderRightWidth = 1;
			this.groupPanel1.Style.BorderTop = eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderTopWidth = 1;
			this.groupPanel1.Style.CornerDiameter = 4;
			this.groupPanel1.Style.CornerType = eCornerType.Rounded;
			this.groupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
			this.groupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
			this.groupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.groupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
			this.groupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
			this.groupPanel1.TabIndex = 0;
			// 
			// BtnExit
			// 
			this.BtnExit.AccessibleRole = AccessibleRole.PushButton;
			this.BtnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BtnExit.ColorTable = eButtonColor.OrangeWithBackground;
			this.BtnExit.Image = (Image)resources.GetObject("BtnExit.Image");
			this.BtnExit.Location = new Point(3, 239);
			this.BtnExit.Name = "BtnExit";
			this.BtnExit.Size = new Size(29, 33);
			this.BtnExit.Style = eDotNetBarStyle.StyleManagerControlled;
			this.BtnExit.TabIndex = 2;
			this.BtnExit.TabStop = false;
			this.BtnExit.Tooltip = "خروج";
			this.BtnExit.Click += this.BtnExit_Click;
			// 
			// BtnAccept
			// 
			this.BtnAccept.AccessibleRole = AccessibleRole.PushButton;
			this.BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
			this.BtnAccept.Image = (Image)resources.GetObject("BtnAccept.Image");
			this.BtnAccept.Location = new Point(37, 239);
			this.BtnAccept.Name = "BtnAccept";
			this.BtnAccept.Size = new Size(29, 33);
			this.BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
			this.BtnAccept.TabIndex = 1;
			this.BtnAccept.Click += this.BtnAccept_Click;
			// 
			// groupPanel2
			// 
			this.groupPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupPanel2.BackColor = Color.Transparent;
			this.groupPanel2.CanvasColor = SystemColors.Control;
			this.groupPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
			this.groupPanel2.Controls.Add(this.TxtCode);
			this.groupPanel2.Controls.Add(this.TxtDescription);
			this.groupPanel2.Controls.Add(this.TxtPassWord2);
			this.groupPanel2.Controls.Add(this.LabelX5);
			this.groupPanel2.Controls.Add(this.LabelX4);
			this.groupPanel2.Controls.Add(this.LabelX3);
			this.groupPanel2.Controls.Add(this.TxtPassWord);
			this.groupPanel2.Controls.Add(this.TxtUser);
			this.groupPanel2.Controls.Add(this.labelX1);
			this.groupPanel2.Controls.Add(this.labelX2);
			this.groupPanel2.DisabledBackColor = Color.Empty;
			this.groupPanel2.Location = new Point(3, 0);
			this.groupPanel2.Name = "groupPanel2";
			this.groupPanel2.Size = new Size(171, 233);
			this.groupPanel2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
			this.groupPanel2.Style.BackColorGradientAngle = 90;
			this.groupPanel2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
			this.groupPanel2.Style.BorderBottom = eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderBottomWidth = 3;
			this.groupPanel2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
			this.groupPanel2.Style.BorderLeft = eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderLeftWidth = 3;
			this.groupPanel2.Style.BorderRight = eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderRightWidth = 3;
			this.groupPanel2.Style.BorderTop = eStyleBorderType.Solid;
			this.groupPanel2.Style.BorderTopWidth = 3;
			this.groupPanel2.Style.CornerDiameter = 4;
			this.groupPanel2.Style.CornerType = eCornerType.Rounded;
			this.groupPanel2.Style.TextAlignment = eStyleTextAlignment.Far;
			this.groupPanel2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
			this.groupPanel2.Style.TextLineAlignment = eStyleTextAlignment.Near;
			this.groupPanel2.StyleMouseDown.CornerType = eCornerType.Square;
			this.groupPanel2.StyleMouseOver.CornerType = eCornerType.Square;
			this.groupPanel2.TabIndex = 0;
			this.groupPanel2.Text = "اطلاعات کاربری";
			// 
			// TxtCode
			// 
			this.TxtCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.TxtCode.Border.Class = "TextBoxBorder";
			this.TxtCode.Border.CornerType = eCornerType.Square;
			this.TxtCode.Location = new Point(6, 6);
			this.TxtCode.Name = "TxtCode";
			this.TxtCode.Size = new Size(75, 20);
			this.TxtCode.TabIndex = 0;
			this.TxtCode.TextChanged += this.TxtCode_TextChanged;
			this.TxtCode.Enter += this.TxtCode_Enter;
			this.TxtCode.Leave += this.TxtCode_Leave;
			// 
			// TxtDescription
			// 
			this.TxtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.TxtDescription.Border.Class = "TextBoxBorder";
			this.TxtDescription.Border.CornerType = eCornerType.Square;
			this.TxtDescription.Location = new Point(6, 110);
			this.TxtDescription.Multiline = true;
			this.TxtDescription.Name = "TxtDescription";
			this.TxtDescription.Size = new Size(75, 79);
			this.TxtDescription.TabIndex = 4;
			// 
			// TxtPassWord2
			// 
			this.TxtPassWord2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.TxtPassWord2.Border.Class = "TextBoxBorder";
			this.TxtPassWord2.Border.CornerType = eCornerType.Square;
			this.TxtPassWord2.Location = new Point(6, 84);
			this.TxtPassWord2.Name = "TxtPassWord2";
			this.TxtPassWord2.PasswordChar = '*';
			this.TxtPassWord2.Size = new Size(75, 20);
			this.TxtPassWord2.TabIndex = 3;
			// 
			// LabelX5
			// 
			this.LabelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.LabelX5.BackColor = Color.Transparent;
			this.LabelX5.Location = new Point(87, 3);
			this.LabelX5.Name = "LabelX5";
			this.LabelX5.Size = new Size(21, 23);
			this.LabelX5.TabIndex = 0;
			this.LabelX5.Text = "کد  :";
			// 
			// LabelX4
			// 
			this.LabelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.LabelX4.BackColor = Color.Transparent;
			this.LabelX4.Location = new Point(87, 111);
			this.LabelX4.Name = "LabelX4";
			this.LabelX4.Size = new Size(51, 23);
			this.LabelX4.TabIndex = 8;
			this.LabelX4.Text = "توضیحات  :";
			// 
			// LabelX3
			// 
			this.LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.LabelX3.BackColor = Color.Transparent;
			this.LabelX3.Location = new Point(87, 84);
			this.LabelX3.Name = "LabelX3";
			this.LabelX3.Size = new Size(71, 23);
			this.LabelX3.TabIndex = 6;
			this.LabelX3.Text = "تکرار رمز عبور  :";
			// 
			// TxtPassWord
			// 
			this.TxtPassWord.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.TxtPassWord.Border.Class = "TextBoxBorder";
			this.TxtPassWord.Border.CornerType = eCornerType.Square;
			this.TxtPassWord.Location = new Point(6, 58);
			this.TxtPassWord.Name = "TxtPassWord";
			this.TxtPassWord.PasswordChar = '*';
			this.TxtPassWord.Size = new Size(75, 20);
			this.TxtPassWord.TabIndex = 2;
			// 
			// TxtUser
			// 
			this.TxtUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.TxtUser.Border.Class = "TextBoxBorder";
			this.TxtUser.Border.CornerType = eCornerType.Square;
			this.TxtUser.Location = new Point(6, 32);
			this.TxtUser.Name = "TxtUser";
			this.TxtUser.Size = new Size(75, 20);
			this.TxtUser.TabIndex = 1;
			// 
			// labelX1
			// 
			this.labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX1.BackColor = Color.Transparent;
			this.labelX1.Location = new Point(84, 30);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new Size(60, 23);
			this.labelX1.TabIndex = 2;
			this.labelX1.Text = "نام کاربری  :";
			// 
			// labelX2
			// 
			this.labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelX2.BackColor = Color.Transparent;
			this.labelX2.Location = new Point(85, 57);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new Size(51, 23);
			this.labelX2.TabIndex = 4;
			this.labelX2.Text = "رمز عبور  :";
			// 
			// FRMUser
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(181, 281);
			this.Controls.Add(this.groupPanel1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FRMUser";
			this.RightToLeft = RightToLeft.Yes;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "کاربر جدید";
			this.groupPanel1.ResumeLayout(false);
			this.groupPanel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
