/*
 * A dialog that, once constructed, loads DecimalBusiness records on a background task and shows
 * one button per record in a flow panel. Choosing a button opens frmProductPrices for that
 * record's Guid, and an OK result there closes this form with OK too. With exactly one record,
 * that dialog opens by itself. The loading task and Dispose share _isDisposed and a token source.
 * Dispose cancels the token, and every step of the load checks for cancellation or disposal before
 * it touches the form.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormCustom.UC;
using Serilog;
using System.ComponentModel;
using System.Drawing;
using EntityCache.Business.Accounting;



namespace AccountingUi.Products.Product.UC
{
    public class frmListDecimal : FormCustom.AccountingBaseForm
    {
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property so that it reads true as soon as Dispose has begun, which stops
        /// the background load.
        /// </summary>
        public new bool IsDisposed => (base.IsDisposed || _isDisposed);

        private System.Collections.Generic.IEnumerable<EntityCache.Business.Accounting.DecimalBusiness> _list;

        private System.ComponentModel.IContainer components = null;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.FlowLayoutPanel flpListDecimal;
        
        
        /// <summary>
        /// Runs on a thread-pool thread through Task.Run, so all control work is sent to the UI
        /// thread. Errors are logged, not rethrown.
        /// </summary>
        private async System.Threading.Tasks.Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _list = await EntityCache.Business.Accounting.DecimalBusiness.GetAllAsync(ContextGuid, true, token);

                // With no records the panel stays empty and the form stays open.
                if (_list == null || !_list.Any())
                    return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // The token's 60-second timeout also limits how long it waits.
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The work is queued for the UI thread, and the form may close before it runs,
                // hence the recheck inside.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        foreach (var item in _list)
                        {
                            // The Guid lets Uc_OnClick find the record. LastPrice uses N0, so
                            // under an English culture 12500 shows as "12,500".
                            var uc = new FormCustom.UC.UcButtons()
                            {
                                DisplayText = $"{item.Abstract} {item.NameForDisplay} - {item.LastPrice:N0}", Width = 290, Height = 48,
                                TitleFont = new Font("B Yekan", 12),Guid = item.Guid
                            };
                            uc.OnClick += Uc_OnClick;
                            flpListDecimal.Controls.Add(uc);
                        }

                        // Count() enumerates _list again. A single record skips the choice and
                        // opens the prices dialog at once.
                        if (_list.Count() == 1)
                        {
                            var frm = new frmProductPrices(ContextGuid,_list.First().Guid);
                            if (frm.ShowDialog(this) == DialogResult.OK)
                            {
                                this.DialogResult = DialogResult.OK;
                                Close();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private CancellationTokenSource _loadDataToken;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true), and normal disposal can call it again. This
                // guard makes the later calls do nothing.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                
                // Cancelling first lets a pending load see the request and return before it
                // touches disposed controls.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public frmListDecimal(string contentGuid):base(contentGuid)
        {
            try
            {
                InitializeComponent();
                // The token cancels by itself after 60000 ms, even if the form is never closed.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Not awaited. LoadDataAsync logs its own exceptions.
                System.Threading.Tasks.Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void frmListDecimal_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmListDecimal_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void Uc_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The cast holds because this handler is attached only to the UcButtons made in
                // LoadDataAsync.
                var ucBtn = (FormCustom.UC.UcButtons)sender;
                
                var frm = new frmProductPrices(ContextGuid,ucBtn.Guid);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// flpListDecimal is added before ucGroupBox1, so it sits in front, at y 34, just below the
        /// group box's 30-pixel header.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListDecimal));
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.flpListDecimal = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(422, 384);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "[لیست ارزها]";
            // 
            // flpListDecimal
            // 
            this.flpListDecimal.AutoScroll = true;
            this.flpListDecimal.Location = new System.Drawing.Point(13, 34);
            this.flpListDecimal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.flpListDecimal.Name = "flpListDecimal";
            this.flpListDecimal.Size = new System.Drawing.Size(396, 338);
            this.flpListDecimal.TabIndex = 1;
            // 
            // frmListDecimal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(422, 384);
            this.Controls.Add(this.flpListDecimal);
            this.Controls.Add(this.ucGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmListDecimal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[انتخاب ارز]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmListDecimal_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmListDecimal_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
