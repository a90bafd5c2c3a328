/*
 * Shows a borderless, right-to-left dialog that asks for a management password and reports the
 * result through DialogResult. OK_Button_Click compares the typed text with
 * CLSSystem.GlobalManagerPass. On a match it closes the dialog with OK; otherwise it shows an
 * error box and stays open. Pressing Enter in the text box, or Escape or Cancel anywhere on the
 * form, goes through the buttons' PerformClick, so these keys reach the same click handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;

namespace FormCustom.ManagementPassword
{
    public class frmManagementPass : CacheBaseForm
	{
		#region iDisposable Support
		private bool _isDisposed;  // used to track whether Dispose has been called
		private IContainer components;

		/// <summary>
		/// True once either the base form or this class's own flag reports disposal, so Dispose can
		/// return early on repeated calls.
		/// </summary>
		public bool IsDisposed => base.IsDisposed || _isDisposed;

		#endregion
		internal TextBox TXTPas;
		internal Label Label1;
		internal TableLayoutPanel TableLayoutPanel1;
		internal Button OK_Button;
		internal Button Cancel_Button;

		public frmManagementPass(string contextGuid) : base(contextGuid)
		{

			InitializeComponent();




		}

		private void OK_Button_Click(object sender, EventArgs e)
		{
			try
			{
				string txt;
				txt = TXTPas.Text;
				// Plain string equality, which is an ordinal, case-sensitive comparison of the
				// whole entry.
				if (txt == (string)CLSSystem.GlobalManagerPass)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{

					MessageBox.Show("رمز وارد شده صحیح نیست","خطا",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1,
						MessageBoxOptions.RightAlign);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}



		private void Cancel_Button_Click(object sender, EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}



		private void TXTPas_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				//اکر وارد کردن کد انجام شد ان گاه برسی رمز انجام شود
				if (e.KeyCode == Keys.Return)
				{
					// Reuses the OK handler, so Enter and the button check the password the same
					// way.
					this.OK_Button.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}



		private void TXTPas_Enter(object sender, EventArgs e)
		{
			try
			{
				this.TXTPas.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}



		private void TXTPas_Leave(object sender, EventArgs e)
		{
			try
			{
				this.TXTPas.BackColor = Color.White;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}



		private void frmManagementPass_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{

				// The form sees these keys even while the text box has focus, because
				// InitializeComponent sets KeyPreview.
				if (e.KeyCode == Keys.Cancel)
			{
				this.Cancel_Button.PerformClick();
			}

			//mesal escape
			if (e.KeyCode == Keys.Escape)
			{

				this.Cancel_Button.PerformClick();

			}
		}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}

				// Set before anything is freed, so a re-entrant call returns at the IsDisposed
				// check.
				_isDisposed = true;

				#region Free Managed Resources

				if (components != null)
				{
					components.Dispose();
				}
				#endregion

				base.Dispose(disposing);

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void frmManagementPass_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Releases the components as soon as the form closes, rather than leaving that to the
			// caller.
			Dispose(true);
		}

		private void InitializeComponent()
		{
			TXTPas = new TextBox();
			Label1 = new Label();
			TableLayoutPanel1 = new TableLayoutPanel();
			OK_Button = new Button();
			Cancel_Button = new Button();
			TableLayoutPanel1.SuspendLayout();
			SuspendLayout();

			TXTPas.Location = new System.Drawing.Point(14, 9);
			TXTPas.Name = "TXTPas";
			TXTPas.Size = new System.Drawing.Size(226, 20);
			TXTPas.TabIndex = 5;
			TXTPas.UseSystemPasswordChar = true;
			TXTPas.Enter += new EventHandler(TXTPas_Enter);
			TXTPas.KeyDown += new KeyEventHandler(TXTPas_KeyDown);
			TXTPas.Leave += new EventHandler(TXTPas_Leave);
		
			Label1.Font = new Font("PeydaWeb", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Label1.ForeColor = Color.Red;
			Label1.Location = new Point(246, 8);
			Label1.Name = "Label1";
			Label1.Size = new Size(73, 23);
			Label1.TabIndex = 4;
			Label1.Text = "رمــــــــز   ورود:";
			Label1.TextAlign = ContentAlignment.MiddleRight;
 
			TableLayoutPanel1.ColumnCount = 2;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.Controls.Add(OK_Button, 0, 0);
			TableLayoutPanel1.Controls.Add(Cancel_Button, 1, 0);
			TableLayoutPanel1.Location = new Point(12, 35);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 1;
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			TableLayoutPanel1.Size = new Size(177, 29);
			TableLayoutPanel1.TabIndex = 6;

			OK_Button.Cursor = Cursors.Hand;
			OK_Button.Dock = DockStyle.Fill;
			OK_Button.ForeColor = Color.White;
			OK_Button.Location = new Point(92, 3);
			OK_Button.Name = "OK_Button";
			OK_Button.Size = new Size(82, 23);
			OK_Button.TabIndex = 0;
			OK_Button.Text = "تایید";
			OK_Button.Click += new EventHandler(OK_Button_Click);
 
			Cancel_Button.Cursor = Cursors.Hand;
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.Dock = DockStyle.Fill;
			Cancel_Button.ForeColor = Color.White;
			Cancel_Button.Location = new Point(3, 3);
			Cancel_Button.Name = "Cancel_Button";
			Cancel_Button.Size = new Size(83, 23);
			Cancel_Button.TabIndex = 1;
			Cancel_Button.Text = "انصراف";
			Cancel_Button.Click += new EventHandler(Cancel_Button_Click);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Black;
			ClientSize = new Size(313, 69);
			Controls.Add(TXTPas);
			Controls.Add(Label1);
			Controls.Add(TableLayoutPanel1);
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			Name = "frmManagementPass";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "frmManagementPass";

			FormClosed += new FormClosedEventHandler(frmManagementPass_FormClosed);
			KeyDown += new KeyEventHandler(frmManagementPass_KeyDown);
			TableLayoutPanel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();

		}
	}
}
