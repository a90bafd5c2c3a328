/*
 * Shows and edits one cheque-printing setting, CashierSetting.Checks.DarVajhe. One radio button
 * leaves the setting empty, and the other saves the text typed into txtDarVajh. LoadDataAsync
 * waits for the window handle and then posts the control updates to the UI thread, while
 * FetchDataAsync writes the controls back into the setting. Dispose sets the _isDisposed flag, and
 * closing the form calls Dispose. That flag lets both the load loop and the posted update stop
 * early.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;

namespace AccountingUi.Setting.Setting.Forms
{
    public class frm07_ChequePrint : frmSettingBaseForm
    {
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TextBox txtDarVajh;
        internal System.Windows.Forms.RadioButton rbtnDynamicDarVajh;
        internal System.Windows.Forms.RadioButton rbtnStaticDarvajh;
        /// <summary>
        /// Becomes true as soon as Dispose starts, before the base form has finished disposing, so
        /// the load checks stop as early as possible.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Polls every 100 ms until the handle exists, because BeginInvoke needs one. The
                // loop stops quietly on disposal or cancellation, and the break below limits it to
                // one posted update.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    
                    // The update runs later on the UI thread, so it checks disposal and
                    // cancellation again. An exception it rethrows is raised on that thread and
                    // does not reach the catch below.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        try
                        {
                            // A missing or empty value selects the dynamic option. Any other text
                            // selects the static option and is shown in the box.
                            if (string.IsNullOrEmpty(CashierSetting.Checks?.DarVajhe))
                            {
                                rbtnDynamicDarVajh.Checked = true;

                            }
                            else
                            {
                                rbtnStaticDarvajh.Checked = true;
                                txtDarVajh.Text = CashierSetting.Checks?.DarVajhe;
                            }
                        }
                        catch (Exception e)
                        {
                            Serilog.Log.Error(e, "");
                            throw;
                        }

                    }));
                    break;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The dynamic option, or an empty box, saves an empty value, which LoadDataAsync
                // reads back as the dynamic option.
                CashierSetting.Checks.DarVajhe = rbtnDynamicDarVajh.Checked ? string.Empty : txtDarVajh.Text;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            return Task.CompletedTask;
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls return here, such as a later dispose after the FormClosed handler
                // has already disposed the form. Errors are logged and not rethrown.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public frm07_ChequePrint(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        private void frm07_ChequePrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void txtDarVajh_Enter(object sender, System.EventArgs e)
        {
            this.txtDarVajh.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void txtDarVajh_Leave(object sender, System.EventArgs e)
        {
            this.txtDarVajh.BackColor = System.Drawing.Color.White;
        }

        private void InitializeComponent()
        {
            this.txtDarVajh = new System.Windows.Forms.TextBox();
            this.rbtnDynamicDarVajh = new System.Windows.Forms.RadioButton();
            this.rbtnStaticDarvajh = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // txtDarVajh
            // 
            this.txtDarVajh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtDarVajh.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtDarVajh.Location = new System.Drawing.Point(3, 8);
            this.txtDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDarVajh.Name = "txtDarVajh";
            this.txtDarVajh.Size = new System.Drawing.Size(265, 27);
            this.txtDarVajh.TabIndex = 10;
            this.txtDarVajh.Enter += new System.EventHandler(this.txtDarVajh_Enter);
            this.txtDarVajh.Leave += new System.EventHandler(this.txtDarVajh_Leave);
            // 
            // rbtnDynamicDarVajh
            // 
            this.rbtnDynamicDarVajh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtnDynamicDarVajh.AutoSize = true;
            this.rbtnDynamicDarVajh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnDynamicDarVajh.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.rbtnDynamicDarVajh.Location = new System.Drawing.Point(228, 43);
            this.rbtnDynamicDarVajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnDynamicDarVajh.Name = "rbtnDynamicDarVajh";
            this.rbtnDynamicDarVajh.Size = new System.Drawing.Size(222, 24);
            this.rbtnDynamicDarVajh.TabIndex = 9;
            this.rbtnDynamicDarVajh.Text = "[براساس طرف حساب تصمیم گیری شود]";
            this.rbtnDynamicDarVajh.UseVisualStyleBackColor = true;
            // 
            // rbtnStaticDarvajh
            // 
            this.rbtnStaticDarvajh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.rbtnStaticDarvajh.AutoSize = true;
            this.rbtnStaticDarvajh.Checked = true;
            this.rbtnStaticDarvajh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnStaticDarvajh.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.rbtnStaticDarvajh.Location = new System.Drawing.Point(276, 11);
            this.rbtnStaticDarvajh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnStaticDarvajh.Name = "rbtnStaticDarvajh";
            this.rbtnStaticDarvajh.Size = new System.Drawing.Size(174, 24);
            this.rbtnStaticDarvajh.TabIndex = 8;
            this.rbtnStaticDarvajh.TabStop = true;
            this.rbtnStaticDarvajh.Text = "[همواره نوشته شود در وجه :]";
            this.rbtnStaticDarvajh.UseVisualStyleBackColor = true;
            // 
            // frm07_ChequePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(457, 70);
            this.Controls.Add(this.txtDarVajh);
            this.Controls.Add(this.rbtnDynamicDarVajh);
            this.Controls.Add(this.rbtnStaticDarvajh);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frm07_ChequePrint";
            this.Text = "frm07_ChequePrint";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm07_ChequePrint_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
