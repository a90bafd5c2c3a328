/*
 * Shows one zoomed image from resources in a 48x48 box. On Load it sets the shared
 * SignalManagment.SignalStrength to 0, and a 500 ms timer, enabled in the designer, copies that
 * value into Signal on every tick. Signal's setter stores nothing, so Signal always reads back the
 * initial 40.
 */
using System;
using PacketParser.Entities.Interfaces;
using PayamakUi.Classes.GSM;

using Serilog;

namespace PayamakUi.UC.Others
{
    public class UCSignal : System.Windows.Forms.UserControl, IHasContext
    {
        #region Context

        public string ContextGuid { get; set; }

        /// <summary>
        /// Sets ContextGuid before building controls; the parameterless constructor leaves it null.
        /// </summary>
        public UCSignal(string contextGuid_)
        {

            this.ContextGuid = contextGuid_;

            InitializeComponent();


        }

        public UCSignal()
        {
            InitializeComponent();
        }

        #endregion Context

        #region Designer

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UCSignal));
            PictureBox1 = new System.Windows.Forms.PictureBox();
            Timer1 = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PictureBox1
            // 
            PictureBox1.BackColor = System.Drawing.Color.LightSteelBlue;
            PictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            PictureBox1.Image = ((System.Drawing.Image)resources.GetObject("PictureBox1.Image"));
            PictureBox1.Location = new System.Drawing.Point(0, 0);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new System.Drawing.Size(48, 48);
            PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            PictureBox1.TabIndex = 0;
            PictureBox1.TabStop = false;
            // 
            // Timer1
            // 
            Timer1.Enabled = true;
            Timer1.Interval = 500;
            Timer1.Tick += new EventHandler(Timer1_Tick);
            // 
            // UCSignal
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(PictureBox1);
            Name = "UCSignal";
            Load += new EventHandler(UCSignal_Load);
            Size = new System.Drawing.Size(48, 48);
            ((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ResumeLayout(false);
        }

        internal System.Windows.Forms.PictureBox PictureBox1;
        internal System.Windows.Forms.Timer Timer1;

        #endregion Designer


        /// <summary>
        /// Starts at 40 and keeps that value, since the Signal setter is empty.
        /// </summary>
        private short _Signal = 40;

        public short Signal
        {
            get
            {
                return _Signal;
            }

            set
            {
            }
        }

        #region Event

        private void UCSignal_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Resets the shared strength each time a UCSignal loads, so other readers of
                // SignalManagment see 0 as well.
                SignalManagment.SignalStrength = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        private void Timer1_Tick(object sender, System.EventArgs e)
        {
            try
            {
               this.Signal= SignalManagment.SignalStrength;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        #endregion Event




    }
}
