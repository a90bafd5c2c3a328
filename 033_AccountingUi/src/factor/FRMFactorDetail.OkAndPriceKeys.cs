/*
 * Handles the OK button and the price combo's keystrokes for a single order-line dialog, and
 * builds that dialog through an async factory. OK validates the edited line `_str`. For export
 * documents it compares the entered price with the last kardex unit price and the last buy price,
 * and can store the new price as the last buy price. The key handlers reformat the combo text with
 * thousands separators through MakePriceReadAble and push the resulting price string into `_str`
 * through SetPriceStringAsync. Initialize creates the form and keeps a mapped copy of the incoming
 * line in `_OriginalOrder`.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using static PacketParser.Text;
using static PacketParser.Utilities;

namespace AccountingUi.factor
{
	public partial class FrmFactorDetail : AccountingBaseForm
	{
		/// <summary>
		/// Problems are collected in returnedSaveFuncInfo rather than thrown. The finally block
		/// picks the outcome: on an error it shows the error and keeps the form open; on a warning
		/// it shows a non-modal warning and closes only on Ignore; otherwise it closes with OK.
		/// </summary>
		private async void BTNOK_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
			try
			{
				try
				{
					Stopwatch stopwatch = new Stopwatch();
					stopwatch.Start();
					_str.Description = TXTDescription.Text;
					_str.Serial = TXTSerial.Text;
					// When `_isShowBahayeVahed` is true, validation is skipped and the line goes
					// straight to the price and flag handling.
					if (!_isShowBahayeVahed)
					{
						returnedSaveFuncInfo.AddReturnedValue(await _str.CheckValidationAsync(EnSystem.Accounting, isForTesting: false, default(CancellationToken), ""), ReturnedState.Error, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 1881);
					}
					// Any error or warning from validation skips everything below and goes
					// directly to the finally handling.
					if (!returnedSaveFuncInfo.HasError && !returnedSaveFuncInfo.HasWarning)
					{
						if (_str == null)
						{
							throw new NullReferenceException("str");
						}
						if (_str.MasterOrder == null)
						{
							throw new NullReferenceException("str.masterOrder");
						}
						if (_str.MasterOrder.FactorType == Document.Export)
						{
							KardexBusiness lastKardex = await KardexBusiness.GetLastAsync(ContextGuid, null, _str.ProductGuid, _str.MasterOrder.FactorType);
							// The form may have been closed during the await. Returning here still
							// runs finally, whose IsDisposed checks then do nothing.
							if (IsDisposed)
							{
								return;
							}
							decimal lastBuyPrice = await ProductPriceRelationBusiness.GetLastBuyDecimalAsync(ContextGuid, system, _str.ProductGuid);
							// Unparsable text counts as 0. A last buy price of 0 means there is no
							// previous buy to compare. Example: a kardex unit price of 1000 with
							// "1200" entered differs, so the question is asked.
							if ((lastKardex != null && lastKardex.UnitPrice != ParseToDecimal(CMBPrice.Text, 0m)) || (lastBuyPrice != 0m && lastBuyPrice != ParseToDecimal(CMBPrice.Text, 0m)))
							{
								// The previous price shown prefers the kardex price and falls back
								// to the last buy price. Example: kardex 0 and last buy 900 shows
								// 900.
								decimal previousPrice = ((lastKardex != null) ? lastKardex.UnitPrice : 0m);
								if (previousPrice <= 0m)
								{
									previousPrice = lastBuyPrice;
								}
								string message = GetTranslate($"قیمت خرید کالا نسبت به آخرین خرید قبلی ({previousPrice:N0}) تغییر کرده است.\r\n") + GetTranslate("آیا مایل به جایگزینی قیمت جدید به عنوان آخرین قیمت خرید هستید؟");
								FrmShowErrorMessage frmQuestion = new FrmShowErrorMessage(ContextGuid, message, GetTranslate("هشدار"), MessageBoxButtons.OK, isQuestion: true, LanguageTypes.Farsi, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs");
								this.CheckVisibility("BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs");
								// Only Yes updates the last buy price. Any other answer leaves it
								// unchanged and the save continues.
								if (frmQuestion.ShowDialog(this) == DialogResult.Yes)
								{
									// If the combo text still equals the selected price's display
									// title, that price's PriceString is used. Otherwise the typed
									// text is used.
									string newPriceString = CurrentPrice?.PriceString ?? "";
									if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != CMBPrice.Text.Trim())
									{
										newPriceString = CMBPrice.Text;
									}
									returnedSaveFuncInfo.AddReturnedValue(await ProductPriceRelationBusiness.UpdateLastBuyAsync(ContextGuid, _str.ProductGuid, ParseToDecimal(newPriceString, 0m)), ReturnedState.Error, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 1903);
									// Returning from inside try still runs finally, which shows
									// the error and leaves the dialog open.
									if (returnedSaveFuncInfo.HasError)
									{
										return;
									}
								}
							}
						}
						stopwatch.Stop();
						// Both sides of the condition reduce to this: a non-empty ProductName
						// marks the line as edited, whatever IsKala is.
						if ((!_str.IsKala && !string.IsNullOrEmpty(_str.ProductName)) || (_str.IsKala && !string.IsNullOrEmpty(_str.ProductName)))
						{
							_str.IsEdit = true;
						}
						// A line without a positive discount has its coupon detail reference
						// cleared.
						if (_str.Discount <= 0m)
						{
							Guid? dicountCouponDetailGuid = _str.DicountCouponDetailGuid;
							if ((dicountCouponDetailGuid.HasValue ? dicountCouponDetailGuid.GetValueOrDefault() : Guid.Empty) != Guid.Empty)
							{
								_str.DicountCouponDetailGuid = null;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// The exception becomes an error entry, so finally reports it instead of
					// closing the form.
					Log.Error(ex, "");
					returnedSaveFuncInfo.AddReturnedValue(ex, "", "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 1918);
				}
			}
			finally
			{
				if (returnedSaveFuncInfo.HasError && !IsDisposed)
				{
					await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo, "پیغام سیستم", "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs");
				}
				else if (returnedSaveFuncInfo.HasWarning && !IsDisposed)
				{
					FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(ContextGuid, returnedSaveFuncInfo, GetTranslate("هشدار"), MessageBoxButtons.OKCancel, isQuestion: false, LanguageTypes.Farsi, "BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs");
					this.CheckVisibility("BTNOK_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs");
					frmShowErrorMessage.Show(this);
					// The warning is shown non-modally and its DialogResultTask is awaited.
					// IsDisposed is checked again before the result is used.
					if (!IsDisposed && await frmShowErrorMessage.DialogResultTask.Task == DialogResult.Ignore)
					{
						DialogResult = DialogResult.OK;
						Close();
					}
				}
				else if (!IsDisposed)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}

		private async void CMBPrice_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				ComboBox cMB = (ComboBox)sender;
				if (e.KeyCode == Keys.Return)
				{
					// Enter does nothing while both the line price and the selected price are zero
					// or less. Otherwise it moves focus on with a Tab.
					if (_str.Price <= 0m && (CurrentPrice?.Price ?? 0m) <= 0m)
					{
						return;
					}
					SendKeys.Send("{Tab}");
				}
				// For numpad digits, Delete and Backspace, any selected text is cleared first.
				// Otherwise the text is reformatted, and the caret is passed as its distance from
				// the end. Example: "1,234" with the caret at 2 passes 3, so the caret keeps its
				// place after separators are inserted.
				if (e.KeyCode == Keys.NumPad0 || e.KeyCode == Keys.NumPad1 || e.KeyCode == Keys.NumPad2 || e.KeyCode == Keys.NumPad3 || e.KeyCode == Keys.NumPad4 || e.KeyCode == Keys.NumPad5 || e.KeyCode == Keys.NumPad6 || e.KeyCode == Keys.NumPad7 || e.KeyCode == Keys.NumPad8 || e.KeyCode == Keys.NumPad9 || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					if (!string.IsNullOrEmpty(cMB.SelectedText))
					{
						cMB.SelectedText = "";
					}
					else
					{
						MakePriceReadAble($"{ParseToDecimal(RemoveNoNumbers(cMB.Text, ""), 0m):N0}", ParseToDecimal(RemoveNoNumbers(cMB.Text, ""), 0m), cMB.Text.Length - cMB.SelectionStart);
					}
				}
				else if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Return && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Right && e.KeyCode != Keys.Left && e.KeyCode != Keys.Add && e.KeyCode != Keys.OemMinus && e.KeyCode != Keys.Multiply && e.KeyCode != Keys.Subtract && e.KeyCode != Keys.Oemplus && e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.RShiftKey && e.KeyCode != Keys.LShiftKey && e.KeyCode != Keys.Home && e.KeyCode != Keys.End)
				{
					e.Handled = true;
					MakePriceReadAble($"{ParseToDecimal(RemoveNoNumbers(cMB.Text, ""), 0m):N0}", ParseToDecimal(RemoveNoNumbers(cMB.Text, ""), 0m), 0);
				}
				// The same selected-versus-typed rule applies, but here the raw combo text,
				// separators included, is stored.
				string priceString = CurrentPrice?.PriceString ?? "";
				if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != cMB.Text.Trim())
				{
					priceString = cMB.Text;
				}
				if (!IsDisposed)
				{
					await _str.SetPriceStringAsync(EnSystem.Accounting, priceString);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// This runs only while the combo has focus. Typed prices are stored as a plain decimal
		/// string, for example "1,200" becomes "1200".
		/// </summary>
		private async void CMBPrice_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				if (!IsDisposed && CMBPrice.Focused)
				{
					MakePriceReadAble($"{ConvertPriceStringToDecimal(CMBPrice.Text, 0m):N0}", ConvertPriceStringToDecimal(CMBPrice.Text, 0m), CMBPrice.Text.Length - CMBPrice.SelectionStart);
					string priceString = CurrentPrice?.PriceString ?? "";
					if ((CurrentPrice?.TitleForDisplay ?? "").Trim() != CMBPrice.Text.Trim())
					{
						decimal value = ConvertPriceStringToDecimal(CMBPrice.Text, 0m);
						priceString = value.ToString();
					}
					if (_str != null)
					{
						await _str.SetPriceStringAsync(EnSystem.Accounting, priceString);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// A missing det or MasterOrder throws, which is caught and logged, so callers get null. If
		/// only the mapping fails, the form is still returned with `_OriginalOrder` unset and
		/// `_productType` not assigned.
		/// </summary>
		public static async Task<FrmFactorDetail> Initialize(string contextGuid, OrderDetailBusiness det, EnProductType _type, IMenuAccess menu)
		{
			try
			{
				if (det?.MasterOrder == null)
				{
					throw new ArgumentException();
				}
				FrmFactorDetail frmFactorDetail = new FrmFactorDetail(contextGuid, det, menu);
				try
				{
					frmFactorDetail._OriginalOrder = await OrderDetMapper.GetInstance().MapAsync(contextGuid, det, new WebOrderDetail());
					frmFactorDetail._productType = _type;
					return frmFactorDetail;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					return frmFactorDetail;
				}
			}
			catch (Exception ex2)
			{
				Log.Error(ex2, "");
			}
			return null;
		}
	}
}
