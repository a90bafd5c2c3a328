/*
 * A WinForms dialog for repricing a product's sell price levels against a new buy price. The
 * constructor starts SetDataAsync on the thread pool. SetDataAsync loads the last inventory-add
 * kardex unit price, the product and its sell price levels. It then marshals onto the UI thread to
 * fill the labels and add one UcChangeOrderSell row per level, and it also starts
 * CalculateThelloranceAsync. The F6 and F7 buttons push the percent and txtKasrRyal value into
 * every row, and F5 writes each row's sell price back to Product and saves it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.factor.UC;
using AccountingUi.Properties;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.factor
{
	public class frmChangeSellPrice : AccountingBaseForm
	{
		/// <summary>
		/// Set at the start of Dispose, so IsDisposed turns true and background loops stop before
		/// base disposal finishes.
		/// </summary>
		private bool                    _isDisposed;
		/// <summary>
		/// Owned by the form and cancelled and disposed in Dispose; it also times out after 60
		/// seconds.
		/// </summary>
		private CancellationTokenSource _setDataToken;
		private CancellationTokenSource _calcThelloranceToken;

		private IContainer      components;
		private UcGroupBox      panelEx3;
		internal Label          lblNewBuy;
		internal Label          lblOldBuy;
		internal Label          label2;
		internal Label          label1;
		private UcButtons       btnSell;
		private UcButtons       btnBuy;
		private UcButtons       btn_cancel;
		private UcButtons       btnOk;
		internal TextBox        txtThellorancePercent;
		internal TextBox        txtKasrRyal;
		internal Label          label3;
		private PictureBox      picThellorance;
		private FlowLayoutPanel pnlContent;

		public Guid           ProductGuid    { get; private set; }
		public decimal        NewBuyPrice    { get; private set; }
		public ProductBusiness Product        { get; private set; }
		/// <summary>
		/// Set to true only in CalculateThelloranceAsync when the new buy price is below the kardex
		/// price, then passed to every row by SetPercent.
		/// </summary>
		public bool           IsNavigatePrice { get; private set; }
		public bool           IsDisposed      => base.IsDisposed || _isDisposed;

		private async Task SetDataAsync(CancellationToken token)
		{
			try
			{
				// Falls back to 0 when no kardex record exists, which CalculateThelloranceAsync
				// shows as 100 with an up arrow.
				var unitPrice = (await KardexBusiness.GetLastAsync(ContextGuid, null, ProductGuid, Document.AddInventory, token: token))?.UnitPrice ?? 0;

				Product = await ProductBusiness.GetAsync(ContextGuid, ProductGuid, token);

				var priceList = await Product.GetAllPricesAsync(EnPriceLevelType.Sell, token);

				// محاسبه درصد تلرانس در پس زمینه
				_calcThelloranceToken?.Cancel();
				// Any earlier calculation is cancelled first; the linked token below stops the new
				// one on either form cancellation or this 60-second timeout.
				_calcThelloranceToken = new CancellationTokenSource(60000);
				var t = CancellationTokenSource.CreateLinkedTokenSource(token, _calcThelloranceToken.Token).Token;
				Task.Run(() => CalculateThelloranceAsync(unitPrice, t));

				// BeginInvoke needs a window handle, so the loop polls every 100 ms until the
				// handle exists, posts the UI update once, then breaks.
				while (!IsDisposed && !token.IsCancellationRequested)
				{
					if (!IsHandleCreated)
					{
						await Task.Delay(100);
						continue;
					}

					if (IsDisposed || token.IsCancellationRequested)
						break;

					BeginInvoke((Action)(() =>
					{
						if (IsDisposed || token.IsCancellationRequested)
							return;

						try
						{
							lblOldBuy.Text = unitPrice.ToString("N0");
							lblNewBuy.Text = NewBuyPrice.ToString("N0");

							// Clearing first keeps a repeated load from adding duplicate rows.
							pnlContent.Controls.Clear();

							if (priceList != null && priceList.Any())
							{
								foreach (var item in priceList)
								{
									var uc = new UcChangeOrderSell { Size = new Size(740, 76), BackColor = Color.Transparent };
									// Each row loads its own data in the background without being
									// awaited, so rows can appear before their values.
									Task.Run(() => uc.InitAsync(ContextGuid, item, token));
									pnlContent.Controls.Add(uc);
								}
							}
						}
						catch(Exception exp2)
                        {
							Log.Error(exp2, "");
                        }
					}));
					break;
				}
			}
			catch (Exception exp)
			{
				Log.Error(exp, "");
			}
		}

		/// <summary>
		/// newPrice is the old kardex price. The percentage is round(|NewBuyPrice - newPrice| /
		/// newPrice * 100, 1). For example, old 800 and new 1000 gives 200/800*100 = 25.0, shown as
		/// "25/0" with an up arrow under a culture that uses "." as its decimal separator.
		/// </summary>
		private async Task CalculateThelloranceAsync(decimal newPrice, CancellationToken token)
		{
			try
			{
				if (IsDisposed || token.IsCancellationRequested)
					return;

				while (true)
				{
					if (!IsHandleCreated)
					{
						await Task.Delay(100);
						if (IsDisposed || token.IsCancellationRequested)
							return;
						continue;
					}

					if (IsDisposed || token.IsCancellationRequested)
						return;

					BeginInvoke((Action)(() =>
					{
						if (IsDisposed || token.IsCancellationRequested)
							return;

						try
						{
							picThellorance.Visible = true;
							// A zero or negative old price would divide by zero, so 100 is shown
							// instead.
							if (newPrice <= 0)
							{
								txtThellorancePercent.Text = "100";
								picThellorance.Image       = Resources.UpArrow;
								return;
							}

							// Equal prices show 0 and hide the arrow.
							if (newPrice == NewBuyPrice)
							{
								txtThellorancePercent.Text = "0";
								picThellorance.Visible     = false;
								return;
							}

							decimal change = NewBuyPrice - newPrice;
							decimal amount = Math.Round((Math.Abs(change) / newPrice) * 100, 1);

							if (change > 0)
							{
								txtThellorancePercent.Text = amount.ToString().Replace(".", "/");
								picThellorance.Image       = Resources.UpArrow;
							}
							else
							{
								// Old 1000 and new 900 gives 10.0 with a down arrow, and it marks
								// the price as dropped for the rows.
								IsNavigatePrice            = true;
								txtThellorancePercent.Text = amount.ToString().Replace(".", "/");
								picThellorance.Image       = Resources.DownArrow;
							}
						}
						catch (Exception ex)
						{
							Log.Error(ex, "");
						}
					}));
					break;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// FormClosed calls Dispose(true) and the framework can call it again, so the flag
				// makes later calls do nothing.
				if (_isDisposed)
					return;
				_isDisposed = true;
				// Cancel any ongoing operations first
				_setDataToken?.Cancel();
				// Cancel comes before Dispose so that running tasks observe cancellation rather
				// than a disposed source.
				_setDataToken?.Dispose();
				_setDataToken = null;

				_calcThelloranceToken?.Cancel();
				_calcThelloranceToken?.Dispose();
				_calcThelloranceToken = null;

				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}

		public frmChangeSellPrice(string contextGuid, Guid prdGuid, decimal buyPrice) : base(contextGuid)
		{
			try
			{
				InitializeComponent();

				ProductGuid = prdGuid;
				NewBuyPrice = buyPrice;

				_setDataToken = new CancellationTokenSource(60000);
				var token = _setDataToken.Token;

				// Fire-and-forget: the handle may not exist yet, which is why SetDataAsync polls
				// IsHandleCreated.
				_ = Task.Run(() => SetDataAsync(token));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private async void frmChangeSellPrice_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					case Keys.F5:
						btnOk.PerformClick();
						return;

					case Keys.F6:
						btnBuy.PerformClick();
						return;

					case Keys.F7:
						btnSell.PerformClick();
						return;

					case Keys.Escape:
						btn_cancel.PerformClick();
						return;

					default:
						// Any key other than F5, F6, F7 and Esc goes to KeyManagment.
						await new KeyManagment(ContextGuid, this).PressAsync(e);
						break;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private void frmChangeSellPrice_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Dispose will handle cleanup
			Dispose(true);
		}

		private void btn_cancel_OnClick(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private async void btnOk_OnClick(object sender, EventArgs e)
		{
			var res = new ReturnedSaveFuncInfo();

			// The button stays disabled during the save so a second click cannot start a parallel
			// save.
			btnOk.Enabled = false;
			try
			{
				foreach (var control in pnlContent.Controls)
				{
					if (control == null)
						continue;

					var objRow = control as UcChangeOrderSell;

					if (objRow == null)
						continue;

					// Each row's price level guid and current sell price are copied into Product
					// before one save.
					Product.UpdatePrice(objRow.PriceLevelGuid, objRow.SellPrice, EnPriceLevelType.Sell);
				}

				Product.ServerStatus = ServerStatusForClient.Edit;

				res.AddReturnedValue(await Product.SaveAsync(true, 0, CancellationToken.None, system));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
				res.AddReturnedValue(exception);
			}
			finally
			{
				btnOk.Enabled = true;
				// On error the dialog stays open and shows the collected result. On success it
				// closes with OK.
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res);
				}
				else
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}

		private void btnBuy_OnClick(object sender, EventArgs e)
		{
			try
			{
				// The percent is parsed with 3 decimals and defaults to 0, and zero or negative
				// values leave the rows unchanged.
				decimal amount = Utilities.ParseToDecimal(txtThellorancePercent.Text, decimal.Zero, 3);
				if (amount <= 0)
					return;

				decimal kasr = Utilities.ParseToDecimal(txtKasrRyal.Text, decimal.Zero, 0);

				foreach (var control in pnlContent.Controls)
				{
					if (control == null)
						continue;

					UcChangeOrderSell objRow = control as UcChangeOrderSell;

					if (objRow == null)
						continue;

					// The new buy price is passed as the base for the percentage.
					objRow.SetPercent(amount, kasr, IsNavigatePrice, NewBuyPrice);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		private void btnSell_OnClick(object sender, EventArgs e)
		{
			try
			{
				decimal amount = Utilities.ParseToDecimal(txtThellorancePercent.Text, decimal.Zero, 3);
				if (amount <= 0)
					return;

				decimal kasr = Utilities.ParseToDecimal(txtKasrRyal.Text, decimal.Zero, 0);

				foreach (var control in pnlContent.Controls)
				{
					if (control == null)
						continue;

					UcChangeOrderSell objRow = control as UcChangeOrderSell;

					if (objRow == null)
						continue;

					// This matches btnBuy except that the base passed is zero instead of
					// NewBuyPrice.
					objRow.SetPercent(amount, kasr, IsNavigatePrice, decimal.Zero);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		/// <summary>
		/// Builds the fixed-size layout and wires the four button OnClick handlers plus FormClosed
		/// and KeyDown.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(frmChangeSellPrice));
			panelEx3              = new UcGroupBox();
			picThellorance        = new PictureBox();
			txtKasrRyal           = new TextBox();
			txtThellorancePercent = new TextBox();
			lblNewBuy             = new Label();
			btnSell               = new UcButtons();
			lblOldBuy             = new Label();
			btnBuy                = new UcButtons();
			label3                = new Label();
			label2                = new Label();
			label1                = new Label();
			btn_cancel            = new UcButtons();
			btnOk                 = new UcButtons();
			pnlContent            = new FlowLayoutPanel();
			((ISupportInitialize)picThellorance).BeginInit();
			SuspendLayout();
			//
			// panelEx3
			//
			panelEx3.BackColor    = Color.Transparent;
			panelEx3.DisplayFont  = new Font("PeydaWeb Black", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			panelEx3.Font         = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			panelEx3.HeadHeight   = 40;
			panelEx3.IsShowHeader = false;
			panelEx3.Location     = new Point(2, 7);
			panelEx3.Margin       = new Padding(4, 5, 4, 5);
			panelEx3.Name         = "panelEx3";
			panelEx3.RightToLeft  = RightToLeft.Yes;
			panelEx3.Size         = new Size(773, 80);
			panelEx3.TabIndex     = 14;
			panelEx3.Title        = "        عنوان";
			//
			// picThellorance
			//
			picThellorance.BackColor = Color.FromArgb(249, 250, 255);
			picThellorance.Location  = new Point(208, 14);
			picThellorance.Name      = "picThellorance";
			picThellorance.Size      = new Size(30, 30);
			picThellorance.SizeMode  = PictureBoxSizeMode.Zoom;
			picThellorance.TabIndex  = 24;
			picThellorance.TabStop   = false;
			//
			// txtKasrRyal
			//
			txtKasrRyal.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			txtKasrRyal.Location  = new Point(12, 17);
			txtKasrRyal.Margin    = new Padding(3, 5, 3, 5);
			txtKasrRyal.MaxLength = 15;
			txtKasrRyal.Name      = "txtKasrRyal";
			txtKasrRyal.Size      = new Size(118, 27);
			txtKasrRyal.TabIndex  = 21;
			//
			// txtThellorancePercent
			//
			txtThellorancePercent.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			txtThellorancePercent.Location  = new Point(242, 14);
			txtThellorancePercent.Margin    = new Padding(3, 5, 3, 5);
			txtThellorancePercent.MaxLength = 15;
			txtThellorancePercent.Name      = "txtThellorancePercent";
			txtThellorancePercent.Size      = new Size(69, 27);
			txtThellorancePercent.TabIndex  = 21;
			txtThellorancePercent.TextAlign = HorizontalAlignment.Center;
			//
			// lblNewBuy
			//
			lblNewBuy.BackColor = Color.FromArgb(249, 250, 255);
			lblNewBuy.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			lblNewBuy.ImeMode   = ImeMode.NoControl;
			lblNewBuy.Location  = new Point(317, 14);
			lblNewBuy.Name      = "lblNewBuy";
			lblNewBuy.Size      = new Size(162, 31);
			lblNewBuy.TabIndex  = 51;
			lblNewBuy.TextAlign = ContentAlignment.MiddleCenter;
			//
			// btnSell
			//
			btnSell.BackColor         = Color.FromArgb(249, 250, 255);
			btnSell.CornerType        = EnButtonCornerType.Rounded;
			btnSell.Cursor            = Cursors.Hand;
			btnSell.DisplayText       = "[بروز رسانی قیمت بر اساس درصد روی فی فروش (F7)]";
			btnSell.Font              = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnSell.Guid              = new Guid("00000000-0000-0000-0000-000000000000");
			btnSell.IsShowMoreDetails = false;
			btnSell.Location          = new Point(11, 50);
			btnSell.Margin            = new Padding(4, 5, 4, 5);
			btnSell.Name              = "btnSell";
			btnSell.RightToLeft       = RightToLeft.Yes;
			btnSell.Size              = new Size(366, 28);
			btnSell.TabIndex          = 18;
			btnSell.TitleFont         = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnSell.Type              = EnButtonType.Primary;
			btnSell.OnClick          += new UcButtons.OnClickEventHandler(btnSell_OnClick);
			//
			// lblOldBuy
			//
			lblOldBuy.BackColor = Color.FromArgb(249, 250, 255);
			lblOldBuy.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			lblOldBuy.ImeMode   = ImeMode.NoControl;
			lblOldBuy.Location  = new Point(548, 13);
			lblOldBuy.Name      = "lblOldBuy";
			lblOldBuy.Size      = new Size(152, 28);
			lblOldBuy.TabIndex  = 51;
			lblOldBuy.TextAlign = ContentAlignment.MiddleCenter;
			//
			// btnBuy
			//
			btnBuy.BackColor         = Color.FromArgb(249, 250, 255);
			btnBuy.CornerType        = EnButtonCornerType.Rounded;
			btnBuy.Cursor            = Cursors.Hand;
			btnBuy.DisplayText       = "[بروزرسانی قیمت بر اساس درصد روی خرید جدید (F6)]";
			btnBuy.Font              = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnBuy.Guid              = new Guid("00000000-0000-0000-0000-000000000000");
			btnBuy.IsShowMoreDetails = false;
			btnBuy.Location          = new Point(404, 50);
			btnBuy.Margin            = new Padding(4, 5, 4, 5);
			btnBuy.Name              = "btnBuy";
			btnBuy.RightToLeft       = RightToLeft.Yes;
			btnBuy.Size              = new Size(357, 29);
			btnBuy.TabIndex          = 19;
			btnBuy.TitleFont         = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnBuy.Type              = EnButtonType.Primary;
			btnBuy.OnClick          += new UcButtons.OnClickEventHandler(btnBuy_OnClick);
			//
			// label3
			//
			label3.BackColor = Color.FromArgb(249, 250, 255);
			label3.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			label3.ImeMode   = ImeMode.NoControl;
			label3.Location  = new Point(136, 18);
			label3.Name      = "label3";
			label3.Size      = new Size(69, 25);
			label3.TabIndex  = 51;
			label3.Text      = "[کسر ریال:]";
			label3.TextAlign = ContentAlignment.MiddleLeft;
			//
			// label2
			//
			label2.BackColor = Color.FromArgb(249, 250, 255);
			label2.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			label2.ImeMode   = ImeMode.NoControl;
			label2.Location  = new Point(470, 18);
			label2.Name      = "label2";
			label2.Size      = new Size(84, 25);
			label2.TabIndex  = 51;
			label2.Text      = "[خرید جدید:]";
			label2.TextAlign = ContentAlignment.MiddleLeft;
			//
			// label1
			//
			label1.BackColor = Color.FromArgb(249, 250, 255);
			label1.Font      = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			label1.ImeMode   = ImeMode.NoControl;
			label1.Location  = new Point(693, 19);
			label1.Name      = "label1";
			label1.Size      = new Size(71, 23);
			label1.TabIndex  = 51;
			label1.Text      = "[خرید قبلی:]";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			//
			// btn_cancel
			//
			btn_cancel.Anchor            = AnchorStyles.Bottom | AnchorStyles.Left;
			btn_cancel.BackColor         = Color.Transparent;
			btn_cancel.CornerType        = EnButtonCornerType.Rounded;
			btn_cancel.Cursor            = Cursors.Hand;
			btn_cancel.DisplayText       = "[انصراف (Esc)]";
			btn_cancel.Font              = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btn_cancel.Guid              = new Guid("00000000-0000-0000-0000-000000000000");
			btn_cancel.IsShowMoreDetails = false;
			btn_cancel.Location          = new Point(13, 424);
			btn_cancel.Margin            = new Padding(4, 5, 4, 5);
			btn_cancel.Name              = "btn_cancel";
			btn_cancel.RightToLeft       = RightToLeft.Yes;
			btn_cancel.Size              = new Size(202, 30);
			btn_cancel.TabIndex          = 20;
			btn_cancel.TitleFont         = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btn_cancel.Type              = EnButtonType.Normal;
			btn_cancel.OnClick          += new UcButtons.OnClickEventHandler(btn_cancel_OnClick);
			//
			// btnOk
			//
			btnOk.BackColor         = Color.Transparent;
			btnOk.CornerType        = EnButtonCornerType.Rounded;
			btnOk.Cursor            = Cursors.Hand;
			btnOk.DisplayText       = "[اعمال قیمت ها (F5)]";
			btnOk.Font              = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnOk.Guid              = new Guid("00000000-0000-0000-0000-000000000000");
			btnOk.IsShowMoreDetails = false;
			btnOk.Location          = new Point(522, 425);
			btnOk.Margin            = new Padding(4, 5, 4, 5);
			btnOk.Name              = "btnOk";
			btnOk.RightToLeft       = RightToLeft.Yes;
			btnOk.Size              = new Size(241, 29);
			btnOk.TabIndex          = 19;
			btnOk.TitleFont         = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			btnOk.Type              = EnButtonType.Primary;
			btnOk.OnClick          += new UcButtons.OnClickEventHandler(btnOk_OnClick);
			//
			// pnlContent
			//
			pnlContent.AutoScroll = true;
			pnlContent.Location   = new Point(2, 87);
			pnlContent.Name       = "pnlContent";
			pnlContent.Size       = new Size(773, 330);
			pnlContent.TabIndex   = 24;
			//
			// frmChangeSellPrice
			//
			AutoScaleDimensions = new SizeF(8f, 20f);
			AutoScaleMode       = AutoScaleMode.Font;
			ClientSize          = new Size(778, 458);
			Controls.Add(pnlContent);
			Controls.Add(btn_cancel);
			Controls.Add(picThellorance);
			Controls.Add(txtKasrRyal);
			Controls.Add(txtThellorancePercent);
			Controls.Add(lblNewBuy);
			Controls.Add(btnSell);
			Controls.Add(lblOldBuy);
			Controls.Add(btnBuy);
			Controls.Add(label3);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(btnOk);
			Controls.Add(panelEx3);
			Font            = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon            = (Icon)resources.GetObject("$this.Icon");
			Margin          = new Padding(4, 5, 4, 5);
			MaximizeBox     = false;
			MinimizeBox     = false;
			Name            = "frmChangeSellPrice";
			StartPosition   = FormStartPosition.CenterScreen;
			Text            = "[تغییر فی فروش کالا]";
			FormClosed     += new FormClosedEventHandler(frmChangeSellPrice_FormClosed);
			KeyDown        += new KeyEventHandler(frmChangeSellPrice_KeyDown);
			((ISupportInitialize)picThellorance).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
