using System;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public class UCDescription : System.Windows.Forms.UserControl, PacketParser.Entities.Interfaces.IHasContext
    {

        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.Container components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelDescriptionMai = new System.Windows.Forms.Panel();
            this.TXTDescription = new System.Windows.Forms.TextBox();
            this.CMDSearch = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.LBLTitle = new System.Windows.Forms.Label();
            this.UcHesabSelect1 = new UCPanel();
            this.PanelDescriptionMai.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            this.PanelDescriptionMai.BackColor = System.Drawing.Color.Transparent;
            this.PanelDescriptionMai.Controls.Add(this.TXTDescription);
            this.PanelDescriptionMai.Controls.Add(this.CMDSearch);
            this.PanelDescriptionMai.Controls.Add(this.Label1);
            this.PanelDescriptionMai.Controls.Add(this.LBLTitle);
            this.PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
            this.PanelDescriptionMai.Name = "PanelDescriptionMai";
            this.PanelDescriptionMai.Size = new System.Drawing.Size(513, 27);
            this.PanelDescriptionMai.TabIndex = 3;
            // 
            // TXTDescription
            // 
            this.TXTDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDescription.Location = new System.Drawing.Point(12, 2);
            this.TXTDescription.Name = "TXTDescription";
            this.TXTDescription.Size = new System.Drawing.Size(223, 20);
            this.TXTDescription.TabIndex = 3;
            this.TXTDescription.TextChanged += new System.EventHandler(this.TXTDescription_TextChanged);
            // 
            // CMDSearch
            // 
            this.CMDSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMDSearch.FormattingEnabled = true;
            this.CMDSearch.Items.AddRange(new object[] {
            "ابتدا",
            "انتها",
            "هرکجا",
            "همسان"});
            this.CMDSearch.Location = new System.Drawing.Point(308, 2);
            this.CMDSearch.Name = "CMDSearch";
            this.CMDSearch.Size = new System.Drawing.Size(103, 21);
            this.CMDSearch.TabIndex = 1;
            this.CMDSearch.SelectedIndexChanged += new System.EventHandler(this.CMDSearch_SelectedIndexChanged);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Location = new System.Drawing.Point(417, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(93, 23);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[شیوه جستجو :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLTitle
            // 
            this.LBLTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLTitle.BackColor = System.Drawing.Color.Transparent;
            this.LBLTitle.Location = new System.Drawing.Point(241, 0);
            this.LBLTitle.Name = "LBLTitle";
            this.LBLTitle.Size = new System.Drawing.Size(93, 23);
            this.LBLTitle.TabIndex = 2;
            this.LBLTitle.Text = "[شرح سند :]";
            this.LBLTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            this.UcHesabSelect1.ContextGuid = null;
            this.UcHesabSelect1.Expand = true;
            this.UcHesabSelect1.HeaderText = "[شرح سند]";
            this.UcHesabSelect1.HeaderText2 = "";
            this.UcHesabSelect1.IsShowPic = true;
            this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            this.UcHesabSelect1.Name = "UcHesabSelect1";
            this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcHesabSelect1.Size = new System.Drawing.Size(513, 59);
            this.UcHesabSelect1.TabIndex = 2;
            this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.UcHesabSelect1.Resize += new System.EventHandler(this.UcHesabSelect1_Resized);
            // 
            // UCDescription
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Controls.Add(this.PanelDescriptionMai);
            this.Controls.Add(this.UcHesabSelect1);
            this.Name = "UCDescription";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 60);
            this.PanelDescriptionMai.ResumeLayout(false);
            this.PanelDescriptionMai.PerformLayout();
            this.ResumeLayout(false);

        }

        internal UCPanel UcHesabSelect1;
        internal System.Windows.Forms.Panel PanelDescriptionMai;
        internal System.Windows.Forms.ComboBox CMDSearch;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox TXTDescription;
        internal System.Windows.Forms.Label LBLTitle;
        private ENStringSearchPosition _SearchType = ENStringSearchPosition.هرجا;

        public UCDescription()
        {
            try
            {
                //This call is required by the Windows Form Designer.
                InitializeComponent();

                UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
                PanelDescriptionMai.Top = 0;
                CMDSearch.SelectedIndex = 2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public string Title
        {
            get
            {
                try
                {
                    if (this.UcHesabSelect1.HeaderText != "")
                    {
                        return this.UcHesabSelect1.HeaderText;
                    }
                    return Utilities.GetTranslate("شرح");
                }
                catch (Exception)
                {
                    return Utilities.GetTranslate("شرح");
                }
            }

            set
            {
                try
                {
                    UcHesabSelect1.HeaderText = value;
                    LBLTitle.Text = value + " : ";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public ENStringSearchPosition SearchType
        {
            get
            {
                try
                {
                    _SearchType = (ENStringSearchPosition)(short)CMDSearch.SelectedIndex;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return _SearchType;
            }
            set => _SearchType = value;
        }

        public string Description
        {
            get
            {
                try
                {
                    if (!this.Visible) return "";
                    
                    if (!Enable) return "";
                    switch (SearchType)
                    {
                        case ENStringSearchPosition.ابتدا:
                            return "%" + TXTDescription.Text;

                        case ENStringSearchPosition.انتها:
                            return TXTDescription.Text + "%";

                        case ENStringSearchPosition.هرجا:
                            return "%" + TXTDescription.Text + "%";

                        case ENStringSearchPosition.مساوی:
                            return TXTDescription.Text;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Enable ? "" : "%";
            }
            set
            {
                try
                {
                    if (value == "%%")
                        return;
                    TXTDescription.Text = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private bool _Enable = default;
        public bool Enable {
            get
            {
                return _Enable;
            }
            set
            {
                try
                {
                    _Enable = UcHesabSelect1.Expand;
                    if (_Enable)
                    {
                        if (SearchType == ENStringSearchPosition.هرجا)
                        {
                            UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" شامل   \'") +
                                                         TXTDescription.Text + PacketParser.Utilities.GetTranslate("\' باشد");
                        }
                        else if (SearchType == ENStringSearchPosition.انتها)
                        {
                            UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" با \'") +
                                                         TXTDescription.Text + PacketParser.Utilities.GetTranslate("\' به پایان برسد");
                        }
                        else if (SearchType == ENStringSearchPosition.مساوی)
                        {
                            UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" مساوی \'") +
                                                         TXTDescription.Text + PacketParser.Utilities.GetTranslate("\' باشد");
                        }
                        else if (SearchType == ENStringSearchPosition.ابتدا)
                        {
                            UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" با \'") +
                                                         TXTDescription.Text + PacketParser.Utilities.GetTranslate("\' شروع شود");
                        }
                    }
                    else
                        UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }
        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
        }
        public void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCDescription_Load(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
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
                    UcHesabSelect1.ContextGuid = ContextGuid;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
    }
}
