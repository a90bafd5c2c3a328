using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.CurrencyTextBox;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCMaliat : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
	public static readonly decimal MinPrice = 0m;

	public static readonly decimal MaxPrice = 9999999999999L;

	private ENNumberSelectionType _searchType;

	private bool _Enable;

	private string _contextGuid;

	private System.ComponentModel.Container components = null;

	internal UCPanel UcMaliat1;

	internal Label LBLTo;

	internal Label LBLFrom;

	internal TextBoxFa TXTPrice2;

	internal TextBoxFa TXTPrice1;

	internal ComboBox CMBPrice;

	internal Label Label3;

	internal Panel PNLPriceTo;

	internal Panel PanelPrice;

	public decimal Price1
	{
		get
		{
			if (Enable && Visible)
			{
				switch (SearchType)
				{
				case ENNumberSelectionType.Equel:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.LessThan:
					return MinPrice;
				case ENNumberSelectionType.MoreThan:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.Between:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				}
			}
			return MinPrice;
		}
		set
		{
			TXTPrice1.Text = value.ToString();
		}
	}

	public decimal Price2
	{
		get
		{
			if (Visible && Enable)
			{
				switch (SearchType)
				{
				case ENNumberSelectionType.Equel:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.LessThan:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.MoreThan:
					return MaxPrice;
				case ENNumberSelectionType.Between:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text);
				default:
					return 0m;
				}
			}
			return MaxPrice;
		}
		set
		{
			TXTPrice2.Text = value.ToString();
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
			_Enable = UcMaliat1.Expand;
			if (_Enable)
			{
				switch (SearchType)
				{
				default:
					return;
				case ENNumberSelectionType.Equel:
					UcMaliat1.HeaderText2 = "مبلغ مساوی " + Price1.ToString() + " باشد";
					return;
				case ENNumberSelectionType.LessThan:
					UcMaliat1.HeaderText2 = "مبلغ کمتر از " + Price2.ToString() + " باشد";
					return;
				case ENNumberSelectionType.MoreThan:
					UcMaliat1.HeaderText2 = "مبلغ بیشتر از " + Price1.ToString() + " باشد ";
					return;
				case ENNumberSelectionType.Between:
					break;
				}
				UcMaliat1.HeaderText2 = "مبلغ مابین " + Price1.ToString() + " و " + Price2.ToString() + " باشد ";
			}
			else
			{
				UcMaliat1.HeaderText2 = "غیر فعال";
			}
		}
	}

	public ENNumberSelectionType SearchType
	{
		get
		{
			_searchType = (ENNumberSelectionType)(short)CMBPrice.SelectedIndex;
			return _searchType;
		}
		set
		{
			_searchType = value;
			switch (SearchType)
			{
			case ENNumberSelectionType.Equel:
				LBLFrom.Text = "با";
				PNLPriceTo.Visible = false;
				break;
			case ENNumberSelectionType.LessThan:
				LBLFrom.Text = "از";
				PNLPriceTo.Visible = false;
				break;
			case ENNumberSelectionType.MoreThan:
				LBLFrom.Text = "از";
				PNLPriceTo.Visible = false;
				break;
			case ENNumberSelectionType.Between:
				LBLFrom.Text = "";
				LBLTo.Text = "و";
				PNLPriceTo.Visible = true;
				break;
			}
		}
	}

	public string HeaderText
	{
		get
		{
			return UcMaliat1.HeaderText;
		}
		set
		{
			UcMaliat1.HeaderText = value;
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
			UcMaliat1.ContextGuid = ContextGuid;
		}
	}

	public UCMaliat()
	{
		InitializeComponent();
		CMBPrice.SelectedIndex = 1;
		UcMaliat1.MainPanel.Controls.Add(PanelPrice);
		PanelPrice.Top = 0;
	}

	public void UcHesabSelect1_Resize(object sender, EventArgs e)
	{
		base.Size = UcMaliat1.Size;
	}

	public void UCPrice_Load(object sender, EventArgs e)
	{
		base.Size = UcMaliat1.Size;
	}

	public void UcHesabSelect1_OnCollapse()
	{
		Enable = Enable;
	}

	public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
	{
		switch (CMBPrice.SelectedIndex)
		{
		case 0:
			SearchType = ENNumberSelectionType.Equel;
			break;
		case 1:
			SearchType = ENNumberSelectionType.MoreThan;
			break;
		case 2:
			SearchType = ENNumberSelectionType.LessThan;
			break;
		case 3:
			SearchType = ENNumberSelectionType.Between;
			break;
		}
		Enable = Enable;
	}

	public void TXTPrice1_TextChanged(object sender, EventArgs e)
	{
		Enable = Enable;
	}

	public void TXTPrice2_TextChanged(object sender, EventArgs e)
	{
		Enable = Enable;
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			System.ComponentModel.Container container = components;
			if (container != null)
			{
				container.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		this.LBLTo = new System.Windows.Forms.Label();
		this.LBLFrom = new System.Windows.Forms.Label();
		this.TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
		this.TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
		this.CMBPrice = new System.Windows.Forms.ComboBox();
		this.Label3 = new System.Windows.Forms.Label();
		this.PNLPriceTo = new System.Windows.Forms.Panel();
		this.PanelPrice = new System.Windows.Forms.Panel();
		this.UcMaliat1 = new AccountingUi.Report.UC.UCPanel();
		this.PNLPriceTo.SuspendLayout();
		this.PanelPrice.SuspendLayout();
		base.SuspendLayout();
		this.LBLTo.AutoSize = true;
		this.LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
		this.LBLTo.Location = new System.Drawing.Point(170, 9);
		this.LBLTo.Name = "LBLTo";
		this.LBLTo.Size = new System.Drawing.Size(27, 16);
		this.LBLTo.TabIndex = 10;
		this.LBLTo.Text = "تا :";
		this.LBLFrom.AutoSize = true;
		this.LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
		this.LBLFrom.Location = new System.Drawing.Point(310, 5);
		this.LBLFrom.Name = "LBLFrom";
		this.LBLFrom.Size = new System.Drawing.Size(27, 16);
		this.LBLFrom.TabIndex = 8;
		this.LBLFrom.Text = "از :";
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
		this.TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
		this.TXTPrice2.ShowToolTipText = true;
		this.TXTPrice2.Size = new System.Drawing.Size(100, 20);
		this.TXTPrice2.TabIndex = 9;
		this.TXTPrice2.TootTipDelay = 1000;
		this.TXTPrice2.TextChanged += new System.EventHandler(TXTPrice2_TextChanged);
		this.TXTPrice1.AllowEmpty = true;
		this.TXTPrice1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
		this.TXTPrice1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
		this.TXTPrice1.BackcolorTooltip = System.Drawing.Color.Red;
		this.TXTPrice1.CurrencyFormat = "";
		this.TXTPrice1.ForeColorTooltip = System.Drawing.Color.Black;
		this.TXTPrice1.GetColoresFromSettingDLL = true;
		this.TXTPrice1.HandleKeydown = false;
		this.TXTPrice1.Location = new System.Drawing.Point(209, 3);
		this.TXTPrice1.MaxLength = 19;
		this.TXTPrice1.Name = "TXTPrice1";
		this.TXTPrice1.SendShiftTabAfterDown = false;
		this.TXTPrice1.SendShiftTabAfterEnter = false;
		this.TXTPrice1.SendTabAfterEnter = false;
		this.TXTPrice1.SendTabAfterUP = false;
		this.TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
		this.TXTPrice1.ShowToolTipText = true;
		this.TXTPrice1.Size = new System.Drawing.Size(95, 20);
		this.TXTPrice1.TabIndex = 7;
		this.TXTPrice1.TootTipDelay = 1000;
		this.TXTPrice1.TextChanged += new System.EventHandler(TXTPrice1_TextChanged);
		this.CMBPrice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CMBPrice.FormattingEnabled = true;
		this.CMBPrice.Items.AddRange(new object[4] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
		this.CMBPrice.Location = new System.Drawing.Point(343, 2);
		this.CMBPrice.Name = "CMBPrice";
		this.CMBPrice.Size = new System.Drawing.Size(99, 21);
		this.CMBPrice.TabIndex = 5;
		this.CMBPrice.SelectedIndexChanged += new System.EventHandler(CMBPrice_SelectedIndexChanged);
		this.Label3.AutoSize = true;
		this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
		this.Label3.Location = new System.Drawing.Point(445, 4);
		this.Label3.Name = "Label3";
		this.Label3.Size = new System.Drawing.Size(54, 16);
		this.Label3.TabIndex = 6;
		this.Label3.Text = "مالیات :";
		this.PNLPriceTo.Controls.Add(this.LBLTo);
		this.PNLPriceTo.Controls.Add(this.TXTPrice2);
		this.PNLPriceTo.Location = new System.Drawing.Point(5, -4);
		this.PNLPriceTo.Name = "PNLPriceTo";
		this.PNLPriceTo.Size = new System.Drawing.Size(200, 28);
		this.PNLPriceTo.TabIndex = 11;
		this.PanelPrice.BackColor = System.Drawing.Color.Transparent;
		this.PanelPrice.Controls.Add(this.LBLFrom);
		this.PanelPrice.Controls.Add(this.PNLPriceTo);
		this.PanelPrice.Controls.Add(this.TXTPrice1);
		this.PanelPrice.Controls.Add(this.Label3);
		this.PanelPrice.Controls.Add(this.CMBPrice);
		this.PanelPrice.Location = new System.Drawing.Point(3, 32);
		this.PanelPrice.Name = "PanelPrice";
		this.PanelPrice.Size = new System.Drawing.Size(506, 28);
		this.PanelPrice.TabIndex = 12;
		this.UcMaliat1.ContextGuid = null;
		this.UcMaliat1.Expand = true;
		this.UcMaliat1.HeaderText = "مالیات";
		this.UcMaliat1.HeaderText2 = null;
		this.UcMaliat1.Location = new System.Drawing.Point(0, 0);
		this.UcMaliat1.Name = "UcMaliat1";
		this.UcMaliat1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.UcMaliat1.Size = new System.Drawing.Size(513, 60);
		this.UcMaliat1.TabIndex = 2;
		this.UcMaliat1.Resize += new System.EventHandler(UcHesabSelect1_Resize);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(this.PanelPrice);
		base.Controls.Add(this.UcMaliat1);
		base.Name = "UCMaliat";
		base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		base.Size = new System.Drawing.Size(513, 62);
		base.Load += new System.EventHandler(UCPrice_Load);
		this.PNLPriceTo.ResumeLayout(false);
		this.PNLPriceTo.PerformLayout();
		this.PanelPrice.ResumeLayout(false);
		this.PanelPrice.PerformLayout();
		base.ResumeLayout(false);
	}
}
