/*
 * Builds a debit-amount filter: a collapsible panel holding a comparison combo box and one or two
 * currency boxes, whose Price1 and Price2 give the lower and upper bounds of the chosen range.
 * Choosing a comparison sets SearchType, which relabels the boxes and shows the second box only
 * for Between. Every text edit, combo change, expand or collapse assigns Enable to itself, which
 * copies the panel's expanded state and rewrites the panel's second header line to summarize the
 * filter. While the control is disabled or hidden, the bounds fall back to zero and MaxPrice.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AccountingUi.Report.UC;
using BehComponents;
using FormCustom.CurrencyTextBox;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Type = System.Type;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public partial class UCPriceDebit : UserControl, IHasContext
{
	private ENNumberSelectionType _SearchType;

	public static readonly decimal MinPrice = default(decimal);

	/// <summary>
	/// Upper bound that Price2 hands out when no upper limit applies: for MoreThan, or while the
	/// control is disabled or hidden.
	/// </summary>
	public static readonly decimal MaxPrice = new decimal(9999999999999L);

	private bool _Enable;

	private string _contextGuid;

	private System.ComponentModel.Container components;

	internal virtual UCPanel UcHesabSelect1 { get; set; }

	internal virtual Label LBLTo { get; set; }

	internal virtual Label LBLFrom { get; set; }

	internal virtual TextBoxFa TXTPrice2 { get; set; }

	internal virtual TextBoxFa TXTPrice1 { get; set; }

	internal virtual ComboBox CMBPrice { get; set; }

	internal virtual Label Label3 { get; set; }

	internal virtual Panel PNLPriceTo { get; set; }

	internal virtual Panel PanelPrice { get; set; }

	/// <summary>
	/// Lower bound of the range. It comes from the first box for Between, Equel and MoreThan, and
	/// is zero for LessThan or when the control is disabled or hidden. For example, MoreThan with
	/// 500 typed gives 500.
	/// </summary>
	public decimal Price1
	{
		get
		{
			if (Enable && Visible)
			{
				switch (SearchType)
				{
				case ENNumberSelectionType.Between:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.Equel:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.LessThan:
					return decimal.Zero;
				case ENNumberSelectionType.MoreThan:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				}
			}
			return decimal.Zero;
		}
		set
		{
			TXTPrice1.Text = Conversions.ToString(value);
		}
	}

	/// <summary>
	/// Upper bound of the range. Only Between reads the second box; Equel and LessThan read the
	/// first. So Equel with 500 gives 500..500, LessThan with 500 gives 0..500, and MoreThan gives
	/// 500..MaxPrice.
	/// </summary>
	public decimal Price2
	{
		get
		{
			if (Visible && Enable)
			{
				switch (SearchType)
				{
				case ENNumberSelectionType.Between:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text);
				case ENNumberSelectionType.Equel:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.LessThan:
					return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
				case ENNumberSelectionType.MoreThan:
					return MaxPrice;
				default:
					return decimal.Zero;
				}
			}
			return MaxPrice;
		}
		set
		{
			TXTPrice2.Text = Conversions.ToString(value);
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
			// The assigned value is ignored and the state always comes from whether the panel is
			// expanded, so callers write Enable = Enable just to refresh the header.
			_Enable = UcHesabSelect1.Expand;
			if (_Enable)
			{
				switch (SearchType)
				{
				case ENNumberSelectionType.Between:
					// For Between with 100 and 500, the header reads the translated 'between 100
					// and 500'. Price1 and Price2 are read after _Enable is set, so Enable does
					// not force them to the disabled fallbacks.
					UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مابین ") + Conversions.ToString(Price1) + PacketParser.Utilities.GetTranslate(" و ") + Conversions.ToString(Price2) + PacketParser.Utilities.GetTranslate(" باشد ");
					break;
				case ENNumberSelectionType.Equel:
					UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مساوی ") + Conversions.ToString(Price1) + PacketParser.Utilities.GetTranslate(" باشد");
					break;
				case ENNumberSelectionType.LessThan:
					UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ کمتر از ") + Conversions.ToString(Price2) + PacketParser.Utilities.GetTranslate(" باشد");
					break;
				case ENNumberSelectionType.MoreThan:
					UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ بیشتر از ") + Conversions.ToString(Price1) + PacketParser.Utilities.GetTranslate(" باشد ");
					break;
				}
			}
			else
			{
				UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
			}
		}
	}

	public ENNumberSelectionType SearchType
	{
		get
		{
			// Always re-read from the combo box; the setter moves the combo to the value it is given.
			_SearchType = (ENNumberSelectionType)(short)CMBPrice.SelectedIndex;
			return _SearchType;
		}
		set
		{
			_SearchType = value;
			// Setting the index can raise CMBPrice_SelectedIndexChanged, which maps the index back
			// to a type, reassigns SearchType and refreshes the header.
			CMBPrice.SelectedIndex = (short)value;
			switch (SearchType)
			{
			case ENNumberSelectionType.Between:
				LBLFrom.Text = "";
				LBLTo.Text = PacketParser.Utilities.GetTranslate("و");
				// Only Between shows the second box; every other type reads just the first.
				PNLPriceTo.Visible = true;
				break;
			case ENNumberSelectionType.Equel:
				LBLFrom.Text = PacketParser.Utilities.GetTranslate("با");
				PNLPriceTo.Visible = false;
				break;
			case ENNumberSelectionType.LessThan:
				LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
				PNLPriceTo.Visible = false;
				break;
			case ENNumberSelectionType.MoreThan:
				LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
				PNLPriceTo.Visible = false;
				break;
			}
		}
	}

	public string HeaderText
	{
		get
		{
			return UcHesabSelect1.HeaderText;
		}
		set
		{
			UcHesabSelect1.HeaderText = value;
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

	public UCPriceDebit()
	{
		InitializeComponent();
		// Index 1 maps to MoreThan through CMBPrice_SelectedIndexChanged, so a new control starts
		// as a 'more than' filter with the second box hidden.
		CMBPrice.SelectedIndex = 1;
		// Moves the price row into the collapsible panel's content area, so collapsing the panel
		// also hides it; Top = 0 puts the row at the top of that area.
		UcHesabSelect1.MainPanel.Controls.Add(PanelPrice);
		PanelPrice.Top = 0;
	}

	public void UCPrice_Load(object sender, EventArgs e)
	{
		Size = UcHesabSelect1.Size;
	}

	public void UcHesabSelect1_OnCollapse()
	{
		Enable = Enable;
	}

	public void UcHesabSelect1_Resize(object sender, EventArgs e)
	{
		Size = UcHesabSelect1.Size;
	}

	public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Index order follows the combo items added in InitializeComponent: equal, greater than,
		// less than, between.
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
		// Rebuilds the header text for the newly chosen type.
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
}
