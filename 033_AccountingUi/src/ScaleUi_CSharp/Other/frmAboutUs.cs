/*
 * Shows a fixed-size, right-to-left dialog filled by one stretched picture from the form's
 * resources, and Escape closes it. Closing calls Dispose(true) at once, and the _IsDisposed flag
 * turns any later Dispose call into a no-op.
 */
using FormCustom.Cache;
using Serilog;
using System;
using System.Windows.Forms;

namespace ScaleUi_CSharp.Other
{
    public class frmAboutUs : CacheBaseForm
    {
        /// <summary>
        /// Set by the first Dispose call, then read by IsDisposed and by the guard at the top of
        /// Dispose.
        /// </summary>
        bool _IsDisposed;
        private System.ComponentModel.IContainer components;
        internal PictureBox PictureBox1;
        public frmAboutUs(string contextGuid) : base(contextGuid) => InitializeComponent();

        private void frmAboutUs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void frmAboutUs_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hides the base property so it reports true once this form's own Dispose has started,
        /// even if base.Dispose threw.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _IsDisposed; }
        }

        protected override void Dispose(bool disposing)
        {

            try
            {
                if (_IsDisposed) return;
                _IsDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

        }

        private void frmAboutUs_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAboutUs));
            PictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PictureBox1
            // 
            PictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            PictureBox1.Dock = DockStyle.Fill;
            PictureBox1.Image = (System.Drawing.Image)resources.GetObject("PictureBox1.Image");
            PictureBox1.Location = new System.Drawing.Point(0, 0);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new System.Drawing.Size(765, 386);
            PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 1;
            PictureBox1.TabStop = false;
            // 
            // frmAboutUs
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(765, 386);
            Controls.Add(PictureBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAboutUs";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "درباره ما";
            FormClosed += new FormClosedEventHandler(frmAboutUs_FormClosed);
            Load += new EventHandler(frmAboutUs_Load);
            KeyDown += new KeyEventHandler(frmAboutUs_KeyDown);
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);

        }
    }
}
