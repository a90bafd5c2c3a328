using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCPRDGroup : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
    private bool _Enable;
    private string _contextGuid;

    private IContainer components;

    internal UCPanel UcHesabSelect1;

    internal Panel PanelDescriptionMai;

    internal Label Label1;

    internal ComboBox CMBGroup;

    internal BindingSource ProductsgroupBindingSource;

    internal Label LBLCount;

    public UCPRDGroup()
    {
        InitializeComponent();
        UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
        PanelDescriptionMai.Top = 0;
    }

    public bool Enable
    {
        get => _Enable;
        set
        {
            _Enable = UcHesabSelect1.Expand;
            if (_Enable)
                UcHesabSelect1.HeaderText2 = "کالاهای گروه '" + CMBGroup.Text + "'";
            else
                UcHesabSelect1.HeaderText2 = "غیر فعال";
        }
    }

    public void UCPRDGroup1_OnExpand()
    {
        Enable = Enable;
    }

    public void UCPRDGroup1_OnCollapse()
    {
        Enable = Enable;
    }

    public void UCPRDGroup1_Resized(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
    }

    private void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    private void TXTDescription_TextChanged(object sender, EventArgs e)
    {
        Enable = Enable;
    }

    public async void UCDescription_Load(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
        try
        {
            await LoadDataAsync();
        }
        catch (Exception)
        {
            UcHesabSelect1.HeaderText2 = "ارتباط با سرور برقرار نیست";
        }

        CMBGroup_SelectedIndexChanged(new object(), new EventArgs());
    }

    private async Task LoadDataAsync(System.Threading.CancellationToken token = default)
    {
        try
        {
            var prdGroupBusinessesTask = await EntityCache.Business.PrdGroupBusiness.GetAllAsync(ContextGuid,
                new PacketParser.Filters.ProductGroupFilter { System = PacketParser.Entities.EnSystem.SuperPosUseless });

            ProductsgroupBindingSource.DataSource = prdGroupBusinessesTask != null
                ? FormCustom.Utilities.ToSortableBindingList(prdGroupBusinessesTask, token)
                : null;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public async void CMBGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (CMBGroup.SelectedValue == null)
            {
                LBLCount.Text = "";
            }
            else if ((Guid)CMBGroup.SelectedValue != Guid.Empty)
            {
                var filter = new EntityCache.Filters.ProductCompactFilter
                {
                    GroupGuids = new System.Collections.Generic.List<Guid> { (Guid)CMBGroup.SelectedValue }
                };
                LBLCount.Text = "تعداد کالاها در گروه " + (await EntityCache.Business.ProductCompactBusiness.GetAllAsync(ContextGuid, PacketParser.Entities.EnSystem.SuperPosUseless,
                    filter))?.Count().ToString();
            }

            Enable = Enable;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public Guid GroupGuid
    {
        get
        {
            if (Enable && Visible)
                return (Guid)CMBGroup.SelectedValue;
            return Guid.Empty;
        }
    }

    public string PRDGroupName
    {
        get
        {
            if (Enable && Visible)
                return CMBGroup.Text;
            return "";
        }
    }

    public string ContextGuid
    {
        get => _contextGuid;
        set
        {
            if (string.IsNullOrEmpty(value))
                return;
            _contextGuid = value;
            UcHesabSelect1.ContextGuid = ContextGuid;
            LoadDataAsync();
        }
    }

    [DebuggerNonUserCode]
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

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        PanelDescriptionMai = new Panel();
        LBLCount = new Label();
        CMBGroup = new ComboBox();
        ProductsgroupBindingSource = new BindingSource(components);
        Label1 = new Label();
        UcHesabSelect1 = new UCPanel();
        PanelDescriptionMai.SuspendLayout();
        ((ISupportInitialize)ProductsgroupBindingSource).BeginInit();
        SuspendLayout();
        PanelDescriptionMai.BackColor = Color.Transparent;
        PanelDescriptionMai.Controls.Add(LBLCount);
        PanelDescriptionMai.Controls.Add(CMBGroup);
        PanelDescriptionMai.Controls.Add(Label1);
        PanelDescriptionMai.Location = new Point(0, 32);
        PanelDescriptionMai.Name = "PanelDescriptionMai";
        PanelDescriptionMai.Size = new Size(513, 30);
        PanelDescriptionMai.TabIndex = 3;
        LBLCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LBLCount.BackColor = Color.Transparent;
        LBLCount.Font = new Font("B Titr", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
        LBLCount.ForeColor = Color.Blue;
        LBLCount.Location = new Point(8, 3);
        LBLCount.Name = "LBLCount";
        LBLCount.Size = new Size(263, 23);
        LBLCount.TabIndex = 2;
        LBLCount.Text = "-";
        LBLCount.TextAlign = ContentAlignment.MiddleLeft;
        CMBGroup.DataSource = ProductsgroupBindingSource;
        CMBGroup.DisplayMember = "name";
        CMBGroup.DropDownStyle = ComboBoxStyle.DropDownList;
        CMBGroup.FormattingEnabled = true;
        CMBGroup.Location = new Point(277, 3);
        CMBGroup.Name = "CMBGroup";
        CMBGroup.Size = new Size(170, 21);
        CMBGroup.TabIndex = 1;
        CMBGroup.ValueMember = "Guid";
        CMBGroup.SelectedIndexChanged += CMBGroup_SelectedIndexChanged;
        ProductsgroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
        Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label1.BackColor = Color.Transparent;
        Label1.Location = new Point(453, 1);
        Label1.Name = "Label1";
        Label1.Size = new Size(58, 23);
        Label1.TabIndex = 0;
        Label1.Text = "گروه کالا :";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        UcHesabSelect1.ContextGuid = null;
        UcHesabSelect1.Expand = true;
        UcHesabSelect1.HeaderText = "گروه کالا";
        UcHesabSelect1.HeaderText2 = null;
        UcHesabSelect1.Location = new Point(0, 0);
        UcHesabSelect1.Name = "UcHesabSelect1";
        UcHesabSelect1.RightToLeft = RightToLeft.Yes;
        UcHesabSelect1.Size = new Size(513, 62);
        UcHesabSelect1.TabIndex = 2;
        UcHesabSelect1.OnExpandEvent += UCPRDGroup1_OnExpand;
        UcHesabSelect1.OnCollapseEvent += UCPRDGroup1_OnCollapse;
        UcHesabSelect1.Resize += UCPRDGroup1_Resized;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(PanelDescriptionMai);
        Controls.Add(UcHesabSelect1);
        Name = "UCPRDGroup";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(513, 63);
        PanelDescriptionMai.ResumeLayout(false);
        ((ISupportInitialize)ProductsgroupBindingSource).EndInit();
        ResumeLayout(false);
    }
}
