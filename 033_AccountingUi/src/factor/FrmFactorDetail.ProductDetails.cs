/*
 * Fills the product controls of the factor detail form from the current line item in _str, and
 * looks up linked sells for supply orders. ShowProductDetailsAsync clears the picture, timer and
 * warning, copies the percents, refreshes mojodi under its own token, then loads product info,
 * units, picture and stock amount. When _isShowBahayeVahed is set it also locks the price and
 * discount controls. CheckLinkedSellsAsync passes the list of linked sells it finds to
 * ShowLinkedSellsAsync on the UI thread. Both methods check IsDisposed and cancellation again
 * after awaits, and they log exceptions rather than throw them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Assistance;
using Serilog;

namespace AccountingUi.factor
{
	public partial class FrmFactorDetail : AccountingBaseForm
	{
		private async Task ShowProductDetailsAsync(CancellationToken token)
		{
			// Holds the last step reached, so a logged error shows where the method stopped; the
			// values are markers, not a sequence (12, 130, 131, 14).
			int line = 1;
			try
			{
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				PIC.Image = null;
				Timer1.Enabled = false;
				LBLWarning.Visible = false;
				line = 2;
				// The text is set only when the percent is nonzero after rounding to two decimals,
				// so 0.004 leaves the box unchanged.
				if (Math.Round(_str.DiscountPercent, 2) != 0m)
				{
					line = 3;
					TXTDiscountpercent.Text = _str.DiscountPercentString;
				}
				line = 4;
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				TXTAvarezPercent.Text = _str.AvarezPercentString;
				line = 5;
				if (PIC.Visible)
				{
					PIC.Image = null;
				}
				line = 6;
				// Signals any earlier mojodi refresh to stop before starting a new one; the new
				// source cancels itself after 60000 ms, whatever the caller's token does.
				_refreshMojodiToken?.Cancel();
				_refreshMojodiToken = new CancellationTokenSource(60000);
				CancellationToken cancellationToken = _refreshMojodiToken.Token;
				line = 7;
				await RefreshMojodiAsync(cancellationToken);
				line = 9;
				txtServicePrdDescription.Text = (await _str.GetPrdInfoAsync())?.Description;
				line = 10;
				TXTName.Text = _str.ProductName;
				line = 11;
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// An empty ProductGuid means no product is chosen, so the unit combo is hidden
				// instead of loaded.
				if (_str.ProductGuid != Guid.Empty)
				{
					line = 12;
					line = 130;
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
					line = 131;
					if (_str == null)
					{
						throw new NullReferenceException("_str is null!!");
					}
					line = 14;
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
					lblUnit.Text = _str.ProductVahed;
					await LoadVahedAsync(true);
					// A failure loading the picture or the stock amount is logged with its step
					// and does not stop the rest of the method.
					try
					{
						line = 17;
						ProductCompactBusiness product = null;
						if (_str != null)
						{
							product = await _str.GetPrdInfoAsync(system, token);
							if (product != null)
							{
								PIC.Image = await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(product, token);
								ProductCompactBusiness result = await ProductCompactBusiness.GetAsync(ContextGuid, product.Guid, system, null, "", default(CancellationToken), true);
								// Shows the stock amount in words with its unit; a null result
								// counts as 0.
								LBLMojoodi.Text = NumberManager.AdadToHoroof(result?.Amount ?? 0m) + " " + result?.VahedName;
							}
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex, $"Error in Line {line}");
					}
				}
				else
				{
					CMBVahed.Visible = false;
				}
				line = 22;
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				if (!string.IsNullOrEmpty(_str?.ProductName))
				{
					line = 23;
					// Writes the code unless the box is focused and already holds the same
					// normalized code.
					if (!txtIdProduct.Focused || PacketParser.Text.FixString(txtIdProduct.Text) != _str.Code)
					{
						if (_str.ProductGuid != Guid.Empty)
						{
							txtIdProduct.Text = _str.Code;
						}
					}
					line = 24;
				}
				TXTName.Text = _str.ProductName;
				line = 25;
				await LoadVahedAsync(false);
				line = 26;
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				line = 30;
				// Hides the discount, tax and visitor panels and their menu items; whether the
				// price can change depends on the current cashier user's Tolid_ChangeFiVahed
				// access.
				if (_isShowBahayeVahed)
				{
					line = 31;
					CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
					UserAccBusiness user = await cashier.GetUserAsync(token);
					PNLDiscount.Visible = false;
					PNLTax.Visible = false;
					PNLVisitor.Visible = false;
					PNLVisitor2.Visible = false;
					CMSShowDiscount.Enabled = (CMSShowBazaryab.Enabled = false);
					CMSShowBazaryab2.Enabled = (CMSShowTax.Enabled = false);
					CMBPrice.Enabled = user.UserAccess.Tolid.Tolid_ChangeFiVahed;
				}
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				line = 32;
			}
			catch (Exception ex2)
			{
				Log.Error(ex2, $"Exception in Line {line}");
			}
		}

		private async Task CheckLinkedSellsAsync(CancellationToken token, bool changeQuantity)
		{
			try
			{
				// Runs only for the Accounting source and for supply orders that have a tafsil and
				// a chosen product.
				if (ClsCache.GetCache(ContextGuid).Source != PacketParser.Entities.ENSource.Accounting || _str?.MasterOrder == null || _str.ProductGuid == Guid.Empty || _str.MasterOrder.TafsilGuid == Guid.Empty || IsDisposed || token.IsCancellationRequested || _str.MasterOrder.FactorType != PacketParser.Entities.Document.OrderSupply)
				{
					return;
				}
				PacketParser.Settings.Accounting.AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
				if (settings?.Factors?.BackSell2Sell != true || IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				System.Collections.Generic.IEnumerable<PacketParser.BusinessLayer.Models.KardexLinkedOrder> list = await KardexBusiness.GetAllLinkSellAsync(ContextGuid, _str.MasterOrder.TafsilGuid, _str.ProductGuid, _str.MasterOrder.GetDate(), token);
				if (list == null || !list.Any())
				{
					return;
				}
				// BeginInvoke needs a window handle, so this waits in 100 ms steps until one
				// exists; disposal or cancellation ends the wait.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// Queues the display on the UI thread and returns without waiting, so this catch
				// does not cover ShowLinkedSellsAsync.
				BeginInvoke(new Func<Task>(() => ShowLinkedSellsAsync(list, changeQuantity, token)));
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}
	}
}
