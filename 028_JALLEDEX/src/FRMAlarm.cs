/*
 * Shows a message as a borderless, maximized, red full-screen form that closes on any click or key
 * press. The constructor puts the message into a centered label. Closing raises FormClosed, which
 * calls Dispose(true), and the _isDisposed flag makes any later Dispose call do nothing. Each
 * handler logs its exceptions through WebErrorLog instead of letting them escape.
 */
using System;

using System.ComponentModel;

using System.Drawing;

using System.Runtime.CompilerServices;

using System.Windows.Forms;

using FormCustom.Cache;

using Microsoft.VisualBasic.CompilerServices;

using PacketParser.Entities;

using System.Diagnostics;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace JALLEDEX
{
	[DesignerGenerated]
	public class FRMAlarm : CacheBaseForm
	{
		private Container components;

		/// <summary>
		/// Docked to Fill, so it covers the whole client area; clicks land here rather than on the
		/// form, which is why it has its own Click handler.
		/// </summary>
		internal Label Label1;

		private bool _isDisposed;

		/// <summary>
		/// KeyPreview is set true here so the form's KeyDown sees every key even when a child
		/// control has focus.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			Label1 = new Label();
			SuspendLayout();
			Label1.Dock = DockStyle.Fill;
			Label1.Font = new Font("B Titr", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
			Label1.ForeColor = Color.FromArgb(0, 0, 192);
			Label1.Location = new Point(0, 0);
			Label1.Name = "Label1";
			Label1.Size = new Size(292, 273);
			Label1.TabIndex = 0;
			Label1.Text = "Label1";
			Label1.TextAlign = ContentAlignment.MiddleCenter;
			Label1.Click += new EventHandler(Label1_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Red;
			base.ClientSize = new Size(292, 273);
			base.Controls.Add(Label1);
			base.FormBorderStyle = FormBorderStyle.None;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FRMAlarm";
			RightToLeft = RightToLeft.Yes;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "FRMAlarm";
			base.WindowState = FormWindowState.Maximized;
			FormClosed += new FormClosedEventHandler(FRMAlarm_FormClosed);
			Click += new EventHandler(FRMAlarm_Click);
			KeyDown += new KeyEventHandler(FRMAlarm_KeyDown);
			ResumeLayout(false);
		}

		public FRMAlarm(string contextGuid, string Erro)
			: base(contextGuid)
		{
			try
			{
				InitializeComponent();
				// Replaces the designer placeholder text; if InitializeComponent throws, the
				// exception is logged and the form is left partly built.
				Label1.Text = Erro;
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMAlarm.cs", 19);
			}
		}

		public void FRMAlarm_Click(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FRMAlarm_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMAlarm.cs", 31);
			}
		}

		public void FRMAlarm_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FRMAlarm_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMAlarm.cs", 43);
			}
		}

		public void Label1_Click(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Label1_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMAlarm.cs", 55);
			}
		}

		public new bool IsDisposed
		{
			get
			{
				// Turns true as soon as this form's Dispose starts, even if the base disposal then
				// throws.
				return base.IsDisposed || _isDisposed;
			}
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// Dispose can run twice, once from FormClosed and once from the close of a
				// non-modal form, so the second call must do nothing.
				if (!_isDisposed)
				{
					_isDisposed = true;
					components?.Dispose();
					base.Dispose(disposing);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Dispose", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMAlarm.cs", 74);
			}
		}

		private void FRMAlarm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(true);
		}
	}
}
