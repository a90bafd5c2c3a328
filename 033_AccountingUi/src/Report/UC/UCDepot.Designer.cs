using System;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using Serilog;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCDepot : System.Windows.Forms.UserControl, PacketParser.Entities.Interfaces.IHasContext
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

        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PanelDescriptionMai = new System.Windows.Forms.Panel();
            this.CMBDepot = new System.Windows.Forms.ComboBox();
            this.ProductsanbarBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.Label1 = new System.Windows.Forms.Label();
            this.UcHesabSelect1 = new UCPanel();
            this.PanelDescriptionMai.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProductsanbarBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            this.PanelDescriptionMai.BackColor = System.Drawing.Color.Transparent;
            this.PanelDescriptionMai.Controls.Add(this.CMBDepot);
            this.PanelDescriptionMai.Controls.Add(this.Label1);
            this.PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
            this.PanelDescriptionMai.Name = "PanelDescriptionMai";
            this.PanelDescriptionMai.Size = new System.Drawing.Size(513, 31);
            this.PanelDescriptionMai.TabIndex = 3;
            // 
            // CMBDepot
            // 
            this.CMBDepot.DataSource = this.ProductsanbarBindingSource;
            this.CMBDepot.DisplayMember = "name";
            this.CMBDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBDepot.FormattingEnabled = true;
            this.CMBDepot.Location = new System.Drawing.Point(272, 6);
            this.CMBDepot.Name = "CMBDepot";
            this.CMBDepot.Size = new System.Drawing.Size(170, 21);
            this.CMBDepot.TabIndex = 1;
            this.CMBDepot.ValueMember = "Guid";
            this.CMBDepot.SelectedIndexChanged += new System.EventHandler(this.CMDSearch_SelectedIndexChanged);
            // 
            // ProductsanbarBindingSource
            // 
            this.ProductsanbarBindingSource.DataSource = typeof(EntityCache.Business.DepotBusiness);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Location = new System.Drawing.Point(448, 4);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(58, 23);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[انبار :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            this.UcHesabSelect1.ContextGuid = null;
            this.UcHesabSelect1.Expand = true;
            this.UcHesabSelect1.HeaderText = "[انبار]";
            this.UcHesabSelect1.HeaderText2 = null;
            this.UcHesabSelect1.IsShowPic = true;
            this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            this.UcHesabSelect1.Name = "UcHesabSelect1";
            this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcHesabSelect1.Size = new System.Drawing.Size(513, 63);
            this.UcHesabSelect1.TabIndex = 2;
            this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.UcHesabSelect1.OnExpandEvent += new System.Action(UcHesabSelect1_OnExpand);
            this.UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnCollapse;
            this.UcHesabSelect1.Load += new System.EventHandler(this.UCDescription_Load);
            this.UcHesabSelect1.Resize += new System.EventHandler(this.UcHesabSelect1_Resized);
            // 
            // UCDepot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelDescriptionMai);
            this.Controls.Add(this.UcHesabSelect1);
            this.Name = "UCDepot";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 64);
            this.PanelDescriptionMai.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ProductsanbarBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        internal UCPanel UcHesabSelect1;
        internal System.Windows.Forms.Panel PanelDescriptionMai;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ComboBox CMBDepot;
        internal System.Windows.Forms.BindingSource ProductsanbarBindingSource;
        private bool _Enable;
        public Guid DepotGuid
        {
            get
            {
                if (Enable && this.Visible && CMBDepot.SelectedValue is not null)
                    return (Guid)CMBDepot.SelectedValue;
                return Guid.Empty;
            }
        }
        public string DepotName
        {
            get
            {
                if (Enable && this.Visible)
                    return CMBDepot.Text;
                return "";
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
                    if (string.IsNullOrEmpty(value))
                        return;
                    _contextGuid = value;
                    UcHesabSelect1.ContextGuid = ContextGuid;
                    Enable = Enable;
                    LoadDataAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                _Enable = UcHesabSelect1.Expand;
                if (_Enable)
                {
                    UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("گردش کالاها در \'") + CMBDepot.Text + "\'";
                }
                else
                {
                    UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        private async System.Threading.Tasks.Task LoadDataAsync(System.Threading.CancellationToken token = default)
        {
            try
            {

                var data = await EntityCache.Business.DepotBusiness.GetAllAsync(ContextGuid,  PacketParser.Entities.EnSystem.SQL, true, "", token);
                ProductsanbarBindingSource.DataSource = data != null
                    ? FormCustom.Utilities.ToSortableBindingList(data)
                    : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public UCDepot()
        {
            try
            {
                //This call is required by the Windows Form Designer.
                InitializeComponent();

                UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
                PanelDescriptionMai.Top = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_OnCollapse()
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

        public async void UCDescription_Load(object sender, EventArgs e)
        {
            this.Size = UcHesabSelect1.Size;
            
            try
            {
                await LoadDataAsync();
            }
            catch (Exception)
            {
                UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("ارتباط با سرور برقرار نیست");
            }
        }
    }
}
