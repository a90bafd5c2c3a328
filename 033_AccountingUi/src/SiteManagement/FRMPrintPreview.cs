/*
 * Serves as a Windows Forms dialog that passes a Stimulsoft report to the report's own preview and
 * then closes itself. On load it shows the report in preview mode and closes the form. While the
 * form is open, Escape cancels and closes it, and F5 or Ctrl+P print the report. Key errors are
 * logged, and load errors are shown to the user in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using Serilog;
using Stimulsoft.Report;
using Utilities = PacketParser.Utilities;
namespace AccountingUi.SiteManagement
{
	public class FRMPrintPreview : AccountingBaseForm
	{
		/// <summary>
		/// Set only by the two-argument constructor and left null by the other one.
		/// </summary>
		private StiReport _sti;

		private IContainer components;

		public FRMPrintPreview(string contextGuid)
			: base(contextGuid)
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		public FRMPrintPreview(string contextGuid, StiReport sti)
			: base(contextGuid)
		{
			try
			{
				InitializeComponent();
				_sti = sti;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private void FRMPrintPreview_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
				case Keys.Escape:
					base.DialogResult = DialogResult.Cancel;
					Close();
					break;
				case Keys.F5:
					_sti.Print();
					break;
				case Keys.P:
					// Only Ctrl+P prints, so a plain P key press does nothing.
					if (e.Control)
					{
						_sti.Print();
					}
					break;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private void FRMPrintPreview_Load(object sender, EventArgs e)
		{
			try
			{
				_sti.Show(showInPreviewMode: true);
				// Closing right after showing the preview means this form acts only as a launcher.
				Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(Utilities.GetTranslate("خطا در چاپ گزارش") + "FRMPrintPreview_Load" + ex.Message, Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
			}
		}

		protected override void Dispose(bool disposing)
		{
			components?.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(284, 262);
			base.KeyPreview = true;
			base.Name = "FRMPrintPreview";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "[پیش نمایش چاپ]";
			base.Load += new System.EventHandler(FRMPrintPreview_Load);
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMPrintPreview_KeyDown);
			ResumeLayout(false);
		}
	}
}
