using System;
using System.Linq;
using System.Windows.Forms;
using FormCustom;

namespace AccountingUi.Report.UC
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCUser : global::System.Windows.Forms.UserControl, global::PacketParser.Entities.Interfaces.IHasContext
    {
        private bool _Enable;

        internal UCPanel UcPane1;
        internal global::System.Windows.Forms.Panel PanelUser;
        internal global::System.Windows.Forms.Label Label1;
        internal global::System.Windows.Forms.ComboBox CmbCashier;
        private global::System.Windows.Forms.BindingSource CashierBusinessBindingSource;
        private global::System.ComponentModel.IContainer components;

        public UCUser()
        {
            try
            {
                InitializeComponent();

                UcPane1.MainPanel.Controls.Add(PanelUser);
                PanelUser.Top = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Guid CashierGuid { get; private set; }

        public string GeUserName()
        {
            try
            {
                if (Enable && Visible)
                {
                    return CmbCashier.Text;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return "";
        }

        public bool Enable
        {
            get => _Enable;

            set
            {
                try
                {
                    _Enable = UcPane1.Expand;
                    if (_Enable)
                    {
                        if (string.IsNullOrEmpty(ContextGuid)) return;

                        UcPane1.HeaderText2 = "کارکرد کاربر ";
                    }
                    else
                        UcPane1.HeaderText2 = "غیر فعال";
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                finally
                {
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
            Size = UcPane1.Size;
        }

        private async void CMBUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Enable = Enable;
                var token = new System.Threading.CancellationTokenSource(60000).Token;
                await LoadCashierAsync(token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async System.Threading.Tasks.Task LoadCashierAsync(System.Threading.CancellationToken token = default)
        {
            FormCustom.SortableBindingList<EntityCache.Business.Accounting.CashierBusiness> lst = default;
            try
            {
                while (!this.IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                var data = await EntityCache.Business.Accounting.CashierBusiness.GetAllAsync(ContextGuid,
                    true, default(System.Threading.CancellationToken), "");

                lst = data?.ToSortableBindingList(token);

                while (!this.IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        CashierBusinessBindingSource.DataSource = lst;
                        if (lst?.Any() == true)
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
                var token = new System.Threading.CancellationTokenSource(60000).Token;
                await LoadCashierAsync(token);

                Enable = Enable;
                Size = UcPane1.Size;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private string _contextGuid;
        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                try
                {
                    _contextGuid = value;
                    UcPane1.ContextGuid = ContextGuid;
                    var token = new System.Threading.CancellationTokenSource(60000).Token;
                    _ = System.Threading.Tasks.Task.Run(() => LoadCashierAsync(token));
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
            CashierGuid = Visible && Enable ? (CashierBusinessBindingSource?.Current as EntityCache.Business.Accounting.CashierBusiness)?.Guid ?? Guid.Empty : Guid.Empty;
        }

        private bool _isDisposed;
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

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

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            UcPane1 = new UCPanel();
            PanelUser = new global::System.Windows.Forms.Panel();
            CmbCashier = new global::System.Windows.Forms.ComboBox();
            CashierBusinessBindingSource = new global::System.Windows.Forms.BindingSource(components);
            Label1 = new global::System.Windows.Forms.Label();
            PanelUser.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)CashierBusinessBindingSource).BeginInit();
            SuspendLayout();
            // 
            // UcPane1
            // 
            UcPane1.ContextGuid = null;
            UcPane1.Expand = true;
            UcPane1.HeaderText = "کاربر";
            UcPane1.HeaderText2 = "غیر فعال";
            UcPane1.Location = new global::System.Drawing.Point(0, 0);
            UcPane1.Name = "UcPane1";
            UcPane1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            UcPane1.Size = new global::System.Drawing.Size(513, 62);
            UcPane1.TabIndex = 0;
            UcPane1.OnExpandEvent += new Action(UcPane1_OnExpand);
            UcPane1.OnCollapseEvent += new Action(UcPane1_OnCollapse);
            UcPane1.Load += new EventHandler(UCUser_Load);
            UcPane1.Resize += new EventHandler(UcPane1_Resize);
            // 
            // PanelUser
            // 
            PanelUser.BackColor = global::System.Drawing.Color.Transparent;
            PanelUser.Controls.Add(CmbCashier);
            PanelUser.Controls.Add(Label1);
            PanelUser.Location = new global::System.Drawing.Point(3, 35);
            PanelUser.Name = "PanelUser";
            PanelUser.Size = new global::System.Drawing.Size(507, 27);
            PanelUser.TabIndex = 1;
            // 
            // CmbCashier
            // 
            CmbCashier.DataSource = CashierBusinessBindingSource;
            CmbCashier.DisplayMember = "name";
            CmbCashier.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            CmbCashier.FormattingEnabled = true;
            CmbCashier.Location = new global::System.Drawing.Point(180, 3);
            CmbCashier.Name = "CmbCashier";
            CmbCashier.Size = new global::System.Drawing.Size(247, 21);
            CmbCashier.TabIndex = 2;
            CmbCashier.ValueMember = "Guid";
            // 
            // CashierBusinessBindingSource
            // 
            CashierBusinessBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            CashierBusinessBindingSource.CurrentChanged += new EventHandler(UCUser_Changed);
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new global::System.Drawing.Point(433, 6);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(54, 13);
            Label1.TabIndex = 1;
            Label1.Text = "نام کاربر :";
            // 
            // UCUser
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelUser);
            Controls.Add(UcPane1);
            Name = "UCUser";
            RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            Size = new global::System.Drawing.Size(513, 64);
            EnabledChanged += new EventHandler(UCUser_Changed);
            VisibleChanged += new EventHandler(UCUser_Changed);
            PanelUser.ResumeLayout(false);
            PanelUser.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)CashierBusinessBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
