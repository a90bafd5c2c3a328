/*
 * Runs a check of an attendance device over either a LAN tab or a USB tab, with one button per tab
 * driving the whole sequence. The button opens a connection through FKAttendDLL and disables the
 * device. It then reads two product-data items, reads the clock, writes the PC clock, reads the
 * clock again and reads the device number. Each step shows its outcome as a tick or cross image
 * and fills text boxes. Every helper uses the static FKAttendDLL.nCommHandleIndex, so the connect
 * call must store a handle first. The finally block then re-enables the device and disconnects
 * when OpenFlag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using TimeAttendanceDAL.Utility;
using PacketParser.BusinessLayer;

namespace FKAttendDllCSSample
{
	public class FrmCheckDeviceSybenix : System.Windows.Forms.Form
	{

		/// <summary>
		/// Static reference to the form, assigned in the Load handler.
		/// </summary>
		public static FrmCheckDeviceSybenix GfrmMain;
		//******************************************************************************
		public System.Windows.Forms.Label LbSubject;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		public System.Windows.Forms.GroupBox Frame2;
		public System.Windows.Forms.Label LblPortNo;
		public System.Windows.Forms.Label LblIpAddress;
		public System.Windows.Forms.TextBox TxtPortNo;
		public System.Windows.Forms.TextBox TxtIpAddress;
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.TextBox TxtDeviceIdByLan;
		public System.Windows.Forms.TextBox TxtLangByLan;
		public System.Windows.Forms.Label lblSerialNo;
		public System.Windows.Forms.Label label10;
		public System.Windows.Forms.Label Label1;
		public System.Windows.Forms.TextBox TxtTimeByLan;
		public System.Windows.Forms.TextBox txtSerialNoByLan;
		public System.Windows.Forms.Label label9;
		public System.Windows.Forms.TextBox txtProductCodeByLan;
		public System.Windows.Forms.Label LblMachineNumber;
		private System.Windows.Forms.GroupBox PnlTest;
		private System.Windows.Forms.PictureBox PicSetLangByLan;
		public System.Windows.Forms.Button CmdOpenByLan;
		public System.Windows.Forms.Label label8;
		public System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox PicSetTimeByLan;
		private System.Windows.Forms.PictureBox PicPing;
		public System.Windows.Forms.Label label7;
		public System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox PicTimeByLan;
		private System.Windows.Forms.PictureBox PicConfigByLan;
		public System.Windows.Forms.Label label6;
		public System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox PicSerialByLan;
		private System.Windows.Forms.PictureBox PicNameDeviceByLan;
		public System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		public System.Windows.Forms.TextBox TxtDeviceIdByUsb;
		public System.Windows.Forms.TextBox TxtLangByUsb;
		public System.Windows.Forms.Label label13;
		public System.Windows.Forms.Label label14;
		public System.Windows.Forms.Label label15;
		public System.Windows.Forms.TextBox TxtTimeByUsb;
		public System.Windows.Forms.TextBox txtSerialNoByUsb;
		public System.Windows.Forms.Label label16;
		public System.Windows.Forms.TextBox txtProductCodeByUsb;
		public System.Windows.Forms.Label label17;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.PictureBox PicSetLangByUsb;
		public System.Windows.Forms.Button CmdOpenByUsb;
		public System.Windows.Forms.Label label18;
		private System.Windows.Forms.PictureBox PicSetTimeByUsb;
		public System.Windows.Forms.Label label20;
		public System.Windows.Forms.Label label21;
		private System.Windows.Forms.PictureBox PicTimeByUsb;
		private System.Windows.Forms.PictureBox PicConfigByUsb;
		public System.Windows.Forms.Label label22;
		public System.Windows.Forms.Label label23;
		private System.Windows.Forms.PictureBox PicSerialByUsb;
		private System.Windows.Forms.PictureBox PicNameDeviceByUsb;
		public System.Windows.Forms.Label label24;
		//******************************************************************************
		public bool OpenFlag;

		#region " Windows Form Designer generated code "
		/// <summary>
		/// InitializeComponent builds both tabs and wires the Load, Closed and check-button
		/// handlers, so no event fires before it runs.
		/// </summary>
		public FrmCheckDeviceSybenix()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();   
		}
		//******************************************************************************
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(_components != null)
				{
					_components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		System.ComponentModel.Container _components = null;

		/// <summary>
		/// The LAN and USB tabs mirror each other, with the same labels and boxes plus a Ping row
		/// on LAN only. Status picture boxes start empty, and the language row controls start
		/// hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckDeviceSybenix));
            this.LbSubject = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.Frame2 = new System.Windows.Forms.GroupBox();
            this.LblPortNo = new System.Windows.Forms.Label();
            this.LblIpAddress = new System.Windows.Forms.Label();
            this.TxtPortNo = new System.Windows.Forms.TextBox();
            this.TxtIpAddress = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TxtDeviceIdByLan = new System.Windows.Forms.TextBox();
            this.TxtLangByLan = new System.Windows.Forms.TextBox();
            this.lblSerialNo = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.TxtTimeByLan = new System.Windows.Forms.TextBox();
            this.txtSerialNoByLan = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtProductCodeByLan = new System.Windows.Forms.TextBox();
            this.LblMachineNumber = new System.Windows.Forms.Label();
            this.PnlTest = new System.Windows.Forms.GroupBox();
            this.PicSetLangByLan = new System.Windows.Forms.PictureBox();
            this.CmdOpenByLan = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.PicSetTimeByLan = new System.Windows.Forms.PictureBox();
            this.PicPing = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PicTimeByLan = new System.Windows.Forms.PictureBox();
            this.PicConfigByLan = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PicSerialByLan = new System.Windows.Forms.PictureBox();
            this.PicNameDeviceByLan = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.TxtDeviceIdByUsb = new System.Windows.Forms.TextBox();
            this.TxtLangByUsb = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.TxtTimeByUsb = new System.Windows.Forms.TextBox();
            this.txtSerialNoByUsb = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtProductCodeByUsb = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.PicSetLangByUsb = new System.Windows.Forms.PictureBox();
            this.CmdOpenByUsb = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.PicSetTimeByUsb = new System.Windows.Forms.PictureBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.PicTimeByUsb = new System.Windows.Forms.PictureBox();
            this.PicConfigByUsb = new System.Windows.Forms.PictureBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.PicSerialByUsb = new System.Windows.Forms.PictureBox();
            this.PicNameDeviceByUsb = new System.Windows.Forms.PictureBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.Frame2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.PnlTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetLangByLan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetTimeByLan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicTimeByLan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicConfigByLan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSerialByLan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicNameDeviceByLan)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetLangByUsb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetTimeByUsb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicTimeByUsb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicConfigByUsb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSerialByUsb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicNameDeviceByUsb)).BeginInit();
            this.SuspendLayout();
            // 
            // LbSubject
            // 
            this.LbSubject.BackColor = System.Drawing.Color.Transparent;
            this.LbSubject.Cursor = System.Windows.Forms.Cursors.Default;
            this.LbSubject.Font = new System.Drawing.Font("B Traffic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LbSubject.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.LbSubject.Location = new System.Drawing.Point(2, 17);
            this.LbSubject.Name = "LbSubject";
            this.LbSubject.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.LbSubject.Size = new System.Drawing.Size(612, 34);
            this.LbSubject.TabIndex = 69;
            this.LbSubject.Text = "بررسی و کانفیگ دستگاه های هایسون";
            this.LbSubject.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 54);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tabControl1.RightToLeftLayout = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(602, 378);
            this.tabControl1.TabIndex = 104;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.Frame2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.PnlTest);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(594, 349);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "ارتباط LAN";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // Frame2
            // 
            this.Frame2.BackColor = System.Drawing.Color.Transparent;
            this.Frame2.Controls.Add(this.LblPortNo);
            this.Frame2.Controls.Add(this.LblIpAddress);
            this.Frame2.Controls.Add(this.TxtPortNo);
            this.Frame2.Controls.Add(this.TxtIpAddress);
            this.Frame2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Frame2.Location = new System.Drawing.Point(311, 18);
            this.Frame2.Name = "Frame2";
            this.Frame2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Frame2.Size = new System.Drawing.Size(257, 117);
            this.Frame2.TabIndex = 105;
            this.Frame2.TabStop = false;
            this.Frame2.Text = "تنظيمات ارتباط با دستگاه";
            // 
            // LblPortNo
            // 
            this.LblPortNo.AutoSize = true;
            this.LblPortNo.BackColor = System.Drawing.Color.Transparent;
            this.LblPortNo.Cursor = System.Windows.Forms.Cursors.Default;
            this.LblPortNo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblPortNo.Location = new System.Drawing.Point(159, 72);
            this.LblPortNo.Name = "LblPortNo";
            this.LblPortNo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblPortNo.Size = new System.Drawing.Size(90, 16);
            this.LblPortNo.TabIndex = 15;
            this.LblPortNo.Text = "شماره پورت* :";
            this.LblPortNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LblIpAddress
            // 
            this.LblIpAddress.AutoSize = true;
            this.LblIpAddress.BackColor = System.Drawing.Color.Transparent;
            this.LblIpAddress.Cursor = System.Windows.Forms.Cursors.Default;
            this.LblIpAddress.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblIpAddress.Location = new System.Drawing.Point(159, 37);
            this.LblIpAddress.Name = "LblIpAddress";
            this.LblIpAddress.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblIpAddress.Size = new System.Drawing.Size(59, 16);
            this.LblIpAddress.TabIndex = 14;
            this.LblIpAddress.Text = "آي پي* :";
            this.LblIpAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TxtPortNo
            // 
            this.TxtPortNo.AcceptsReturn = true;
            this.TxtPortNo.BackColor = System.Drawing.SystemColors.Window;
            this.TxtPortNo.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtPortNo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.TxtPortNo.Location = new System.Drawing.Point(6, 70);
            this.TxtPortNo.MaxLength = 0;
            this.TxtPortNo.Name = "TxtPortNo";
            this.TxtPortNo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtPortNo.Size = new System.Drawing.Size(147, 23);
            this.TxtPortNo.TabIndex = 13;
            this.TxtPortNo.Text = "5005";
            // 
            // TxtIpAddress
            // 
            this.TxtIpAddress.AcceptsReturn = true;
            this.TxtIpAddress.BackColor = System.Drawing.SystemColors.Window;
            this.TxtIpAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtIpAddress.ForeColor = System.Drawing.SystemColors.WindowText;
            this.TxtIpAddress.Location = new System.Drawing.Point(6, 35);
            this.TxtIpAddress.MaxLength = 0;
            this.TxtIpAddress.Name = "TxtIpAddress";
            this.TxtIpAddress.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtIpAddress.Size = new System.Drawing.Size(147, 23);
            this.TxtIpAddress.TabIndex = 12;
            this.TxtIpAddress.Text = "192.168.1.224";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TxtDeviceIdByLan);
            this.groupBox1.Controls.Add(this.TxtLangByLan);
            this.groupBox1.Controls.Add(this.lblSerialNo);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.Label1);
            this.groupBox1.Controls.Add(this.TxtTimeByLan);
            this.groupBox1.Controls.Add(this.txtSerialNoByLan);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtProductCodeByLan);
            this.groupBox1.Controls.Add(this.LblMachineNumber);
            this.groupBox1.Location = new System.Drawing.Point(311, 141);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox1.Size = new System.Drawing.Size(257, 190);
            this.groupBox1.TabIndex = 104;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "اطلاعات دستگاه";
            // 
            // TxtDeviceIdByLan
            // 
            this.TxtDeviceIdByLan.AcceptsReturn = true;
            this.TxtDeviceIdByLan.BackColor = System.Drawing.SystemColors.Window;
            this.TxtDeviceIdByLan.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtDeviceIdByLan.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtDeviceIdByLan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtDeviceIdByLan.Location = new System.Drawing.Point(6, 31);
            this.TxtDeviceIdByLan.MaxLength = 32;
            this.TxtDeviceIdByLan.Name = "TxtDeviceIdByLan";
            this.TxtDeviceIdByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtDeviceIdByLan.Size = new System.Drawing.Size(149, 23);
            this.TxtDeviceIdByLan.TabIndex = 107;
            // 
            // TxtLangByLan
            // 
            this.TxtLangByLan.AcceptsReturn = true;
            this.TxtLangByLan.BackColor = System.Drawing.SystemColors.Window;
            this.TxtLangByLan.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtLangByLan.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtLangByLan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtLangByLan.Location = new System.Drawing.Point(6, 160);
            this.TxtLangByLan.MaxLength = 32;
            this.TxtLangByLan.Name = "TxtLangByLan";
            this.TxtLangByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtLangByLan.Size = new System.Drawing.Size(149, 23);
            this.TxtLangByLan.TabIndex = 105;
            this.TxtLangByLan.Visible = false;
            // 
            // lblSerialNo
            // 
            this.lblSerialNo.AutoSize = true;
            this.lblSerialNo.BackColor = System.Drawing.Color.Transparent;
            this.lblSerialNo.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSerialNo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSerialNo.Location = new System.Drawing.Point(161, 101);
            this.lblSerialNo.Name = "lblSerialNo";
            this.lblSerialNo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblSerialNo.Size = new System.Drawing.Size(91, 16);
            this.lblSerialNo.TabIndex = 87;
            this.lblSerialNo.Text = "سريال دستگاه:";
            this.lblSerialNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Cursor = System.Windows.Forms.Cursors.Default;
            this.label10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label10.Location = new System.Drawing.Point(161, 165);
            this.label10.Name = "label10";
            this.label10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label10.Size = new System.Drawing.Size(79, 16);
            this.label10.TabIndex = 106;
            this.label10.Text = "زبان دستگاه:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.Visible = false;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Location = new System.Drawing.Point(161, 68);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Label1.Size = new System.Drawing.Size(77, 16);
            this.Label1.TabIndex = 88;
            this.Label1.Text = " نام دستگاه:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TxtTimeByLan
            // 
            this.TxtTimeByLan.AcceptsReturn = true;
            this.TxtTimeByLan.BackColor = System.Drawing.SystemColors.Window;
            this.TxtTimeByLan.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtTimeByLan.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtTimeByLan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtTimeByLan.Location = new System.Drawing.Point(6, 128);
            this.TxtTimeByLan.MaxLength = 32;
            this.TxtTimeByLan.Name = "TxtTimeByLan";
            this.TxtTimeByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtTimeByLan.Size = new System.Drawing.Size(149, 23);
            this.TxtTimeByLan.TabIndex = 103;
            // 
            // txtSerialNoByLan
            // 
            this.txtSerialNoByLan.AcceptsReturn = true;
            this.txtSerialNoByLan.BackColor = System.Drawing.SystemColors.Window;
            this.txtSerialNoByLan.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSerialNoByLan.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialNoByLan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtSerialNoByLan.Location = new System.Drawing.Point(6, 96);
            this.txtSerialNoByLan.MaxLength = 32;
            this.txtSerialNoByLan.Name = "txtSerialNoByLan";
            this.txtSerialNoByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtSerialNoByLan.Size = new System.Drawing.Size(149, 23);
            this.txtSerialNoByLan.TabIndex = 85;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Cursor = System.Windows.Forms.Cursors.Default;
            this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label9.Location = new System.Drawing.Point(161, 133);
            this.label9.Name = "label9";
            this.label9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label9.Size = new System.Drawing.Size(94, 16);
            this.label9.TabIndex = 104;
            this.label9.Text = "ساعت دستگاه:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProductCodeByLan
            // 
            this.txtProductCodeByLan.AcceptsReturn = true;
            this.txtProductCodeByLan.BackColor = System.Drawing.SystemColors.Window;
            this.txtProductCodeByLan.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtProductCodeByLan.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProductCodeByLan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtProductCodeByLan.Location = new System.Drawing.Point(6, 64);
            this.txtProductCodeByLan.MaxLength = 32;
            this.txtProductCodeByLan.Name = "txtProductCodeByLan";
            this.txtProductCodeByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtProductCodeByLan.Size = new System.Drawing.Size(149, 23);
            this.txtProductCodeByLan.TabIndex = 86;
            // 
            // LblMachineNumber
            // 
            this.LblMachineNumber.AutoSize = true;
            this.LblMachineNumber.BackColor = System.Drawing.Color.Transparent;
            this.LblMachineNumber.Cursor = System.Windows.Forms.Cursors.Default;
            this.LblMachineNumber.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblMachineNumber.Location = new System.Drawing.Point(161, 34);
            this.LblMachineNumber.Name = "LblMachineNumber";
            this.LblMachineNumber.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblMachineNumber.Size = new System.Drawing.Size(93, 16);
            this.LblMachineNumber.TabIndex = 71;
            this.LblMachineNumber.Text = "شماره دستگاه:";
            this.LblMachineNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PnlTest
            // 
            this.PnlTest.Controls.Add(this.PicSetLangByLan);
            this.PnlTest.Controls.Add(this.CmdOpenByLan);
            this.PnlTest.Controls.Add(this.label8);
            this.PnlTest.Controls.Add(this.label2);
            this.PnlTest.Controls.Add(this.PicSetTimeByLan);
            this.PnlTest.Controls.Add(this.PicPing);
            this.PnlTest.Controls.Add(this.label7);
            this.PnlTest.Controls.Add(this.label3);
            this.PnlTest.Controls.Add(this.PicTimeByLan);
            this.PnlTest.Controls.Add(this.PicConfigByLan);
            this.PnlTest.Controls.Add(this.label6);
            this.PnlTest.Controls.Add(this.label4);
            this.PnlTest.Controls.Add(this.PicSerialByLan);
            this.PnlTest.Controls.Add(this.PicNameDeviceByLan);
            this.PnlTest.Controls.Add(this.label5);
            this.PnlTest.Location = new System.Drawing.Point(26, 18);
            this.PnlTest.Name = "PnlTest";
            this.PnlTest.Size = new System.Drawing.Size(279, 313);
            this.PnlTest.TabIndex = 106;
            this.PnlTest.TabStop = false;
            // 
            // PicSetLangByLan
            // 
            this.PicSetLangByLan.Location = new System.Drawing.Point(6, 280);
            this.PicSetLangByLan.Name = "PicSetLangByLan";
            this.PicSetLangByLan.Size = new System.Drawing.Size(26, 26);
            this.PicSetLangByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSetLangByLan.TabIndex = 102;
            this.PicSetLangByLan.TabStop = false;
            this.PicSetLangByLan.Visible = false;
            // 
            // CmdOpenByLan
            // 
            this.CmdOpenByLan.BackColor = System.Drawing.SystemColors.Control;
            this.CmdOpenByLan.Cursor = System.Windows.Forms.Cursors.Default;
            this.CmdOpenByLan.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CmdOpenByLan.Location = new System.Drawing.Point(6, 26);
            this.CmdOpenByLan.Name = "CmdOpenByLan";
            this.CmdOpenByLan.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.CmdOpenByLan.Size = new System.Drawing.Size(257, 37);
            this.CmdOpenByLan.TabIndex = 81;
            this.CmdOpenByLan.Text = "بررسي دستگاه";
            this.CmdOpenByLan.UseVisualStyleBackColor = false;
            this.CmdOpenByLan.Click += new System.EventHandler(this.CmdOpenByLan_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Cursor = System.Windows.Forms.Cursors.Default;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(54, 284);
            this.label8.Name = "label8";
            this.label8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label8.Size = new System.Drawing.Size(184, 16);
            this.label8.TabIndex = 101;
            this.label8.Text = "تنظيم زبان فارسي روي دستگاه:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label8.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Cursor = System.Windows.Forms.Cursors.Default;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(54, 77);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(122, 16);
            this.label2.TabIndex = 89;
            this.label2.Text = "بررسي ارتباط شبکه:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PicSetTimeByLan
            // 
            this.PicSetTimeByLan.Location = new System.Drawing.Point(6, 247);
            this.PicSetTimeByLan.Name = "PicSetTimeByLan";
            this.PicSetTimeByLan.Size = new System.Drawing.Size(26, 26);
            this.PicSetTimeByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSetTimeByLan.TabIndex = 100;
            this.PicSetTimeByLan.TabStop = false;
            // 
            // PicPing
            // 
            this.PicPing.Location = new System.Drawing.Point(6, 73);
            this.PicPing.Name = "PicPing";
            this.PicPing.Size = new System.Drawing.Size(26, 26);
            this.PicPing.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicPing.TabIndex = 90;
            this.PicPing.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Cursor = System.Windows.Forms.Cursors.Default;
            this.label7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label7.Location = new System.Drawing.Point(54, 251);
            this.label7.Name = "label7";
            this.label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label7.Size = new System.Drawing.Size(130, 16);
            this.label7.TabIndex = 99;
            this.label7.Text = "تنظيم ساعت دستگاه:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Cursor = System.Windows.Forms.Cursors.Default;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(54, 113);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(133, 16);
            this.label3.TabIndex = 91;
            this.label3.Text = "تست ارتباط با دستگاه:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PicTimeByLan
            // 
            this.PicTimeByLan.Location = new System.Drawing.Point(6, 215);
            this.PicTimeByLan.Name = "PicTimeByLan";
            this.PicTimeByLan.Size = new System.Drawing.Size(26, 26);
            this.PicTimeByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicTimeByLan.TabIndex = 98;
            this.PicTimeByLan.TabStop = false;
            // 
            // PicConfigByLan
            // 
            this.PicConfigByLan.Location = new System.Drawing.Point(6, 109);
            this.PicConfigByLan.Name = "PicConfigByLan";
            this.PicConfigByLan.Size = new System.Drawing.Size(26, 26);
            this.PicConfigByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicConfigByLan.TabIndex = 92;
            this.PicConfigByLan.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Cursor = System.Windows.Forms.Cursors.Default;
            this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label6.Location = new System.Drawing.Point(54, 219);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label6.Size = new System.Drawing.Size(134, 16);
            this.label6.TabIndex = 97;
            this.label6.Text = "دريافت ساعت دستگاه:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Location = new System.Drawing.Point(54, 149);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label4.Size = new System.Drawing.Size(113, 16);
            this.label4.TabIndex = 93;
            this.label4.Text = "دريافت نام دستگاه:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PicSerialByLan
            // 
            this.PicSerialByLan.Location = new System.Drawing.Point(6, 181);
            this.PicSerialByLan.Name = "PicSerialByLan";
            this.PicSerialByLan.Size = new System.Drawing.Size(26, 26);
            this.PicSerialByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSerialByLan.TabIndex = 96;
            this.PicSerialByLan.TabStop = false;
            // 
            // PicNameDeviceByLan
            // 
            this.PicNameDeviceByLan.Location = new System.Drawing.Point(6, 145);
            this.PicNameDeviceByLan.Name = "PicNameDeviceByLan";
            this.PicNameDeviceByLan.Size = new System.Drawing.Size(26, 26);
            this.PicNameDeviceByLan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicNameDeviceByLan.TabIndex = 94;
            this.PicNameDeviceByLan.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Location = new System.Drawing.Point(54, 185);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label5.Size = new System.Drawing.Size(131, 16);
            this.label5.TabIndex = 95;
            this.label5.Text = "دريافت سريال دستگاه:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(594, 352);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "ارتباط USB";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.TxtDeviceIdByUsb);
            this.groupBox3.Controls.Add(this.TxtLangByUsb);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.TxtTimeByUsb);
            this.groupBox3.Controls.Add(this.txtSerialNoByUsb);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.txtProductCodeByUsb);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Location = new System.Drawing.Point(321, 29);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox3.Size = new System.Drawing.Size(257, 302);
            this.groupBox3.TabIndex = 107;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "اطلاعات دستگاه";
            // 
            // TxtDeviceIdByUsb
            // 
            this.TxtDeviceIdByUsb.AcceptsReturn = true;
            this.TxtDeviceIdByUsb.BackColor = System.Drawing.SystemColors.Window;
            this.TxtDeviceIdByUsb.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtDeviceIdByUsb.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtDeviceIdByUsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtDeviceIdByUsb.Location = new System.Drawing.Point(6, 31);
            this.TxtDeviceIdByUsb.MaxLength = 32;
            this.TxtDeviceIdByUsb.Name = "TxtDeviceIdByUsb";
            this.TxtDeviceIdByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtDeviceIdByUsb.Size = new System.Drawing.Size(149, 23);
            this.TxtDeviceIdByUsb.TabIndex = 107;
            // 
            // TxtLangByUsb
            // 
            this.TxtLangByUsb.AcceptsReturn = true;
            this.TxtLangByUsb.BackColor = System.Drawing.SystemColors.Window;
            this.TxtLangByUsb.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtLangByUsb.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtLangByUsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtLangByUsb.Location = new System.Drawing.Point(6, 160);
            this.TxtLangByUsb.MaxLength = 32;
            this.TxtLangByUsb.Name = "TxtLangByUsb";
            this.TxtLangByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtLangByUsb.Size = new System.Drawing.Size(149, 23);
            this.TxtLangByUsb.TabIndex = 105;
            this.TxtLangByUsb.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Cursor = System.Windows.Forms.Cursors.Default;
            this.label13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label13.Location = new System.Drawing.Point(161, 101);
            this.label13.Name = "label13";
            this.label13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label13.Size = new System.Drawing.Size(91, 16);
            this.label13.TabIndex = 87;
            this.label13.Text = "سريال دستگاه:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Cursor = System.Windows.Forms.Cursors.Default;
            this.label14.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label14.Location = new System.Drawing.Point(161, 165);
            this.label14.Name = "label14";
            this.label14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label14.Size = new System.Drawing.Size(79, 16);
            this.label14.TabIndex = 106;
            this.label14.Text = "زبان دستگاه:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label14.Visible = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Cursor = System.Windows.Forms.Cursors.Default;
            this.label15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label15.Location = new System.Drawing.Point(161, 68);
            this.label15.Name = "label15";
            this.label15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label15.Size = new System.Drawing.Size(77, 16);
            this.label15.TabIndex = 88;
            this.label15.Text = " نام دستگاه:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TxtTimeByUsb
            // 
            this.TxtTimeByUsb.AcceptsReturn = true;
            this.TxtTimeByUsb.BackColor = System.Drawing.SystemColors.Window;
            this.TxtTimeByUsb.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.TxtTimeByUsb.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TxtTimeByUsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TxtTimeByUsb.Location = new System.Drawing.Point(6, 128);
            this.TxtTimeByUsb.MaxLength = 32;
            this.TxtTimeByUsb.Name = "TxtTimeByUsb";
            this.TxtTimeByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtTimeByUsb.Size = new System.Drawing.Size(149, 23);
            this.TxtTimeByUsb.TabIndex = 103;
            // 
            // txtSerialNoByUsb
            // 
            this.txtSerialNoByUsb.AcceptsReturn = true;
            this.txtSerialNoByUsb.BackColor = System.Drawing.SystemColors.Window;
            this.txtSerialNoByUsb.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSerialNoByUsb.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialNoByUsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtSerialNoByUsb.Location = new System.Drawing.Point(6, 96);
            this.txtSerialNoByUsb.MaxLength = 32;
            this.txtSerialNoByUsb.Name = "txtSerialNoByUsb";
            this.txtSerialNoByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtSerialNoByUsb.Size = new System.Drawing.Size(149, 23);
            this.txtSerialNoByUsb.TabIndex = 85;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Cursor = System.Windows.Forms.Cursors.Default;
            this.label16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label16.Location = new System.Drawing.Point(161, 133);
            this.label16.Name = "label16";
            this.label16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label16.Size = new System.Drawing.Size(94, 16);
            this.label16.TabIndex = 104;
            this.label16.Text = "ساعت دستگاه:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtProductCodeByUsb
            // 
            this.txtProductCodeByUsb.AcceptsReturn = true;
            this.txtProductCodeByUsb.BackColor = System.Drawing.SystemColors.Window;
            this.txtProductCodeByUsb.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtProductCodeByUsb.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProductCodeByUsb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.txtProductCodeByUsb.Location = new System.Drawing.Point(6, 64);
            this.txtProductCodeByUsb.MaxLength = 32;
            this.txtProductCodeByUsb.Name = "txtProductCodeByUsb";
            this.txtProductCodeByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtProductCodeByUsb.Size = new System.Drawing.Size(149, 23);
            this.txtProductCodeByUsb.TabIndex = 86;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Cursor = System.Windows.Forms.Cursors.Default;
            this.label17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label17.Location = new System.Drawing.Point(161, 34);
            this.label17.Name = "label17";
            this.label17.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label17.Size = new System.Drawing.Size(93, 16);
            this.label17.TabIndex = 71;
            this.label17.Text = "شماره دستگاه:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.PicSetLangByUsb);
            this.groupBox4.Controls.Add(this.CmdOpenByUsb);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.PicSetTimeByUsb);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Controls.Add(this.PicTimeByUsb);
            this.groupBox4.Controls.Add(this.PicConfigByUsb);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Controls.Add(this.label23);
            this.groupBox4.Controls.Add(this.PicSerialByUsb);
            this.groupBox4.Controls.Add(this.PicNameDeviceByUsb);
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Location = new System.Drawing.Point(26, 18);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(279, 313);
            this.groupBox4.TabIndex = 109;
            this.groupBox4.TabStop = false;
            // 
            // PicSetLangByUsb
            // 
            this.PicSetLangByUsb.Location = new System.Drawing.Point(6, 247);
            this.PicSetLangByUsb.Name = "PicSetLangByUsb";
            this.PicSetLangByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicSetLangByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSetLangByUsb.TabIndex = 102;
            this.PicSetLangByUsb.TabStop = false;
            this.PicSetLangByUsb.Visible = false;
            // 
            // CmdOpenByUsb
            // 
            this.CmdOpenByUsb.BackColor = System.Drawing.SystemColors.Control;
            this.CmdOpenByUsb.Cursor = System.Windows.Forms.Cursors.Default;
            this.CmdOpenByUsb.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CmdOpenByUsb.Location = new System.Drawing.Point(6, 26);
            this.CmdOpenByUsb.Name = "CmdOpenByUsb";
            this.CmdOpenByUsb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.CmdOpenByUsb.Size = new System.Drawing.Size(257, 37);
            this.CmdOpenByUsb.TabIndex = 81;
            this.CmdOpenByUsb.Text = "بررسي دستگاه";
            this.CmdOpenByUsb.UseVisualStyleBackColor = false;
            this.CmdOpenByUsb.Click += new System.EventHandler(this.CmdOpenByUsb_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Cursor = System.Windows.Forms.Cursors.Default;
            this.label18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label18.Location = new System.Drawing.Point(54, 251);
            this.label18.Name = "label18";
            this.label18.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label18.Size = new System.Drawing.Size(184, 16);
            this.label18.TabIndex = 101;
            this.label18.Text = "تنظيم زبان فارسي روي دستگاه:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label18.Visible = false;
            // 
            // PicSetTimeByUsb
            // 
            this.PicSetTimeByUsb.Location = new System.Drawing.Point(6, 214);
            this.PicSetTimeByUsb.Name = "PicSetTimeByUsb";
            this.PicSetTimeByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicSetTimeByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSetTimeByUsb.TabIndex = 100;
            this.PicSetTimeByUsb.TabStop = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Cursor = System.Windows.Forms.Cursors.Default;
            this.label20.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label20.Location = new System.Drawing.Point(54, 218);
            this.label20.Name = "label20";
            this.label20.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label20.Size = new System.Drawing.Size(130, 16);
            this.label20.TabIndex = 99;
            this.label20.Text = "تنظيم ساعت دستگاه:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Cursor = System.Windows.Forms.Cursors.Default;
            this.label21.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label21.Location = new System.Drawing.Point(54, 80);
            this.label21.Name = "label21";
            this.label21.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label21.Size = new System.Drawing.Size(133, 16);
            this.label21.TabIndex = 91;
            this.label21.Text = "تست ارتباط با دستگاه:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PicTimeByUsb
            // 
            this.PicTimeByUsb.Location = new System.Drawing.Point(6, 182);
            this.PicTimeByUsb.Name = "PicTimeByUsb";
            this.PicTimeByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicTimeByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicTimeByUsb.TabIndex = 98;
            this.PicTimeByUsb.TabStop = false;
            // 
            // PicConfigByUsb
            // 
            this.PicConfigByUsb.Location = new System.Drawing.Point(6, 76);
            this.PicConfigByUsb.Name = "PicConfigByUsb";
            this.PicConfigByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicConfigByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicConfigByUsb.TabIndex = 92;
            this.PicConfigByUsb.TabStop = false;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.BackColor = System.Drawing.Color.Transparent;
            this.label22.Cursor = System.Windows.Forms.Cursors.Default;
            this.label22.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label22.Location = new System.Drawing.Point(54, 186);
            this.label22.Name = "label22";
            this.label22.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label22.Size = new System.Drawing.Size(134, 16);
            this.label22.TabIndex = 97;
            this.label22.Text = "دريافت ساعت دستگاه:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Cursor = System.Windows.Forms.Cursors.Default;
            this.label23.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label23.Location = new System.Drawing.Point(54, 116);
            this.label23.Name = "label23";
            this.label23.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label23.Size = new System.Drawing.Size(113, 16);
            this.label23.TabIndex = 93;
            this.label23.Text = "دريافت نام دستگاه:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PicSerialByUsb
            // 
            this.PicSerialByUsb.Location = new System.Drawing.Point(6, 148);
            this.PicSerialByUsb.Name = "PicSerialByUsb";
            this.PicSerialByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicSerialByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicSerialByUsb.TabIndex = 96;
            this.PicSerialByUsb.TabStop = false;
            // 
            // PicNameDeviceByUsb
            // 
            this.PicNameDeviceByUsb.Location = new System.Drawing.Point(6, 112);
            this.PicNameDeviceByUsb.Name = "PicNameDeviceByUsb";
            this.PicNameDeviceByUsb.Size = new System.Drawing.Size(26, 26);
            this.PicNameDeviceByUsb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicNameDeviceByUsb.TabIndex = 94;
            this.PicNameDeviceByUsb.TabStop = false;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.Cursor = System.Windows.Forms.Cursors.Default;
            this.label24.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label24.Location = new System.Drawing.Point(54, 152);
            this.label24.Name = "label24";
            this.label24.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label24.Size = new System.Drawing.Size(131, 16);
            this.label24.TabIndex = 95;
            this.label24.Text = "دريافت سريال دستگاه:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FrmCheckDeviceSybenix
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(626, 444);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.LbSubject);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCheckDeviceSybenix";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "فرم کانفیگ دستگاه هاي هایسون";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Closed += new System.EventHandler(this.frmMain_Closed);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.Frame2.ResumeLayout(false);
            this.Frame2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.PnlTest.ResumeLayout(false);
            this.PnlTest.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetLangByLan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetTimeByLan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicTimeByLan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicConfigByLan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSerialByLan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicNameDeviceByLan)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetLangByUsb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSetTimeByUsb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicTimeByUsb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicConfigByUsb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicSerialByUsb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicNameDeviceByUsb)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		//***********************************************************

		private void frmMain_Load(object sender, System.EventArgs e)
		{
            GfrmMain = this;
            // Resets the shared handle to zero so a close issued before any connection passes 0
            // rather than a leftover value.
            FKAttendDLL.nCommHandleIndex = 0;
			OpenFlag = false;
			
			// The environment variable ATTENDANCE_DEVICE_IP, when set, overrides the address typed
			// in the designer; otherwise a fixed default is used.
			TxtIpAddress.Text = Environment.GetEnvironmentVariable("ATTENDANCE_DEVICE_IP") ?? "192.168.1.224";

            // Passes the application's startup folder to the registration routine on every load.
            RegisterManagement.RegisterManagement.RegisterOCXs_PelvoLor(Application.StartupPath);
		}


		private void frmMain_Closed(object sender, System.EventArgs e)
		{
			// Reuses the same close routine as the buttons. The buttons' finally blocks already
			// clear OpenFlag, so here a disconnect only happens if a connection is still recorded.
			cmdCloseComm_Click(sender, new EventArgs());
		}


		private void ResetFormByLan()
		{
			// Any exception while clearing controls is swallowed, so the check that follows still
			// runs.
			try
			{
				#region UI Reset
                // Clearing each Image returns every status row to blank, so ticks or crosses from
                // an earlier run do not linger; only the LAN reset includes the Ping box.
                PicPing.Image = null;
                PicConfigByLan.Image = null;
                PicNameDeviceByLan.Image = null;
                PicSerialByLan.Image = null;
                PicTimeByLan.Image = null;
                PicSetTimeByLan.Image = null;
                PicSetLangByLan.Image = null;
				txtSerialNoByLan.ResetText();
				txtProductCodeByLan.ResetText();
				TxtTimeByLan.ResetText();
				TxtLangByLan.ResetText();
				TxtDeviceIdByLan.ResetText();
	#endregion

			}
			catch (Exception)
			{

			}
		}

		private void ResetFormByUsb()
		{
			try
			{
				#region UI Reset
				// Same reset as the LAN version, but without a Ping box, because the USB path has
				// no ping step.
				PicConfigByUsb.Image = null;
                PicNameDeviceByUsb.Image = null;
                PicSerialByUsb.Image = null;
                PicTimeByUsb.Image = null;
                PicSetTimeByUsb.Image = null;
                PicSetLangByUsb.Image = null;
				txtSerialNoByUsb.ResetText();
				txtProductCodeByUsb.ResetText();
				TxtTimeByUsb.ResetText();
				TxtLangByUsb.ResetText();
				TxtDeviceIdByUsb.ResetText();
				#endregion

			}
			catch (Exception)
			{

			}
		}

		private void cmdCloseComm_Click(object sender, System.EventArgs e)
		{
			// Argument 1 reverses the FK_EnableDevice(…, 0) issued after connecting. It runs
			// before the OpenFlag test, so it is sent with whatever handle is current.
			FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 1);
			// Disconnects only when a connection was recorded. Clearing the flag makes a later
			// call, such as from the Closed handler, skip the disconnect.
			if (OpenFlag)
			{
				FKAttendDLL.FK_DisConnect(FKAttendDLL.nCommHandleIndex);
				OpenFlag = false;
			}
		}


		/// <summary>
		/// Fills the LAN serial and product-code boxes from two product-data reads and returns true
		/// on every path.
		/// </summary>
		private bool GetProuctData()
		{
			string strItem = "";
			long bIsValidDataByUsb = 0;
			txtSerialNoByLan.Text = "";
			txtProductCodeByLan.Text = "";


			// The item at index 1 goes to the serial box and its status to PicSerialByLan; a
			// return value of 1 counts as success here.
			bIsValidDataByUsb = FuncGetProductData(1, ref strItem);
            if (bIsValidDataByUsb == 1)
            {
                txtSerialNoByLan.Text = strItem;
                PicSerialByLan.Image = Properties.Resources.tik;
            }
            else
                PicSerialByLan.Image = Properties.Resources.cancell;

			// strItem is reused. On failure FuncGetProductData leaves it unchanged, but the box is
			// not written, so the earlier value is not shown twice.
			bIsValidDataByUsb = FuncGetProductData(3, ref strItem);
            if (bIsValidDataByUsb == 1)
            {
                txtProductCodeByLan.Text = strItem;
                PicNameDeviceByLan.Image = Properties.Resources.tik;
            }
            else
                PicNameDeviceByLan.Image = Properties.Resources.cancell;

			return true;
		}


		/// <summary>
		/// USB twin of GetProuctData, writing the same two items into the USB controls.
		/// </summary>
		private bool GetProuctDataByUsb()
		{
			string strItem = "";
			long bIsValidDataByUsb = 0;
			txtSerialNoByUsb.Text = "";
			txtProductCodeByUsb.Text = "";


			bIsValidDataByUsb = FuncGetProductData(1, ref strItem);
            if (bIsValidDataByUsb == 1)
            {
                txtSerialNoByUsb.Text = strItem;
                PicSerialByUsb.Image = Properties.Resources.tik;
            }
            else
                PicSerialByUsb.Image = Properties.Resources.cancell;

			bIsValidDataByUsb = FuncGetProductData(3, ref strItem);
            if (bIsValidDataByUsb == 1)
            {
                txtProductCodeByUsb.Text = strItem;
                PicNameDeviceByUsb.Image = Properties.Resources.tik;
            }
            else
                PicNameDeviceByUsb.Image = Properties.Resources.cancell;

			return true;
		}


        /// <summary>
        /// Asks the DLL for one product-data item by index through a ref string. It returns the raw
        /// result code, and copies text into astrItem only when the code equals RUN_SUCCESS. Any
        /// other code raises a message box built from ReturnResultPrint.
        /// </summary>
        private long FuncGetProductData(long anIndex, ref string astrItem)
        {
            string inpData2;
            // The string is pre-filled with 256 spaces before being passed by ref; Trim on success
            // strips that space padding from both ends.
            inpData2 = new String(' ', 256);
            long iRet = FKAttendDLL.FK_GetProductData((int)FKAttendDLL.nCommHandleIndex, (int)anIndex, ref inpData2);
            if (iRet != FKAttendDLL.RUN_SUCCESS)
            {
                MessageBox.Show("خطا در دریافت اطلاعات از دستگاه \r\n " + FKAttendDLL.ReturnResultPrint(iRet));
            }
            else
            {
                astrItem = inpData2.Trim();
            }

            return iRet;
        }


		private string GetDeviceTime()
		{
			// cardTime starts at DateTime.Now and is overwritten by the ref call. The starting
			// value only matters if the call fails, and then it is not shown.
			DateTime cardTime = DateTime.Now;

			string nowcardtimeview = "";
			int r2 = FKAttendDLL.FK_GetDeviceTime((int)FKAttendDLL.nCommHandleIndex, ref cardTime);

			if (r2 == FKAttendDLL.RUN_SUCCESS)
			{
                // Converts the device time with ToShamsiDateTime; a null result becomes an empty
                // string. On failure the text box keeps its previous content and the method
                // returns an empty string.
                nowcardtimeview = PacketParser.Calendar.ToShamsiDateTime(cardTime) ?? "";
				TxtTimeByLan.Text = nowcardtimeview;
                PicTimeByLan.Image = Properties.Resources.tik;
			}
			else
            {
                PicTimeByLan.Image = Properties.Resources.cancell;
			}
			return nowcardtimeview;
		}


		private string GetDeviceTimeByUsb()
		{
			DateTime cardTime = DateTime.Now;

			string nowcardtimeview = "";
			int r2 = FKAttendDLL.FK_GetDeviceTime((int)FKAttendDLL.nCommHandleIndex, ref cardTime);

			if (r2 == FKAttendDLL.RUN_SUCCESS)
			{
                nowcardtimeview = PacketParser.Calendar.ToShamsiDateTime(cardTime) ?? "";
				TxtTimeByUsb.Text = nowcardtimeview;
                PicTimeByUsb.Image = Properties.Resources.tik;
			}
			else
            {
                PicTimeByUsb.Image = Properties.Resources.cancell;
			}
			return nowcardtimeview;
		}

		/// <summary>
		/// Writes the PC's current local time to the device and marks the set-time row. It waits
		/// 100 ms, then reads the clock back so the time box shows the value after setting.
		/// </summary>
		private void SetDeviceTime()
		{

			DateTime SetTime = DateTime.Now;
			int r = FKAttendDLL.FK_SetDeviceTime((int)FKAttendDLL.nCommHandleIndex, SetTime);
			if (r != FKAttendDLL.RUN_SUCCESS)
            {
                PicSetTimeByLan.Image = Properties.Resources.cancell;
			}
			else
			{
                PicSetTimeByLan.Image = Properties.Resources.tik;
			}
						
			Thread.Sleep(100);
			GetDeviceTime();
			// Pumps pending messages so the new images and text repaint before the caller's next
			// blocking call.
			Application.DoEvents();
		}


		/// <summary>
		/// USB twin of SetDeviceTime, updating the USB status box and rereading through
		/// GetDeviceTimeByUsb.
		/// </summary>
		private void SetDeviceTimeByUsb()
		{

			DateTime SetTime = DateTime.Now;
			int r = FKAttendDLL.FK_SetDeviceTime((int)FKAttendDLL.nCommHandleIndex, SetTime);
			if (r != FKAttendDLL.RUN_SUCCESS)
			{
                PicSetTimeByUsb.Image = Properties.Resources.cancell;
			}
			else
			{
                PicSetTimeByUsb.Image = Properties.Resources.tik;
			}
						
			Thread.Sleep(100);
			GetDeviceTimeByUsb();
			Application.DoEvents();
		}

		/// <summary>
		/// Reads info item 3 into Value. Zero shows one fixed label, and any other value shows a
		/// placeholder. A failed read shows a message and leaves the box unchanged.
		/// </summary>
		private void GetDeviceLanguage() //ReadDeviceLanguage
		{

			int Language;
			int Value = 0;

			Language = 3;
			long Info = FKAttendDLL.FK_GetDeviceInfo((int)FKAttendDLL.nCommHandleIndex, (int)Language, ref Value);
			if (Info == FKAttendDLL.RUN_SUCCESS)
			{

				if (Value == 0)
					TxtLangByLan.Text = "فارسي";
				else
					TxtLangByLan.Text = "؟؟؟؟";
			}
			else
			{
				MessageBox.Show("خطا در خواندن زبان دستگاه");
			}

		}


		/// <summary>
		/// Writes 0 to info item 3 and reports the result on the LAN language row. The text box
		/// gets the zero-value label on success and a placeholder on failure.
		/// </summary>
		private void SetDeviceLanguage()
		{

			int Language;
			int Value = 0;

			Language = 3;
			Value = 0;

			int Info = FKAttendDLL.FK_SetDeviceInfo((int)FKAttendDLL.nCommHandleIndex, (int)Language, Value);
			if (Info == FKAttendDLL.RUN_SUCCESS)
			{
                PicSetLangByLan.Image = Properties.Resources.tik;
				TxtLangByLan.Text = "فارسي";
			}
			else
			{
                PicSetLangByLan.Image = Properties.Resources.cancell;
				TxtLangByLan.Text = "????";
			}

		}

		/// <summary>
		/// Reads info item 2 as an integer and shows it in decimal; a failed read shows a message
		/// and leaves the box untouched.
		/// </summary>
		private void GetDeviceId()
		{

			int Device_ID;
			int Value = 0;

            Device_ID = 2;

			long Info = FKAttendDLL.FK_GetDeviceInfo((int)FKAttendDLL.nCommHandleIndex, (int)Device_ID, ref Value);

			if (Info == FKAttendDLL.RUN_SUCCESS)
			{
                TxtDeviceIdByLan.Text = Value.ToString();
			}
			else
			{
				MessageBox.Show("خطا در خواندن شماره دستگاه");
			}

		}

		private void GetDeviceIdByUsb()
		{

			int Device_ID;
			int Value = 0;

            Device_ID = 2;

			long Info = FKAttendDLL.FK_GetDeviceInfo((int)FKAttendDLL.nCommHandleIndex, (int)Device_ID, ref Value);

			if (Info == FKAttendDLL.RUN_SUCCESS)
			{
                TxtDeviceIdByUsb.Text = Value.ToString();
			}
			else
			{
				MessageBox.Show("خطا در خواندن شماره دستگاه");
			}

		}

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        private void CmdOpenByUsb_Click(object sender, EventArgs e)
        {
            int bRet = 0;
            int portType = 1;
            try
            {
                #region UI Reset
                // Changes the caption and clears old results, then pumps messages so the form
                // repaints before the blocking connect call.
                CmdOpenByUsb.Text = "در حال بررسي دستگاه...";
                ResetFormByUsb();
                Application.DoEvents();
                #endregion
                int comPort = 1261;
                // Disabling the button stops a second click, which DoEvents could otherwise
                // deliver, from starting an overlapping check.
                CmdOpenByUsb.Enabled = false;
                // A positive return is kept as the handle for every later call. Zero or a negative
                // value is treated as an error code and handed to ReturnResultPrint.
                FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectUSB(portType, comPort);
                if (FKAttendDLL.nCommHandleIndex > 0)
                {
                    OpenFlag = true;
                    PicConfigByUsb.Image = Properties.Resources.tik;
                }
                else
                {
                    long errorCode = FKAttendDLL.nCommHandleIndex;
                    MessageBox.Show("ارتباط با دستگاه برقرار نشد \r\n " + FKAttendDLL.ReturnResultPrint(errorCode), "خطای برقراری ارتباط", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    PicConfigByUsb.Image = Properties.Resources.cancell;
                    // Returning inside try still runs finally, which re-enables the button.
                    // OpenFlag stays false there, so no disconnect is sent.
                    return;
                }
                // Argument 0 disables the device while the reads run; the finally block sends 1 to
                // undo it.
                bRet = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (bRet != FKAttendDLL.RUN_SUCCESS)
                {
                    MessageBox.Show(" خطای دسترسی به \r\n No Device");
                    return;
                }
                else
                {

                    // GetProuctDataByUsb returns true on every path, so the sequence continues
                    // after it.
                    if (!GetProuctDataByUsb())
                        return;
                    GetDeviceTimeByUsb();
                    Application.DoEvents();
                    // Each 100 ms pause blocks the UI thread, and only the DoEvents calls between
                    // steps let the form repaint.
                    Thread.Sleep(100);
                    SetDeviceTimeByUsb();
                    Application.DoEvents();
                    Thread.Sleep(100);
                    GetDeviceIdByUsb();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions, so the device
                // is re-enabled and the button restored.
                cmdCloseComm_Click(sender, e);
                CmdOpenByUsb.Enabled = true;
                CmdOpenByUsb.Text = "بررسي دستگاه";
            }
        }

        /// <summary>
        /// LAN version of the check. Before connecting, it pings the address and stops on a failed
        /// ping.
        /// </summary>
        private void CmdOpenByLan_Click(object sender, EventArgs e)
        {
            try
            {
                #region UI Reset
                CmdOpenByLan.Text = "در حال بررسي دستگاه...";
                ResetFormByLan();
                Application.DoEvents();
                #endregion

                int timeOut = 5000;
                int comPort = 1261;  // COM port number
                int comType = 0;     // COM state
                CmdOpenByLan.Enabled = false;

                // LAN State from IP & PORT setting
                string ipAddress = TxtIpAddress.Text.Trim();
                // Convert.ToInt32 throws on empty or non-numeric port text. The catch shows that
                // message, and finally restores the button.
                int port = Convert.ToInt32(TxtPortNo.Text);

                ReturnedSaveFuncInfo saveFuncInfo = Utility.Ping(TxtIpAddress.Text);

                // A failed ping marks a cross and returns before any connect call, leaving
                // OpenFlag false.
                if (saveFuncInfo.HasError)
                {
                    PicPing.Image = Properties.Resources.cancell;
                    return;
                }

                PicPing.Image = Properties.Resources.tik;

                // The handle returned here replaces the shared index, and the same
                // positive-means-success rule as the USB path applies.
                FKAttendDLL.nCommHandleIndex = FKAttendDLL.FK_ConnectNet(1, ipAddress, port, timeOut, comType, 0, comPort);

                if (FKAttendDLL.nCommHandleIndex > 0)
                {
                    OpenFlag = true;
                    PicConfigByLan.Image = Properties.Resources.tik;
                }
                else
                {
                    long errorCode = FKAttendDLL.nCommHandleIndex;
                    MessageBox.Show("ارتباط با دستگاه برقرار نشد \r\n " + FKAttendDLL.ReturnResultPrint(errorCode), "خطای برقراری ارتباط", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    PicConfigByLan.Image = Properties.Resources.cancell;
                    return;
                }
                int bRet;
                // Disables the device for the reads, as on the USB path. A failure returns early,
                // leaving OpenFlag set so finally disconnects.
                bRet = FKAttendDLL.FK_EnableDevice(FKAttendDLL.nCommHandleIndex, 0);
                if (bRet != FKAttendDLL.RUN_SUCCESS)
                {
                    MessageBox.Show(" خطای دسترسی به \r\n No Device");
                    return;
                }
                else
                {
                    if (!GetProuctData())
                        return;
                    GetDeviceTime();
                    Application.DoEvents();
                    Thread.Sleep(100);
                    SetDeviceTime();
                    Application.DoEvents();
                    Thread.Sleep(100);

                    GetDeviceId();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closing through the shared routine keeps teardown identical for the LAN button,
                // the USB button and form close.
                cmdCloseComm_Click(sender, e);
                CmdOpenByLan.Enabled = true;
                CmdOpenByLan.Text = "بررسي دستگاه";
            }
        }
	}
}
