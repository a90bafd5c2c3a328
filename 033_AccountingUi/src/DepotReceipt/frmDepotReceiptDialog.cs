/*
 * Shows a borderless dialog with one button for each positive number in the supplied list. When
 * the list holds any zero or negative number, it adds one extra button whose Id is 0. A click
 * stores that button's number in SelectedSanadNumber and closes the dialog with DialogResult.OK.
 * The constructor builds the layout and starts SetDataAsync on a thread-pool task, bounded by a
 * 60-second CancellationTokenSource. That task waits for the window handle, then builds the
 * buttons on the UI thread through BeginInvoke. Escape and the exit button close with
 * DialogResult.Cancel, and closing disposes the form, which cancels the pending task.
 */
using FormCustom;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.DepotReceipt
{
    public class frmDepotReceiptDialog : AccountingBaseForm
    {
        /// <summary>
        /// Holds the caller's list until SetDataAsync replaces it with a sorted copy; a null or
        /// empty list leaves only the exit button on screen.
        /// </summary>
        public List<int> SanadNumberList { get; private set; }
        /// <summary>
        /// Reads 0 both after a cancel and after the extra button is clicked, so only DialogResult
        /// tells those two outcomes apart.
        /// </summary>
        public int SelectedSanadNumber { get; private set; } 
        /// <summary>
        /// Set at the start of Dispose, so repeat calls return early and background checks see
        /// disposal before base cleanup finishes.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Cancels itself after 60 000 ms, so button creation is abandoned if the handle is still
        /// missing by then.
        /// </summary>
        private CancellationTokenSource _setDataToken;
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel pnlContent;
        private FormCustom.UC.UcButtons btnExit;
        private FormCustom.UC.UcGroupBox pnlHeader;
        public bool IsDisposed
        {
            // Combines the base flag with the form's own flag so the polling loop stops as soon as
            // Dispose begins.
            get { return base.IsDisposed || _isDisposed; }
        }
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // Comparing to true covers both a null list and an empty one in a single test.
                if (SanadNumberList?.Any() != true)
                    return;
                // ToList builds a new list, so the caller's list stays unchanged while buttons
                // appear in ascending order.
                SanadNumberList = SanadNumberList.OrderBy(q => q).ToList();
                // BeginInvoke needs a created handle; the loop polls every 100 ms and rechecks
                // disposal and cancellation after each wait.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread, because the form may close between queuing
                    // this delegate and running it.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        foreach (var sanadNumber in SanadNumberList)
                        {
                            // For example, [5, 0, 3] sorts to [0, 3, 5], giving buttons 3 and 5,
                            // then the step below adds one button with Id 0.
                            if (sanadNumber <= 0) continue;
                            var btn = new FormCustom.UC.UcButtons()
                            {
                                Size = new System.Drawing.Size(222, 37),
                                DisplayText = (PacketParser.Utilities.GetTranslate("سند")) + $" {sanadNumber}",
                                Id = sanadNumber,
                                TitleFont = new Font("B Yekan", 12, FontStyle.Regular,
                                    GraphicsUnit.Point, 178),
                                Type = FormCustom.UC.EnButtonType.OrangeButton,
                                CornerType = FormCustom.UC.EnButtonCornerType.Rectangle,
                                IsShowMoreDetails = false,
                            };
                            btn.OnClick += Btn_OnClick;
                            pnlContent.Controls.Add(btn);
                        }
                        // Adds at most one such button, however many non-positive entries the list
                        // holds.
                        if (SanadNumberList.Any(q => q <= 0))
                        {
                            var btn = new FormCustom.UC.UcButtons()
                            {
                                Size = new System.Drawing.Size(222, 37),
                                DisplayText = ("صدور سند جدید"),
                                Id = 0,
                                TitleFont = new Font("B Yekan", 12, FontStyle.Regular,
                                    GraphicsUnit.Point, 178),
                                Type = FormCustom.UC.EnButtonType.OrangeButton,
                                CornerType = FormCustom.UC.EnButtonCornerType.Rectangle,
                                IsShowMoreDetails = false,
                            };
                            btn.OnClick += Btn_OnClick;
                            pnlContent.Controls.Add(btn);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here are raised on the UI thread, so the outer catch never
                        // sees them.
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    }
                }));
                
                
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void Btn_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is FormCustom.UC.UcButtons btn)) return;
                // Every Id was set either from a list value or to 0, so the cast yields one of
                // those numbers.
                SelectedSanadNumber = (int)btn.Id;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true), so this guard turns a later Dispose from
                // the caller into a no-op.
                if (_isDisposed == true)
                    return;
                _isDisposed = true;
                // Cancelling before releasing the source tells both the polling loop and any
                // queued delegate to stop.
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        public frmDepotReceiptDialog(string contextGuid, List<int> sanadNumberList) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                SanadNumberList = sanadNumberList;
                _setDataToken = new CancellationTokenSource(60_000);
                var token = _setDataToken.Token;
                // Not awaited; SetDataAsync catches and logs its own failures.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmSanadCoverPrint_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmSanadCoverPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes, which cancels any unfinished button creation
            // through the shared token source.
            Dispose(true);
        }

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepotReceiptDialog));
            this.pnlContent = new System.Windows.Forms.FlowLayoutPanel();
            this.btnExit = new FormCustom.UC.UcButtons();
            this.pnlHeader = new FormCustom.UC.UcGroupBox();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.pnlContent.Location = new System.Drawing.Point(3, 2);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(232, 232);
            this.pnlContent.TabIndex = 1;
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.btnExit.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnExit.DisplayText = "[انصراف]";
            this.btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new System.Drawing.Point(9, 257);
            this.btnExit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnExit.Size = new System.Drawing.Size(222, 37);
            this.btnExit.TabIndex = 2;
            this.btnExit.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.btnExit.Type = FormCustom.UC.EnButtonType.OrangeButton;
            this.btnExit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeader.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.pnlHeader.HeadHeight = 40;
            this.pnlHeader.IsShowHeader = false;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.pnlHeader.Size = new System.Drawing.Size(238, 298);
            this.pnlHeader.TabIndex = 3;
            this.pnlHeader.Title = "        [عنوان]";
            // 
            // frmDepotReceiptDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(238, 298);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDepotReceiptDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[دریافت اطلاعات سند]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadCoverPrint_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadCoverPrint_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
