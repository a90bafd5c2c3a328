using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class UCAvarez : UserControl, PacketParser.Entities.Interfaces.IHasContext
	{
		private string _contextGuid;
		public UCAvarez()
		{
			try
			{
				InitializeComponent();
				CMBPrice.SelectedIndex = 1;
				this.UcAvarez1.MainPanel.Controls.Add(this.PanelPrice);
				PanelPrice.Top = 0;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		public void UCPrice_Load(object sender, EventArgs e)
		{
			this.Size = UcAvarez1.Size;
		}

		public static readonly decimal MinPrice = 0.0m;
		public static readonly decimal MaxPrice = 9999999999999.0m;

		public decimal Price1
		{
			get
			{
				if (Enable && this.Visible)
					switch (this.SearchType)
					{
						case PacketParser.Entities.ENNumberSelectionType.MizanDar:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
							}

						case PacketParser.Entities.ENNumberSelectionType.MosavieAz:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
							}

						case PacketParser.Entities.ENNumberSelectionType.Kotar:
							{
								return 0.0m;
							}

						case PacketParser.Entities.ENNumberSelectionType.Bishtar:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
							}
					}
				return 0.0m;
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
				if (this.Visible && Enable)
					switch (this.SearchType)
					{
						case PacketParser.Entities.ENNumberSelectionType.MizanDar:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text);
							}

						case PacketParser.Entities.ENNumberSelectionType.MosavieAz:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
							}

						case PacketParser.Entities.ENNumberSelectionType.Kotar:
							{
								return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
							}

						case PacketParser.Entities.ENNumberSelectionType.Bishtar:
							{
								return 9999999999999.0m;
							}

						default:
							{
								return 0.0m;
							}
					}
				return 9999999999999.0m;
			}

			set
			{
				TXTPrice2.Text = value.ToString();
			}
		}

		private PacketParser.Entities.ENNumberSelectionType _SearchType;
		private bool _Enable = false;
		public bool Enable
		{
			get
			{
				return _Enable;
			}

			set
			{
				_Enable = this.UcAvarez1.Expand;
				if (_Enable)
				{
					switch (this.SearchType)
					{
						case PacketParser.Entities.ENNumberSelectionType.MizanDar:
							{
								this.UcAvarez1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مابین ") + this.Price1.ToString() + PacketParser.Utilities.GetTranslate(" و ") + this.Price2.ToString() + PacketParser.Utilities.GetTranslate(" باشد ");
								break;
							}

						case PacketParser.Entities.ENNumberSelectionType.MosavieAz:
							{
								this.UcAvarez1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مساوی ") + this.Price1.ToString() + PacketParser.Utilities.GetTranslate(" باشد");
								break;
							}

						case PacketParser.Entities.ENNumberSelectionType.Kotar:
							{
								this.UcAvarez1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ کمتر از ") + this.Price2.ToString() + PacketParser.Utilities.GetTranslate(" باشد");
								break;
							}

						case PacketParser.Entities.ENNumberSelectionType.Bishtar:
							{
								this.UcAvarez1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ بیشتر از ") + this.Price1.ToString() + PacketParser.Utilities.GetTranslate(" باشد ");
								break;
							}
					}
				}
				else
				{
					this.UcAvarez1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
				}
			}
		}

		public void UcHesabSelect1_OnCollapse()
		{
			this.Enable = this.Enable;
		}

		public void UcHesabSelect1_Resize(object sender, EventArgs e)
		{
			this.Size = UcAvarez1.Size;
		}
		public PacketParser.Entities.ENNumberSelectionType SearchType
		{
			get
			{
				_SearchType = (PacketParser.Entities.ENNumberSelectionType)CMBPrice.SelectedIndex;
				return _SearchType;
			}

			set
			{
				_SearchType = value;
				switch (this.SearchType)
				{
					case PacketParser.Entities.ENNumberSelectionType.MizanDar:
						{
							LBLFrom.Text = "";
							LBLTo.Text = PacketParser.Utilities.GetTranslate("و");
							PNLPriceTo.Visible = true;
							break;
						}

					case PacketParser.Entities.ENNumberSelectionType.MosavieAz:
						{
							LBLFrom.Text = PacketParser.Utilities.GetTranslate("با");
							PNLPriceTo.Visible = false;
							break;
						}

					case PacketParser.Entities.ENNumberSelectionType.Kotar:
						{
							LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
							PNLPriceTo.Visible = false;
							break;
						}

					case PacketParser.Entities.ENNumberSelectionType.Bishtar:
						{
							LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
							PNLPriceTo.Visible = false;
							break;
						}
				}
			}
		}

		public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (CMBPrice.SelectedIndex)
			{
				case 0:
					{
						this.SearchType = PacketParser.Entities.ENNumberSelectionType.MosavieAz;
						break;
					}

				case 1:
					{
						this.SearchType = PacketParser.Entities.ENNumberSelectionType.Bishtar;
						break;
					}

				case 2:
					{
						this.SearchType = PacketParser.Entities.ENNumberSelectionType.Kotar;
						break;
					}

				case 3:
					{
						this.SearchType = PacketParser.Entities.ENNumberSelectionType.MizanDar;
						break;
					}
			}

			this.Enable = this.Enable;
		}

		public void TXTPrice1_TextChanged(object sender, EventArgs e)
		{
			this.Enable = this.Enable;
		}

		public void TXTPrice2_TextChanged(object sender, EventArgs e)
		{
			this.Enable = this.Enable;
		}
		public string HeaderText
		{
			get
			{
				return this.UcAvarez1.HeaderText;
			}

			set
			{
				this.UcAvarez1.HeaderText = value;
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
				UcAvarez1.ContextGuid = ContextGuid;
			}
		}

		// UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.Container components;

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			LBLTo = new Label();
			LBLFrom = new Label();
			TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
			TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
			CMBPrice = new ComboBox();
			Label3 = new Label();
			PNLPriceTo = new Panel();
			PanelPrice = new Panel();
			UcAvarez1 = new UCPanel();
			PNLPriceTo.SuspendLayout();
			PanelPrice.SuspendLayout();
			SuspendLayout();
			// 
			// LBLTo
			// 
			LBLTo.AutoSize = true;
			LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
			LBLTo.Location = new System.Drawing.Point(170, 9);
			LBLTo.Name = "LBLTo";
			LBLTo.Size = new System.Drawing.Size(36, 16);
			LBLTo.TabIndex = 10;
			LBLTo.Text = "[تا :]";
			// 
			// LBLFrom
			// 
			LBLFrom.AutoSize = true;
			LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
			LBLFrom.Location = new System.Drawing.Point(310, 5);
			LBLFrom.Name = "LBLFrom";
			LBLFrom.Size = new System.Drawing.Size(36, 16);
			LBLFrom.TabIndex = 8;
			LBLFrom.Text = "[از :]";
			// 
			// TXTPrice2
			// 
			TXTPrice2.AllowEmpty = true;
			TXTPrice2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
			TXTPrice2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
			TXTPrice2.BackcolorTooltip = System.Drawing.Color.Red;
			TXTPrice2.CurrencyFormat = "";
			TXTPrice2.ForeColorTooltip = System.Drawing.Color.Black;
			TXTPrice2.GetColoresFromSettingDLL = true;
			TXTPrice2.HandleKeydown = false;
			TXTPrice2.Location = new System.Drawing.Point(64, 7);
			TXTPrice2.MaxLength = 19;
			TXTPrice2.Name = "TXTPrice2";
			TXTPrice2.SendShiftTabAfterDown = false;
			TXTPrice2.SendShiftTabAfterEnter = false;
			TXTPrice2.SendTabAfterEnter = false;
			TXTPrice2.SendTabAfterUP = false;
			TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.SmallThousands;
			TXTPrice2.ShowToolTipText = true;
			TXTPrice2.Size = new System.Drawing.Size(100, 20);
			TXTPrice2.TabIndex = 9;
			TXTPrice2.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			TXTPrice2.ToolTipPostFix = "";
			TXTPrice2.TootTipDelay = 1000;
			TXTPrice2.Value = 0.0m;
			TXTPrice2.TextChanged += new System.EventHandler(TXTPrice2_TextChanged);
			// 
			// TXTPrice1
			// 
			TXTPrice1.AllowEmpty = true;
			TXTPrice1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
			TXTPrice1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
			TXTPrice1.BackcolorTooltip = System.Drawing.Color.Red;
			TXTPrice1.CurrencyFormat = "";
			TXTPrice1.ForeColorTooltip = System.Drawing.Color.Black;
			TXTPrice1.GetColoresFromSettingDLL = true;
			TXTPrice1.HandleKeydown = false;
			TXTPrice1.Location = new System.Drawing.Point(209, 3);
			TXTPrice1.MaxLength = 19;
			TXTPrice1.Name = "TXTPrice1";
			TXTPrice1.SendShiftTabAfterDown = false;
			TXTPrice1.SendShiftTabAfterEnter = false;
			TXTPrice1.SendTabAfterEnter = false;
			TXTPrice1.SendTabAfterUP = false;
			TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.SmallThousands;
			TXTPrice1.ShowToolTipText = true;
			TXTPrice1.Size = new System.Drawing.Size(95, 20);
			TXTPrice1.TabIndex = 7;
			TXTPrice1.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			TXTPrice1.ToolTipPostFix = "";
			TXTPrice1.TootTipDelay = 1000;
			TXTPrice1.Value = 0.0m;
			TXTPrice1.TextChanged += new System.EventHandler(TXTPrice1_TextChanged);
			// 
			// CMBPrice
			// 
			CMBPrice.DropDownStyle = ComboBoxStyle.DropDownList;
			CMBPrice.FormattingEnabled = true;
			CMBPrice.Items.AddRange(new object[] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
			CMBPrice.Location = new System.Drawing.Point(343, 2);
			CMBPrice.Name = "CMBPrice";
			CMBPrice.Size = new System.Drawing.Size(99, 21);
			CMBPrice.TabIndex = 5;
			CMBPrice.SelectedIndexChanged += new System.EventHandler(CMBPrice_SelectedIndexChanged);
			// 
			// Label3
			// 
			Label3.AutoSize = true;
			Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
			Label3.Location = new System.Drawing.Point(443, 4);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(67, 16);
			Label3.TabIndex = 6;
			Label3.Text = "[عوارض :]";
			// 
			// PNLPriceTo
			// 
			PNLPriceTo.Controls.Add(LBLTo);
			PNLPriceTo.Controls.Add(TXTPrice2);
			PNLPriceTo.Location = new System.Drawing.Point(5, -4);
			PNLPriceTo.Name = "PNLPriceTo";
			PNLPriceTo.Size = new System.Drawing.Size(200, 28);
			PNLPriceTo.TabIndex = 11;
			// 
			// PanelPrice
			// 
			PanelPrice.BackColor = System.Drawing.Color.Transparent;
			PanelPrice.Controls.Add(LBLFrom);
			PanelPrice.Controls.Add(PNLPriceTo);
			PanelPrice.Controls.Add(TXTPrice1);
			PanelPrice.Controls.Add(Label3);
			PanelPrice.Controls.Add(CMBPrice);
			PanelPrice.Location = new System.Drawing.Point(3, 32);
			PanelPrice.Name = "PanelPrice";
			PanelPrice.Size = new System.Drawing.Size(506, 28);
			PanelPrice.TabIndex = 12;
			// 
			// UcAvarez1
			// 
			UcAvarez1.ContextGuid = null;
			UcAvarez1.Expand = true;
			UcAvarez1.HeaderText = "[عوارض]";
			UcAvarez1.HeaderText2 = null;
			UcAvarez1.IsShowPic = true;
			UcAvarez1.Location = new System.Drawing.Point(0, 0);
			UcAvarez1.Name = "UcAvarez1";
			UcAvarez1.RightToLeft = RightToLeft.Yes;
			UcAvarez1.Size = new System.Drawing.Size(513, 60);
			UcAvarez1.TabIndex = 2;
			UcAvarez1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
			UcAvarez1.Resize += new System.EventHandler(UcHesabSelect1_Resize);
			// 
			// UCAvarez
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(PanelPrice);
			Controls.Add(UcAvarez1);
			Name = "UCAvarez";
			RightToLeft = RightToLeft.Yes;
			Size = new System.Drawing.Size(513, 62);
			Load += new System.EventHandler(UCPrice_Load);
			PNLPriceTo.ResumeLayout(false);
			PNLPriceTo.PerformLayout();
			PanelPrice.ResumeLayout(false);
			PanelPrice.PerformLayout();
			ResumeLayout(false);
		}

		internal UCPanel UcAvarez1;
		internal Label LBLTo;
		internal Label LBLFrom;
		internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice2;
		internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice1;
		internal ComboBox CMBPrice;
		internal Label Label3;
		internal Panel PNLPriceTo;
		internal Panel PanelPrice;
	}
}
