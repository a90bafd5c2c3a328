/*
 * Shows a fixed-size, centred calculator control in a form with no control box. The form closes
 * with DialogResult.Cancel when the calculator raises CloseClick, or when Escape or Enter is
 * pressed; KeyPreview lets the form see those keys before the control does. Closing the form calls
 * Dispose, which is guarded so that a second call does nothing.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using FormCustom.Cache;
using SmartAssembly.Attributes;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Action = System.Action;

namespace FormCustom.Forms
{
    [Serializable]
    [DoNotPruneType]
    public class FrmCalc : CacheBaseForm
    {
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private Softgroup.NetCalculator.NetCalculator netCalculator1;

        public FrmCalc(string context) : base(context)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void netCalculator1_CloseClick()
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Escape and Enter are handled the same way; any other key passes through to the
        /// calculator.
        /// </summary>
        private void FRMCalc_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var x = e.KeyCode;
                switch (x)
                {
                    case Keys.Escape:
                        {
                            // Handled stops the key from also reaching the calculator control.
                            e.Handled = true;
                            this.DialogResult = DialogResult.Cancel;
                            this.Close();
                            break;
                        }
                    case Keys.Return:
                        {
                            e.Handled = true;
                            this.DialogResult = DialogResult.Cancel;
                            this.Close();
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Hides the base property so that it also reports the local flag set by Dispose.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true), so this guard stops the components and
                // the base form from being disposed twice.
                if (this._isDisposed) return;
                this._isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void FrmCalc_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.netCalculator1 = new Softgroup.NetCalculator.NetCalculator();
            this.SuspendLayout();
            // 
            // netCalculator1
            // 
            this.netCalculator1.BackColor = System.Drawing.Color.SkyBlue;
            this.netCalculator1.Location = new System.Drawing.Point(0, 0);
            this.netCalculator1.Name = "netCalculator1";
            this.netCalculator1.ResultBackColor = System.Drawing.Color.White;
            this.netCalculator1.Size = new System.Drawing.Size(236, 316);
            this.netCalculator1.TabIndex = 0;
            this.netCalculator1.CloseClick += new Softgroup.NetCalculator.NetCalculator.CloseClickEventHandler(this.netCalculator1_CloseClick);
            // 
            // FrmCalc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(236, 316);
            this.ControlBox = false;
            this.Controls.Add(this.netCalculator1);
            this.KeyPreview = true;
            this.MaximumSize = new System.Drawing.Size(252, 332);
            this.MinimumSize = new System.Drawing.Size(252, 332);
            this.Name = "FrmCalc";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmCalc_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMCalc_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
