/*
 * Shows an empty, maximized, right-to-left form that closes with DialogResult.OK when Escape is
 * pressed.
 */
using System.Windows.Forms;
using System.Drawing;
using PrintV6;
using PacketParser.Entities;
using Serilog;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using EntityCache.Business;

namespace AccountingUi.Report
{
    public class PrintPreview : CacheBaseForm
    {
        private System.ComponentModel.Container components;

        public PrintPreview(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form receives Escape even while a child
        /// control has focus.
        /// </summary>
        public void PrintPreview_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        /// <summary>
        /// The designer components are released first, and the finally block still runs base
        /// disposal if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PrintPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintPreview_KeyDown);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(751, 346);
            this.KeyPreview = true;
            this.Name = "PrintPreview";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrintPreview";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
