using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated]
    public class UCProduct : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        private Guid _PRDGuid;

        private bool _Enable;

        private string _contextGuid;

        private Container components;

        internal UCPanel UcHesabSelect1;

        internal Panel PanelDescriptionMai;

        internal Label Label1;

        internal TextBox TXTName;

        internal Label Label2;

        internal Button BTNSelect;

        internal TextBox TXTCode;

        public IMenuAccess Access { get; set; }

        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                checked
                {
                    bool expand = UcHesabSelect1.Expand;
                    _Enable = expand;
                    if (_Enable)
                    {
                        if (GetProductGuid() == Guid.Empty)
                        {
                            UcHesabSelect1.HeaderText2 = "کلیه کالا ها";
                            return;
                        }
                        UcHesabSelect1.HeaderText2 = "فقط کالای '" + TXTName.Text + "'";
                    }
                    else
                    {
                        UcHesabSelect1.HeaderText2 = "غیر فعال";
                    }
                }
            }
        }

        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }
            set
            {
                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }

        public Guid GetProductGuid()
        {
            if (!Enable)
            {
                return Guid.Empty;
            }
            return _PRDGuid;
        }

        public async Task SetProductGuid(Guid value)
        {
            if (value == Guid.Empty)
            {
                TXTCode.Text = "";
                TXTName.Text = "";
            }
            else
            {
                EntityCache.Business.ProductCompactBusiness productAcc = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, value, EnSystem.StandardCalculating, null, "", default, true);
                TXTName.Text = productAcc?.Name;
                TXTCode.Text = ((productAcc != null) ? productAcc.Code.ToString() : null);
            }
            _PRDGuid = value;
            Enable = Enable;
        }

        public UCProduct()
        {
            InitializeComponent();
            UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
            PanelDescriptionMai.Top = 0;
        }

        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!disposing)
                {
                    return;
                }
                Container container = components;
                if (container == null)
                {
                    return;
                }
                container.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            PanelDescriptionMai = new Panel();
            BTNSelect = new Button();
            BTNSelect.Click += BTNSelect_Click;
            TXTCode = new TextBox();
            TXTCode.GotFocus += TXTCode_GotFocus;
            TXTCode.KeyDown += TXTCode_KeyDown;
            TXTCode.LostFocus += TXTCode_LostFocus;
            TXTCode.TextChanged += TXTCode_TextChanged;
            TXTName = new TextBox();
            TXTName.TextChanged += TXTDescription_TextChanged;
            Label1 = new Label();
            Label2 = new Label();
            UcHesabSelect1 = new UCPanel();
            UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnExpand;
            UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnExpand;
            UcHesabSelect1.Resize += UcHesabSelect1_Resized;
            PanelDescriptionMai.SuspendLayout();
            SuspendLayout();
            PanelDescriptionMai.BackColor = Color.Transparent;
            PanelDescriptionMai.Controls.Add(BTNSelect);
            PanelDescriptionMai.Controls.Add(TXTCode);
            PanelDescriptionMai.Controls.Add(TXTName);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Controls.Add(Label2);
            PanelDescriptionMai.Location = new Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new Size(513, 27);
            PanelDescriptionMai.TabIndex = 3;
            BTNSelect.Location = new Point(330, 2);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new Size(35, 22);
            BTNSelect.TabIndex = 5;
            BTNSelect.Text = "...";
            BTNSelect.UseVisualStyleBackColor = true;
            TXTCode.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            TXTCode.Location = new Point(364, 3);
            TXTCode.Name = "TXTCode";
            TXTCode.Size = new Size(82, 20);
            TXTCode.TabIndex = 4;
            TXTName.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            TXTName.BackColor = SystemColors.ButtonFace;
            TXTName.Location = new Point(12, 3);
            TXTName.Name = "TXTName";
            TXTName.ReadOnly = true;
            TXTName.Size = new Size(258, 20);
            TXTName.TabIndex = 3;
            Label1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(452, 1);
            Label1.Name = "Label1";
            Label1.Size = new Size(58, 23);
            Label1.TabIndex = 0;
            Label1.Text = "کد کالا :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            Label2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            Label2.BackColor = Color.Transparent;
            Label2.Location = new Point(276, 1);
            Label2.Name = "Label2";
            Label2.Size = new Size(61, 23);
            Label2.TabIndex = 2;
            Label2.Text = "نام کالا :";
            Label2.TextAlign = ContentAlignment.MiddleRight;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "کالا";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 59);
            UcHesabSelect1.TabIndex = 2;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCProduct";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 60);
            PanelDescriptionMai.ResumeLayout(false);
            PanelDescriptionMai.PerformLayout();
            ResumeLayout(false);
        }

        public async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                AccountingUi.Products.Product.FrmProductMain frmMain = new AccountingUi.Products.Product.FrmProductMain(ContextGuid, EnProductType.All, Access, null, Guid.Empty, "", "", false, true);
                FormCustom.Utilities.CheckVisibility(this);
                if (frmMain.ShowDialog(this) == DialogResult.OK)
                {
                    await SetProductGuid(frmMain.SelectedGuid);
                }
                SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TXTCode_GotFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = APPSettings.TXTBackColorFocused;
        }

        public void TXTCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        public void TXTCode_LostFocus(object sender, EventArgs e)
        {
            TXTCode.BackColor = APPSettings.TXTColorLosetFocuse;
        }

        public async void TXTCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                EntityCache.Business.ProductCompactBusiness a = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, GetProductGuid(), EnSystem.StandardCalculating, null, "", default, true);
                if (a != null && a.Code.ToString() == TXTCode.Text)
                {
                    return;
                }
                EntityCache.Business.ProductCompactBusiness b = await EntityCache.Business.ProductCompactBusiness.GetAsync(ContextGuid, TXTCode.Text, EnSystem.StandardCalculating, true, "", null, default);
                if (b != null && b.Guid != Guid.Empty && b.Guid != GetProductGuid())
                {
                    await SetProductGuid(b.Guid);
                }
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCDescription_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }
    }
}
