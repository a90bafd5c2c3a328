/*
 * Drives the sales invoice control through order navigation, row quantity changes, quick cash or
 * bank receptions and save triggers. Many public methods act only by calling PerformClick on a
 * button, so the real save and navigation work runs in those buttons' click handlers. Reception
 * helpers first attach entries to the reception or pardakht object taken from _order and only then
 * click BTNSave, so that order of steps matters. Navigation asks about unsaved changes, loads a
 * neighbouring order or today's last order, and enables or disables editing depending on
 * CanUpdateAsync. Errors are logged with Serilog and then swallowed, returned as false, or
 * recorded in a ReturnedSaveFuncInfo.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.factor;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using ScaleUi_CSharp.Entities.Reports;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC
{
	public partial class UCFactor : UserControl, INpDisposable, IDisposable
	{
		/// <summary>
		/// Runs coupon handling, then shows the reception dialog and, on OK, fills the order's
		/// reception when FactorType is (Document)3 or its pardakht otherwise. It stamps the
		/// current cashier's Guid and a description, remembers the print choice and clicks BTNSave.
		/// Transfer items are handed back through ret rather than attached. A cancelled dialog
		/// returns an empty ret, and exceptions are logged and added to ret.
		/// </summary>
		private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Rception_FormAsync(CancellationToken token = default(CancellationToken))
		{
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				// Coupons are applied before the dialog opens, so the dialog works on the order as
				// ManageCouponAsync left it.
				await AccountingUi.factor.clsOrder.ManageCouponAsync(this.ContextGuid, _order, this);
				EntityCache.Business.Accounting.CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default(CancellationToken), "");
				// The control can be closed while the awaits run; returning here avoids showing a
				// dialog owned by a disposed control.
				if (IsDisposed)
				{
					return ret;
				}
				AccountingUi.Sell_.Forms.FrmFastOrderReception frm = new AccountingUi.Sell_.Forms.FrmFastOrderReception(this.ContextGuid, _order);
				if ((frm).ShowDialog((System.Windows.Forms.IWin32Window)this) == System.Windows.Forms.DialogResult.OK)
				{
					if (_order.FactorType == (PacketParser.Entities.Document)3)
					{
						EntityCache.Business.ReceptionBusiness reception = await _order.GetReceptionAsync((PacketParser.Entities.EnSystem)2, "", false, default(CancellationToken));
						// Transfer items are not added to the reception's detail list; they travel
						// back to the caller inside ret.
						ret.AddReturnedValue(await frm.GetReceptionEnteghalItemsAsync(), 0, "Rception_FormAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs", 608);
						reception.AddRangeToDetList(await frm.GetReceptionHavaleItemsAsync(), (PacketParser.Entities.EnSystem)2, default(CancellationToken));
						reception.AddRangeToDetList(await frm.GetReceptionNaghdItemsAsync(), (PacketParser.Entities.EnSystem)2, default(CancellationToken));
						reception.UserGuid = cashier.Guid;
						// The description joins a fixed prefix, the display name of the order's
						// FactorType and the order's id2 in parentheses.
						reception.Description = "بابت " + PacketParser.Utilities.GetDisplay<PacketParser.Entities.Document>(_order.FactorType) + " شماره (" + (await _order.GetId2Async((PacketParser.Entities.EnSystem)2, "", default(CancellationToken))) + ")";
                    }
					else
					{
						EntityCache.Business.PardakhtBusiness pardakht = await _order.GetPardakhtAsync((PacketParser.Entities.EnSystem)2, default(CancellationToken), "");
						ret.AddReturnedValue(await frm.GetPardakhtEnteghalItemsAsync(token), 0, "Rception_FormAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs", 617);
						pardakht.AddRangeToBankList(await frm.GetPardakhtHavaleItemsAsync(), true, (PacketParser.Entities.EnSystem)2, default(CancellationToken));
						pardakht.AddRangeToNaghdList(await frm.GetPardakhtNaghdItemsAsync(), true, (PacketParser.Entities.EnSystem)2, default(CancellationToken));
						pardakht.UserGuid = cashier.Guid;
						// Unlike the reception branch, this description takes the display name
						// from the control's FactorType, not from _order.FactorType.
						pardakht.Description = "بابت " + PacketParser.Utilities.GetDisplay<PacketParser.Entities.Document>(this.FactorType) + " شماره (" + (await _order.GetId2Async((PacketParser.Entities.EnSystem)2, "", default(CancellationToken))) + ")";
					}
					// _print is set before the save click so the save handler can see the print
					// choice made in the dialog.
					_print = frm.Print;
					BTNSave.PerformClick();
					frm.Dispose();
				}
				else
				{
					frm.Dispose();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				ret.AddReturnedValue(ex, "", "Rception_FormAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs", 634);
			}
			return ret;
		}

		public void Add2ListScaleFactors(ReportSales item)
		{
			_listScaleFactors.Add(item);
		}

		public void SaveNaghdi()
		{
			BTNNaghd.PerformClick();
		}

		public void FocusName()
		{
			TxtCustomer.Focus();
		}

		public void SET_CID()
		{
		}

		/// <summary>
		/// Handles a change in the order's sums by copying discount, discount percent, total and
		/// product sum into the text boxes, then calling CalcRemFactor. It polls every 100 ms, for
		/// up to 60 seconds, until the window handle exists, and then marshals the update to the UI
		/// thread. The line variable records the last step reached so a logged error shows where it
		/// stopped.
		/// </summary>
		private async Task Str_OnSumChanged(object sender, EventArgs e)
		{
			int line = 0;
			try
			{
				CancellationToken token = new CancellationTokenSource(60000).Token;
				if (IsDisposed)
				{
					return;
				}
				line = 1;
				// BeginInvoke needs a created handle; without this wait, a sum change raised
				// before the control is shown would throw instead of being applied.
				while (!base.IsHandleCreated)
				{
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
				}
				// BeginInvoke only queues the delegate, so errors inside it are caught by the
				// inner catch and never reach the outer one.
				BeginInvoke(new Action(delegate
				{
					try
					{
						if (IsDisposed)
						{
							return;
						}
						line = 2;
						// A focused field is skipped so a value the user is typing is not replaced
						// by the recalculated one.
						if (!TXTDiscount.Focused)
						{
							TXTDiscount.Value = _order.Discount;
						}

						line = 2;
						if (!TXTDiscountPercent.Focused)
						{
							TXTDiscountPercent.Text = _order.DiscountPercentString;
						}

						line = 3;
						TXTTotalSum.Value = _order.TotalSum;

						line = 4;
						TXTSum.Value = _order.SumKala;

						line = 5;
						// Runs last, after every displayed total has been refreshed.
						CalcRemFactor();

						line = 6;
					}
					catch (Exception ex)
					{
						Log.Error(ex, string.Format("#Line_{0}", line));
					}
				}));
			}
			catch (Exception ex2)
			{
				Log.Error(ex2, string.Format("#Line_{0}", line));
			}
		}

		public void Escape()
		{
			if (ucCustomers1.Visible)
			{
				ucCustomers1.Visible = false;
			}
		}

		private void PrintSell(Guid guidSell, bool insert)
		{
		}

		/// <summary>
		/// Sets the current row's quantity from text. A parsed value of zero or less, or of 10000
		/// or more, becomes 1: "0" gives 1, "12.5" stays 12.5, "20000" gives 1. For a scale product
		/// with ScaleListenEnable on, the scale dialog sets the quantity instead, and cancelling it
		/// ends the method with the row unchanged.
		/// </summary>
		public async Task SetRowQtAsync(string value)
		{
			try
			{
				if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
				{
					return;
				}
				await EntityCache.Business.LocalSettingBusiness.GetScaleSettingsAsync(this.ContextGuid, default(CancellationToken), true);
				float qt = PacketParser.Utilities.ParseTofloat(value, 0f, (short)3);
				if (qt <= 0f || qt >= 10000f)
				{
					qt = 1f;
				}
				EntityCache.Business.OrderDetailBusiness item = DGrid.Current;
				EntityCache.Business.ProductCompactBusiness fullPrd = await item.GetPrdInfoAsync((PacketParser.Entities.EnSystem)0, default(CancellationToken), "");
				EntityCache.Business.Accounting.CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default(CancellationToken), "");
				if (await fullPrd.GetScaleStatusAsync(default(CancellationToken), "") && cashier.Settings.Sell.ScaleListenEnable)
				{
					AccountingUi.Sell_.Scale.FRMScale_ReadDisplay frm = new AccountingUi.Sell_.Scale.FRMScale_ReadDisplay(this.ContextGuid, item);
					this.CheckVisibility("SetRowQtAsync");
					if ((frm).ShowDialog((System.Windows.Forms.IWin32Window)this) != System.Windows.Forms.DialogResult.OK)
					{
						return;
					}
				}
				else
				{
					await item.SetQuantityAsync((PacketParser.Entities.EnSystem)2, (decimal)qt, default(CancellationToken), "");
				}
				// Covers both paths, including a scale reading of zero: a row left at zero or
				// below is disposed and removed from the grid.
				if ((decimal)item.Quantity <= 0m)
				{
					(item)?.Dispose();
					DGrid.DeleteCurrentRow();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Adds qt, which may be negative, to the current row's quantity. For example, a quantity
		/// of 2 with qt = -2 gives 0, so the row is disposed and deleted. The grid status is set
		/// before the change; an empty grid or a missing current row does nothing.
		/// </summary>
		public async Task AddRowQtAsync(decimal qt)
		{
			try
			{
				if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
				{
					return;
				}
				EntityCache.Business.OrderDetailBusiness item = DGrid.Current;
				DGrid.Status = (PacketParser.Entities.EntityChangeSt)2;
				await item.SetQuantityAsync((PacketParser.Entities.EnSystem)2, (decimal)item.Quantity + qt, default(CancellationToken), "");
				if ((decimal)item.Quantity <= 0m)
				{
					item.Dispose();
					DGrid.DeleteCurrentRow();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Moves to the previous order. If _changed is set, a Yes/No/Cancel prompt appears: Yes
		/// saves through BTNSave, No discards the changes, and Cancel re-enables BTNPre and returns
		/// without moving. With ChangeStatus 2 the order before the current one is fetched; any
		/// other status takes today's last order of the same FactorType instead. If no order is
		/// found, the form is reset and lblId2 shows 0; otherwise the order is loaded with a
		/// 60-second token.
		/// </summary>
		public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> PreFactorAsync()
		{
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			int line = 0;
			try
			{
				chbBackSell.Enabled = false;
				line = 1;
				EntityCache.Business.Accounting.CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default(CancellationToken), "");
				line = 2;
				await cashier.GetUserAsync(default(CancellationToken), "");
				line = 3;
				if (_changed)
				{
					switch (System.Windows.Forms.MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
					{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						// _reset is cleared before the save click so the save handler reads it as
						// false.
						_reset = false;
						BTNSave.PerformClick();
						break;
                    case DialogResult.Cancel:
						BTNPre.Enabled = true;
						return res;
					}
				}
				line = 4;
				// Editing is switched on before loading; DisableItem below switches it off again
				// for an order that CanUpdateAsync rejects.
				EnableItems();
				line = 5;
				EntityCache.Business.OrderBusiness order = null;
				EntityCache.Business.OrderBusiness orderBusiness = _order;
				int num;
				if (orderBusiness == null)
				{
					num = 1;
				}
				else
				{
					num = (int)orderBusiness.ChangeStatus;
				}
				if (num == 2)
				{
					order = await EntityCache.Business.OrderBusiness.GetPreviewsAsync(this.ContextGuid, (EnSystem)2, _order.Guid, _order.FactorType, default(CancellationToken), "");
				}
				else
				{
					// The upper bound is 23:59:59 today. A result dated on an earlier day is
					// discarded just below, so a day with no orders yet leads to a reset form.
					order = await EntityCache.Business.OrderBusiness.GetLastOrderAsync(this.ContextGuid, _order.FactorType, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59), default(CancellationToken), "");
					if (order != null && order.GetDate().Date != DateTime.Now.Date)
					{
						order = null;
					}
				}
				line = 9;
				if (order == null)
				{
					line = 122;
					line = 123;
					await ResetFormAsync();
					line = 124;
					lblId2.Text = "0";
					line = 125;
                    return res;
				}
				// _order is replaced before LoadFactorAsync, so the CanUpdateAsync check that
				// follows is made on the loaded order.
				_order = order;
				line = 16;
				CancellationToken token = new CancellationTokenSource(60000).Token;
				await LoadFactorAsync(_order.Guid, token);
				line = 17;
				line = 19;
				if (!await _order.CanUpdateAsync(default(CancellationToken), ""))
				{
					line = 20;
					DisableItem();
                    return res;
				}
				// Reached only for an editable order; a read-only order returns earlier, with the
				// items disabled and _changed left as it was.
				_changed = false;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Line:" + line);
				res.AddReturnedValue(ex, "", "PreFactorAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs", 1227);
			}
            return res;
		}

		/// <summary>
		/// Works like PreFactorAsync but fetches the following order through GetNextAsync and
		/// re-enables BTNNext on Cancel. When no order is found it resets the form without writing
		/// to lblId2.
		/// </summary>
		public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> NextFactorAsync()
		{
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				chbBackSell.Enabled = false;
				EntityCache.Business.Accounting.CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default(CancellationToken), "");
				await cashier.GetUserAsync(default(CancellationToken), "");
				if (_changed)
				{
					switch (System.Windows.Forms.MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
					{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						_reset = false;
						BTNSave.PerformClick();
						break;
                    case DialogResult.Cancel:
						BTNNext.Enabled = true;
						return res;
					}
				}
				EnableItems();
				EntityCache.Business.OrderBusiness order = null;
				EntityCache.Business.OrderBusiness orderBusiness = _order;
				int num;
				if (orderBusiness == null)
				{
					num = 1;
				}
				else
				{
					num = (int)orderBusiness.ChangeStatus;
				}
				if (num == 2)
				{
					order = await EntityCache.Business.OrderBusiness.GetNextAsync(this.ContextGuid, (PacketParser.Entities.EnSystem)2, _order.Guid, _order.FactorType, default(CancellationToken), "");
				}
				else
				{
					order = await EntityCache.Business.OrderBusiness.GetLastOrderAsync(this.ContextGuid, _order.FactorType, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59), default(CancellationToken), "");
					if (order != null && order.GetDate().Date != DateTime.Now.Date)
					{
						order = null;
					}
				}
				if (order == null)
				{
					await ResetFormAsync();
                    return res;
				}
				_order = order;
				CancellationToken token = new CancellationTokenSource(60000).Token;
				await LoadFactorAsync(_order.Guid, token);
				if (!await _order.CanUpdateAsync(default(CancellationToken), ""))
				{
					DisableItem();
                    return res;
				}
				_changed = false;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "", "NextFactorAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs", 1288);
			}
            return res;
		}

		public void MoveDown()
		{
			DGrid.MoveDown();
		}

		public void MoveUp()
		{
			DGrid.MoveUp();
		}

		public void FocusDescription()
		{
			TXTDescription.Focus();
		}

		public void FocusPrice()
		{
			DGrid.FocusPrice();
		}

		public void UpdateScroll()
		{
			DGrid.UpdateScroll();
		}

		/// <summary>
		/// Returns false for an empty grid, a missing current row or an exception, which is logged.
		/// Returns true after the row is deleted. Unlike the quantity methods, it does not dispose
		/// the row's item.
		/// </summary>
		public bool DeleteRow()
		{
			try
			{
				if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
				{
					return false;
				}
				DGrid.DeleteCurrentRow();
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
                return false;
			}
		}

		/// <summary>
		/// Picks the account for a quick reception from the current cashier. If naghd is set and
		/// SandoghGuid is null or non-empty, one HesabType 4 entry is added and the method stops.
		/// Otherwise bankId 1 to 4 selects BankGuid1 to BankGuid4, adding a HesabType 5 entry when
		/// that Guid is null or non-empty; any other bankId adds nothing. For example,
		/// SaveNaghdAsync passes bankId 0, so a cashier whose SandoghGuid is Guid.Empty gets no
		/// entry.
		/// </summary>
		private async Task SetReceptionAsync(int bankId, bool naghd)
		{
			try
			{
				EntityCache.Business.Accounting.CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, default(CancellationToken), "");
				if (naghd)
				{
					Guid? sandoghGuid = cashier.SandoghGuid;
					Guid empty = Guid.Empty;
					if ((!sandoghGuid.HasValue || !(sandoghGuid.GetValueOrDefault() == empty)))
					{
						await SetReceptionAsync(cashier.SandoghGuid, (PacketParser.Entities.HesabType)4);
						return;
					}
				}
				switch (bankId)
				{
				case 1:
				{
					Guid? bankGuid = cashier.BankGuid1;
					Guid empty2 = Guid.Empty;
					if ((!bankGuid.HasValue || !(bankGuid.GetValueOrDefault() == empty2)))
					{
						await SetReceptionAsync(cashier.BankGuid1, (PacketParser.Entities.HesabType)5);
					}
					break;
				}
				case 2:
				{
					Guid? bankGuid = cashier.BankGuid2;
					Guid empty2 = Guid.Empty;
					if ((!bankGuid.HasValue || !(bankGuid.GetValueOrDefault() == empty2)))
					{
						await SetReceptionAsync(cashier.BankGuid2, (PacketParser.Entities.HesabType)5);
					}
					break;
				}
				case 3:
				{
					Guid? bankGuid = cashier.BankGuid3;
					Guid empty2 = Guid.Empty;
					if ((!bankGuid.HasValue || !(bankGuid.GetValueOrDefault() == empty2)))
					{
						await SetReceptionAsync(cashier.BankGuid3, (PacketParser.Entities.HesabType)5);
					}
					break;
				}
				case 4:
				{
					Guid? bankGuid = cashier.BankGuid4;
					Guid empty2 = Guid.Empty;
					if ((!bankGuid.HasValue || !(bankGuid.GetValueOrDefault() == empty2)))
					{
						await SetReceptionAsync(cashier.BankGuid4, (PacketParser.Entities.HesabType)5);
					}
					break;
				}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Adds one detail for the full TXTTotalSum value to the order's reception. HesabType 5
		/// builds a ReceptionHavaleBusiness with an empty Number and HavaleType 0, HesabType 4
		/// builds a ReceptionNaghdBusiness, and any other type adds nothing. A null hesabGuid
		/// becomes Guid.Empty as the TafsilGuid.
		/// </summary>
		private async Task SetReceptionAsync(Guid? hesabGuid, PacketParser.Entities.HesabType type)
		{
			try
			{
				// The amount is read from the displayed total, so TXTTotalSum must already be
				// current, as Str_OnSumChanged keeps it.
				decimal price = TXTTotalSum.Value;
				PacketParser.Entities.HesabType hesabType = type;
				Guid? val;
				if ((int)hesabType != 4)
				{
					if ((int)hesabType == 5)
					{
						EntityCache.Business.ReceptionHavaleBusiness havale = new EntityCache.Business.ReceptionHavaleBusiness(this.ContextGuid);
						val = hesabGuid;
						havale.TafsilGuid = (val.HasValue ? val.GetValueOrDefault() : Guid.Empty);
						havale.Date = PacketParser.DateManagment.DateM;
						havale.Number = "";
						havale.HavaleType = (ENHavaleType)0;
						havale.SetPrice((PacketParser.Entities.EnSystem)2, price, default(CancellationToken));
						EntityCache.Business.ReceptionBusiness sanad = await _order.GetReceptionAsync((PacketParser.Entities.EnSystem)2, "", false, default(CancellationToken));
						sanad.AddToDetList(havale, (PacketParser.Entities.EnSystem)2, default(CancellationToken));
					}
				}
				else
				{
					EntityCache.Business.ReceptionNaghdBusiness naghd = new EntityCache.Business.ReceptionNaghdBusiness(this.ContextGuid);
					val = hesabGuid;
					naghd.TafsilGuid = (val.HasValue ? val.GetValueOrDefault() : Guid.Empty);
					naghd.DateM = PacketParser.DateManagment.DateM;
					naghd.Description = "";
					naghd.SetPrice((PacketParser.Entities.EnSystem)2, price, default(CancellationToken));
					EntityCache.Business.ReceptionBusiness sanad2 = await _order.GetReceptionAsync((PacketParser.Entities.EnSystem)2, "", false, default(CancellationToken));
					sanad2.AddToDetList(naghd, (PacketParser.Entities.EnSystem)2, default(CancellationToken));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Attaches the reception entry first and then clicks save, because the save handler
		/// persists whatever the order holds. A true result means the save was triggered, not that
		/// it succeeded; only an exception thrown here returns false.
		/// </summary>
		public async Task<bool> SaveNaghdAsync(bool printAfter)
		{
			try
			{
				await SetReceptionAsync(0, naghd: true);
				_print = new bool?(printAfter);
				BTNSave.PerformClick();
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Every bankId takes the same path: SetReceptionAsync picks the account, the print flag is
		/// stored, BTNSave is clicked and true is returned. Values outside 1 to 4 still save, but
		/// without a reception entry.
		/// </summary>
		public async Task<bool> SaveBankAsync(short bankId, bool printAfter)
		{
			try
			{
				await SetReceptionAsync(bankId, naghd: false);
				_print = new bool?(printAfter);
				short num = bankId;
				switch (num)
				{
				case 1:
					BTNSave.PerformClick();
					return true;
				case 2:
					BTNSave.PerformClick();
					return true;
				case 3:
					BTNSave.PerformClick();
					return true;
				case 4:
					BTNSave.PerformClick();
					return true;
				default:
					BTNSave.PerformClick();
					return true;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// PrintSell is called only when the order has a non-empty Guid. The method returns true
		/// whether or not printing was requested.
		/// </summary>
		public bool Print(bool isAdd)
		{
			try
			{
				if (_order.Guid != Guid.Empty)
				{
					PrintSell(_order.Guid, isAdd);
				}
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// These wrappers navigate by clicking the matching buttons, so keyboard or external
		/// callers run the same handlers as a mouse click; they always return true.
		/// </summary>
		public bool Factor_Last()
		{
			BTNLast.PerformClick();
			return true;
		}

		public bool Factor_First()
		{
			BTNFirst.PerformClick();
			return true;
		}

		public bool Factor_Next()
		{
			BTNNext.PerformClick();
			return true;
		}

		public bool Factor_Previws()
		{
			BTNPre.PerformClick();
			return true;
		}

		/// <summary>
		/// If GetReportAsync finds no report for the current order's Guid, there is nothing stored
		/// to remove, so a new factor is started instead. Otherwise the order is removed through
		/// clsOrder.RemoveAsync with the parent form and the form is reset. Returns false when the
		/// removal reports an error or an exception occurs.
		/// </summary>
		public async Task<bool> EbtalAsync()
		{
			try
			{
				if ((await EntityCache.Business.OrderBusiness.GetReportAsync(this.ContextGuid, _order.Guid, default(CancellationToken), "")) == null)
				{
					return await Factor_NewAsync();
				}
				var res = await AccountingUi.factor.clsOrder.RemoveAsync(this.ContextGuid, FindForm(), _order.Guid, _order.FactorType);
				if (res.HasError)
				{
					return false;
				}
				await this.ResetFormAsync();
				return true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Toggles the same seven controls as DisableItem. Navigation calls this first and then
		/// calls DisableItem for orders that cannot be updated.
		/// </summary>
		private void EnableItems()
		{
			try
			{
				BTNNaghd.Enabled = true;
				BTNSave.Enabled = true;
				TXTDiscount.Enabled = true;
				TXTDiscountPercent.Enabled = true;
				TXTDescription.Enabled = true;
				CMBPriceType.Enabled = true;
				DGrid.Enabled = true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void DisableItem()
		{
			try
			{
				BTNNaghd.Enabled = false;
				BTNSave.Enabled = false;
				TXTDiscount.Enabled = false;
				TXTDiscountPercent.Enabled = false;
				TXTDescription.Enabled = false;
				CMBPriceType.Enabled = false;
				DGrid.Enabled = false;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
