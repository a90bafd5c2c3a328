using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace JALLEDEX.Activation;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
public partial class FRMActivation : FormCustom.Froms.LkManage.LkUiFactory
{

	private Container components;

	//Required by the Windows Form Designer

	// NOTE: The following procedure is required by the Windows Form Designer
	// It can be modified using the Windows Form Designer. 
	// Do not modify it using the code editor.

	[DebuggerStepThrough()]
	private void InitializeComponent()
	{
		this.components = new Container();
		this.KeyDown += this.FRMActivation_KeyDown;
		this.Load += this.FRMActivation_Load;
		this.FormClosed += this.FRMActivation_FormClosed;
		var resources = new ComponentResourceManager(typeof(FRMActivation));
		Label1 = new Label();
		Label2 = new Label();
		Label3 = new Label();
		TXTActive = new TextBox();
		TXTActive.KeyDown += TXTActive_KeyDown;
		TXTActive.TextChanged += TXTActive_TextChanged;
		BTNOK = new Button();
		BTNOK.Click += BTNOK_Click;
		GroupBox1 = new GroupBox();

		Panel4 = new Panel();
		Panel3 = new Panel();
		Panel2 = new Panel();
		LBLCode = new Label();
		LBLCode.Click += LBLCode_Click;
		LBLSamane = new Label();
		Label12 = new Label();
		Label4 = new Label();
		Label9 = new Label();
		Label10 = new Label();

		Label5 = new Label();
		Panel1 = new Panel();
		Timer1 = new Timer(components);
		Timer1.Tick += Timer1_Tick;
		Pbox_ActivationCode = new PictureBox();
		GroupBox1.SuspendLayout();
		Panel4.SuspendLayout();
		Panel3.SuspendLayout();
		Panel2.SuspendLayout();
		Panel1.SuspendLayout();
		((ISupportInitialize)Pbox_ActivationCode).BeginInit();
		SuspendLayout();
		//
		//Label1
		//
		Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label1.BackColor = Color.Transparent;
		Label1.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label1.Location = new Point(168, 19);
		Label1.Name = "Label1";
		Label1.Size = new Size(91, 27);
		Label1.TabIndex = 0;
		Label1.Text = "سریال قفل :";
		Label1.TextAlign = ContentAlignment.MiddleRight;
		Label1.Visible = false;
		//
		//Label2
		//
		Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label2.BackColor = Color.Transparent;
		Label2.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label2.Location = new Point(168, 55);
		Label2.Name = "Label2";
		Label2.Size = new Size(91, 27);
		Label2.TabIndex = 1;
		Label2.Text = "سریال نرم افزار :";
		Label2.TextAlign = ContentAlignment.MiddleRight;
		Label2.Visible = false;
		//
		//Label3
		//
		Label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		Label3.BackColor = Color.Transparent;
		Label3.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label3.Location = new Point(472, 284);
		Label3.Name = "Label3";
		Label3.Size = new Size(91, 32);
		Label3.TabIndex = 2;
		Label3.Text = "کد فعال سازی :";
		Label3.TextAlign = ContentAlignment.MiddleRight;
		//
		//TXTActive
		//
		TXTActive.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		TXTActive.Font = new Font("Arial", 15.75f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(178));
		TXTActive.Location = new Point(39, 319);
		TXTActive.Name = "TXTActive";
		TXTActive.Size = new Size(519, 32);
		TXTActive.TabIndex = 0;
		TXTActive.TextAlign = HorizontalAlignment.Right;
		//
		//BTNOK
		//
		BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		BTNOK.Font = new Font("B Titr", 12f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
		BTNOK.ImageAlign = ContentAlignment.MiddleRight;
		BTNOK.Location = new Point(11, 422);
		BTNOK.Margin = new Padding(3, 4, 3, 4);
		BTNOK.Name = "BTNOK";
		BTNOK.Size = new Size(567, 38);
		BTNOK.TabIndex = 6;
		BTNOK.TabStop = false;
		BTNOK.Text = "تـایید";
		BTNOK.UseVisualStyleBackColor = true;
		//
		//GroupBox1
		//
		GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		GroupBox1.Controls.Add(Pbox_ActivationCode);
		GroupBox1.Controls.Add(Panel4);
		GroupBox1.Controls.Add(Label3);
		GroupBox1.Controls.Add(TXTActive);
		GroupBox1.Controls.Add(Label12);
		GroupBox1.Controls.Add(Label4);
		GroupBox1.Controls.Add(Label9);
		GroupBox1.Controls.Add(Label10);
		GroupBox1.Controls.Add(Label5);
		GroupBox1.Location = new Point(12, 12);
		GroupBox1.Name = "GroupBox1";
		GroupBox1.Size = new Size(566, 403);
		GroupBox1.TabIndex = 8;
		GroupBox1.TabStop = false;
		//
		//Panel4
		//
		Panel4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		Panel4.BorderStyle = BorderStyle.FixedSingle;
		Panel4.Controls.Add(Panel3);
		Panel4.Location = new Point(6, 101);
		Panel4.Name = "Panel4";
		Panel4.Size = new Size(554, 180);
		Panel4.TabIndex = 13;
		//
		//Panel3
		//
		Panel3.BorderStyle = BorderStyle.FixedSingle;
		Panel3.Controls.Add(Panel2);
		Panel3.Dock = DockStyle.Fill;
		Panel3.Location = new Point(0, 0);
		Panel3.Name = "Panel3";
		Panel3.Size = new Size(552, 178);
		Panel3.TabIndex = 12;
		//
		//Panel2
		//
		Panel2.BorderStyle = BorderStyle.FixedSingle;
		Panel2.Controls.Add(LBLCode);
		Panel2.Controls.Add(LBLSamane);
		Panel2.Dock = DockStyle.Fill;
		Panel2.Location = new Point(0, 0);
		Panel2.Name = "Panel2";
		Panel2.Size = new Size(550, 176);
		Panel2.TabIndex = 11;
		//
		//LBLCode
		//
		LBLCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		LBLCode.BackColor = Color.Transparent;
		LBLCode.Font = new Font("B Titr", 24f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		LBLCode.ForeColor = Color.Red;
		LBLCode.Location = new Point(-1, 0);
		LBLCode.Name = "LBLCode";
		LBLCode.Size = new Size(544, 112);
		LBLCode.TabIndex = 10;
		LBLCode.Text = "1234567890";
		LBLCode.TextAlign = ContentAlignment.MiddleCenter;
		//
		//LBLSamane
		//
		LBLSamane.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		LBLSamane.BackColor = Color.Transparent;
		LBLSamane.Font = new Font("B Titr", 24f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		LBLSamane.ForeColor = Color.Blue;
		LBLSamane.Location = new Point(1, 112);
		LBLSamane.Name = "LBLSamane";
		LBLSamane.Size = new Size(544, 51);
		LBLSamane.TabIndex = 7;
		LBLSamane.Text = "سامانه پیامک : 30001000";
		LBLSamane.TextAlign = ContentAlignment.MiddleCenter;
		//
		//Label12
		//
		Label12.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		Label12.BackColor = Color.Transparent;
		Label12.Font = new Font("B Titr", 14.25f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label12.ForeColor = Color.Red;
		Label12.Location = new Point(8, 16);
		Label12.Name = "Label12";
		Label12.Size = new Size(552, 88);
		Label12.TabIndex = 7;
		Label12.Text = "جهت دریافت کد فعال سازی ، کد ذیل را به سامانه پیامک هوشمند 24 ساعته ارسال نمایید .";
		Label12.TextAlign = ContentAlignment.MiddleCenter;
		//
		//Label4
		//
		Label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		Label4.BackColor = Color.Transparent;
		Label4.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label4.Location = new Point(290, 371);
		Label4.Name = "Label4";
		Label4.RightToLeft = RightToLeft.No;
		Label4.Size = new Size(180, 25);
		Label4.TabIndex = 6;
		Label4.Text = TextBrandResourceManagement.Tel;
		Label4.TextAlign = ContentAlignment.MiddleLeft;
		//
		//Label9
		//
		Label9.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		Label9.BackColor = Color.Transparent;
		Label9.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label9.Location = new Point(466, 371);
		Label9.Name = "Label9";
		Label9.Size = new Size(185, 25);
		Label9.TabIndex = 7;
		Label9.Text = "پشتیبانی فنی :";
		Label9.TextAlign = ContentAlignment.MiddleRight;
		//
		//Label10
		//
		Label10.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		Label10.BackColor = Color.Transparent;
		Label10.Font = new Font("B Titr", 14.25f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, Convert.ToByte(178));
		Label10.ForeColor = Color.Blue;
		Label10.Location = new Point(0, 337);
		Label10.Name = "Label10";
		Label10.Size = new Size(555, 30);
		Label10.TabIndex = 8;
		Label10.Text = "___________________________________";
		Label10.TextAlign = ContentAlignment.MiddleCenter;
		//
		//Label5
		//
		Label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		Label5.BackColor = Color.Transparent;
		Label5.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, Convert.ToByte(178));
		Label5.Location = new Point(7, 371);
		Label5.Name = "Label5";
		Label5.RightToLeft = RightToLeft.No;
		Label5.Size = new Size(180, 25);
		Label5.TabIndex = 6;
		Label5.Text = TextBrandResourceManagement.Url1;
		Label5.TextAlign = ContentAlignment.MiddleLeft;
		//
		//Panel1
		//
		Panel1.Controls.Add(Label1);
		Panel1.Controls.Add(Label2);
		Panel1.Location = new Point(-2, -1);
		Panel1.Name = "Panel1";
		Panel1.Size = new Size(200, 100);
		Panel1.TabIndex = 12;
		Panel1.Visible = false;
		//
		//Timer1
		//
		Timer1.Enabled = true;
		Timer1.Interval = 1000;
		//
		//Pbox_ActivationCode
		//
		Pbox_ActivationCode.Location = new Point(6, 319);
		Pbox_ActivationCode.Name = "Pbox_ActivationCode";
		Pbox_ActivationCode.Size = new Size(34, 32);
		Pbox_ActivationCode.TabIndex = 14;
		Pbox_ActivationCode.TabStop = false;
		Pbox_ActivationCode.Visible = false;
		//
		//FRMActivation
		//
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(590, 473);
		Controls.Add(GroupBox1);
		Controls.Add(Panel1);
		Controls.Add(BTNOK);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FRMActivation";
		RightToLeft = RightToLeft.Yes;
		StartPosition = FormStartPosition.CenterScreen;
		Text = "فعالسازی";
		GroupBox1.ResumeLayout(false);
		GroupBox1.PerformLayout();
		Panel4.ResumeLayout(false);
		Panel3.ResumeLayout(false);
		Panel2.ResumeLayout(false);
		Panel1.ResumeLayout(false);
		Panel1.PerformLayout();
		((ISupportInitialize)Pbox_ActivationCode).EndInit();
		ResumeLayout(false);
	}

	internal Label Label1;
	internal Label Label2;
	internal Label Label3;
	internal TextBox TXTActive;
	internal Button BTNOK;
	internal GroupBox GroupBox1;
	internal Label Label4;
	internal Label Label9;
	internal Label Label12;
	internal Label Label10;
	internal Label LBLSamane;
	internal Label LBLCode;
	internal Panel Panel1;
	internal Label Label5;
	internal Timer Timer1;
	internal PictureBox Pbox_ActivationCode;

	internal Panel Panel4;
	internal Panel Panel3;

	internal Panel Panel2;
}
