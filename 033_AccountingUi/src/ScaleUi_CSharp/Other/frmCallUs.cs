/*
 * Shows a fixed-size, right-to-left form whose only content is a background image from
 * ImageResourceManagement, and Escape closes it. FormClosed calls Dispose(true) at once, and
 * _IsDisposed turns repeat calls into no-ops.
 */
using System;
using System.Windows.Forms;
using FormCustom.Cache;
using WeltaTix;
using Serilog;

namespace ScaleUi_CSharp.Other
{
    public class frmCallUs : CacheBaseForm
    {
        bool _IsDisposed;
        private System.ComponentModel.IContainer components;

        public frmCallUs(string contextGuid) : base(contextGuid) => InitializeComponent();

        private void frmCallUs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void frmCallUs_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        public new bool IsDisposed
        {
            get { return base.IsDisposed || _IsDisposed; }
        }

        /// <summary>
        /// The flag is set before anything is released, so a second call from the framework returns
        /// early. Any exception is logged with an empty message and swallowed.
        /// </summary>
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

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // frmCallUs
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = ImageResourceManagement.CallUs;
            ClientSize = new System.Drawing.Size(534, 312);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCallUs";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "تماس با ما";
            FormClosed += new FormClosedEventHandler(frmCallUs_FormClosed);
            KeyDown += new KeyEventHandler(frmCallUs_KeyDown);
            ResumeLayout(false);

        }
    }
}
