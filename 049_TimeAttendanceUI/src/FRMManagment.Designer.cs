using DevComponents.DotNetBar;

namespace TimeAttendanceUI
{
	public partial class FRMManagment : global::FormCustom.BaseForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.BtnCalcEnteghalToNextDate = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnResetAccessLeverUserId1 = new DevComponents.DotNetBar.ButtonX();
            this.btnSybenixDevices = new DevComponents.DotNetBar.ButtonX();
            this.btnEbioDevices = new DevComponents.DotNetBar.ButtonX();
            this.BtnDeleteRepeatedDatas = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnCalcEnteghalToNextDate
            // 
            this.BtnCalcEnteghalToNextDate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCalcEnteghalToNextDate.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.BtnCalcEnteghalToNextDate.Location = new System.Drawing.Point(14, 12);
            this.BtnCalcEnteghalToNextDate.Name = "BtnCalcEnteghalToNextDate";
            this.BtnCalcEnteghalToNextDate.Size = new System.Drawing.Size(313, 23);
            this.BtnCalcEnteghalToNextDate.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.BtnCalcEnteghalToNextDate.TabIndex = 0;
            this.BtnCalcEnteghalToNextDate.Text = "[محاسبه مجدد انتقال به روز بعد]";
            this.BtnCalcEnteghalToNextDate.Click += new System.EventHandler(this.BtnCalcEnteghalToNextDate_Click);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.panelEx1.Controls.Add(this.BtnResetAccessLeverUserId1);
            this.panelEx1.Controls.Add(this.btnSybenixDevices);
            this.panelEx1.Controls.Add(this.btnEbioDevices);
            this.panelEx1.Controls.Add(this.BtnDeleteRepeatedDatas);
            this.panelEx1.Controls.Add(this.BtnCalcEnteghalToNextDate);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(341, 273);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 2;
            // 
            // BtnResetAccessLeverUserId1
            // 
            this.BtnResetAccessLeverUserId1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnResetAccessLeverUserId1.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.BtnResetAccessLeverUserId1.Location = new System.Drawing.Point(12, 128);
            this.BtnResetAccessLeverUserId1.Name = "BtnResetAccessLeverUserId1";
            this.BtnResetAccessLeverUserId1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnResetAccessLeverUserId1.Size = new System.Drawing.Size(313, 23);
            this.BtnResetAccessLeverUserId1.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.BtnResetAccessLeverUserId1.TabIndex = 5;
            this.BtnResetAccessLeverUserId1.Text = "بازنشانی سطح دسترسی کاربران";
            this.BtnResetAccessLeverUserId1.Click += new System.EventHandler(this.BtnResetAccessLeverUserId1_Click);
            // 
            // btnSybenixDevices
            // 
            this.btnSybenixDevices.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSybenixDevices.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.btnSybenixDevices.Location = new System.Drawing.Point(12, 99);
            this.btnSybenixDevices.Name = "btnSybenixDevices";
            this.btnSybenixDevices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSybenixDevices.Size = new System.Drawing.Size(313, 23);
            this.btnSybenixDevices.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.btnSybenixDevices.TabIndex = 3;
            this.btnSybenixDevices.Text = "[ارتباط با دستگاه های] NP395,NP586";
            this.btnSybenixDevices.Click += new System.EventHandler(this.BtnSybenixDevices_Click);
            // 
            // btnEbioDevices
            // 
            this.btnEbioDevices.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnEbioDevices.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.btnEbioDevices.Location = new System.Drawing.Point(14, 70);
            this.btnEbioDevices.Name = "btnEbioDevices";
            this.btnEbioDevices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnEbioDevices.Size = new System.Drawing.Size(313, 23);
            this.btnEbioDevices.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.btnEbioDevices.TabIndex = 2;
            this.btnEbioDevices.Text = "[ارتباط با دستگاه های]  NP2815,NP261,NP302 ";
            this.btnEbioDevices.Click += new System.EventHandler(this.BtnEbioDevices_Click);
            // 
            // BtnDeleteRepeatedDatas
            // 
            this.BtnDeleteRepeatedDatas.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDeleteRepeatedDatas.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.BtnDeleteRepeatedDatas.Location = new System.Drawing.Point(14, 41);
            this.BtnDeleteRepeatedDatas.Name = "BtnDeleteRepeatedDatas";
            this.BtnDeleteRepeatedDatas.Size = new System.Drawing.Size(313, 23);
            this.BtnDeleteRepeatedDatas.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.BtnDeleteRepeatedDatas.TabIndex = 1;
            this.BtnDeleteRepeatedDatas.Text = "[حذف تردد های تکرار که در یک دقیقه انجام شده است]";
            this.BtnDeleteRepeatedDatas.Click += new System.EventHandler(this.BtnDeleteRepeatedDatas_Click);
            // 
            // FRMManagment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 273);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "FRMManagment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[مدیریت ویژه]";
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private global::DevComponents.DotNetBar.ButtonX BtnCalcEnteghalToNextDate;

		private global::DevComponents.DotNetBar.PanelEx panelEx1;

		private ButtonX BtnDeleteRepeatedDatas;

		private ButtonX btnEbioDevices;

		private ButtonX btnSybenixDevices;

		private ButtonX BtnResetAccessLeverUserId1;
	}
}
