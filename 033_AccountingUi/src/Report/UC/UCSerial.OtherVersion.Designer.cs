namespace AccountingUi.Report.UC
{
    using global::Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class UCSerial : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        public UCSerial()
        {
            InitializeComponent();
            UcHesabSelect1.MainPanel.Controls.Add(this.PanelDescriptionMai);
            PanelDescriptionMai.Top = 0;

            this.CMDSearch.SelectedIndex = 2;
        }

        public string Title
        {
            get
            {
                try
                {
                    return this.UcHesabSelect1.HeaderText != "" ? this.UcHesabSelect1.HeaderText : "سریال";
                }
                catch (Exception)
                {
                    return "سریال";
                }
            }
            set
            {
                this.UcHesabSelect1.HeaderText = value;
                LBLTitle.Text = value + " : ";
            }
        }
        private ENStringSearchPosition _SearchType = ENStringSearchPosition.Contain;
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelDescriptionMai = new Panel();
            TXTDescription = new TextBox();
            TXTDescription.TextChanged += new EventHandler(TXTDescription_TextChanged);
            TXTDescription.Enter += new EventHandler(TXTDescription_Enter);
            TXTDescription.Leave += new EventHandler(TXTDescription_Leave);
            CMDSearch = new ComboBox();
            CMDSearch.SelectedIndexChanged += new EventHandler(CMDSearch_SelectedIndexChanged);
            Label1 = new Label();
            LBLTitle = new Label();
            UcHesabSelect1 = new UCPanel();
            UcHesabSelect1.OnExpandEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.OnCollapseEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.Resize += new EventHandler(UcHesabSelect1_Resized);
            PanelDescriptionMai.SuspendLayout();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = Color.Transparent;
            PanelDescriptionMai.Controls.Add(TXTDescription);
            PanelDescriptionMai.Controls.Add(CMDSearch);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Controls.Add(LBLTitle);
            PanelDescriptionMai.Location = new Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new Size(513, 27);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // TXTDescription
            // 
            TXTDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTDescription.Location = new Point(12, 2);
            TXTDescription.Name = "TXTDescription";
            TXTDescription.Size = new Size(223, 20);
            TXTDescription.TabIndex = 3;
            // 
            // CMDSearch
            // 
            CMDSearch.DropDownStyle = ComboBoxStyle.DropDownList;
            CMDSearch.FormattingEnabled = true;
            CMDSearch.Items.AddRange(new object[] { "ابتدا", "انتها", "هرکجا", "همسان" });
            CMDSearch.Location = new Point(308, 2);
            CMDSearch.Name = "CMDSearch";
            CMDSearch.Size = new Size(103, 21);
            CMDSearch.TabIndex = 1;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(417, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(93, 23);
            Label1.TabIndex = 0;
            Label1.Text = "شیوه جستجو :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLTitle
            // 
            LBLTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLTitle.BackColor = Color.Transparent;
            LBLTitle.Location = new Point(241, 0);
            LBLTitle.Name = "LBLTitle";
            LBLTitle.Size = new Size(93, 23);
            LBLTitle.TabIndex = 2;
            LBLTitle.Text = "سریال :";
            LBLTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "سریال";
            UcHesabSelect1.HeaderText2 = "";
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 59);
            UcHesabSelect1.TabIndex = 2;
            // 
            // UCSerial
            // 
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCSerial";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 60);
            PanelDescriptionMai.ResumeLayout(false);
            PanelDescriptionMai.PerformLayout();
            ResumeLayout(false);
        }

        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private System.ComponentModel.Container components = null;

        internal UC.UCPanel UcHesabSelect1;

        internal Panel PanelDescriptionMai;
        internal ComboBox CMDSearch;
        internal Label Label1;
        internal TextBox TXTDescription;
        internal Label LBLTitle;
        public String Description
        {
            get
            {
                if (SearchType == ENStringSearchPosition.Contain)
                {
                    _Description = "%" + this.TXTDescription.Text + "%";

                }
                else if (SearchType == ENStringSearchPosition.Finish)
                {
                    _Description = this.TXTDescription.Text + "%";
                }
                else if (SearchType == ENStringSearchPosition.Match)
                {
                    _Description = this.TXTDescription.Text + "";
                }
                else if (SearchType == ENStringSearchPosition.Start)
                {
                    _Description = "%" + this.TXTDescription.Text;
                }
                if (!Enable)
                    _Description = "%";
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
        private String _Description;
        private bool _Enable = false;
        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                _Enable = this.UcHesabSelect1.Expand;
                if (_Enable)
                {
                    if (this.SearchType == ENStringSearchPosition.Contain)
                    {
                        this.UcHesabSelect1.HeaderText2 = Title + " شامل   '" + this.TXTDescription.Text + "' باشد";
                    }
                    else if (this.SearchType == ENStringSearchPosition.Finish)
                    {
                        this.UcHesabSelect1.HeaderText2 = Title + " با '" + this.TXTDescription.Text + "' به پایان برسد";
                    }
                    else if (this.SearchType == ENStringSearchPosition.Match)
                    {
                        this.UcHesabSelect1.HeaderText2 = Title + " مساوی '" + this.TXTDescription.Text + "' باشد";
                    }
                    else if (this.SearchType == ENStringSearchPosition.Start)
                    {
                        this.UcHesabSelect1.HeaderText2 = Title + " با '" + this.TXTDescription.Text + "' شروع شود";
                    }
                }
                else
                    this.UcHesabSelect1.HeaderText2 = "غیر فعال";
            }
        }
        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }


        public void UcHesabSelect1_Resized(Object sender, EventArgs e)
        {
            this.Size = this.UcHesabSelect1.Size;
        }
        public void CMDSearch_SelectedIndexChanged(Object sender, EventArgs e)
        {
            Enable = Enable;
        }
        public ENStringSearchPosition SearchType
        {
            get
            {
                _SearchType = (ENStringSearchPosition)Conversions.ToShort(CMDSearch.SelectedIndex);
                return _SearchType;
            }
            set
            {
                _SearchType = (ENStringSearchPosition)Conversions.ToShort(CMDSearch.SelectedIndex);
                _SearchType = value;
            }
        }


        public void TXTDescription_TextChanged(Object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCDescription_Load(Object sender, EventArgs e)
        {
            this.Size = this.UcHesabSelect1.Size;
        }

        public void TXTDescription_Enter(object sender, EventArgs e)
        {
            this.TXTDescription.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTDescription_Leave(object sender, EventArgs e)
        {
            this.TXTDescription.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                _contextGuid = value;
                this.UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }
        private string _contextGuid;
    }
}
