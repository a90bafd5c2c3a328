using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCPrice : UserControl, IHasContext
{
    private ENNumberSelectionType _searchType;

    private IContainer components;

    public const decimal MinPrice = -99999999999999m;

    public const decimal MaxPrice = 99999999999999m;

    private bool _enable;

    private string _contextGuid;

    internal UCPanel UcHesabSelect1;

    internal virtual Label LBLTo { get; set; }

    internal virtual Label LBLFrom { get; set; }

    internal virtual FormCustom.CurrencyTextBox.TextBoxFa TXTPrice2 { get; set; }

    internal virtual FormCustom.CurrencyTextBox.TextBoxFa TXTPrice1 { get; set; }

    internal virtual ComboBox CMBPrice { get; set; }

    internal virtual Label Label3 { get; set; }

    internal virtual Panel PNLPriceTo { get; set; }

    internal virtual Panel PanelPrice { get; set; }

    public UCPrice()
    {
        try
        {
            this.InitializeComponent();
            this.CMBPrice.SelectedIndex = 1;
            this.UcHesabSelect1.MainPanel.Controls.Add(this.PanelPrice);
            this.PanelPrice.Top = 0;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    public void UCPrice_Load(object sender, EventArgs e)
    {
        base.Size = this.UcHesabSelect1.Size;
    }

    public decimal Price1
    {
        get
        {
            if (this.Enable && base.Visible)
            {
                switch (this.SearchType)
                {
                    case ENNumberSelectionType.EqualBetween:
                        return Utilities.ParseToDecimal(this.TXTPrice1.Text);
                    case ENNumberSelectionType.EqualTo:
                        return Utilities.ParseToDecimal(this.TXTPrice1.Text);
                    case ENNumberSelectionType.Less:
                        return -99999999999999m;
                    case ENNumberSelectionType.Upper:
                        return Utilities.ParseToDecimal(this.TXTPrice1.Text);
                    default:
                        return 0m;
                }
            }

            return -99999999999999m;
        }
        set
        {
            this.TXTPrice1.Text = value.ToString();
        }
    }

    public decimal Price2
    {
        get
        {
            if (base.Visible && this.Enable)
            {
                switch (this.SearchType)
                {
                    case ENNumberSelectionType.EqualBetween:
                        return Utilities.ParseToDecimal(this.TXTPrice2.Text);
                    case ENNumberSelectionType.EqualTo:
                        return Utilities.ParseToDecimal(this.TXTPrice1.Text);
                    case ENNumberSelectionType.Less:
                        return Utilities.ParseToDecimal(this.TXTPrice1.Text);
                    case ENNumberSelectionType.Upper:
                        return 99999999999999m;
                    default:
                        return 0m;
                }
            }

            return 99999999999999m;
        }
        set
        {
            this.TXTPrice2.Text = value.ToString();
        }
    }

    public bool Enable
    {
        get
        {
            return this._enable;
        }
        set
        {
            this._enable = this.UcHesabSelect1.Expand;
            if (this._enable)
            {
                switch (this.SearchType)
                {
                    case ENNumberSelectionType.EqualBetween:
                        this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ مابین ") + this.Price1.ToString() + Utilities.GetTranslate(" و ") + this.Price2.ToString() + Utilities.GetTranslate(" باشد ");
                        break;
                    case ENNumberSelectionType.EqualTo:
                        this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ مساوی ") + this.Price1.ToString() + Utilities.GetTranslate(" باشد");
                        break;
                    case ENNumberSelectionType.Less:
                        this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ کمتر از ") + this.Price2.ToString() + Utilities.GetTranslate(" باشد");
                        break;
                    case ENNumberSelectionType.Upper:
                        this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ بیشتر از ") + this.Price1.ToString() + Utilities.GetTranslate(" باشد ");
                        break;
                }
            }
            else
            {
                this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
            }
        }
    }

    private void UcHesabSelect1_OnCollapse()
    {
        this.Enable = this.Enable;
    }

    private void UcHesabSelect1_Resize(object sender, EventArgs e)
    {
        base.Size = this.UcHesabSelect1.Size;
    }

    public ENNumberSelectionType SearchType
    {
        get
        {
            this._searchType = (ENNumberSelectionType)(short)this.CMBPrice.SelectedIndex;
            return this._searchType;
        }
        set
        {
            this._searchType = value;
            switch (this.SearchType)
            {
                case ENNumberSelectionType.EqualBetween:
                    this.LBLFrom.Text = "";
                    this.LBLTo.Text = Utilities.GetTranslate("و");
                    this.PNLPriceTo.Visible = true;
                    break;
                case ENNumberSelectionType.EqualTo:
                    this.LBLFrom.Text = Utilities.GetTranslate("با");
                    this.PNLPriceTo.Visible = false;
                    break;
                case ENNumberSelectionType.Less:
                    this.LBLFrom.Text = Utilities.GetTranslate("از");
                    this.PNLPriceTo.Visible = false;
                    break;
                case ENNumberSelectionType.Upper:
                    this.LBLFrom.Text = Utilities.GetTranslate("از");
                    this.PNLPriceTo.Visible = false;
                    break;
            }
        }
    }

    private void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            switch (this.CMBPrice.SelectedIndex)
            {
                case 0:
                    this.SearchType = ENNumberSelectionType.EqualTo;
                    break;
                case 1:
                    this.SearchType = ENNumberSelectionType.Upper;
                    break;
                case 2:
                    this.SearchType = ENNumberSelectionType.Less;
                    break;
                case 3:
                    this.SearchType = ENNumberSelectionType.EqualBetween;
                    break;
            }

            this.Enable = this.Enable;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void TXTPrice1_TextChanged(object sender, EventArgs e)
    {
        this.Enable = this.Enable;
    }

    private void TXTPrice2_TextChanged(object sender, EventArgs e)
    {
        this.Enable = this.Enable;
    }

    public string HeaderText
    {
        get
        {
            return this.UcHesabSelect1.HeaderText;
        }
        set
        {
            this.UcHesabSelect1.HeaderText = value;
        }
    }

    public string ContextGuid
    {
        get
        {
            return this._contextGuid;
        }
        set
        {
            this._contextGuid = value;
            this.UcHesabSelect1.ContextGuid = this.ContextGuid;
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
            this.LBLTo = new Label();
            this.LBLFrom = new Label();
            this.TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.CMBPrice = new ComboBox();
            this.Label3 = new Label();
            this.PNLPriceTo = new Panel();
            this.PanelPrice = new Panel();
            this.UcHesabSelect1 = new UCPanel();
            this.PNLPriceTo.SuspendLayout();
            this.PanelPrice.SuspendLayout();
            base.SuspendLayout();
            this.LBLTo.AutoSize = true;
            this.LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            this.LBLTo.Location = new System.Drawing.Point(170, 9);
            this.LBLTo.Name = "LBLTo";
            this.LBLTo.Size = new System.Drawing.Size(36, 16);
            this.LBLTo.TabIndex = 10;
            this.LBLTo.Text = "[تا :]";
            this.LBLFrom.AutoSize = true;
            this.LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            this.LBLFrom.Location = new System.Drawing.Point(320, 5);
            this.LBLFrom.Name = "LBLFrom";
            this.LBLFrom.Size = new System.Drawing.Size(36, 16);
            this.LBLFrom.TabIndex = 8;
            this.LBLFrom.Text = "[از :]";
            this.TXTPrice2.AllowEmpty = true;
            this.TXTPrice2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTPrice2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTPrice2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTPrice2.CurrencyFormat = "";
            this.TXTPrice2.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTPrice2.GetColoresFromSettingDLL = true;
            this.TXTPrice2.HandleKeydown = false;
            this.TXTPrice2.Location = new System.Drawing.Point(64, 7);
            this.TXTPrice2.MaxLength = 19;
            this.TXTPrice2.Name = "TXTPrice2";
            this.TXTPrice2.SendShiftTabAfterDown = false;
            this.TXTPrice2.SendShiftTabAfterEnter = false;
            this.TXTPrice2.SendTabAfterEnter = false;
            this.TXTPrice2.SendTabAfterUP = false;
            this.TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.NoShow;
            this.TXTPrice2.ShowToolTipText = true;
            this.TXTPrice2.Size = new System.Drawing.Size(100, 20);
            this.TXTPrice2.TabIndex = 9;
            this.TXTPrice2.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.TXTPrice2.ToolTipPostFix = "";
            this.TXTPrice2.TootTipDelay = 1000;
            this.TXTPrice2.Value = new decimal(new int[4] { 0, 0, 0, 0 });
            this.TXTPrice2.TextChanged += new EventHandler(TXTPrice2_TextChanged);
            this.TXTPrice1.AllowEmpty = true;
            this.TXTPrice1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTPrice1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTPrice1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTPrice1.CurrencyFormat = "";
            this.TXTPrice1.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTPrice1.GetColoresFromSettingDLL = true;
            this.TXTPrice1.HandleKeydown = false;
            this.TXTPrice1.Location = new System.Drawing.Point(219, 3);
            this.TXTPrice1.MaxLength = 19;
            this.TXTPrice1.Name = "TXTPrice1";
            this.TXTPrice1.SendShiftTabAfterDown = false;
            this.TXTPrice1.SendShiftTabAfterEnter = false;
            this.TXTPrice1.SendTabAfterEnter = false;
            this.TXTPrice1.SendTabAfterUP = false;
            this.TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.NoShow;
            this.TXTPrice1.ShowToolTipText = true;
            this.TXTPrice1.Size = new System.Drawing.Size(95, 20);
            this.TXTPrice1.TabIndex = 7;
            this.TXTPrice1.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.TXTPrice1.ToolTipPostFix = "";
            this.TXTPrice1.TootTipDelay = 1000;
            this.TXTPrice1.Value = new decimal(new int[4] { 0, 0, 0, 0 });
            this.TXTPrice1.TextChanged += new EventHandler(TXTPrice1_TextChanged);
            this.CMBPrice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CMBPrice.FormattingEnabled = true;
            this.CMBPrice.Items.AddRange(new object[4] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
            this.CMBPrice.Location = new System.Drawing.Point(353, 2);
            this.CMBPrice.Name = "CMBPrice";
            this.CMBPrice.Size = new System.Drawing.Size(99, 21);
            this.CMBPrice.TabIndex = 5;
            this.CMBPrice.SelectedIndexChanged += new EventHandler(CMBPrice_SelectedIndexChanged);
            this.Label3.AutoSize = true;
            this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            this.Label3.Location = new System.Drawing.Point(458, 4);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(50, 16);
            this.Label3.TabIndex = 6;
            this.Label3.Text = "[مبلغ :]";
            this.PNLPriceTo.Controls.Add(this.LBLTo);
            this.PNLPriceTo.Controls.Add(this.TXTPrice2);
            this.PNLPriceTo.Location = new System.Drawing.Point(15, -4);
            this.PNLPriceTo.Name = "PNLPriceTo";
            this.PNLPriceTo.Size = new System.Drawing.Size(200, 28);
            this.PNLPriceTo.TabIndex = 11;
            this.PanelPrice.BackColor = System.Drawing.Color.Transparent;
            this.PanelPrice.Controls.Add(this.LBLFrom);
            this.PanelPrice.Controls.Add(this.PNLPriceTo);
            this.PanelPrice.Controls.Add(this.TXTPrice1);
            this.PanelPrice.Controls.Add(this.Label3);
            this.PanelPrice.Controls.Add(this.CMBPrice);
            this.PanelPrice.Location = new System.Drawing.Point(4, 33);
            this.PanelPrice.Name = "PanelPrice";
            this.PanelPrice.Size = new System.Drawing.Size(506, 28);
            this.PanelPrice.TabIndex = 12;
            this.UcHesabSelect1.ContextGuid = null;
            this.UcHesabSelect1.Expand = true;
            this.UcHesabSelect1.HeaderText = "[مبلغ]";
            this.UcHesabSelect1.HeaderText2 = null;
            this.UcHesabSelect1.IsShowPic = true;
            this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            this.UcHesabSelect1.Name = "UcHesabSelect1";
            this.UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            this.UcHesabSelect1.Size = new System.Drawing.Size(513, 61);
            this.UcHesabSelect1.TabIndex = 2;
            this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            this.UcHesabSelect1.Resize += new EventHandler(UcHesabSelect1_Resize);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.PanelPrice);
            base.Controls.Add(this.UcHesabSelect1);
            base.Name = "UCPrice";
            base.RightToLeft = RightToLeft.Yes;
            base.Size = new System.Drawing.Size(513, 62);
            this.PNLPriceTo.ResumeLayout(false);
            this.PNLPriceTo.PerformLayout();
            this.PanelPrice.ResumeLayout(false);
            this.PanelPrice.PerformLayout();
            base.ResumeLayout(false);
    }
}
