/*
 * A collapsible report filter that lets the user pick one cashier from a drop-down list. The
 * cashier list is loaded asynchronously from CashierBusiness.GetAllAsync for the current
 * ContextGuid, both when ContextGuid is set and when the inner panel loads. The list is bound
 * through a BindingSource and the first entry is selected. CashierGuid is recomputed when the
 * binding's current item, Enabled, Visible or the Enable flag changes. It is Guid.Empty while the
 * control is hidden, collapsed or has no selection. Enable follows the inner UCPanel's expanded
 * state and also switches the panel's second header text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public class UCUser : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        private bool _Enable;
        private string _contextGuid;
        /// <summary>
        /// Set by the first Dispose call so later calls return early. IsDisposed also checks this
        /// flag, so pending loads stop as soon as disposal begins.
        /// </summary>
        private bool _isDisposed;
        internal UCPanel UcPane1;
        internal Panel PanelUser;
        internal Label Label1;
        internal ComboBox CmbCashier;
        private BindingSource CashierBusinessBindingSource;
        private System.ComponentModel.IContainer components;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            UcPane1 = new UCPanel();
            PanelUser = new System.Windows.Forms.Panel();
            CmbCashier = new System.Windows.Forms.ComboBox();
            CashierBusinessBindingSource = new System.Windows.Forms.BindingSource(components);
            Label1 = new System.Windows.Forms.Label();
            PanelUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CashierBusinessBindingSource).BeginInit();
            SuspendLayout();
            // 
            // UcPane1
            // 
            UcPane1.ContextGuid = null;
            UcPane1.Expand = true;
            UcPane1.HeaderText = "[کاربر]";
            UcPane1.HeaderText2 = "[غیر فعال]";
            UcPane1.IsShowPic = true;
            UcPane1.Location = new System.Drawing.Point(0, 0);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcPane1.Size = new System.Drawing.Size(513, 62);
            UcPane1.TabIndex = 0;
            UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcPane1.OnExpandEvent += new System.Action(UcPane1_OnExpand);
            UcPane1.OnCollapseEvent += new System.Action(UcPane1_OnCollapse);
            UcPane1.Load += new EventHandler(UCUser_Load);
            UcPane1.Resize += new EventHandler(UcPane1_Resize);
            // 
            // PanelUser
            // 
            PanelUser.BackColor = System.Drawing.Color.Transparent;
            PanelUser.Controls.Add(CmbCashier);
            PanelUser.Controls.Add(Label1);
            PanelUser.Location = new System.Drawing.Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new System.Drawing.Size(507, 27);
            PanelUser.TabIndex = 1;
            // 
            // CmbCashier
            // 
            CmbCashier.DataSource = CashierBusinessBindingSource;
            CmbCashier.DisplayMember = "name";
            CmbCashier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CmbCashier.FormattingEnabled = true;
            CmbCashier.Location = new System.Drawing.Point(180, 3);
            CmbCashier.Name = "CmbCashier";
            CmbCashier.Size = new System.Drawing.Size(247, 21);
            CmbCashier.TabIndex = 2;
            CmbCashier.ValueMember = "Guid";
            // 
            // CashierBusinessBindingSource
            // 
            CashierBusinessBindingSource.DataSource = typeof(CashierBusiness);
            CashierBusinessBindingSource.CurrentChanged += new System.EventHandler(UCUser_Changed);
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(433, 6);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(60, 13);
            Label1.TabIndex = 1;
            Label1.Text = "[نام کاربر :]";
            // 
            // UCUser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcPane1);
            Name = "UCUser";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 64);
            EnabledChanged += new System.EventHandler(UCUser_Changed);
            VisibleChanged += new System.EventHandler(UCUser_Changed);
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CashierBusinessBindingSource).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Written only by UpdateCashierGuid.
        /// </summary>
        public Guid CashierGuid { get; private set; }

        public UCUser()
        {

            try
            {
                // This call is required by the designer.
                InitializeComponent();

                // Add any initialization after the InitializeComponent() call.

                // در کنترل اصلی یک پنل وجود دارد که تا هنگامی که بخواهیم درآن تغییر ندهیم و در اینجا به صورت واحد این تغییر را پیاده سازی کنیم
                UcPane1.MainPanel.Controls.Add(PanelUser);
                // The panel is placed at the top of the host's body instead of at its designer
                // offset of 35.
                PanelUser.Top = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// نمام کاربری که از آن درخواست شده است
        /// </summary>
        public string GeUserName()
        {

            try
            {
                // The combo text is returned only when the filter is both expanded and visible;
                // otherwise, or on error, an empty string is returned.
                if (Enable && Visible) return CmbCashier.Text;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return "";
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set
            {
                try
                {
                    // The assigned value is ignored and the flag is copied from UcPane1.Expand.
                    _Enable = UcPane1.Expand;
                    if (_Enable)
                    {
                        // With no context set, the header text is left as it is, and the finally
                        // block still runs.
                        if (string.IsNullOrEmpty(ContextGuid))
                            return;

                        // نمایش نام کاربر مورد نظر در هنگام فعال سازی
                        UcPane1.HeaderText2 = PacketParser.Utilities.GetTranslate("کارکرد کاربر '");
                    }
                    else
                    {
                        UcPane1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                    }

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                finally
                {
                    // Runs on every path, including the early return, so CashierGuid always
                    // reflects the new flag.
                    UpdateCashierGuid();
                }
            }
        }

        public void UcPane1_OnCollapse()
        {
            Enable = Enable;
        }

        public void UcPane1_OnExpand()
        {
            Enable = Enable;
        }

        private void UcPane1_Resize(object sender, EventArgs e)
        {
            // Keeps this control the same size as the collapsible panel.
            Size = UcPane1.Size;
        }
        private async void CMBUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Enable = Enable;
                // The cancellation token times out after 60000 ms, which is 60 seconds.
                var token = new CancellationTokenSource(60000).Token;

                await LoadCashierAsync(token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task LoadCashierAsync(CancellationToken token = default)
        {
            try
            {
                // Polls in 100 ms steps until the window handle exists, because BeginInvoke below
                // needs one. It gives up if the control is disposed or the token times out.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // This method may run on a thread-pool thread when it is started from the
                // ContextGuid setter, so controls are only touched later, inside BeginInvoke.
                var cashiers = await CashierBusiness.GetAllAsync(ContextGuid, true);
                var result = cashiers != null
                    ? FormCustom.Utilities.ToSortableBindingList(cashiers, token)
                    : null;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Checks again, in case the handle still does not exist after the fetch.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Marshals the binding update to the UI thread. Disposal and cancellation are
                // checked again because the delegate runs later.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        CashierBusinessBindingSource.DataSource = result;
                        // Selecting the first entry moves the binding's current item, and
                        // CurrentChanged then updates CashierGuid. A null or empty list leaves
                        // nothing selected.
                        if (result?.Any() ?? false)
                            CmbCashier.SelectedIndex = 0;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async void UCUser_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs when UcPane1 raises Load, not when this control does. The list is loaded
                // first, and then the flag and the size are synced.
                var token = new CancellationTokenSource(60000).Token;

                await LoadCashierAsync(token);

                Enable = Enable;
                Size = UcPane1.Size;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                try
                {
                    _contextGuid = value;
                UcPane1.ContextGuid = ContextGuid;
                var token = new CancellationTokenSource(60000).Token;

                // Runs without being awaited, so the setter returns before the cashiers arrive.
                // Failures inside the load are logged there.
                Task.Run(() => LoadCashierAsync(token));
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }

            }
        }

        private void UCUser_Changed(object sender, EventArgs e)
        {
            UpdateCashierGuid();
        }

        private void UpdateCashierGuid()
        {
            // For example, a visible, expanded control with cashier X current gives X's Guid;
            // collapsing the panel or hiding the control gives Guid.Empty.
            CashierGuid =
                !Visible || !Enable ? Guid.Empty :
                    (CashierBusinessBindingSource?.Current as CashierBusiness)?.Guid ?? Guid.Empty;
        }
    }

}
