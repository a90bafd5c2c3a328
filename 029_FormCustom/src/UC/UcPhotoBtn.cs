/*
 * A picture-and-caption tile that works as a single button. Clicks on the image, the caption or
 * the control itself all reach one handler, which raises OnClick with this control as the sender.
 * The public properties pass straight through to the caption label and the picture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Forms;
using FormCustom.Properties;
using PacketParser;
using Serilog;
using Timer = System.Windows.Forms.Timer;

namespace FormCustom.UC
{
    public class UcPhotoBtn : UserControl
    {
        private IContainer components;
        private Panel panel1;
        private Label labelbtn;
        private PictureBox picturebtn;

        /// <summary>
        /// Subscribers receive this control as the sender even when a child was clicked, and the
        /// event arguments are always empty.
        /// </summary>
        public event Action<object, EventArgs> OnClick;
        
        public UcPhotoBtn()
        {
            InitializeComponent();
        }

        public string DisplayText
        {
            get => labelbtn.Text;
            set => labelbtn.Text = value;
        }

        public Font DisplayFont
        {
            get => labelbtn.Font;
            set => labelbtn.Font = value;
        }

        public Color FontForeColor
        {
            get => labelbtn.ForeColor;
            set => labelbtn.ForeColor = value;
        }

        public Image Image
        {
            get => picturebtn.Image;
            set => picturebtn.Image = value;
        }

        /// <summary>
        /// Changes only the picture's background, not the panel behind it.
        /// </summary>
        public Color ColorPic
        {
            get => picturebtn.BackColor;
            set => picturebtn.BackColor = value;
        }

        private void UcPhotoBtn_Click(object sender, EventArgs e)
        {
            OnClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            labelbtn = new Label();
            picturebtn = new PictureBox();
            panel1.SuspendLayout();
            ((ISupportInitialize)picturebtn).BeginInit();
            SuspendLayout();

            panel1.BackColor = Color.FromArgb(210, 221, 251);
            panel1.Controls.Add(labelbtn);
            panel1.Controls.Add(picturebtn);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new Size(75, 90);
            panel1.TabIndex = 0;

            labelbtn.BackColor = Color.FromArgb(255, 250, 249);
            labelbtn.Dock = DockStyle.Bottom;
            labelbtn.ForeColor = Color.DimGray;
            labelbtn.Location = new Point(0, 70);
            labelbtn.Margin = new Padding(0);
            labelbtn.Name = "labelbtn";
            labelbtn.Size = new Size(75, 20);
            labelbtn.TabIndex = 1;
            labelbtn.Text = "label1";
            labelbtn.TextAlign = ContentAlignment.MiddleCenter;
            labelbtn.Click += UcPhotoBtn_Click;

            picturebtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picturebtn.Location = new Point(0, 0);
            picturebtn.Margin = new Padding(0);
            picturebtn.Name = "picturebtn";
            picturebtn.Size = new Size(75, 67);
            picturebtn.SizeMode = PictureBoxSizeMode.StretchImage;
            picturebtn.TabIndex = 0;
            picturebtn.TabStop = false;
            picturebtn.Click += UcPhotoBtn_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(panel1);
            Margin = new Padding(0);
            Name = "UcPhotoBtn";
            Size = new Size(75, 90);
            Click += UcPhotoBtn_Click;
            panel1.ResumeLayout(false);
            ((ISupportInitialize)picturebtn).EndInit();
            ResumeLayout(false);
        }
    }
}
