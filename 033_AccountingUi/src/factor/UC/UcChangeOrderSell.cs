/*
 * Lets the user change one of a product's eight sell prices by typing a price, a profit percent or
 * an amount to take off. InitAsync loads the chosen tier once the control has a window handle.
 * _oldSellPrice keeps the loaded price, and _newSellPrice is the working base that the percent and
 * deduction handlers start from. Those handlers rewrite txtPrice from the base rather than from
 * the box's text, and SellPrice reads the result back from txtPrice. The base changes on init, on
 * SetPrice, while the user types a price, when the percent box loses focus, and in SetPercent's
 * buy-price fallback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.factor.UC
{
    public partial class UcChangeOrderSell : UserControl
    {
        /// <summary>
        /// Stays 0 if the first init gets an index outside 1 to 8.
        /// </summary>
        private decimal _oldSellPrice;
        private decimal _newSellPrice;

        /// <summary>
        /// Reads the text box, so it returns whatever code or the user last put there, which can
        /// differ from _newSellPrice.
        /// </summary>
        public decimal SellPrice => PacketParser.Utilities.ParseToDecimal(this.txtPrice.Text, 0, 0);

        /// <summary>
        /// مقداردهی اولیه کنترل
        /// </summary>
        public async Task InitAsync(string contextGuid, EntityCache.Business.ProductBusiness prd, int index)
        {
            try
            {
                // A sixty-second deadline for both the handle wait and the queued UI update.
                var cts = new CancellationTokenSource(60000);
                var token = cts.Token;

                if (prd == null) return;

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                
                // اطمینان از آماده بودن کنترل
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke needs a window handle. It gives up if
                    // the control is disposed or the deadline passes first.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    await Task.Delay(100);
                }
                
                if (IsDisposed || token.IsCancellationRequested) return;
                
                // به‌روزرسانی UI در thread اصلی
                this.BeginInvoke(new Action(() =>
                {
                    // This runs later on the UI thread, after InitAsync has returned, so it checks
                    // disposal and the deadline again.
                    if (this.IsDisposed || token.IsCancellationRequested) return;
                    
                    try
                    {
                        // Index 1 to 8 selects the tier's price, label and percent, and any other
                        // index changes none of them. Writing txtSoodPercent fires its handler,
                        // which writes txtPrice from the fields' earlier values.
                        switch (index)
                        {
                            case 1:
                                _oldSellPrice = prd.Sell1;
                                lblPriceType.Text = setting.Products.Sell1Name + ":";
                                txtSoodPercent.Text = prd.SellSood1.ToString("N0");

                                break;
                            case 2:
                                _oldSellPrice = prd.Sell2;
                                lblPriceType.Text = setting.Products.Sell2Name + ":";
                                txtSoodPercent.Text = prd.SellSood2.ToString("N0");
                                break;
                            case 3:
                                _oldSellPrice = prd.Sell3;
                                lblPriceType.Text = setting.Products.Sell3Name + ":";
                                txtSoodPercent.Text = prd.SellSood3.ToString("N0");

                                break;
                            case 4:
                                _oldSellPrice = prd.Sell4;
                                lblPriceType.Text = setting.Products.Sell4Name + ":";
                                txtSoodPercent.Text = prd.SellSood4.ToString("N0");

                                break;
                            case 5:
                                _oldSellPrice = prd.Sell5;
                                lblPriceType.Text = setting.Products.Sell5Name + ":";
                                txtSoodPercent.Text = prd.SellSood5.ToString("N0");

                                break;
                            case 6:
                                _oldSellPrice = prd.Sell6;
                                lblPriceType.Text = setting.Products.Sell6Name + ":";
                                txtSoodPercent.Text = prd.SellSood6.ToString("N0");

                                break;
                            case 7:
                                _oldSellPrice = prd.Sell7;
                                lblPriceType.Text = setting.Products.Sell7Name + ":";
                                txtSoodPercent.Text = prd.SellSood7.ToString("N0");

                                break;
                            case 8:
                                _oldSellPrice = prd.Sell8;
                                lblPriceType.Text = setting.Products.Sell8Name + ":";
                                txtSoodPercent.Text = prd.SellSood8.ToString("N0");
                                break;
                        }

                        // Runs after the switch, so it overwrites the price the percent handler
                        // just wrote. txtPrice_TextChanged ignores this write because the box is
                        // not focused.
                        _newSellPrice = _oldSellPrice;
                        this.txtPrice.Text = txtOldPrice.Text = _oldSellPrice.ToString("N0");
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetPrice(decimal value)
        {
            try
            {
                // Sets the base too, so later percent or deduction changes start from value.
                _newSellPrice = value;
                txtPrice.Text = value.ToString("N0");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetPercent(decimal percent, decimal kasrRyal, bool isNegative, decimal buyPrice = 0)
        {
            try
            {
                decimal soodMablagh = 0, soodPercent = 0;

                // With no base price yet, the buy price becomes the base.
                if (_newSellPrice <= 0 && buyPrice != 0)
                {
                    _newSellPrice = buyPrice;
                }

                if (buyPrice != 0)
                {
                    // Example with no buy price: base 120000 and percent 10 give 12000.
                    soodMablagh = Math.Round(buyPrice * percent / 100, 0);//محاسبه مبلغ درصد سود با توجه به قیمت خرید
                }
                else
                {
                    soodMablagh = Math.Round(this._newSellPrice * percent / 100, 0);//محاسبه مبلغ درصد سود با توجه به قیمت جدید فروش
                }

                // A positive percent gives 12000 + 120000 = 132000. A negative one gives 12000 -
                // 120000 = -108000, which Math.Abs below shows as 108000.
                if (isNegative)//اگر درصد سود منفی بود
                {
                    soodPercent = soodMablagh - this._newSellPrice;
                }
                else
                {
                    soodPercent = soodMablagh + this._newSellPrice;
                }

                // The zero check avoids a modulo by zero. The remainder keeps its dividend's sign,
                // so both signs cut toward zero: 132500 with 1000 becomes 132000, and -108500
                // becomes 108000. Only the text changes.
                if (kasrRyal != 0)
                {
                    txtPrice.Text = Math.Abs(soodPercent - (soodPercent % kasrRyal)).ToString("N0"); //محاسبه نیز قیمت فروش جدید
                }
                else
                {
                    txtPrice.Text = Math.Abs(soodPercent).ToString("N0"); //محاسبه نیز قیمت فروش جدید
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region Event Handlers
        public UcChangeOrderSell()
        {
            InitializeComponent();
        }

        private void txtSoodPercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Writing 100 fires this handler again, and that run computes with 100.
                if (PacketParser.Utilities.ParseToDecimal(txtSoodPercent.Text, 0, 0) > 100)
                {
                    txtSoodPercent.Text = "100";
                }

                // The profit comes from the loaded price but is added to the working base. With
                // 100000 for both and 15 percent, 15000 + 100000 = 115000.
                decimal soodPercent =
                    Math.Round((this._oldSellPrice * PacketParser.Utilities.ParseToDecimal(txtSoodPercent.Text, 0, 3) / 100), 0);
                txtPrice.Text = (soodPercent + this._newSellPrice).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Code writes to the box while it lacks focus leave the base unchanged.
                if (!txtPrice.Focused)
                {
                    return;
                }

                _newSellPrice = PacketParser.Utilities.ParseToDecimal(txtPrice.Text, 0, 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtKasrRyal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Zero or less shows the base price again.
                if (PacketParser.Utilities.ParseToDecimal(txtKasrRyal.Text, 0, 0) <= 0)
                {
                    this.txtPrice.Text = this._newSellPrice.ToString("N0");
                    return;
                }
                // Subtracts from the base, not from the shown price, so deductions do not add up:
                // base 120000 with 500 shows 119500.
                decimal kasr = this._newSellPrice - PacketParser.Utilities.ParseToDecimal(txtKasrRyal.Text, 0, 0);
                txtPrice.Text = kasr.ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtSoodPercent_Leave(object sender, EventArgs e)
        {
            // The next percent change builds on this value. After 115000, entering 10 with a
            // loaded price of 100000 gives 125000.
            _newSellPrice = PacketParser.Utilities.ParseToDecimal(txtPrice.Text, 0, 0);
        }
        #endregion
    }
}
