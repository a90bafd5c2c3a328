/*
 * Shows whether invoice amounts are sent to the card reader in rials or tomans, using two radio
 * buttons. InitAsync polls every 100 ms until the host form has a handle, giving up if the control
 * is disposed or the token is cancelled. It then posts to the UI thread and selects the radio
 * button that matches localSetting.PcPoss.CurrencyMode. Errors are logged through Serilog with an
 * empty message.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.UserControls
{
    public class UcPcPossSetting : UserControl
    {
        private System.ComponentModel.IContainer components;
        private RadioButton rbtnPcPoss_Rial;
        private RadioButton rbtnPcPoss_Toman;

        /// <summary>
        /// localSetting and PcPoss are used without null checks; a null there throws inside the
        /// posted action and is logged by its catch, leaving the designer default Rial selected.
        /// </summary>
        public async Task InitAsync(PacketParser.Settings.Accounting.AccGlobalSettings localSetting,  CancellationToken token = default)
        {
            try
            {
                #region wait for form to get loaded

                while (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // FindForm returns null until the control is placed on a form, so the loop keeps
                // waiting until then.
                while (this.FindForm()?.IsHandleCreated != true)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                while (this.IsDisposed || token.IsCancellationRequested)
                    return;
                #endregion




                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        #region set PC-POS settings

                        // Any value other than EnCurreny.Rial selects Toman.
                        if (localSetting.PcPoss.CurrencyMode == EnCurreny.Rial)
                        {
                            rbtnPcPoss_Rial.Checked = true;
                        }
                        else
                        {
                            rbtnPcPoss_Toman.Checked = true;
                        }

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                }));

            }
            catch (Exception ex)
            {
                // Covers only the waiting and the posting; failures inside the posted action are
                // caught by the inner catch instead.
                Log.Error(ex, "");
            }
        }
        public UcPcPossSetting()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// rbtnPcPoss_Rial starts checked. Both buttons share this control as their parent, so they
        /// exclude each other.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbtnPcPoss_Rial = new System.Windows.Forms.RadioButton();
            this.rbtnPcPoss_Toman = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rbtnPcPoss_Rial
            // 
            this.rbtnPcPoss_Rial.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.rbtnPcPoss_Rial.AutoSize = true;
            this.rbtnPcPoss_Rial.Checked = true;
            this.rbtnPcPoss_Rial.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPcPoss_Rial.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnPcPoss_Rial.Location = new System.Drawing.Point(19, 2);
            this.rbtnPcPoss_Rial.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnPcPoss_Rial.Name = "rbtnPcPoss_Rial";
            this.rbtnPcPoss_Rial.Size = new System.Drawing.Size(251, 24);
            this.rbtnPcPoss_Rial.TabIndex = 3;
            this.rbtnPcPoss_Rial.TabStop = true;
            this.rbtnPcPoss_Rial.Text = "ارسال مبلغ فاکتور به کارتخوان به صورت ریالی";
            this.rbtnPcPoss_Rial.UseVisualStyleBackColor = true;
            // 
            // rbtnPcPoss_Toman
            // 
            this.rbtnPcPoss_Toman.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.rbtnPcPoss_Toman.AutoSize = true;
            this.rbtnPcPoss_Toman.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPcPoss_Toman.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnPcPoss_Toman.Location = new System.Drawing.Point(13, 29);
            this.rbtnPcPoss_Toman.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.rbtnPcPoss_Toman.Name = "rbtnPcPoss_Toman";
            this.rbtnPcPoss_Toman.Size = new System.Drawing.Size(257, 24);
            this.rbtnPcPoss_Toman.TabIndex = 4;
            this.rbtnPcPoss_Toman.Text = "ارسال مبلغ فاکتور به کارتخوان به صورت تومانی";
            this.rbtnPcPoss_Toman.UseVisualStyleBackColor = true;
            // 
            // UcPcPossSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rbtnPcPoss_Rial);
            this.Controls.Add(this.rbtnPcPoss_Toman);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcPcPossSetting";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(271, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
