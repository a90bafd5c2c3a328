/*
 * Shows a small dialog for printing one document, identified by a Guid, as an A4, A5 or thermal
 * report. Each button gets a ReportGenerator from its async factory for the EnteghalPrint report,
 * sets SanadGuid to that Guid and awaits PrintAsync with this form as owner. It then sets
 * DialogResult to OK and closes the form. Escape closes the form with Cancel. Closing runs Dispose
 * through the FormClosed handler, and every handler logs exceptions instead of rethrowing them.
 */
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using PrintV6;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Serilog;
using DevComponents.DotNetBar;

namespace AccountingUi.Products.Enteghal
{
	[DesignerGenerated]
	public class FRMEnteghalPrint : AccountingBaseForm
	{
		/// <summary>
		/// Set once in the constructor and handed to each ReportGenerator as SanadGuid.
		/// </summary>
		private Guid _sanadGuid;

		/// <summary>
		/// Set at the start of Dispose, so any later call returns without repeating teardown.
		/// </summary>
		private bool _isDisposed;

		private IContainer components;

		internal ButtonX BTNA4;

		internal ButtonX BTNA5;

		internal ButtonX BTN8CM;

		internal PanelEx PanelEx1;

		/// <summary>
		/// Also reports true once Dispose has begun, even if base.Dispose then failed.
		/// </summary>
		public new bool IsDisposed
		{
			get
			{
				return base.IsDisposed || _isDisposed;
			}
		}

		public FRMEnteghalPrint(string contextGuid, Guid guid) : base(contextGuid)
		{

			try
			{
				InitializeComponent();
				_sanadGuid = guid;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

		}

		/// <summary>
		/// This is async void, so the catch is the only place failures surface; on error the form
		/// stays open and DialogResult is left unset.
		/// </summary>
		public async void BTNA4_Click(object sender, EventArgs e)
		{
			try
			{
				ReportGenerator reportGenerator = await ReportGenerator.GetFactoryAsync(base.ContextGuid, StiType.EnteghalPrint, ENPrintType.AllA4Printers);
				reportGenerator.SanadGuid = _sanadGuid;
				await reportGenerator.PrintAsync(this);
				// OK is set only after PrintAsync completes, so callers can tell a finished print
				// from a cancel.
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public async void BTNA5_Click(object sender, EventArgs e)
		{
			try
			{
				ReportGenerator reportGenerator = await ReportGenerator.GetFactoryAsync(base.ContextGuid, StiType.EnteghalPrint, ENPrintType.A5);
				reportGenerator.SanadGuid = _sanadGuid;
				await reportGenerator.PrintAsync(this);
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public async void BTN8CM_Click(object sender, EventArgs e)
		{
			try
			{
				ReportGenerator reportGenerator = await ReportGenerator.GetFactoryAsync(base.ContextGuid, StiType.EnteghalPrint, ENPrintType.Thermal);
				reportGenerator.SanadGuid = _sanadGuid;
				await reportGenerator.PrintAsync(this);
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void FRMEnteghalPrint_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					base.DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (!_isDisposed)
				{
					_isDisposed = true;
					if (disposing)
					{
						components?.Dispose();
					}
					base.Dispose(disposing);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Disposes as soon as the form closes; the _isDisposed guard turns any later Dispose call
		/// into a no-op.
		/// </summary>
		private void FRMEnteghalPrint_FormClosed(object sender, FormClosedEventArgs e)
		{
			// dispose when close form
			Dispose(true);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			BTNA4 = new ButtonX();
			BTNA5 = new ButtonX();
			BTN8CM = new ButtonX();
			PanelEx1 = new PanelEx();
			PanelEx1.SuspendLayout();
			SuspendLayout();
			BTNA4.AccessibleRole = AccessibleRole.PushButton;
			BTNA4.Location = new Point(12, 12);
			BTNA4.Name = "BTNA4";
			BTNA4.Size = new Size(260, 47);
			BTNA4.TabIndex = 0;
			BTNA4.Text = "[چــــــاپ A4]";
			BTNA4.Click += BTNA4_Click;
			BTNA5.AccessibleRole = AccessibleRole.PushButton;
			BTNA5.Location = new Point(12, 66);
			BTNA5.Name = "BTNA5";
			BTNA5.Size = new Size(260, 47);
			BTNA5.TabIndex = 1;
			BTNA5.Text = "[جـــــــاپ A5]";
			BTNA5.Click += BTNA5_Click;
			BTN8CM.AccessibleRole = AccessibleRole.PushButton;
			BTN8CM.Location = new Point(12, 119);
			BTN8CM.Name = "BTN8CM";
			BTN8CM.Size = new Size(260, 47);
			BTN8CM.TabIndex = 2;
			BTN8CM.Text = "[چاپ حرارتی 8 سانت]";
			BTN8CM.Click += BTN8CM_Click;
			PanelEx1.CanvasColor = SystemColors.Control;
			PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			PanelEx1.Controls.Add(BTN8CM);
			PanelEx1.Controls.Add(BTNA4);
			PanelEx1.Controls.Add(BTNA5);
			PanelEx1.DisabledBackColor = Color.Empty;
			PanelEx1.Dock = DockStyle.Fill;
			PanelEx1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			PanelEx1.Location = new Point(0, 0);
			PanelEx1.Name = "PanelEx1";
			PanelEx1.Size = new Size(284, 182);
			PanelEx1.Style.Alignment = StringAlignment.Center;
			PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			PanelEx1.Style.BorderWidth = 5;
			PanelEx1.Style.CornerDiameter = 10;
			PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			PanelEx1.Style.GradientAngle = 90;
			PanelEx1.TabIndex = 9;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(284, 182);
			base.Controls.Add(PanelEx1);
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FRMEnteghalPrint";
			RightToLeft = RightToLeft.Yes;
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "[چاپ]";
			base.FormClosed += FRMEnteghalPrint_FormClosed;
			base.KeyDown += FRMEnteghalPrint_KeyDown;
			PanelEx1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
