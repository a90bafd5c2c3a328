/*
 * A dialog that adds a new user, edits an existing one, or changes only a user's password,
 * depending on which constructor runs and its flag. Both constructors start LoadDataAsync under a
 * Waiter; when no user was passed in, it creates a new record and fills numCode from
 * NextCodeAsync. The second constructor then copies the given user into the controls with
 * Fillform. On accept, GetData copies the controls back into the shared _clsUser, which is
 * validated and saved asynchronously before the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using FormCustom.Forms;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Properties;
using TimeAttendanceUI.Validators;

namespace TimeAttendanceUI.Forms.User
{
	public class FRMUsers : LkUiFactory
	{
		/// <summary>
		/// Null until a caller passes a user or LoadDataAsync creates a new one; GetData writes
		/// into it and SaveAsync persists it.
		/// </summary>
		private UserAttendance _clsUser;

		private CancellationTokenSource _loadDataToken;
		private CancellationTokenSource _searchToken;
		private bool _isDisposed;

		private IContainer components;
		internal PanelEx PanelEx2;
		internal PictureBox PictureBox1;
		internal TextBoxX TxtDescription;
		internal TextBoxX TxtPass2;
		internal TextBoxX TxtPass;
		internal TextBoxX TxtUser;
		internal LabelX LabelX1;
		internal LabelX LabelX2;
		internal LabelX LabelX3;
		internal LabelX LabelX4;
		internal LabelX LabelX5;
		private PanelEx panelEx1;
		private ButtonX BtnCancel;
		private ButtonX BtnAccept;
		private NumericUpDown numCode;

		/// <summary>
		/// Checked in BtnAccept_Click's finally block, because Close during the awaited save can
		/// leave the form disposed before the button is touched again.
		/// </summary>
		public bool IsDisposed => _isDisposed || base.IsDisposed;

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The flag makes repeated Dispose calls do nothing, and any exception during
				// cleanup is logged rather than thrown.
				if (_isDisposed) return;
				_isDisposed = true;
				_loadDataToken?.Cancel();
				_loadDataToken?.Dispose();
				_loadDataToken = null;
				_searchToken?.Cancel();
				_searchToken?.Dispose();
				_searchToken = null;
				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}

		private string Frm_Text = "[افزودن کاربر جدید]";
		private string _searchString = "";

		public FRMUsers(string contextGuid)
			: base(contextGuid)
		{
			InitializeComponent();
			try
			{
				_loadDataToken?.Cancel();
				_loadDataToken = new CancellationTokenSource();
				CancellationToken token = _loadDataToken.Token;
				// LoadDataAsync is called here, so it runs on the UI thread up to its first await
				// before Waiter receives the task; with a user already set it has no await and
				// finishes before this line returns.
				new Waiter("بارگذاری داده", this, LoadDataAsync(token));
				Frm_Text = "[افزودن کاربر جدید]";
				numCode.Focus();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
		}

		public FRMUsers(string contextGuid, UserAttendance user, bool isChangePass = false)
			: base(contextGuid)
		{
			InitializeComponent();
			try
			{
				_clsUser = user;
				_loadDataToken?.Cancel();
				_loadDataToken = new CancellationTokenSource();
				CancellationToken token = _loadDataToken.Token;
				new Waiter("بارگذاری داده", this, LoadDataAsync(token));
				Fillform();
				if (isChangePass)
				{
					// Change-password mode locks the code, name and description, and clears both
					// password boxes so the stored password is not shown.
					TxtDescription.Enabled = TxtUser.Enabled = numCode.Enabled = false;
					TxtPass.Text = TxtPass2.Text = "";
					TxtPass.Focus();
					Frm_Text = "[تغییر رمز کاربر]";
				}
				else
				{
					numCode.Focus();
					Frm_Text = "[ویرایش کاربر]";
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
		}
		#region A. Load data
		private async Task LoadDataAsync(CancellationToken token)
		{
			try
			{
				if (_clsUser == null)
				{
					_clsUser = new UserAttendance(ContextGuid);
					// Only reached when no user was passed, so an edited user's code is never
					// replaced.
					numCode.Text = await UserAttendance.NextCodeAsync(ContextGuid);
				}
				Frm_Text = Utilities.GetTranslate(Frm_Text);
				Text = Frm_Text;
			}
			catch (OperationCanceledException)
			{
				// Ignore
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void Fillform()
		{
			try
			{
				numCode.Text = _clsUser.Code.ToString();
				TxtUser.Text = _clsUser.Name;
				TxtPass.Text = _clsUser.GetPassword();
				TxtPass2.Text = _clsUser.GetPassword();
				TxtDescription.Text = _clsUser.Description;
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
		}

		private bool GetData()
		{
			try
			{
				// An exception from parsing or the setters is logged and makes GetData return
				// false, which stops the save in BtnAccept_Click.
				_clsUser.Code = numCode.Text.ParseToInt();
				_clsUser.Name = TxtUser.Text.Trim();
				// Only the first password box is stored; TxtPass2 is passed separately to
				// CheckValidationAsync.
				_clsUser.SetPassword(TxtPass.Text.Trim());
				_clsUser.Description = TxtDescription.Text.Trim();
				return true;
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
			return false;
		}
		#endregion
		private async void BtnAccept_Click(object sender, EventArgs e)
		{
			// Ignores clicks while a save is running, including F5 presses routed through
			// PerformClick, since the button stays disabled until the finally block.
			if (BtnAccept.Enabled == false || BtnAccept.Visible == false) return;
			BtnAccept.Enabled = false;
			try
			{
				if (!GetData()) return;
				_loadDataToken?.Cancel();
				_loadDataToken = new CancellationTokenSource();
				CancellationToken token = _loadDataToken.Token;
				string contextGuid = ContextGuid;
				ReturnedSaveFuncInfo returnSaveFuncInfo = await _clsUser.CheckValidationAsync(TxtPass2.Text, token);
				// Cancel closes the dialog, Ignore or Yes go on to save, and any other result
				// leaves the form open for the finally block to re-enable the button.
				switch (CheckValidation.Validtor(contextGuid, returnSaveFuncInfo))
				{
					case DialogResult.Cancel:
						DialogResult = DialogResult.Cancel;
						Close();
						break;
					case DialogResult.Ignore:
					case DialogResult.Yes:
						if (await _clsUser.SaveAsync(token))
						{
							DialogResult = DialogResult.OK;
							Close();
						}
						else
						{
							BtnAccept.Enabled = true;
							numCode.Focus();
						}
						break;
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
			finally
			{
				if (!IsDisposed) BtnAccept.Enabled = true;
			}
		}
		private async void FRMUsers_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
						e.Handled = true;
						// Moves focus to the next tab stop, wrapping to the first after the last.
						SelectNextControl(ActiveControl, true, true, true, true);
						break;
					case Keys.Escape:
						e.Handled = true;
						DialogResult = DialogResult.Cancel;
						Close();
						break;
					case Keys.F5:
						e.Handled = true;
						BtnAccept.PerformClick();
						break;
					case Keys.F12:
						e.Handled = true;
						FrmCalc frm = new FrmCalc(ContextGuid);
						await frm.ShowAsync(this); //برای اینکه فرم ثابت بماند
						// The calculator form is disposed only after ShowAsync completes.
						frm.Dispose();
						break;
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex);
			}
		}

		/// <summary>
		/// numCode accepts whole values from 1 to 10,000,000 and starts at 1, and both password
		/// boxes mask their input. The form is fixed at 339 by 289 through its border style and
		/// equal minimum and maximum sizes.
		/// </summary>
		private void InitializeComponent()
		{
			PanelEx2 = new PanelEx();
			numCode = new NumericUpDown();
			PictureBox1 = new PictureBox();
			TxtDescription = new TextBoxX();
			TxtPass2 = new TextBoxX();
			TxtPass = new TextBoxX();
			TxtUser = new TextBoxX();
			LabelX1 = new LabelX();
			LabelX2 = new LabelX();
			LabelX3 = new LabelX();
			LabelX4 = new LabelX();
			LabelX5 = new LabelX();
			panelEx1 = new PanelEx();
			BtnCancel = new ButtonX();
			BtnAccept = new ButtonX();
			PanelEx2.SuspendLayout();
			((ISupportInitialize)numCode).BeginInit();
			((ISupportInitialize)PictureBox1).BeginInit();
			panelEx1.SuspendLayout();
			SuspendLayout();
			//
			// PanelEx2
			//
			PanelEx2.CanvasColor = SystemColors.Control;
			PanelEx2.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			PanelEx2.Controls.Add(numCode);
			PanelEx2.Controls.Add(PictureBox1);
			PanelEx2.Controls.Add(TxtDescription);
			PanelEx2.Controls.Add(TxtPass2);
			PanelEx2.Controls.Add(TxtPass);
			PanelEx2.Controls.Add(TxtUser);
			PanelEx2.Controls.Add(LabelX1);
			PanelEx2.Controls.Add(LabelX2);
			PanelEx2.Controls.Add(LabelX3);
			PanelEx2.Controls.Add(LabelX4);
			PanelEx2.Controls.Add(LabelX5);
			PanelEx2.DisabledBackColor = Color.Empty;
			PanelEx2.Location = new Point(12, 12);
			PanelEx2.Name = "PanelEx2";
			PanelEx2.Size = new Size(307, 188);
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
			// numCode
			//
			numCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			numCode.Location = new Point(15, 11);
			numCode.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
			numCode.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			numCode.Name = "numCode";
			numCode.Size = new Size(149, 21);
			numCode.TabIndex = 35;
			numCode.TextAlign = HorizontalAlignment.Center;
			numCode.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// PictureBox1
			//
			PictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			PictureBox1.BorderStyle = BorderStyle.FixedSingle;
			PictureBox1.Image = Resources.User1;
			PictureBox1.Location = new Point(258, 10);
			PictureBox1.Name = "PictureBox1";
			PictureBox1.Size = new Size(42, 48);
			PictureBox1.TabIndex = 2;
			PictureBox1.TabStop = false;
			//
			// TxtDescription
			//
			TxtDescription.Border.Class = "TextBoxBorder";
			TxtDescription.Border.CornerType = eCornerType.Square;
			TxtDescription.Location = new Point(15, 118);
			TxtDescription.Multiline = true;
			TxtDescription.Name = "TxtDescription";
			TxtDescription.Size = new Size(149, 55);
			TxtDescription.TabIndex = 8;
			//
			// TxtPass2
			//
			TxtPass2.Border.Class = "TextBoxBorder";
			TxtPass2.Border.CornerType = eCornerType.Square;
			TxtPass2.Location = new Point(15, 91);
			TxtPass2.Name = "TxtPass2";
			TxtPass2.PasswordChar = '●';
			TxtPass2.Size = new Size(149, 21);
			TxtPass2.TabIndex = 6;
			TxtPass2.UseSystemPasswordChar = true;
			//
			// TxtPass
			//
			TxtPass.Border.Class = "TextBoxBorder";
			TxtPass.Border.CornerType = eCornerType.Square;
			TxtPass.Location = new Point(15, 64);
			TxtPass.Name = "TxtPass";
			TxtPass.PasswordChar = '●';
			TxtPass.Size = new Size(149, 21);
			TxtPass.TabIndex = 4;
			TxtPass.UseSystemPasswordChar = true;
			//
			// TxtUser
			//
			TxtUser.Border.Class = "TextBoxBorder";
			TxtUser.Border.CornerType = eCornerType.Square;
			TxtUser.Location = new Point(15, 37);
			TxtUser.Name = "TxtUser";
			TxtUser.Size = new Size(149, 21);
			TxtUser.TabIndex = 2;
			//
			// LabelX1
			//
			LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX1.BackgroundStyle.CornerType = eCornerType.Square;
			LabelX1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			LabelX1.Location = new Point(170, 10);
			LabelX1.Name = "LabelX1";
			LabelX1.RightToLeft = RightToLeft.Yes;
			LabelX1.Size = new Size(64, 23);
			LabelX1.TabIndex = 9;
			LabelX1.Text = "[کد] :";
			LabelX1.TextAlignment = StringAlignment.Far;
			//
			// LabelX2
			//
			LabelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX2.BackgroundStyle.CornerType = eCornerType.Square;
			LabelX2.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			LabelX2.Location = new Point(170, 37);
			LabelX2.Name = "LabelX2";
			LabelX2.RightToLeft = RightToLeft.Yes;
			LabelX2.Size = new Size(82, 23);
			LabelX2.TabIndex = 1;
			LabelX2.Text = "[نام کاربری] * :";
			LabelX2.TextAlignment = StringAlignment.Far;
			//
			// LabelX3
			//
			LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX3.BackgroundStyle.CornerType = eCornerType.Square;
			LabelX3.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			LabelX3.Location = new Point(170, 64);
			LabelX3.Name = "LabelX3";
			LabelX3.RightToLeft = RightToLeft.Yes;
			LabelX3.Size = new Size(82, 23);
			LabelX3.TabIndex = 3;
			LabelX3.Text = "[رمز عبور]* :";
			LabelX3.TextAlignment = StringAlignment.Far;
			//
			// LabelX4
			//
			LabelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX4.BackgroundStyle.CornerType = eCornerType.Square;
			LabelX4.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			LabelX4.Location = new Point(170, 91);
			LabelX4.Name = "LabelX4";
			LabelX4.RightToLeft = RightToLeft.Yes;
			LabelX4.Size = new Size(129, 23);
			LabelX4.TabIndex = 5;
			LabelX4.Text = "[تکرار رمز عبور] *:";
			LabelX4.TextAlignment = StringAlignment.Far;
			//
			// LabelX5
			//
			LabelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX5.BackgroundStyle.CornerType = eCornerType.Square;
			LabelX5.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			LabelX5.Location = new Point(170, 118);
			LabelX5.Name = "LabelX5";
			LabelX5.RightToLeft = RightToLeft.Yes;
			LabelX5.Size = new Size(115, 23);
			LabelX5.TabIndex = 7;
			LabelX5.Text = "[شرح] :";
			LabelX5.TextAlignment = StringAlignment.Far;
			//
			// panelEx1
			//
			panelEx1.CanvasColor = SystemColors.Control;
			panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			panelEx1.Controls.Add(BtnCancel);
			panelEx1.Controls.Add(BtnAccept);
			panelEx1.DisabledBackColor = Color.Empty;
			panelEx1.Dock = DockStyle.Fill;
			panelEx1.Location = new Point(0, 0);
			panelEx1.Name = "panelEx1";
			panelEx1.Size = new Size(323, 250);
			panelEx1.Style.Alignment = StringAlignment.Center;
			panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
			panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
			panelEx1.Style.Border = eBorderType.SingleLine;
			panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			panelEx1.Style.GradientAngle = 90;
			panelEx1.TabIndex = 1;
			//
			// BtnCancel
			//
			BtnCancel.AccessibleRole = AccessibleRole.PushButton;
			BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
			BtnCancel.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			BtnCancel.Image = Resources.stop;
			BtnCancel.ImagePosition = eImagePosition.Right;
			BtnCancel.Location = new Point(12, 206);
			BtnCancel.Name = "BtnCancel";
			BtnCancel.RightToLeft = RightToLeft.Yes;
			BtnCancel.Size = new Size(113, 34);
			BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
			BtnCancel.TabIndex = 1;
			BtnCancel.TabStop = false;
			BtnCancel.Text = "[لغو]   (Esc)";
			BtnCancel.Click += BtnCancel_Click;
			//
			// BtnAccept
			//
			BtnAccept.AccessibleRole = AccessibleRole.PushButton;
			BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
			BtnAccept.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			BtnAccept.Image = Resources.accept1;
			BtnAccept.ImagePosition = eImagePosition.Right;
			BtnAccept.Location = new Point(132, 206);
			BtnAccept.Name = "BtnAccept";
			BtnAccept.RightToLeft = RightToLeft.Yes;
			BtnAccept.Size = new Size(188, 34);
			BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
			BtnAccept.TabIndex = 0;
			BtnAccept.Text = "[ثبت]  (F5)";
			BtnAccept.Click += BtnAccept_Click;
			//
			// FRMUsers
			//
			AutoScaleDimensions = new SizeF(7f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(323, 250);
			Controls.Add(PanelEx2);
			Controls.Add(panelEx1);
			Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MaximumSize = new Size(339, 289);
			MinimizeBox = false;
			MinimumSize = new Size(339, 289);
			Name = "FRMUsers";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "[کاربر]";
			KeyDown += FRMUsers_KeyDown;
			PanelEx2.ResumeLayout(false);
			((ISupportInitialize)numCode).EndInit();
			((ISupportInitialize)PictureBox1).EndInit();
			panelEx1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
