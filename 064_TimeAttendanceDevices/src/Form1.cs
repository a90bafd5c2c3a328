/*
 * Defines a plain Windows form of 800 by 450 whose only setup creates a component container, which
 * Dispose releases when disposing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceDevices
{
    public class Form1 : Form
    {

        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "Form1";
        }
    }
}
