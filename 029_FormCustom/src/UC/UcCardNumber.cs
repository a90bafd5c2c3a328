/*
 * Provides a card-number input made of four text boxes of at most four characters each, joined by
 * CardNumber. All four boxes share the same Enter, Leave, TextChanged and KeyDown handlers, which
 * tell the boxes apart by Name. Typing filters each box and moves focus forward once it holds four
 * characters, Backspace in an empty box moves back, and Ctrl+V splits a pasted value across the
 * boxes. Owners subscribe to OnBankDetect and OnLeaveRequest to react as characters arrive, and
 * call Init to fill the boxes and GetFocus to start input.
 */
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace FormCustom.UC
{
	public class UcCardNumber : UserControl
	{
		private IContainer components;

		private PictureBox picCopyCardNumber;

		internal Label label5;

		internal Label label4;

		internal Label label3;

		internal Label Label45;

		internal TextBox txtCard1;

		internal TextBox txtCard2;

		internal TextBox txtCard3;

		internal TextBox txtCard4;

		/// <summary>
		/// Plain concatenation with no separators, so four full boxes give a 16-character string
		/// and four empty boxes give an empty string, which the copy button treats as nothing to
		/// copy.
		/// </summary>
		public string CardNumber => (txtCard1.Text + txtCard2.Text + txtCard3.Text + txtCard4.Text);

		/// <summary>
		/// Raised when txtCard4 reaches four characters, because that box has no next box to move
		/// focus to.
		/// </summary>
		public event Action OnLeaveRequest;

		/// <summary>
		/// Raised when txtCard2 holds exactly two characters, and after any Ctrl+V paste longer
		/// than four characters.
		/// </summary>
		public event Func<Task> OnBankDetect;

		public void Init(PacketParser.BusinessLayer.Models.CardNumberModel info)
		{
			try
			{
				ControlUtilities.Transelate(this, null);
				new ToolTip().SetToolTip(picCopyCardNumber, Utilities.GetTranslate("کپی کردن شماره کارت"));
				// Each Text assignment raises TextChanged, so filling the boxes can move focus
				// from box to box and raise OnBankDetect or OnLeaveRequest along the way.
				txtCard1.Text = info.Card1;
				txtCard2.Text = info.Card2;
				txtCard3.Text = info.Card3;
				txtCard4.Text = info.Card4;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "Init", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 29);
			}
		}

		public void GetFocus()
		{
			try
			{
				txtCard1.Focus();
				txtCard1.SelectAll();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "GetFocus", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 38);
			}
		}

		public UcCardNumber()
		{
			InitializeComponent();
			ControlUtilities.Transelate(this, null);
		}

		/// <summary>
		/// Shared by all four boxes; it tints the focused box, and txtCard1_Leave sets it back to
		/// white.
		/// </summary>
		private void txtCard1_Enter(object sender, EventArgs e)
		{
			try
			{
				if (!(sender is TextBox textBox))
				{
					return;
				}
				textBox.BackColor = System.Drawing.Color.FromArgb(210, 221, 251);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "txtCard1_Enter", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 54);
			}
		}

		private void txtCard1_Leave(object sender, EventArgs e)
		{
			try
			{
				if (!(sender is TextBox textBox))
				{
					return;
				}
				textBox.BackColor = System.Drawing.Color.White;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "txtCard1_Leave", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 63);
			}
		}

		/// <summary>
		/// Shared TextChanged handler for all four boxes; the filtered text is written back before
		/// the length checks, so the checks see the filtered value.
		/// </summary>
		private void txtCard1_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (!(sender is TextBox textBox))
				{
					return;
				}
				textBox.Text = PacketParser.Text.RemoveNoNumbers(textBox.Text, "");
				// Fires only at exactly two characters in txtCard2, which is the first six
				// characters when the boxes are filled in order.
				if (textBox.Text.Length == 2 && textBox.Name == txtCard2.Name && this.OnBankDetect != null)
				{
					this.OnBankDetect();
				}
				// A full box hands focus to the next one and selects its text so that typing
				// replaces it.
				if (textBox.Text.Length >= 4)
				{
					if (textBox.Name == txtCard1.Name)
					{
						txtCard2.Focus();
						txtCard2.SelectAll();
					}
					if (textBox.Name == txtCard2.Name)
					{
						txtCard3.Focus();
						txtCard3.SelectAll();
					}
					if (textBox.Name == txtCard3.Name)
					{
						txtCard4.Focus();
						txtCard4.SelectAll();
					}
					if (textBox.Name == txtCard4.Name && this.OnLeaveRequest != null)
					{
						this.OnLeaveRequest();
					}
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "txtCard1_TextChanged", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 91);
			}
		}

		private void picCopyCardNumber_Click(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(CardNumber))
				{
					return;
				}
				System.Windows.Forms.Clipboard.SetText(CardNumber);
				ExtendedControls.Notification.NotificationManager.MessageBoxShowByNotif(true, EnNotification.Success, Utilities.GetTranslate("شماره کارت در کلیپ بورد کپی شد"), "", 1);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "picCopyCardNumber_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 101);
			}
		}

		private void txtCard1_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
				// Backspace in an empty box moves to the previous box with the caret at its end;
				// txtCard1 has no previous box.
				case Keys.Back:
				{
					TextBox textBox = (TextBox)sender;
					if (textBox.Name == txtCard4.Name && string.IsNullOrEmpty(textBox.Text))
					{
						txtCard3.Focus();
						txtCard3.SelectionStart = txtCard3.Text.Length;
					}
					else if (textBox.Name == txtCard3.Name && string.IsNullOrEmpty(textBox.Text))
					{
						txtCard2.Focus();
						txtCard2.SelectionStart = txtCard2.Text.Length;
					}
					else if (textBox.Name == txtCard2.Name && string.IsNullOrEmpty(textBox.Text))
					{
						txtCard1.Focus();
						txtCard1.SelectionStart = txtCard1.Text.Length;
					}
					break;
				}
				case Keys.V:
				{
					if (!e.Control)
					{
						break;
					}
					// Pasted text goes through the same filter as typed text, and SuppressKeyPress
					// keeps the default paste from also writing the raw clipboard text.
					string text = PacketParser.Text.RemoveNoNumbers(System.Windows.Forms.Clipboard.GetText(), "");
					if (string.IsNullOrEmpty(text))
					{
						break;
					}
					e.SuppressKeyPress = true;
					// Up to four characters go into the box that had focus.
					if (text.Length <= 4)
					{
						((TextBox)sender).Text = text;
						break;
					}
					// Longer values fill whole groups from txtCard1 onward: 6037991234567890 gives
					// 6037, 9912, 3456 and 7890, while a 10-character value fills only txtCard1
					// and txtCard2 and drops the last two characters.
					if (text.Length >= 4)
					{
						txtCard1.Text = ((text.Length < 4) ? "" : text.Substring(0, 4));
					}
					if (text.Length >= 8)
					{
						txtCard2.Text = ((text.Length < 8) ? "" : text.Substring(4, 4));
					}
					if (text.Length >= 12)
					{
						txtCard3.Text = ((text.Length < 12) ? "" : text.Substring(8, 4));
					}
					if (text.Length >= 16)
					{
						txtCard4.Text = ((text.Length < 16) ? "" : text.Substring(12, 4));
					}
					OnBankDetect?.Invoke();
					break;
				}
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "txtCard1_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcCardNumber.cs", 144);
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
			picCopyCardNumber = new PictureBox();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			Label45 = new Label();
			txtCard1 = new TextBox();
			txtCard2 = new TextBox();
			txtCard3 = new TextBox();
			txtCard4 = new TextBox();
			((ISupportInitialize)picCopyCardNumber).BeginInit();
			SuspendLayout();
			picCopyCardNumber.BackColor = Color.FromArgb(249, 250, 255);
			picCopyCardNumber.Cursor = Cursors.Hand;
			picCopyCardNumber.Image = FormCustom.Properties.Resources.copy_Blue;
			picCopyCardNumber.Location = new Point(285, 4);
			picCopyCardNumber.Name = "picCopyCardNumber";
			picCopyCardNumber.Size = new Size(23, 21);
			picCopyCardNumber.SizeMode = PictureBoxSizeMode.Zoom;
			picCopyCardNumber.TabIndex = 156;
			picCopyCardNumber.TabStop = false;
			picCopyCardNumber.Click += picCopyCardNumber_Click;
			label5.AutoSize = true;
			label5.BackColor = Color.FromArgb(249, 250, 255);
			label5.Font = new Font("PeydaWeb ExtBd", 9.749999f, FontStyle.Bold);
			label5.ForeColor = Color.FromArgb(98, 116, 125);
			label5.Location = new Point(209, 6);
			label5.Name = "label5";
			label5.Size = new Size(13, 18);
			label5.TabIndex = 153;
			label5.Text = "-";
			label5.TextAlign = ContentAlignment.MiddleRight;
			label4.AutoSize = true;
			label4.BackColor = Color.FromArgb(249, 250, 255);
			label4.Font = new Font("PeydaWeb ExtBd", 9.749999f, FontStyle.Bold);
			label4.ForeColor = Color.FromArgb(98, 116, 125);
			label4.Location = new Point(135, 6);
			label4.Name = "label4";
			label4.Size = new Size(13, 18);
			label4.TabIndex = 154;
			label4.Text = "-";
			label4.TextAlign = ContentAlignment.MiddleRight;
			label3.AutoSize = true;
			label3.BackColor = Color.FromArgb(249, 250, 255);
			label3.Font = new Font("PeydaWeb ExtBd", 9.749999f, FontStyle.Bold);
			label3.ForeColor = Color.FromArgb(98, 116, 125);
			label3.Location = new Point(60, 6);
			label3.Name = "label3";
			label3.Size = new Size(13, 18);
			label3.TabIndex = 155;
			label3.Text = "-";
			label3.TextAlign = ContentAlignment.MiddleRight;
			Label45.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Label45.AutoSize = true;
			Label45.BackColor = Color.FromArgb(249, 250, 255);
			Label45.Font = new Font("B Yekan", 9.75f);
			Label45.ForeColor = Color.FromArgb(98, 116, 125);
			Label45.Location = new Point(329, 5);
			Label45.Name = "Label45";
			Label45.Size = new Size(79, 20);
			Label45.TabIndex = 152;
			Label45.Text = "[شماره کارت]:";
			Label45.TextAlign = ContentAlignment.MiddleRight;
			txtCard1.Font = new Font("B Yekan", 9.75f);
			txtCard1.ForeColor = Color.FromArgb(98, 116, 125);
			txtCard1.Location = new Point(2, 2);
			txtCard1.Margin = new Padding(3, 4, 3, 4);
			txtCard1.MaxLength = 4;
			txtCard1.Name = "txtCard1";
			txtCard1.Size = new Size(53, 27);
			txtCard1.TabIndex = 148;
			txtCard1.TextAlign = HorizontalAlignment.Center;
			txtCard1.TextChanged += txtCard1_TextChanged;
			txtCard1.Enter += txtCard1_Enter;
			txtCard1.KeyDown += txtCard1_KeyDown;
			txtCard1.Leave += txtCard1_Leave;
			txtCard2.Font = new Font("B Yekan", 9.75f);
			txtCard2.ForeColor = Color.FromArgb(98, 116, 125);
			txtCard2.Location = new Point(77, 2);
			txtCard2.Margin = new Padding(3, 4, 3, 4);
			txtCard2.MaxLength = 4;
			txtCard2.Name = "txtCard2";
			txtCard2.Size = new Size(53, 27);
			txtCard2.TabIndex = 149;
			txtCard2.TextAlign = HorizontalAlignment.Center;
			txtCard2.TextChanged += txtCard1_TextChanged;
			txtCard2.Enter += txtCard1_Enter;
			txtCard2.KeyDown += txtCard1_KeyDown;
			txtCard2.Leave += txtCard1_Leave;
			txtCard3.Font = new Font("B Yekan", 9.75f);
			txtCard3.ForeColor = Color.FromArgb(98, 116, 125);
			txtCard3.Location = new Point(152, 2);
			txtCard3.Margin = new Padding(3, 4, 3, 4);
			txtCard3.MaxLength = 4;
			txtCard3.Name = "txtCard3";
			txtCard3.Size = new Size(53, 27);
			txtCard3.TabIndex = 150;
			txtCard3.TextAlign = HorizontalAlignment.Center;
			txtCard3.TextChanged += txtCard1_TextChanged;
			txtCard3.Enter += txtCard1_Enter;
			txtCard3.KeyDown += txtCard1_KeyDown;
			txtCard3.Leave += txtCard1_Leave;
			txtCard4.Font = new Font("B Yekan", 9.75f);
			txtCard4.ForeColor = Color.FromArgb(98, 116, 125);
			txtCard4.Location = new Point(225, 2);
			txtCard4.Margin = new Padding(3, 4, 3, 4);
			txtCard4.MaxLength = 4;
			txtCard4.Name = "txtCard4";
			txtCard4.Size = new Size(53, 27);
			txtCard4.TabIndex = 151;
			txtCard4.TextAlign = HorizontalAlignment.Center;
			txtCard4.TextChanged += txtCard1_TextChanged;
			txtCard4.Enter += txtCard1_Enter;
			txtCard4.KeyDown += txtCard1_KeyDown;
			txtCard4.Leave += txtCard1_Leave;
			AutoScaleDimensions = new SizeF(8f, 20f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(249, 250, 255);
			Controls.Add(picCopyCardNumber);
			Controls.Add(label5);
			Controls.Add(label4);
			Controls.Add(label3);
			Controls.Add(Label45);
			Controls.Add(txtCard1);
			Controls.Add(txtCard2);
			Controls.Add(txtCard3);
			Controls.Add(txtCard4);
			Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			Margin = new Padding(4, 5, 4, 5);
			Name = "UcCardNumber";
			RightToLeft = RightToLeft.Yes;
			Size = new Size(414, 31);
			((ISupportInitialize)picCopyCardNumber).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
