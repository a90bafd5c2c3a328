using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Other
{
    partial class FrmWaitGetDeviceInfo
    {
        private IContainer components;
        internal PanelEx PanelEx1;
        private Label label2;
        private Timer timer1;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private ButtonX BtnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FrmWaitGetDeviceInfo));
            PanelEx1 = new PanelEx();
            BtnCancel = new ButtonX();
            pictureBox3 = new PictureBox();
            pictureBox2 = new PictureBox();
            pictureBox1 = new PictureBox();
            label2 = new Label();
            timer1 = new Timer(components);
            PanelEx1.SuspendLayout();
            ((ISupportInitialize)pictureBox3).BeginInit();
            ((ISupportInitialize)pictureBox2).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = (eDotNetBarStyle)9;
            PanelEx1.Controls.Add(BtnCancel);
            PanelEx1.Controls.Add(pictureBox3);
            PanelEx1.Controls.Add(pictureBox2);
            PanelEx1.Controls.Add(pictureBox1);
            PanelEx1.Controls.Add(label2);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(251, 268);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = (eColorSchemePart)51;
            PanelEx1.Style.BackColor2.ColorSchemePart = (eColorSchemePart)52;
            PanelEx1.Style.Border = (eBorderType)1;
            PanelEx1.Style.BorderColor.ColorSchemePart = (eColorSchemePart)53;
            PanelEx1.Style.CornerType = (eCornerType)2;
            PanelEx1.Style.ForeColor.ColorSchemePart = (eColorSchemePart)54;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 5;
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BtnCancel.ColorTable = (eButtonColor)6;
            BtnCancel.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnCancel.Image = Resources.stop;
            BtnCancel.ImagePosition = (eImagePosition)1;
            BtnCancel.Location = new Point(12, 220);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(227, 34);
            BtnCancel.Style = (eDotNetBarStyle)9;
            BtnCancel.TabIndex = 7;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "لغو عملیات دریافت ترددها";
            BtnCancel.Click += BtnCancel_Click;
            // 
            // pictureBox3
            // 
            pictureBox3.Image = Resources.backup;
            pictureBox3.Location = new Point(182, 148);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new Size(59, 55);
            pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox3.TabIndex = 6;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Resources._6_2_arrow_png_file;
            pictureBox2.Location = new Point(80, 163);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(96, 40);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 5;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(12, 148);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(62, 55);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 4;
            pictureBox1.TabStop = false;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label2.Font = new Font("B Titr", 10f, FontStyle.Bold);
            label2.ForeColor = Color.Crimson;
            label2.Location = new Point(33, 9);
            label2.Name = "label2";
            label2.Size = new Size(185, 34);
            label2.TabIndex = 3;
            label2.Text = "در حال دریافت اطلاعات دستگاه می باشد";
            label2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 500;
            timer1.Tick += timer1_Tick;
            // 
            // FrmWaitGetDeviceInfo
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(251, 268);
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Name = "FrmWaitGetDeviceInfo";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FRMWait";
            TransparencyKey = Color.Transparent;
            PanelEx1.ResumeLayout(false);
            ((ISupportInitialize)pictureBox3).EndInit();
            ((ISupportInitialize)pictureBox2).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
