/*
 * Shows a dialog with three barcode print buttons and keeps the DataTable passed to the
 * constructor. Pressing Escape sets DialogResult to Cancel, closes the form and disposes it. The
 * form has no FormClosed handler, so that explicit Dispose after Close is what frees it.
 */
using FormCustom;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Serilog;
using DevComponents.DotNetBar;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace AccountingUi.Products.Enteghal
{
	[DesignerGenerated]
	public class FRMPrintBarcode : AccountingBaseForm
	{
		private DataTable _TBL;

		/// <summary>
		/// Holds the last KeyEventArgs seen by the KeyDown handler.
		/// </summary>
		private KeyEventArgs _key;

		private bool _isDisposed;

		private IContainer components;

		internal PanelEx PanelEx1;

		internal ButtonX BTNPrint65;

		internal ButtonX BTNPrint24;

		internal ButtonX BTNPrint30;

		public FRMPrintBarcode(string contextGuid, DataTable TBL) : base(contextGuid)
		{

			try
			{
				InitializeComponent();
				_TBL = TBL;
			}
			catch (Exception ex)
			{

				Log.Error(ex, "");
			}

		}

		public void BTNPrint24_Click(object sender, EventArgs e)
		{
		}

		public void BTNPrint30_Click(object sender, EventArgs e)
		{
		}

		public void BTNPrint65_Click(object sender, EventArgs e)
		{
		}

		public void FRMPrintBarcode_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				_key = e;
				if (e.KeyCode == Keys.Escape)
				{
					base.DialogResult = DialogResult.Cancel;
					Close();
					// Dispose runs after Close, and the _isDisposed guard makes any repeated call
					// harmless.
					Dispose();
				}
			}
			catch (Exception ex)
			{

				Log.Error(ex, "");
			}

		}

		public new bool IsDisposed
		{
			get
			{
				return base.IsDisposed || _isDisposed;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The flag is set before any teardown; components are released whether or not
			// disposing is true.
			if (!_isDisposed)
			{
				_isDisposed = true;
				components?.Dispose();
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			PanelEx1 = new PanelEx();
			BTNPrint65 = new ButtonX();
			BTNPrint24 = new ButtonX();
			BTNPrint30 = new ButtonX();
			PanelEx1.SuspendLayout();
			SuspendLayout();
			PanelEx1.CanvasColor = SystemColors.Control;
			PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			PanelEx1.Controls.Add(BTNPrint65);
			PanelEx1.Controls.Add(BTNPrint24);
			PanelEx1.Controls.Add(BTNPrint30);
			PanelEx1.DisabledBackColor = Color.Empty;
			PanelEx1.Dock = DockStyle.Fill;
			PanelEx1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
			PanelEx1.Location = new Point(0, 0);
			PanelEx1.Name = "PanelEx1";
			PanelEx1.Size = new Size(280, 181);
			PanelEx1.Style.Alignment = StringAlignment.Center;
			PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			PanelEx1.Style.BorderWidth = 5;
			PanelEx1.Style.CornerDiameter = 10;
			PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			PanelEx1.Style.GradientAngle = 90;
			PanelEx1.TabIndex = 10;
			BTNPrint65.AccessibleRole = AccessibleRole.PushButton;
			BTNPrint65.Location = new Point(12, 119);
			BTNPrint65.Name = "BTNPrint65";
			BTNPrint65.Size = new Size(260, 47);
			BTNPrint65.TabIndex = 2;
			BTNPrint65.Text = "[جـــــــاپ بارکد 65]";
			BTNPrint65.Click += BTNPrint65_Click;
			BTNPrint24.AccessibleRole = AccessibleRole.PushButton;
			BTNPrint24.Location = new Point(12, 12);
			BTNPrint24.Name = "BTNPrint24";
			BTNPrint24.Size = new Size(260, 47);
			BTNPrint24.TabIndex = 0;
			BTNPrint24.Text = "[چــــــاپ بارکد 24]";
			BTNPrint24.Click += BTNPrint24_Click;
			BTNPrint30.AccessibleRole = AccessibleRole.PushButton;
			BTNPrint30.Location = new Point(12, 66);
			BTNPrint30.Name = "BTNPrint30";
			BTNPrint30.Size = new Size(260, 47);
			BTNPrint30.TabIndex = 1;
			BTNPrint30.Text = "[جـــــــاپ بارکد 30]";
			BTNPrint30.Click += BTNPrint30_Click;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(280, 181);
			base.Controls.Add(PanelEx1);
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FRMPrintBarcode";
			RightToLeft = RightToLeft.Yes;
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "[چاپ بارکد]";
			base.KeyDown += FRMPrintBarcode_KeyDown;
			PanelEx1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
