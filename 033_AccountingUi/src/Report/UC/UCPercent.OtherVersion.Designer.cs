using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCPercent : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
    [DecimalConstant(0, 0, 0u, 0u, 0u)]
    public static readonly decimal MinPrice = 0m;

    [DecimalConstant(0, 0, 0u, 2328u, 1316134911u)]
    public static readonly decimal MaxPrice = 9999999999999L;

    private bool _Enable;

    private double _Percent;
    private string _contextGuid;

    private System.ComponentModel.Container components;

    internal UCPanel UcHesabSelect1;

    internal Label Label3;

    internal Panel PanelPrice;

    internal TextBox TXTPercent;

    public UCPercent()
    {
        try
        {
            InitializeComponent();
            UcHesabSelect1.MainPanel.Controls.Add(PanelPrice);
            PanelPrice.Top = 0;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void UcHesabSelect1_Resize(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
    }

    public async void UCPrice_Load(object sender, EventArgs e)
    {
        Size = UcHesabSelect1.Size;
        TXTPercent.Text = (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid))
            .Settings.OtherSettings.Bahre.ToString()
            .Replace(".", "/");
    }

    public bool Enable
    {
        get => _Enable;
        set
        {
            _Enable = UcHesabSelect1.Expand;
            if (!_Enable) UcHesabSelect1.HeaderText2 = "غیر فعال";
        }
    }

    public double Percent
    {
        get
        {
            if (TXTPercent.Text == "")
                _Percent = 0.0;
            else
                _Percent = PacketParser.Utilities.ParseToDouble(TXTPercent.Text, 0.0, 3);
            if (!Enable) _Percent = 0.0;
            return _Percent;
        }
        set => _Percent = value;
    }

    public void UcHesabSelect1_OnCollapse()
    {
        Enable = Enable;
    }

    public string HeaderText
    {
        get => UcHesabSelect1.HeaderText;
        set => UcHesabSelect1.HeaderText = value;
    }

    public void TXTPercent_GotFocus(object sender, EventArgs e)
    {
        TXTPercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
    }

    public void TXTPercent_LostFocus(object sender, EventArgs e)
    {
        TXTPercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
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
        Label3 = new Label();
        PanelPrice = new Panel();
        UcHesabSelect1 = new UCPanel();
        UcHesabSelect1.Resize += UcHesabSelect1_Resize;
        UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnCollapse;
        UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnCollapse;
        TXTPercent = new TextBox();
        TXTPercent.GotFocus += TXTPercent_GotFocus;
        TXTPercent.LostFocus += TXTPercent_LostFocus;
        PanelPrice.SuspendLayout();
        SuspendLayout();
        Label3.AutoSize = true;
        Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
        Label3.Location = new System.Drawing.Point(377, 5);
        Label3.Name = "Label3";
        Label3.Size = new System.Drawing.Size(126, 16);
        Label3.TabIndex = 6;
        Label3.Text = "درصد سود مشارکت :";
        PanelPrice.BackColor = System.Drawing.Color.Transparent;
        PanelPrice.Controls.Add(TXTPercent);
        PanelPrice.Controls.Add(Label3);
        PanelPrice.Location = new System.Drawing.Point(4, 33);
        PanelPrice.Name = "PanelPrice";
        PanelPrice.Size = new System.Drawing.Size(506, 28);
        PanelPrice.TabIndex = 12;
        UcHesabSelect1.Expand = true;
        UcHesabSelect1.HeaderText = "درصد مشارکت";
        UcHesabSelect1.HeaderText2 = null;
        UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
        UcHesabSelect1.Name = "UcHesabSelect1";
        UcHesabSelect1.RightToLeft = RightToLeft.Yes;
        UcHesabSelect1.Size = new System.Drawing.Size(513, 61);
        UcHesabSelect1.TabIndex = 2;
        TXTPercent.Location = new System.Drawing.Point(215, 4);
        TXTPercent.Name = "TXTPercent";
        TXTPercent.Size = new System.Drawing.Size(156, 20);
        TXTPercent.TabIndex = 7;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(PanelPrice);
        Controls.Add(UcHesabSelect1);
        Name = "UCPercent";
        RightToLeft = RightToLeft.Yes;
        Size = new System.Drawing.Size(513, 62);
        PanelPrice.ResumeLayout(false);
        PanelPrice.PerformLayout();
        ResumeLayout(false);
    }
}
