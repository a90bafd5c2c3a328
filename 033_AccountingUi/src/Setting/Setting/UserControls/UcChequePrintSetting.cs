/*
 * A settings panel for the cheque payee text: one radio button means the payee is decided from the
 * account party, and the other means a fixed text is always written, taken from txtDarVajh.
 * InitAsync waits until the host form has a window handle. It then posts to the UI thread, where
 * it reads the cashier's stored payee text and picks the matching radio button. Errors from both
 * the waiting and the posted work are logged through Serilog with an empty message.
 */
using EntityCache.Business.Accounting;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.UserControls
{
    public class UcChequePrintSetting : UserControl
    {
        private System.ComponentModel.IContainer components;
        internal TextBox txtDarVajh;
        internal RadioButton rbtnDynamicDarVajh;
        internal RadioButton rbtnStaticDarvajh;

        /// <summary>
        /// The returned Task completes once the UI work is queued, not when it has run, so awaiting
        /// callers cannot assume the radio buttons are already set.
        /// </summary>
        public async Task InitAsync(CashierBusiness _currentCashier,  CancellationToken token = default)
        {
            try
            {
                #region wait for form to get loaded

                // Acts as a single check: it returns at once if the control is disposed or the
                // token is cancelled.
                while (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // Waits in 100 ms steps for the parent form's handle so BeginInvoke below has a
                // thread to post to; FindForm returns null while the control is not yet on a form.
                while (this.FindForm()?.IsHandleCreated != true)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                while (this.IsDisposed || token.IsCancellationRequested)
                    return;
                #endregion

                // The lambda repeats the disposal and cancellation check because either can change
                // between posting and running.
                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        #region Cheque
                        // The null-conditional chain treats a null cashier, Settings or Checks as
                        // empty; for example, a null cashier selects dynamic mode and leaves
                        // txtDarVajh unchanged.
                        if (String.IsNullOrEmpty(_currentCashier?.Settings?.Checks?.DarVajhe))
                        {
                            rbtnDynamicDarVajh.Checked = true;
                        }
                        else
                        {
                            rbtnStaticDarvajh.Checked = true;
                            txtDarVajh.Text = _currentCashier?.Settings?.Checks?.DarVajhe;
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here occur on the UI thread after InitAsync has returned, so
                        // the outer catch never sees them.
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public UcChequePrintSetting()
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
        /// rbtnStaticDarvajh starts checked, so that choice shows until the posted work runs. Both
        /// radio buttons share this control as their parent, so checking one clears the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDarVajh = new System.Windows.Forms.TextBox();
            this.rbtnDynamicDarVajh = new System.Windows.Forms.RadioButton();
            this.rbtnStaticDarvajh = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // txtDarVajh
            // 
            this.txtDarVajh.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.txtDarVajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.txtDarVajh.Location = new System.Drawing.Point(9, 6);
            this.txtDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDarVajh.Name = "txtDarVajh";
            this.txtDarVajh.Size = new System.Drawing.Size(265, 27);
            this.txtDarVajh.TabIndex = 7;
            // 
            // rbtnDynamicDarVajh
            // 
            this.rbtnDynamicDarVajh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnDynamicDarVajh.AutoSize = true;
            this.rbtnDynamicDarVajh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnDynamicDarVajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnDynamicDarVajh.Location = new System.Drawing.Point(234, 41);
            this.rbtnDynamicDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnDynamicDarVajh.Name = "rbtnDynamicDarVajh";
            this.rbtnDynamicDarVajh.Size = new System.Drawing.Size(222, 24);
            this.rbtnDynamicDarVajh.TabIndex = 6;
            this.rbtnDynamicDarVajh.Text = "[براساس طرف حساب تصمیم گیری شود]";
            this.rbtnDynamicDarVajh.UseVisualStyleBackColor = true;
            // 
            // rbtnStaticDarvajh
            // 
            this.rbtnStaticDarvajh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnStaticDarvajh.AutoSize = true;
            this.rbtnStaticDarvajh.Checked = true;
            this.rbtnStaticDarvajh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnStaticDarvajh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnStaticDarvajh.Location = new System.Drawing.Point(282, 9);
            this.rbtnStaticDarvajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnStaticDarvajh.Name = "rbtnStaticDarvajh";
            this.rbtnStaticDarvajh.Size = new System.Drawing.Size(174, 24);
            this.rbtnStaticDarvajh.TabIndex = 5;
            this.rbtnStaticDarvajh.TabStop = true;
            this.rbtnStaticDarvajh.Text = "[همواره نوشته شود در وجه :]";
            this.rbtnStaticDarvajh.UseVisualStyleBackColor = true;
            // 
            // UcChequePrintSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtDarVajh);
            this.Controls.Add(this.rbtnDynamicDarVajh);
            this.Controls.Add(this.rbtnStaticDarvajh);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcChequePrintSetting";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(468, 72);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
