/*
 * A WinForms filter control where the user picks a price comparison and types one or two amounts;
 * the control turns that choice into a decimal lower and upper bound. A combo selection goes
 * through CMBNumber_SelectedIndexChanged into SearchType, which relabels the inputs and shows or
 * hides the second box. The PriceFrom and PriceTo getters then read the boxes or return the open
 * bounds ±99999999999999. Text edits, selection changes and expanding or collapsing the panel all
 * rebuild the panel's Title2 through RefreshTitle. SetPrice works the other way, choosing a combo
 * index from a pair of bounds.
 */
using PacketParser;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace AccountingUi.Report.UC.NewUserControls;

public class UcPriceNew : System.Windows.Forms.UserControl
{
	/// <summary>
	/// Same magnitude as the literal bounds the getters return when a side is left open.
	/// </summary>
	public static readonly Decimal MinPrice = -99999999999999m;

	public static readonly Decimal MaxPrice = 99999999999999m;

	private int _priceFrom;

	private int _priceTo;

	private Entities.ENNumberSelectionType _searchType;

	private bool _enable = true;

	private IContainer components;

	private UcFilterPanelNew UcPane1;

	internal ComboBox cmbPriceType;

	internal Panel pnlPriceTo;

	internal Label lblTo;

	internal Label lblFrom;

	private FormCustom.CurrencyTextBox.TextBoxFa txtPriceTo;

	private FormCustom.CurrencyTextBox.TextBoxFa txtPriceFrom;

	public bool Enable
	{
		get
		{
			return _enable;
		}
		set
		{
			// The assigned value is not used. The flag follows whether the hosting panel is
			// expanded, so assigning Enable to itself re-syncs it.
			_enable = UcPane1.Expand;
			if (_enable)
			{
				RefreshTitle();
			}
			else
			{
				this.UcPane1.Title2 = "غیر فعال".GetTranslate();
			}
		}
	}

	public Entities.ENNumberSelectionType SearchType
	{
		get
		{
			// Casts the combo index straight to the enum, so the stored field is overwritten on
			// every read.
			this._searchType = (Entities.ENNumberSelectionType)cmbPriceType.SelectedIndex;
			return this._searchType;
		}
		set
		{
			this._searchType = value;
			switch (SearchType)
			{
			default:
				return;
			case Entities.ENNumberSelectionType.Range:
				this.lblFrom.Text = "";
				this.lblTo.Text = "و".GetTranslate();
				this.pnlPriceTo.Visible = true;
				return;
			case Entities.ENNumberSelectionType.Equal:
				this.lblFrom.Text = "با".GetTranslate();
				this.pnlPriceTo.Visible = false;
				return;
			case Entities.ENNumberSelectionType.SmallerThan:
				this.lblFrom.Text = "از".GetTranslate();
				this.pnlPriceTo.Visible = false;
				return;
			case Entities.ENNumberSelectionType.GreaterThan:
				this.lblFrom.Text = "از".GetTranslate();
				this.pnlPriceTo.Visible = false;
				return;
			}
		}
	}

	public Decimal PriceFrom
	{
		get
		{
			// When the control is hidden or collapsed, the lower bound is fully open. SmallerThan
			// also leaves it open: typing 500 gives from -99999999999999 and to 500.
			if (Enable && Visible)
			{
				switch (SearchType)
				{
				case Entities.ENNumberSelectionType.Range:
					return Utilities.ParseToDecimal(txtPriceFrom.Text);
				case Entities.ENNumberSelectionType.Equal:
					return Utilities.ParseToDecimal(txtPriceFrom.Text);
				case Entities.ENNumberSelectionType.SmallerThan:
					return -99999999999999m;
				case Entities.ENNumberSelectionType.GreaterThan:
					return Utilities.ParseToDecimal(txtPriceFrom.Text);
				}
				return 0m;
			}
			return -99999999999999m;
		}
		set
		{
			this.txtPriceFrom.Text = value.ToString();
		}
	}

	public Decimal PriceTo
	{
		get
		{
			if (Visible && Enable)
			{
				switch (SearchType)
				{
				case Entities.ENNumberSelectionType.Range:
					return Utilities.ParseToDecimal(txtPriceTo.Text);
				case Entities.ENNumberSelectionType.Equal:
					// Equal and SmallerThan show only the first box, so the upper bound is read
					// from txtPriceFrom. GreaterThan with 500 gives from 500 and to
					// 99999999999999.
					return Utilities.ParseToDecimal(txtPriceFrom.Text);
				case Entities.ENNumberSelectionType.SmallerThan:
					return Utilities.ParseToDecimal(txtPriceFrom.Text);
				case Entities.ENNumberSelectionType.GreaterThan:
					return 99999999999999m;
				}
				return 0m;
			}
			return 99999999999999m;
		}
		set
		{
			this.txtPriceTo.Text = value.ToString();
		}
	}

	public event Action OnExpandChanged;

	/// <summary>
	/// Builds the summary from the property getters, so it uses the same bounds a caller would
	/// read. Any failure is only logged.
	/// </summary>
	private void RefreshTitle()
	{
		try
		{
			switch (this.SearchType)
			{
			case Entities.ENNumberSelectionType.Range:
				this.UcPane1.Title2 = String.Concat("مبلغ مابین ".GetTranslate(), this.PriceFrom.ToString("N0"), " و ".GetTranslate(), this.PriceTo.ToString("N0"), " باشد ".GetTranslate());
				break;
			case Entities.ENNumberSelectionType.Equal:
				this.UcPane1.Title2 = "مبلغ مساوی ".GetTranslate() + this.PriceFrom.ToString("N0") + " باشد".GetTranslate();
				break;
			case Entities.ENNumberSelectionType.SmallerThan:
				this.UcPane1.Title2 = "مبلغ کوچکتر از ".GetTranslate() + this.PriceTo.ToString("N0") + " باشد".GetTranslate();
				break;
			case Entities.ENNumberSelectionType.GreaterThan:
				this.UcPane1.Title2 = String.Concat("مبلغ بزگتر از ".GetTranslate(), this.PriceFrom.ToString("N0"), " باشد ".GetTranslate());
				break;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public void UcPane1_OnCollapse()
	{
		try
		{
			// Re-reads the panel's Expand state and refreshes the title before the height changes
			// and listeners are notified.
			this.Enable = this.Enable;
			if (UcPane1.Expand)
			{
				this.Height = 72;
			}
			else
			{
				this.Height = 30;
			}
			this.OnExpandChanged?.Invoke();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public void SetPrice(decimal priceFrom, decimal priceTo)
	{
		try
		{
			this.PriceFrom = priceFrom;
			this.PriceTo = priceTo;
			// Examples: (100,100) selects index 0 (Equal). (100,500) selects 3 (Range). (100,0) or
			// (100,99999999999999) selects 1 (GreaterThan). (0,500) selects 2 (SmallerThan). If
			// neither bound is positive, the texts are set but the selection stays unchanged.
			if (priceFrom > 0m && priceTo > 0m && priceFrom == priceTo)
			{
				this.cmbPriceType.SelectedIndex = 0;
				this.txtPriceFrom.Value = priceFrom;
				this.txtPriceTo.Value = priceTo;
			}
			else if (priceFrom > 0m && priceTo > 0m && priceTo != 99999999999999m)
			{
				this.cmbPriceType.SelectedIndex = 3;
				this.txtPriceFrom.Value = priceFrom;
				this.txtPriceTo.Value = priceTo;
			}
			else if ((priceFrom > 0m && priceTo <= 0m) || (priceFrom > 0m && priceTo == 99999999999999m))
			{
				this.cmbPriceType.SelectedIndex = 1;
				this.txtPriceFrom.Value = priceFrom;
			}
			else if (priceFrom <= 0m && priceTo > 0m)
			{
				this.cmbPriceType.SelectedIndex = 2;
				// SmallerThan reads its limit from the first box, so the upper bound goes there.
				this.txtPriceFrom.Value = priceTo;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public UcPriceNew()
	{
		try
		{
			InitializeComponent();
			// Expanding and collapsing share one handler, which resizes the control to match the
			// panel.
			this.UcPane1.OnExpandEvent += UcPane1_OnCollapse;
			this.UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
			this.UcPane1.ExpandeHeight = 72;
			// Defaults to index 1, and the change fires the selection handler, so the labels and
			// SearchType start out as GreaterThan.
			this.cmbPriceType.SelectedIndex = 1;
			this.Enable = this.Enable;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void txtPriceFrom_TextChanged(object sender, EventArgs e)
	{
		RefreshTitle();
	}

	private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			try
			{
				// The indexes follow the item order set in InitializeComponent. Any other index,
				// such as -1, keeps the current SearchType but still refreshes the title.
				switch (this.cmbPriceType.SelectedIndex)
				{
				case 0:
					this.SearchType = Entities.ENNumberSelectionType.Equal;
					break;
				case 1:
					this.SearchType = Entities.ENNumberSelectionType.GreaterThan;
					break;
				case 2:
					this.SearchType = Entities.ENNumberSelectionType.SmallerThan;
					break;
				case 3:
					this.SearchType = Entities.ENNumberSelectionType.Range;
					break;
				}
				this.RefreshTitle();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		catch (Exception ex2)
		{
			Log.Error(ex2, "");
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout. Both amount boxes wire TextChanged to txtPriceFrom_TextChanged, so editing
	/// either one refreshes the title.
	/// </summary>
	private void InitializeComponent()
	{
		this.cmbPriceType = new System.Windows.Forms.ComboBox();
		this.UcPane1 = new AccountingUi.Report.UC.NewUserControls.UcFilterPanelNew();
		this.pnlPriceTo = new System.Windows.Forms.Panel();
		this.txtPriceTo = new FormCustom.CurrencyTextBox.TextBoxFa();
		this.lblTo = new System.Windows.Forms.Label();
		this.lblFrom = new System.Windows.Forms.Label();
		this.txtPriceFrom = new FormCustom.CurrencyTextBox.TextBoxFa();
		this.pnlPriceTo.SuspendLayout();
		base.SuspendLayout();
		this.cmbPriceType.Cursor = System.Windows.Forms.Cursors.Hand;
		this.cmbPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbPriceType.FormattingEnabled = true;
		this.cmbPriceType.Items.AddRange(new object[4] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
		this.cmbPriceType.Location = new System.Drawing.Point(402, 35);
		this.cmbPriceType.Name = "cmbPriceType";
		this.cmbPriceType.Size = new System.Drawing.Size(121, 28);
		this.cmbPriceType.TabIndex = 1;
		this.cmbPriceType.SelectedIndexChanged += new System.EventHandler(CMBNumber_SelectedIndexChanged);
		this.UcPane1.BackColor = System.Drawing.Color.Transparent;
		this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.UcPane1.Expand = true;
		this.UcPane1.ExpandeHeight = 0;
		this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.UcPane1.Location = new System.Drawing.Point(0, 0);
		this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		this.UcPane1.Name = "UcPane1";
		this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.UcPane1.Size = new System.Drawing.Size(539, 72);
		this.UcPane1.TabIndex = 0;
		this.UcPane1.Title1 = "[مبلغ]";
		this.UcPane1.Title2 = "عنوان 2";
		this.pnlPriceTo.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
		this.pnlPriceTo.Controls.Add(this.txtPriceTo);
		this.pnlPriceTo.Controls.Add(this.lblTo);
		this.pnlPriceTo.Location = new System.Drawing.Point(48, 35);
		this.pnlPriceTo.Name = "pnlPriceTo";
		this.pnlPriceTo.Size = new System.Drawing.Size(200, 28);
		this.pnlPriceTo.TabIndex = 11;
		this.txtPriceTo.AllowEmpty = true;
		this.txtPriceTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.txtPriceTo.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(210, 221, 251);
		this.txtPriceTo.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
		this.txtPriceTo.BackcolorTooltip = System.Drawing.Color.Red;
		this.txtPriceTo.CausesValidation = false;
		this.txtPriceTo.CurrencyFormat = "";
		this.txtPriceTo.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
		this.txtPriceTo.ForeColorTooltip = System.Drawing.Color.Black;
		this.txtPriceTo.GetColoresFromSettingDLL = false;
		this.txtPriceTo.HandleKeydown = true;
		this.txtPriceTo.Location = new System.Drawing.Point(44, 1);
		this.txtPriceTo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
		this.txtPriceTo.MaxLength = 19;
		this.txtPriceTo.Name = "txtPriceTo";
		this.txtPriceTo.SendShiftTabAfterDown = true;
		this.txtPriceTo.SendShiftTabAfterEnter = true;
		this.txtPriceTo.SendTabAfterEnter = true;
		this.txtPriceTo.SendTabAfterUP = true;
		this.txtPriceTo.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ما;
		this.txtPriceTo.ShowToolTipText = true;
		this.txtPriceTo.Size = new System.Drawing.Size(111, 27);
		this.txtPriceTo.TabIndex = 12;
		this.txtPriceTo.Text = "0";
		this.txtPriceTo.TextChanged += new System.EventHandler(txtPriceFrom_TextChanged);
		this.txtPriceTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtPriceTo.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.txtPriceTo.ToolTipPostFix = "";
		this.txtPriceTo.TootTipDelay = 2000;
		this.txtPriceTo.Value = new decimal(new int[4]);
		this.lblTo.AutoSize = true;
		this.lblTo.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.lblTo.Location = new System.Drawing.Point(164, 3);
		this.lblTo.Name = "lblTo";
		this.lblTo.Size = new System.Drawing.Size(33, 20);
		this.lblTo.TabIndex = 10;
		this.lblTo.Text = "[تا :]";
		this.lblFrom.AutoSize = true;
		this.lblFrom.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
		this.lblFrom.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.lblFrom.Location = new System.Drawing.Point(357, 38);
		this.lblFrom.Name = "lblFrom";
		this.lblFrom.Size = new System.Drawing.Size(36, 20);
		this.lblFrom.TabIndex = 8;
		this.lblFrom.Text = "[از :]";
		this.txtPriceFrom.AllowEmpty = true;
		this.txtPriceFrom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.txtPriceFrom.BackColorTextBoxWhenFocus = System.Drawing.Color.FromArgb(210, 221, 251);
		this.txtPriceFrom.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
		this.txtPriceFrom.BackcolorTooltip = System.Drawing.Color.Red;
		this.txtPriceFrom.CausesValidation = false;
		this.txtPriceFrom.CurrencyFormat = "";
		this.txtPriceFrom.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
		this.txtPriceFrom.ForeColorTooltip = System.Drawing.Color.Black;
		this.txtPriceFrom.GetColoresFromSettingDLL = false;
		this.txtPriceFrom.HandleKeydown = true;
		this.txtPriceFrom.Location = new System.Drawing.Point(248, 36);
		this.txtPriceFrom.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
		this.txtPriceFrom.MaxLength = 19;
		this.txtPriceFrom.Name = "txtPriceFrom";
		this.txtPriceFrom.SendShiftTabAfterDown = true;
		this.txtPriceFrom.SendShiftTabAfterEnter = true;
		this.txtPriceFrom.SendTabAfterEnter = true;
		this.txtPriceFrom.SendTabAfterUP = true;
		this.txtPriceFrom.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ما;
		this.txtPriceFrom.ShowToolTipText = true;
		this.txtPriceFrom.Size = new System.Drawing.Size(111, 27);
		this.txtPriceFrom.TabIndex = 12;
		this.txtPriceFrom.Text = "0";
		this.txtPriceFrom.TextChanged += new System.EventHandler(txtPriceFrom_TextChanged);
		this.txtPriceFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtPriceFrom.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.txtPriceFrom.ToolTipPostFix = "";
		this.txtPriceFrom.TootTipDelay = 2000;
		this.txtPriceFrom.Value = new decimal(new int[4]);
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.Transparent;
		base.Controls.Add(this.txtPriceFrom);
		base.Controls.Add(this.lblFrom);
		base.Controls.Add(this.pnlPriceTo);
		base.Controls.Add(this.cmbPriceType);
		base.Controls.Add(this.UcPane1);
		this.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		base.Name = "UcPriceNew";
		base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		base.Size = new System.Drawing.Size(539, 72);
		this.pnlPriceTo.ResumeLayout(performLayout: false);
		this.pnlPriceTo.PerformLayout();
		base.ResumeLayout(performLayout: false);
		base.PerformLayout();
	}
}
