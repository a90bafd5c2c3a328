/*
 * Shows a fixed-size dialog with six counts supplied by the caller, each written as text into its
 * own label. The exit button closes the dialog with a Cancel result. Exceptions during
 * construction are logged rather than thrown, so any label may keep its designer default of "0".
 */
using System;

using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;

namespace PayamakUi
{
	public class FRMSTSentExcel : CacheBaseForm
	{
		private System.ComponentModel.IContainer components;
		internal DevComponents.DotNetBar.PanelEx PanelEx1;
		internal DevComponents.DotNetBar.ButtonX BTnExit;
		internal Label sentcount;
		internal Label FalseCount;
		internal Label IranCelCount;
		internal Label AvalCount;
		internal Label LabelX9;
		internal Label LabelX8;
		internal Label LabelX7;
		internal Label LabelX6;
		internal Label LblNotSent;
		internal Label LabelX1;
		internal Label LblReapet;
		internal Label LabelX2;

		public FRMSTSentExcel(string contextGuid):base(contextGuid)
		{
			try
			{
				InitializeComponent();
				
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex,"");
			}
		}

		/// <summary>
		/// Each count is shown with ToString: Hamrah goes to AvalCount and Irancel to IranCelCount.
		/// NotSent fills LblNotSent, which InitializeComponent creates with Visible false, so this
		/// value and its caption stay hidden.
		/// </summary>
		public FRMSTSentExcel(string contextGuid,int Hamrah, int Irancel, int InCorrect, int Sent, int NotSent, int Reapeat) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				AvalCount.Text = Hamrah.ToString();
				IranCelCount.Text = Irancel.ToString();
				FalseCount.Text = InCorrect.ToString();
				sentcount.Text = Sent.ToString();
				LblNotSent.Text = NotSent.ToString();
				LblReapet.Text = Reapeat.ToString();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex,"");
			}
		}

		private void BTnExit_Click(object sender, EventArgs e)
		{
			try
			{
				// Setting DialogResult before Close lets a caller using ShowDialog read Cancel as
				// the outcome.
				DialogResult=DialogResult.Cancel;
				Close();

			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex,"");
			}
		}

		protected override void Dispose(bool disposing)
		{
			components?.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMSTSentExcel));
			PanelEx1 = new DevComponents.DotNetBar.PanelEx();
			LblReapet = new Label();
			LabelX2 = new Label();
			LblNotSent = new Label();
			LabelX1 = new Label();
			BTnExit = new DevComponents.DotNetBar.ButtonX();
			sentcount = new Label();
			FalseCount = new Label();
			IranCelCount = new Label();
			AvalCount = new Label();
			LabelX9 = new Label();
			LabelX8 = new Label();
			LabelX7 = new Label();
			LabelX6 = new Label();
			PanelEx1.SuspendLayout();
			SuspendLayout();
			// 
			// PanelEx1
			// 
			PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			PanelEx1.Controls.Add(LblReapet);
			PanelEx1.Controls.Add(LabelX2);
			PanelEx1.Controls.Add(LblNotSent);
			PanelEx1.Controls.Add(LabelX1);
			PanelEx1.Controls.Add(BTnExit);
			PanelEx1.Controls.Add(sentcount);
			PanelEx1.Controls.Add(FalseCount);
			PanelEx1.Controls.Add(IranCelCount);
			PanelEx1.Controls.Add(AvalCount);
			PanelEx1.Controls.Add(LabelX9);
			PanelEx1.Controls.Add(LabelX8);
			PanelEx1.Controls.Add(LabelX7);
			PanelEx1.Controls.Add(LabelX6);
			PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
			PanelEx1.Dock = DockStyle.Fill;
			PanelEx1.Location = new System.Drawing.Point(0, 0);
			PanelEx1.Name = "PanelEx1";
			PanelEx1.Size = new System.Drawing.Size(295, 208);
			PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			PanelEx1.Style.GradientAngle = 90;
			PanelEx1.TabIndex = 1;
			// 
			// LblReapet
			// 
			LblReapet.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LblReapet.ForeColor = System.Drawing.Color.DarkRed;
			LblReapet.Location = new System.Drawing.Point(50, 43);
			LblReapet.Name = "LblReapet";
			LblReapet.Size = new System.Drawing.Size(75, 23);
			LblReapet.TabIndex = 19;
			LblReapet.Text = "0";
			// 
			// LabelX2
			// 
			LabelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX2.Location = new System.Drawing.Point(132, 42);
			LabelX2.Name = "LabelX2";
			LabelX2.Size = new System.Drawing.Size(160, 23);
			LabelX2.TabIndex = 18;
			LabelX2.Text = "تعداد شماره ها با متن های تکراری :";
			LabelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LblNotSent
			// 
			LblNotSent.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LblNotSent.ForeColor = System.Drawing.Color.DarkRed;
			LblNotSent.Location = new System.Drawing.Point(50, 162);
			LblNotSent.Name = "LblNotSent";
			LblNotSent.Size = new System.Drawing.Size(75, 23);
			LblNotSent.TabIndex = 17;
			LblNotSent.Text = "0";
			LblNotSent.Visible = false;
			// 
			// LabelX1
			// 
			LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX1.Location = new System.Drawing.Point(132, 162);
			LabelX1.Name = "LabelX1";
			LabelX1.Size = new System.Drawing.Size(147, 23);
			LabelX1.TabIndex = 16;
			LabelX1.Text = "تعداد شماره های ارسال نشده :";
			LabelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			LabelX1.Visible = false;
			// 
			// BTnExit
			// 
			BTnExit.AccessibleRole = AccessibleRole.PushButton;
			BTnExit.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			BTnExit.Image = (System.Drawing.Image)resources.GetObject("BTnExit.Image");
			BTnExit.Location = new System.Drawing.Point(3, 173);
			BTnExit.Name = "BTnExit";
			BTnExit.Size = new System.Drawing.Size(45, 32);
			BTnExit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			BTnExit.TabIndex = 1;
			BTnExit.Click += new EventHandler(BTnExit_Click);
			// 
			// sentcount
			// 
			sentcount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			sentcount.ForeColor = System.Drawing.Color.DarkRed;
			sentcount.Location = new System.Drawing.Point(50, 13);
			sentcount.Name = "sentcount";
			sentcount.Size = new System.Drawing.Size(75, 23);
			sentcount.TabIndex = 15;
			sentcount.Text = "0";
			// 
			// FalseCount
			// 
			FalseCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			FalseCount.ForeColor = System.Drawing.Color.DarkRed;
			FalseCount.Location = new System.Drawing.Point(50, 133);
			FalseCount.Name = "FalseCount";
			FalseCount.Size = new System.Drawing.Size(75, 23);
			FalseCount.TabIndex = 14;
			FalseCount.Text = "0";
			// 
			// IranCelCount
			// 
			IranCelCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			IranCelCount.ForeColor = System.Drawing.Color.DarkRed;
			IranCelCount.Location = new System.Drawing.Point(50, 103);
			IranCelCount.Name = "IranCelCount";
			IranCelCount.Size = new System.Drawing.Size(75, 23);
			IranCelCount.TabIndex = 13;
			IranCelCount.Text = "0";
			// 
			// AvalCount
			// 
			AvalCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			AvalCount.ForeColor = System.Drawing.Color.DarkRed;
			AvalCount.Location = new System.Drawing.Point(50, 73);
			AvalCount.Name = "AvalCount";
			AvalCount.Size = new System.Drawing.Size(75, 23);
			AvalCount.TabIndex = 12;
			AvalCount.Text = "0";
			// 
			// LabelX9
			// 
			LabelX9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX9.Location = new System.Drawing.Point(132, 102);
			LabelX9.Name = "LabelX9";
			LabelX9.Size = new System.Drawing.Size(132, 23);
			LabelX9.TabIndex = 10;
			LabelX9.Text = "تعداد شماره های ایرانسل :";
			LabelX9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelX8
			// 
			LabelX8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX8.Location = new System.Drawing.Point(132, 72);
			LabelX8.Name = "LabelX8";
			LabelX8.Size = new System.Drawing.Size(132, 23);
			LabelX8.TabIndex = 9;
			LabelX8.Text = "تعداد شماره های همراه اول :";
			LabelX8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelX7
			// 
			LabelX7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX7.Location = new System.Drawing.Point(132, 12);
			LabelX7.Name = "LabelX7";
			LabelX7.Size = new System.Drawing.Size(140, 23);
			LabelX7.TabIndex = 8;
			LabelX7.Text = "تعداد شماره های ارسال شده :";
			LabelX7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelX6
			// 
			LabelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			LabelX6.Location = new System.Drawing.Point(132, 132);
			LabelX6.Name = "LabelX6";
			LabelX6.Size = new System.Drawing.Size(132, 23);
			LabelX6.TabIndex = 7;
			LabelX6.Text = "تعدادشماره های نادرست :";
			LabelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FRMSTSentExcel
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(295, 208);
			Controls.Add(PanelEx1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FRMSTSentExcel";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "وضعیت ارسال از طریق فایل اکسل";
			PanelEx1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
