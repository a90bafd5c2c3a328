/*
 * Handles clicks and key presses on the order list grid, and loads the reminder setting and
 * delivery messages after the form is shown. A click on the tax-status column collects the
 * selected order's tax logs and matches each error code to a known error entry, or builds one from
 * the log text, then shows them. A click on the check column toggles the row's mark and restarts a
 * one-minute highlight token. Key presses replace a shared update token, then run edit, delete,
 * add, print, reload or the key manager. Each method wraps its body in a try block that logs
 * exceptions.
 */
using AccountingUi.factor.Tax;
using AccountingUi.Properties;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using Stimulsoft.Base;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor;

public partial class FRMOrderMain : AccountingBaseForm
{
	/// <summary>
	/// The column index picks the branch; the row index is used only by the check-column branch.
	/// </summary>
	private async Task CheckChangedAsync(int columnIndex, int rowIndex)
	{
		try
		{
			if (dgTaxStatusImage.Visible && columnIndex == dgTaxStatusImage.Index)
			{
				if (SelectedOrder == null)
				{
					return;
				}
				// A missing cashier or user throws here; the catch below only logs it, so the user
				// sees nothing.
				CashierBusiness cashier = (await CashierBusiness.GetCurrentCashierAsync(base.ContextGuid)) ?? throw new Exception("Current Cashier is null");
				UserAccBusiness user = (await cashier.GetUserAsync()) ?? throw new Exception("Current User is null");
				// Users without report access get an error and no tax details.
				if (!user.UserAccess.TaxService.ShowReport)
				{
					await this.ShowErrorAsync(Utilities.GetTranslate("کاربر گرامی، شما دسترسی به مشاهده گزارشات سامانه مودیان را ندارید"), "خطا");
					return;
				}
				IEnumerable<TaxOrderLogBusiness> logs = await TaxOrderLogBusiness.GetAllAsync(base.ContextGuid, new TaxOrderLogFilter
				{
					OrderGuid = SelectedOrderGuid
				});
				// With no logs the method returns before any status message, even for a successful
				// order.
				if (logs == null || !logs.Any())
				{
					return;
				}
				TaxErrors taxErrors = await LocalSettingBusiness.GetTaxErrorsAsync(base.ContextGuid);
				List<WebTaxErrors> errors = new List<WebTaxErrors>();
				foreach (TaxOrderLogBusiness log in logs)
				{
					// Logs with an empty message are skipped entirely, even if they carry error
					// codes.
					if (string.IsNullOrEmpty(log?.TaxResultMessage))
					{
						continue;
					}
					// The code text is split on the given separator set, and empty pieces are
					// dropped.
					List<string> errorCodes = PacketParser.Text.SplitString(log.TaxResultErrorCode, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:").Where((string q) => !string.IsNullOrEmpty(q)).ToList();
					List<string> messages = PacketParser.Text.SplitString(log.TaxResultMessage, "\r\n").Where((string q) => !string.IsNullOrEmpty(q)).ToList();
					// Codes and message lines are paired by position. With 3 codes and 2 message
					// lines, an unknown third code gets an empty title.
					for (int i = 0; i < errorCodes.Count; i++)
					{
						WebTaxErrors error = taxErrors?.ErrorList?.FirstOrDefault((WebTaxErrors q) => q.Code == errorCodes[i]);
						if (error == null)
						{
							error = new WebTaxErrors
							{
								Code = errorCodes[i],
								Title = (i < messages.Count) ? messages[i] : ""
							};
						}
						errors.Add(error);
					}
				}
				// Only the None, WaitReceive and Success results show a message, and only when a
				// send date is set.
				switch (SelectedOrder.TaxResult)
				{
					case EnTaxResult.None:
					case EnTaxResult.WaitReceive:
						if (SelectedOrder.TaxSendDate.HasValue)
						{
							this.ShowMessage(Utilities.GetTranslate(string.Format("صورتحساب مورد نظر در تاریخ {0}:{1} {2} به سامانه مودیان ارسال شد و منتظر پاسخ از طرف سامانه می باشد", SelectedOrder.TaxSendDate.Value.Hour, SelectedOrder.TaxSendDate.Value.Minute, Calendar.MiladiToShamsi(SelectedOrder.TaxSendDate.Value))), "پیغام سیستم");
						}
						break;
					case EnTaxResult.Success:
						if (SelectedOrder.TaxSendDate.HasValue)
						{
							this.ShowMessage(Utilities.GetTranslate(string.Format("صورتحساب مورد نظر در تاریخ {0}:{1} {2} به سامانه مودیان ارسال شد و در کارپوشه قابل مشاهده خواهد بود", SelectedOrder.TaxSendDate.Value.Hour, SelectedOrder.TaxSendDate.Value.Minute, Calendar.MiladiToShamsi(SelectedOrder.TaxSendDate.Value))), "پیغام سیستم");
						}
						break;
				}
				// The error dialog opens after any status message, and focus then returns to the
				// grid.
				if (errors.Any())
				{
					await new frmTaxError(base.ContextGuid, errors).ShowAsync(this);
					DGrid.Focus();
				}
			}
			else if (columnIndex == DGChecked.Index)
			{
				// A null cell counts as unchecked, so the first click sets it to true.
				if (DGrid[columnIndex, rowIndex].Value == null)
				{
					DGrid[columnIndex, rowIndex].Value = true;
					DGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
				}
				else
				{
					DGrid[columnIndex, rowIndex].Value = !(bool)DGrid[columnIndex, rowIndex].Value;
					DGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.White;
				}
				// Cancelling the previous token stops an older highlight pass. The new token also
				// cancels itself after 60000 ms.
				_highLightGridToken?.Cancel();
				_highLightGridToken = new CancellationTokenSource(60000);
				CancellationToken token = _highLightGridToken.Token;
				// Not awaited, so highlighting runs in the background while the handler returns.
				HighlightGridAsync(token);
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public async void FRMOrderMain_KeyDown(object? sender, KeyEventArgs e)
	{
		try
		{
			// Every key, including unhandled ones, cancels any pending list update token.
			_updateListToken?.Cancel();
			_updateListToken = new CancellationTokenSource(60000);
			CancellationToken token = _updateListToken.Token;
			switch (e.KeyCode)
			{
				case Keys.F7:
					new Waiter(Utilities.GetTranslate("در حال ویرایش فاکتور"), this, EditAsync(token));
					break;
				case Keys.Delete:
					// While the search box has focus, Delete edits the text and does not act on
					// the order.
					if (TXTSearch.Focused) break;
					new Waiter(Utilities.GetTranslate("در حال ابطال فاکتور"), this, DeleteAsync());
					break;
				case Keys.Insert:
					new Waiter(Utilities.GetTranslate("در حال صدور فاکتور"), this, AddAsync());
					break;
				case Keys.Escape:
					// The first Escape clears a non-empty search; a later one closes the form.
					if (!string.IsNullOrEmpty(TXTSearch.Text))
					{
						TXTSearch.Text = "";
						break;
					}
					base.DialogResult = DialogResult.Cancel;
					Close();
					break;
				case Keys.P:
					if (e.Control)
					{
						await PrintListAsync();
					}
					break;
				case Keys.F5:
					if (e.Control)
					{
						new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات"), this, UpdateListAsync(token), false);
					}
					break;
				default:
					// With no selected order, the key manager gets SanadNo 0.
					await new AccountingUi.Setting.Key.Key.KeyManagment(base.ContextGuid, this, SelectedOrder?.SanadNo ?? 0).PressAsync(e);
					break;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async Task GetItemListAsync(CancellationToken token)
	{
		try
		{
			// Polls every 100 ms until the handle exists, the form is disposed or the token is
			// cancelled.
			while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
			{
				await Task.Delay(100).ConfigureAwait(continueOnCapturedContext: true);
			}
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			AccGlobalSettings? s = await LocalSettingBusiness.GetSettingAsync(base.ContextGuid).ConfigureAwait(continueOnCapturedContext: true);
			// Missing settings give a reminder day of 0.
			int reminderDay = s?.Factors?.TasviyeYadavari ?? 0;
			// BeginInvoke needs a created handle, which is why the loop above waits for one.
			BeginInvoke((Action)delegate
			{
				InitReminder(reminderDay);
			});
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void GetBadgeItemListAsync()
	{
		try
		{
			// Nothing happens unless the description label has text.
			if (string.IsNullOrEmpty(LBLDesc.Text))
			{
				return;
			}
			// A null current row or an empty Guid ends the method.
			Guid val = ((OrderReportBusiness)OrderbindingSource1.Current)?.Guid ?? Guid.Empty;
			if (val == Guid.Empty)
			{
				return;
			}
			OrderBusiness? order = await OrderBusiness.GetAsync(base.ContextGuid, val, filter.FactorType);
			if (order != null && !string.IsNullOrEmpty(order.DeliveryMessage))
			{
				FrmShowErrorMessage frmShowErrorDetails = new FrmShowErrorMessage(base.ContextGuid, order.DeliveryMessage, enLanguage: LanguageTypes.Farsi);
				// The dialog is modal and is disposed once it closes.
				frmShowErrorDetails.ShowDialog(this);
				frmShowErrorDetails.Dispose();
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}
}
