using System;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCServerStatus : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        private bool _Enable;
        public bool Enable
        {
            get => _Enable;
            set
            {
                _Enable = UcMaliat1.Expand;
                if (!_Enable)
                {
                    UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        private string _contextGuid;
        public string ContextGuid { get => _contextGuid;
            set { _contextGuid = value; UcMaliat1.ContextGuid = ContextGuid; }
        }

        void FillCombo()
        {
            try
            {
                var list = new System.Collections.Generic.List<AccountingUi.Report.UC.ServerStatusForDisplay>();
                foreach (PacketParser.Entities.ServerStatusForClient status in Enum.GetValues(typeof(PacketParser.Entities.ServerStatusForClient)))
                {
                    if (status == PacketParser.Entities.ServerStatusForClient.Cancel) continue;
                    list.Add(new ServerStatusForDisplay(status));
                }

                ServerStatusBindingSource.DataSource = list;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public PacketParser.Entities.ServerStatusForClient ServerStatus
        {
            get
            {
                if (IsDisposed == true) return PacketParser.Entities.ServerStatusForClient.NoSend;
                return ((ServerStatusForDisplay)ServerStatusBindingSource.Current).ServerStatus;
            }
            set
            {
                cmbStatus.SelectedValue = value;
            }
        }

        public UCServerStatus()
        {
            try
            {
                InitializeComponent();
                this.UcMaliat1.MainPanel.Controls.Add(PanelPrice);
                PanelPrice.Top = 0; 
                FillCombo();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcMaliat1.Size;
        }

        public void UCPrice_Load(object sender, EventArgs e)
        {
            Size = UcMaliat1.Size;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbStatus = new System.Windows.Forms.ComboBox();
            this.ServerStatusBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.Label3 = new System.Windows.Forms.Label();
            this.PanelPrice = new System.Windows.Forms.Panel();
            this.UcMaliat1 = new UCPanel();
            ((System.ComponentModel.ISupportInitialize)(this.ServerStatusBindingSource)).BeginInit();
            this.PanelPrice.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbStatus
            // 
            this.cmbStatus.DataSource = this.ServerStatusBindingSource;
            this.cmbStatus.DisplayMember = "ServerStatusString";
            this.cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStatus.FormattingEnabled = true;
            this.cmbStatus.Location = new System.Drawing.Point(67, 2);
            this.cmbStatus.Name = "cmbStatus";
            this.cmbStatus.Size = new System.Drawing.Size(324, 21);
            this.cmbStatus.TabIndex = 5;
            this.cmbStatus.ValueMember = "ServerStatus";
            // 
            // ServerStatusBindingSource
            // 
            this.ServerStatusBindingSource.DataSource = typeof(ServerStatusForDisplay);
            // 
            // Label3
            // 
            this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.Label3.Location = new System.Drawing.Point(410, 3);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(96, 21);
            this.Label3.TabIndex = 6;
            this.Label3.Text = "[وضعیت ارسال:]";
            // 
            // PanelPrice
            // 
            this.PanelPrice.BackColor = System.Drawing.Color.Transparent;
            this.PanelPrice.Controls.Add(this.Label3);
            this.PanelPrice.Controls.Add(this.cmbStatus);
            this.PanelPrice.Location = new System.Drawing.Point(3, 32);
            this.PanelPrice.Name = "PanelPrice";
            this.PanelPrice.Size = new System.Drawing.Size(506, 28);
            this.PanelPrice.TabIndex = 12;
            // 
            // UcMaliat1
            // 
            this.UcMaliat1.ContextGuid = null;
            this.UcMaliat1.Expand = true;
            this.UcMaliat1.HeaderText = "[وضعیت ارسال]";
            this.UcMaliat1.HeaderText2 = null;
            this.UcMaliat1.IsShowPic = true;
            this.UcMaliat1.Location = new System.Drawing.Point(0, 0);
            this.UcMaliat1.Name = "UcMaliat1";
            this.UcMaliat1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcMaliat1.Size = new System.Drawing.Size(513, 60);
            this.UcMaliat1.TabIndex = 2;
            this.UcMaliat1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcMaliat1.Resize += new System.EventHandler(this.UcHesabSelect1_Resize);
            // 
            // UCServerStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelPrice);
            this.Controls.Add(this.UcMaliat1);
            this.Name = "UCServerStatus";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 62);
            this.Load += new System.EventHandler(this.UCPrice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ServerStatusBindingSource)).EndInit();
            this.PanelPrice.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal UCPanel UcMaliat1;
        internal System.Windows.Forms.ComboBox cmbStatus;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Panel PanelPrice;
        private System.Windows.Forms.BindingSource ServerStatusBindingSource;
    }
}
