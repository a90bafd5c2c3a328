/*
 * Shows a dialog with six rows, each a blue product label beside a red Activate button. Each
 * button moves focus to the exit button, opens an FRMActivation dialog for this form's ContextGuid
 * and a Package value of its own, then disposes that dialog. Escape and the exit button both go
 * through Button1_Click, which returns DialogResult.Cancel. Closing calls the guarded Dispose, and
 * every handler logs its exceptions through WebErrorLog instead of throwing.
 */
using System;

using System.ComponentModel;

using System.Drawing;

using System.Runtime.CompilerServices;

using System.Windows.Forms;

using FormCustom;

using FormCustom.Cache;

using JALLEDEX.Activation;

using Microsoft.VisualBasic.CompilerServices;

using PacketParser.Entities;

using System.Diagnostics;

using DevComponents.DotNetBar;

using DevComponents.DotNetBar.Controls;

namespace JALLEDEX
{
	[DesignerGenerated]
	public class FRMPackages : CacheBaseForm
	{
		private Container components;

		/// <summary>
		/// Each label shares its Y position with its button, for example LBLTolid and BTNTolid both
		/// at y 65, so the pair reads as one row.
		/// </summary>
		internal System.Windows.Forms.Label LBLTolid;

		internal System.Windows.Forms.Button BTNTolid;

		internal System.Windows.Forms.Button BTNApplication;

		internal System.Windows.Forms.Label LBLSoftware;

		internal System.Windows.Forms.Button BTNCancel;

		internal System.Windows.Forms.Button BTNBarcode;

		internal System.Windows.Forms.Label Label1;

		internal System.Windows.Forms.Button BTNTarazo;

		internal System.Windows.Forms.Label Label2;

		internal System.Windows.Forms.Button BTNCallerId;

		internal System.Windows.Forms.Label Label3;

		internal System.Windows.Forms.Button BTNHoghogh;

		internal System.Windows.Forms.Label Label4;

		/// <summary>
		/// Holds every control. BTNCancel is docked to its bottom, so the exit button stays under
		/// the six rows.
		/// </summary>
		internal PanelEx panelEx1;

		private bool _isDisposed;

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			LBLTolid = new System.Windows.Forms.Label();
			BTNTolid = new System.Windows.Forms.Button();
			BTNApplication = new System.Windows.Forms.Button();
			LBLSoftware = new System.Windows.Forms.Label();
			BTNCancel = new System.Windows.Forms.Button();
			BTNHoghogh = new System.Windows.Forms.Button();
			Label4 = new System.Windows.Forms.Label();
			BTNCallerId = new System.Windows.Forms.Button();
			Label3 = new System.Windows.Forms.Label();
			BTNTarazo = new System.Windows.Forms.Button();
			Label2 = new System.Windows.Forms.Label();
			BTNBarcode = new System.Windows.Forms.Button();
			Label1 = new System.Windows.Forms.Label();
			panelEx1 = new DevComponents.DotNetBar.PanelEx();
			panelEx1.SuspendLayout();
			SuspendLayout();
			LBLTolid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			LBLTolid.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			LBLTolid.ForeColor = System.Drawing.Color.Blue;
			LBLTolid.Location = new System.Drawing.Point(147, 65);
			LBLTolid.Name = "LBLTolid";
			LBLTolid.Size = new System.Drawing.Size(303, 31);
			LBLTolid.TabIndex = 0;
			LBLTolid.Text = "سیستــــــــــــــــم تولیــــــــــد";
			BTNTolid.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNTolid.ForeColor = System.Drawing.Color.Red;
			BTNTolid.Location = new System.Drawing.Point(19, 65);
			BTNTolid.Name = "BTNTolid";
			BTNTolid.Size = new System.Drawing.Size(122, 31);
			BTNTolid.TabIndex = 1;
			BTNTolid.Text = "Activate";
			BTNTolid.UseVisualStyleBackColor = true;
			BTNTolid.Click += new System.EventHandler(BTNTolid_Click);
			BTNApplication.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNApplication.ForeColor = System.Drawing.Color.Red;
			BTNApplication.Location = new System.Drawing.Point(19, 22);
			BTNApplication.Name = "BTNApplication";
			BTNApplication.Size = new System.Drawing.Size(122, 31);
			BTNApplication.TabIndex = 3;
			BTNApplication.Text = "Activate";
			BTNApplication.UseVisualStyleBackColor = true;
			BTNApplication.Click += new System.EventHandler(BTNApplication_Click);
			LBLSoftware.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			LBLSoftware.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			LBLSoftware.ForeColor = System.Drawing.Color.Blue;
			LBLSoftware.Location = new System.Drawing.Point(147, 22);
			LBLSoftware.Name = "LBLSoftware";
			LBLSoftware.Size = new System.Drawing.Size(303, 31);
			LBLSoftware.TabIndex = 2;
			LBLSoftware.Text = "سیستـــــــم حســـــــــابـــــــداری";
			BTNCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
			BTNCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			BTNCancel.Location = new System.Drawing.Point(0, 293);
			BTNCancel.Name = "BTNCancel";
			BTNCancel.Size = new System.Drawing.Size(467, 38);
			BTNCancel.TabIndex = 4;
			BTNCancel.Text = "خروج";
			BTNCancel.UseVisualStyleBackColor = true;
			BTNCancel.Click += new System.EventHandler(Button1_Click);
			BTNHoghogh.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNHoghogh.ForeColor = System.Drawing.Color.Red;
			BTNHoghogh.Location = new System.Drawing.Point(19, 236);
			BTNHoghogh.Name = "BTNHoghogh";
			BTNHoghogh.Size = new System.Drawing.Size(122, 31);
			BTNHoghogh.TabIndex = 9;
			BTNHoghogh.Text = "Activate";
			BTNHoghogh.UseVisualStyleBackColor = true;
			BTNHoghogh.Click += new System.EventHandler(BTNHoghogh_Click);
			Label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label4.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			Label4.ForeColor = System.Drawing.Color.Blue;
			Label4.Location = new System.Drawing.Point(147, 240);
			Label4.Name = "Label4";
			Label4.Size = new System.Drawing.Size(303, 31);
			Label4.TabIndex = 8;
			Label4.Text = "سیستـــــــم حـــــــــقوق و دستـــمــزد";
			BTNCallerId.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNCallerId.ForeColor = System.Drawing.Color.Red;
			BTNCallerId.Location = new System.Drawing.Point(19, 194);
			BTNCallerId.Name = "BTNCallerId";
			BTNCallerId.Size = new System.Drawing.Size(122, 31);
			BTNCallerId.TabIndex = 7;
			BTNCallerId.Text = "Activate";
			BTNCallerId.UseVisualStyleBackColor = true;
			BTNCallerId.Click += new System.EventHandler(BTNCallerId_Click);
			Label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label3.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			Label3.ForeColor = System.Drawing.Color.Blue;
			Label3.Location = new System.Drawing.Point(147, 194);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(303, 31);
			Label3.TabIndex = 6;
			Label3.Text = "ارتبــــاط بـا مــــــودم کـــــالــرآی دی";
			BTNTarazo.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNTarazo.ForeColor = System.Drawing.Color.Red;
			BTNTarazo.Location = new System.Drawing.Point(19, 151);
			BTNTarazo.Name = "BTNTarazo";
			BTNTarazo.Size = new System.Drawing.Size(122, 31);
			BTNTarazo.TabIndex = 5;
			BTNTarazo.Text = "Activate";
			BTNTarazo.UseVisualStyleBackColor = true;
			BTNTarazo.Click += new System.EventHandler(BTNTarazo_Click);
			Label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label2.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			Label2.ForeColor = System.Drawing.Color.Blue;
			Label2.Location = new System.Drawing.Point(147, 151);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(303, 31);
			Label2.TabIndex = 4;
			Label2.Text = "ارتبـــــــاط بـــا تـــــرازوی دیجیتــــال";
			BTNBarcode.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			BTNBarcode.ForeColor = System.Drawing.Color.Red;
			BTNBarcode.Location = new System.Drawing.Point(19, 108);
			BTNBarcode.Name = "BTNBarcode";
			BTNBarcode.Size = new System.Drawing.Size(122, 31);
			BTNBarcode.TabIndex = 3;
			BTNBarcode.Text = "Activate";
			BTNBarcode.UseVisualStyleBackColor = true;
			BTNBarcode.Click += new System.EventHandler(BTNBarcode_Click);
			Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			Label1.Font = new System.Drawing.Font("B Titr", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			Label1.ForeColor = System.Drawing.Color.Blue;
			Label1.Location = new System.Drawing.Point(147, 108);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(303, 31);
			Label1.TabIndex = 2;
			Label1.Text = "سیستــــــــــــم بـــــــارکـــــــد";
			panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			panelEx1.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)9;
			panelEx1.Controls.Add(BTNHoghogh);
			panelEx1.Controls.Add(BTNCancel);
			panelEx1.Controls.Add(Label4);
			panelEx1.Controls.Add(LBLSoftware);
			panelEx1.Controls.Add(BTNCallerId);
			panelEx1.Controls.Add(LBLTolid);
			panelEx1.Controls.Add(Label3);
			panelEx1.Controls.Add(Label1);
			panelEx1.Controls.Add(BTNTarazo);
			panelEx1.Controls.Add(BTNApplication);
			panelEx1.Controls.Add(Label2);
			panelEx1.Controls.Add(BTNBarcode);
			panelEx1.Controls.Add(BTNTolid);
			panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
			panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
			panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
			panelEx1.Location = new System.Drawing.Point(0, 0);
			panelEx1.Name = "panelEx1";
			panelEx1.Size = new System.Drawing.Size(467, 331);
			panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			panelEx1.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)51;
			panelEx1.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)52;
			panelEx1.Style.Border = (DevComponents.DotNetBar.eBorderType)1;
			panelEx1.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)53;
			panelEx1.Style.BorderWidth = 5;
			panelEx1.Style.CornerDiameter = 10;
			panelEx1.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)54;
			panelEx1.Style.GradientAngle = 90;
			panelEx1.TabIndex = 43;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(467, 332);
			base.Controls.Add(panelEx1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FRMPackages";
			RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "فعال سازی بسته ها";
			FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMPackages_FormClosed);
			KeyDown += new System.Windows.Forms.KeyEventHandler(FRMPackages_KeyDown);
			panelEx1.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// The base constructor takes contextGuid, and the activation handlers later pass it on
		/// through base.ContextGuid.
		/// </summary>
		public FRMPackages(string contextGuid)
			: base(contextGuid)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Escape, pressed anywhere on the form, acts as Cancel.
		/// </summary>
		public void FRMPackages_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					// PerformClick sends Escape through Button1_Click, so both ways of leaving set
					// the same DialogResult. This only works because KeyPreview is true.
					BTNCancel.PerformClick();
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FRMPackages_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 20);
			}
		}

		public void Button1_Click(object sender, EventArgs e)
		{
			try
			{
				// Set before Close so a caller of ShowDialog reads Cancel.
				base.DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Button1_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 31);
			}
		}

		public void BTNTolid_Click(object sender, EventArgs e)
		{
			try
			{
				// Moves focus off the clicked button before the modal dialog opens.
				BTNCancel.Focus();
				// The six activation handlers differ only in this Package value (1, 7, 3, 4, 5, 2)
				// and in the method name they pass on.
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)1);
				Utilities.CheckVisibility(this, "BTNTolid_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here; if ShowDialog throws, this call is skipped and the exception is logged.
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNTolid_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 43);
			}
		}

		public void BTNApplication_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)7);
				Utilities.CheckVisibility(this, "BTNApplication_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNApplication_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 55);
			}
		}

		public void BTNBarcode_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)3);
				Utilities.CheckVisibility(this, "BTNBarcode_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNBarcode_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 67);
			}
		}

		public void BTNTarazo_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)4);
				Utilities.CheckVisibility(this, "BTNTarazo_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNTarazo_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 79);
			}
		}

		public void BTNCallerId_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)5);
				Utilities.CheckVisibility(this, "BTNCallerId_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNCallerId_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 91);
			}
		}

		public void BTNHoghogh_Click(object sender, EventArgs e)
		{
			try
			{
				BTNCancel.Focus();
				FRMActivation fRMActivation = new FRMActivation(base.ContextGuid, (Package)2);
				Utilities.CheckVisibility(this, "BTNHoghogh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs");
				fRMActivation.ShowDialog(this);
				fRMActivation.Dispose();
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "BTNHoghogh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 103);
			}
		}

		public new bool IsDisposed
		{
			get
			{
				// Stays true from the moment Dispose begins, even if base disposal fails.
				return base.IsDisposed || _isDisposed;
			}
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				// Makes repeat calls, such as from FormClosed after another disposal, do nothing.
				if (!_isDisposed)
				{
					_isDisposed = true;
					components?.Dispose();
					base.Dispose(disposing);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Dispose", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\LkCSharp\\Activation\\FRMPackages.cs", 122);
			}
		}

		private void FRMPackages_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Frees the form as soon as it closes, whether it was opened modally or not.
			Dispose(true);
		}
	}
}
