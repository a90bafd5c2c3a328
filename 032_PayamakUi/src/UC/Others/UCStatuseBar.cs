/*
 * Shows a status strip with time, date and database-name labels, with a UCSignal docked on its
 * left. The constructor copies Db.DateM into DateM once. Every 1000 ms TimerTime formats DateM as
 * hour:minute:second into tssTime and makes TssDate visible. The DateM getter returns the stored
 * _D and not the current clock, so the clock label shows the constructor's value until someone
 * sets DateM again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PacketParser.Entities.Interfaces;
using PayamakSettings;
using Serilog;

namespace PayamakUi.UC.Others
{
    public class UCStatuseBar : UserControl, IHasContext
    {
        public UCStatuseBar()
        {
            try
            {
                // If building the controls or reading Db.DateM throws, the error is only logged
                // and the control stays partly set up.
                InitializeComponent();
                DateM = Db.DateM;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        #region Context

        public string ContextGuid { get; set; }

        #endregion Context

        #region Designer

        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            tssTime = new ToolStripStatusLabel();
            StatusStrip1 = new StatusStrip();
            ToolStripStatusLabel2 = new ToolStripStatusLabel();
            ToolStripStatusLabel1 = new ToolStripStatusLabel();
            TssDate = new ToolStripStatusLabel();
            TssDBName = new ToolStripStatusLabel();
            TimerTime = new Timer(components);
            ToolStripStatusLabel3 = new ToolStripStatusLabel();
            UcSignal1 = new UCSignal();
            TssLblDB = new ToolStripStatusLabel();
            StatusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // tssTime
            // 
            tssTime.BorderSides = ToolStripStatusLabelBorderSides.Left;
            tssTime.ForeColor = System.Drawing.Color.Red;
            tssTime.Name = "tssTime";
            tssTime.Size = new System.Drawing.Size(33, 23);
            tssTime.Text = "زمان";
            tssTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StatusStrip1
            // 
            StatusStrip1.BackColor = System.Drawing.Color.LightSteelBlue;
            StatusStrip1.Dock = DockStyle.Fill;
            StatusStrip1.Items.AddRange(new ToolStripItem[] { ToolStripStatusLabel2, tssTime, ToolStripStatusLabel1, TssDate, TssDBName, TssLblDB });
            StatusStrip1.Location = new System.Drawing.Point(0, 0);
            StatusStrip1.Name = "StatusStrip1";
            StatusStrip1.Size = new System.Drawing.Size(533, 28);
            StatusStrip1.SizingGrip = false;
            StatusStrip1.TabIndex = 0;
            StatusStrip1.Text = "StatusStrip1";
            // 
            // ToolStripStatusLabel2
            // 
            ToolStripStatusLabel2.Name = "ToolStripStatusLabel2";
            ToolStripStatusLabel2.Size = new System.Drawing.Size(44, 23);
            ToolStripStatusLabel2.Text = "ساعت :";
            ToolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ToolStripStatusLabel1
            // 
            ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
            ToolStripStatusLabel1.Size = new System.Drawing.Size(37, 23);
            ToolStripStatusLabel1.Text = "تاریخ :";
            ToolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TssDate
            // 
            TssDate.BorderSides = ToolStripStatusLabelBorderSides.Left;
            TssDate.ForeColor = System.Drawing.Color.Red;
            TssDate.Name = "TssDate";
            TssDate.Size = new System.Drawing.Size(35, 23);
            TssDate.Text = "تاریخ";
            TssDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TssDBName
            // 
            TssDBName.Name = "TssDBName";
            TssDBName.Size = new System.Drawing.Size(98, 23);
            TssDBName.Text = "نام بانک اطلاعاتی :";
            // 
            // TimerTime
            // 
            TimerTime.Enabled = true;
            TimerTime.Interval = 1000;
            TimerTime.Tick += TimerTime_Tick;
            // 
            // ToolStripStatusLabel3
            // 
            ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
            ToolStripStatusLabel3.Size = new System.Drawing.Size(0, 25);
            // 
            // UcSignal1
            // 
            UcSignal1.BackColor = System.Drawing.Color.Transparent;
            UcSignal1.ContextGuid = null;
            UcSignal1.Dock = DockStyle.Left;
            UcSignal1.Location = new System.Drawing.Point(0, 0);
            UcSignal1.Name = "UcSignal1";
            UcSignal1.Signal = ((short)(40));
            UcSignal1.Size = new System.Drawing.Size(42, 28);
            UcSignal1.TabIndex = 1;
            // 
            // TssLblDB
            // 
            TssLblDB.BorderSides = ToolStripStatusLabelBorderSides.Left;
            TssLblDB.ForeColor = System.Drawing.Color.Red;
            TssLblDB.Name = "TssLblDB";
            TssLblDB.Size = new System.Drawing.Size(123, 23);
            TssLblDB.Text = "ToolStripStatusLabel4";
            // 
            // UCStatuseBar
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(UcSignal1);
            Controls.Add(StatusStrip1);
            Name = "UCStatuseBar";
            Size = new System.Drawing.Size(533, 28);
            StatusStrip1.ResumeLayout(false);
            StatusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        internal ToolStripStatusLabel tssTime;
        internal StatusStrip StatusStrip1;
        internal ToolStripStatusLabel TssDate;
        /// <summary>
        /// Public, unlike the other fields, so an owner can stop or restart the clock updates.
        /// </summary>
        public Timer TimerTime;
        internal ToolStripStatusLabel ToolStripStatusLabel2;
        internal ToolStripStatusLabel ToolStripStatusLabel1;
        internal System.Windows.Forms.ToolStripStatusLabel ToolStripStatusLabel3;
        internal System.Windows.Forms.ToolStripStatusLabel TssDBName;
        internal UCSignal UcSignal1;
        internal ToolStripStatusLabel TssLblDB;

        #endregion Designer


        private DateTime _D;
        /// <summary>
        /// The getter reads DateTime.Now into a local and discards it, then returns _D as last set.
        /// </summary>
        public DateTime DateM
        {
            get
            {
                try
                {
                    var sDate = DateTime.Now;
                }

                catch (Exception ex)
                {
                    Log.Error(ex,"");
                }
                return _D;
            }

            set
            {
                try
                {
                    _D = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                }
            }
        }
        private void TimerTime_Tick(object sender, EventArgs e)
        {
            try
            {
                DateTime sTime = DateM;
                // Parts are not zero-padded, so 9:05:03 is shown as "9:5:3".
                tssTime.Text = sTime.Hour.ToString() + ":" + sTime.Minute.ToString() + ":" + sTime.Second.ToString();
                // Nothing in this class hides TssDate, so this runs only if an owner hid it.
                if (!(TssDate.Visible))
                {
                    TssDate.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
    }
}
