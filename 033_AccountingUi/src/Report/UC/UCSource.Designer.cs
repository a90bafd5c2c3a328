namespace AccountingUi.Report.UC
{
    using global::Microsoft.VisualBasic.CompilerServices;
    using PacketParser;
    using PacketParser.Entities;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using ContentAlignment = System.Drawing.ContentAlignment;
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class UCSource : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        public UCSource()
        {
            try
            {
                InitializeComponent();
                UcHesabSelect1.MainPanel.Controls.Add(this.PanelDescriptionMai);
                PanelDescriptionMai.Top = 0;
                this._SourceSTR = "";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        public string Title
        {
            get
            {
                try
                {
                    return this.UcHesabSelect1.HeaderText != "" ? this.UcHesabSelect1.HeaderText : "منبع صادر کننده";
                }
                catch (Exception)
                {
                    return "منبع صادر کننده";
                }
            }
            set
            {
                this.UcHesabSelect1.HeaderText = value;
            }
        }


        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelDescriptionMai = new System.Windows.Forms.Panel();
            this.CHSite = new System.Windows.Forms.CheckBox();
            this.CHSite.CheckedChanged += new System.EventHandler(this.CHHesab_CheckedChanged);
            this.CHBaje = new System.Windows.Forms.CheckBox();
            this.CHBaje.CheckedChanged += new System.EventHandler(this.CHHesab_CheckedChanged);
            this.CHAndroid = new System.Windows.Forms.CheckBox();
            this.CHAndroid.CheckedChanged += new System.EventHandler(this.CHHesab_CheckedChanged);
            this.CHHesab = new System.Windows.Forms.CheckBox();
            this.CHHesab.CheckedChanged += new System.EventHandler(this.CHHesab_CheckedChanged);
            this.TXTErja = new System.Windows.Forms.TextBox();
            this.TXTErja.TextChanged += new System.EventHandler(this.TXTErja_TextChanged);
            this.LBLTitle = new System.Windows.Forms.Label();
            this.UcHesabSelect1 = new UC.UCPanel();
            UcHesabSelect1.OnExpandEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.OnCollapseEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.Resize += new EventHandler(UcHesabSelect1_Resized);
            this.PanelDescriptionMai.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            this.PanelDescriptionMai.BackColor = Color.Transparent;
            this.PanelDescriptionMai.Controls.Add(this.CHSite);
            this.PanelDescriptionMai.Controls.Add(this.CHBaje);
            this.PanelDescriptionMai.Controls.Add(this.CHAndroid);
            this.PanelDescriptionMai.Controls.Add(this.CHHesab);
            this.PanelDescriptionMai.Controls.Add(this.TXTErja);
            this.PanelDescriptionMai.Controls.Add(this.LBLTitle);
            this.PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
            this.PanelDescriptionMai.Name = "PanelDescriptionMai";
            this.PanelDescriptionMai.Size = new System.Drawing.Size(513, 57);
            this.PanelDescriptionMai.TabIndex = 3;
            // 
            // TXTErja
            // 
            this.TXTErja.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.TXTErja.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.TXTErja.Location = new System.Drawing.Point(3, 33);
            this.TXTErja.Name = "TXTErja";
            this.TXTErja.Size = new System.Drawing.Size(399, 21);
            this.TXTErja.TabIndex = 3;
            // 
            // LBLTitle
            // 
            this.LBLTitle.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.LBLTitle.BackColor = Color.Transparent;
            this.LBLTitle.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.LBLTitle.Location = new System.Drawing.Point(408, 33);
            this.LBLTitle.Name = "LBLTitle";
            this.LBLTitle.Size = new System.Drawing.Size(93, 23);
            this.LBLTitle.TabIndex = 2;
            this.LBLTitle.Text = "شماره ارجاع :";
            this.LBLTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            this.UcHesabSelect1.Expand = true;
            this.UcHesabSelect1.HeaderText = "منبع صادر کننده";
            this.UcHesabSelect1.HeaderText2 = "";
            this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            this.UcHesabSelect1.Name = "UcHesabSelect1";
            this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcHesabSelect1.Size = new System.Drawing.Size(513, 92);
            this.UcHesabSelect1.TabIndex = 2;
            // 
            // CHAndroid
            // 
            this.CHAndroid.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.CHAndroid.AutoSize = true;
            this.CHAndroid.Checked = true;
            this.CHAndroid.CheckState = CheckState.Checked;
            this.CHAndroid.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHAndroid.Location = new System.Drawing.Point(312, 10);
            this.CHAndroid.Name = "CHAndroid";
            this.CHAndroid.Size = new System.Drawing.Size(56, 17);
            this.CHAndroid.TabIndex = 14;
            this.CHAndroid.Text = "اندروید";
            this.CHAndroid.UseVisualStyleBackColor = true;
            // 
            // CHHesab
            // 
            this.CHHesab.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.CHHesab.AutoSize = true;
            this.CHHesab.Checked = true;
            this.CHHesab.CheckState = CheckState.Checked;
            this.CHHesab.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHHesab.Location = new System.Drawing.Point(424, 10);
            this.CHHesab.Name = "CHHesab";
            this.CHHesab.Size = new System.Drawing.Size(74, 17);
            this.CHHesab.TabIndex = 13;
            this.CHHesab.Text = "حسابداری";
            this.CHHesab.UseVisualStyleBackColor = true;
            // 
            // CHBaje
            // 
            this.CHBaje.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.CHBaje.AutoSize = true;
            this.CHBaje.Checked = true;
            this.CHBaje.CheckState = CheckState.Checked;
            this.CHBaje.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHBaje.Location = new System.Drawing.Point(180, 10);
            this.CHBaje.Name = "CHBaje";
            this.CHBaje.Size = new System.Drawing.Size(76, 17);
            this.CHBaje.TabIndex = 15;
            this.CHBaje.Text = "باجه فروش";
            this.CHBaje.UseVisualStyleBackColor = true;
            // 
            // CHSite
            // 
            this.CHSite.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.CHSite.AutoSize = true;
            this.CHSite.Checked = true;
            this.CHSite.CheckState = CheckState.Checked;
            this.CHSite.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHSite.Location = new System.Drawing.Point(14, 10);
            this.CHSite.Name = "CHSite";
            this.CHSite.Size = new System.Drawing.Size(110, 17);
            this.CHSite.TabIndex = 16;
            this.CHSite.Text = "سایت فروشگاهی";
            this.CHSite.UseVisualStyleBackColor = true;
            // 
            // UCSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDescriptionMai);
            this.Controls.Add(this.UcHesabSelect1);
            this.Name = "UCSource";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 92);
            this.PanelDescriptionMai.ResumeLayout(false);
            this.PanelDescriptionMai.PerformLayout();
            this.ResumeLayout(false);
        }

        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        private System.ComponentModel.Container components = null;

        internal UC.UCPanel UcHesabSelect1;
        internal Panel PanelDescriptionMai;
        internal TextBox TXTErja;
        internal Label LBLTitle;
        internal CheckBox CHSite;
        internal CheckBox CHBaje;
        internal CheckBox CHAndroid;
        internal CheckBox CHHesab;

        public List<ENSource> GetSourceList()
        {
            List<ENSource> List = new List<ENSource>();
            try
            {
                if (!string.IsNullOrEmpty(SourceSTR))
                {
                    var Strs = PacketParser.Text.SplitString(SourceSTR, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    foreach (string s in Strs)
                    {
                        List.Add((ENSource)PacketParser.Utilities.ParseToShort(s));
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return List;
        }

        private string _SourceSTR = "";
        public string SourceSTR
        {
            get
            {
                if (!(this.Enable & this.Visible))
                {
                    return "";
                }
                else
                {
                    _SourceSTR = "";
                    if (CHHesab.Checked)
                    {
                        _SourceSTR = "1,";
                    }
                    if (CHAndroid.Checked)
                    {
                        _SourceSTR = _SourceSTR + "2,";
                    }
                    if (CHBaje.Checked)
                    {
                        _SourceSTR = _SourceSTR + "3,";
                    }
                    if (CHSite.Checked)
                    {
                        _SourceSTR = _SourceSTR + "4,";
                    }
                    if (!string.IsNullOrEmpty(_SourceSTR))
                    {
                        _SourceSTR = _SourceSTR.Substring(0, _SourceSTR.Length - 1);
                    }
                    return _SourceSTR;
                }
            }
            set
            {
                _SourceSTR = value;
            }
        }

        private string _ErjaSTR = "";
        public string ErjaSTR
        {
            get
            {
                if (!(this.Enable & this.Visible) || this.TXTErja.Text == "")
                {
                    _ErjaSTR = "";
                }
                else
                {
                    this._ErjaSTR = this.TXTErja.Text.Trim();
                }
                return this._ErjaSTR;
            }
            set
            {
                _ErjaSTR = value;
            }
        }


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

            }
        }
        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
            this._SourceSTR = "";

        }
        public void UcHesabSelect1_Resized(Object sender, EventArgs e)
        {
            this.Size = this.UcHesabSelect1.Size;
            this._SourceSTR = "";

        }

        public void TXTErja_TextChanged(Object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCSource_Load(Object sender, EventArgs e)
        {
            this.Size = this.UcHesabSelect1.Size;
            this._SourceSTR = "";
        }

        public void CHHesab_CheckedChanged(object sender, EventArgs e)
        {
            this._SourceSTR = "";
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Takes the context of the document kind's filter; the sources here are the fixed check boxes, so nothing is read.
        /// </summary>
        public System.Threading.Tasks.Task InitAsync(string contextGuid, Document type)
        {
            ContextGuid = contextGuid;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
