/*
 * Drives the context menu and keyboard handling of the invoice grid. CMS_Opened enables or hides
 * menu items from the invoice type, the activation level and the row count. Dgrid_KeyDown maps
 * keys to navigation, product selection, dialogs for quantity, price or name, quantity steps, row
 * deletion and row reordering, all acting on Current and _order. Both handlers are async void and
 * run inside a JaegerMonitor; exceptions are caught and logged, not rethrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.LkService;
using FormCustom.Cache;
using FormCustom.LockService;
using FormCustom.LockService.Class;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.LkService;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor;

public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable, IDisposable
{
	/// <summary>
	/// Async void menu handler, so the try/catch below keeps any failure from escaping to the UI
	/// thread.
	/// </summary>
	private async void CMS_Opened(object sender, EventArgs e)
	{
		using (new JaegerMonitor())
		{
			try
			{
				_ = (await (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid, default(CancellationToken), "")).GetUserAsync(default(CancellationToken), ""))
					?.UserAccess
					?.Product
					?.Product_PrintBarcode ?? true;
				// Only store invoices can show the services item; for every other type it is
				// hidden and disabled.
				if (_order.FactorType == Document.StoreInvoice)
				{
					ReturnedSaveFuncInfoWithValue<AccountingPackageClass> activation = await AccountingLkActivatorBusiness.CheckActivationAsync(ContextGuid, ENSource.Accounting, new LkClientManager(ContextGuid, Owner), Owner);
					// When the activation level is 1000 the item is disabled, but its Visible
					// state is left as it was.
					if ((int)activation.value.Level == 1000)
					{
						CMADDKhadamat.Enabled = false;
					}
					else
					{
						CMADDKhadamat.Visible = true;
						CMADDKhadamat.Enabled = true;
					}
				}
				else
				{
					CMADDKhadamat.Visible = false;
					CMADDKhadamat.Enabled = false;
				}
				// Edit and delete need a row to act on, so they are disabled when the grid is
				// empty.
				if (RowCount == 0)
				{
					CMSEdit.Enabled = false;
					CMSDelete.Enabled = false;
				}
				else
				{
					CMSEdit.Enabled = true;
					CMSDelete.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}

	/// <summary>
	/// Prompts for a price only when the detail has a product, its price is exactly zero and the
	/// barcode alarm setting is on; a null detail falls to Guid.Empty and is skipped. Only OK
	/// writes the entered price back; cancelling leaves it at zero.
	/// </summary>
	private async Task CheckZeroPriceAsync(OrderDetailBusiness orderdetail, PacketParser.Settings.Accounting.AccGlobalSettings settings)
	{
		try
		{
			if ((orderdetail?.ProductGuid ?? Guid.Empty) != Guid.Empty && orderdetail.Price == decimal.Zero && settings.Products.BarcodeSettings.BarcodeAlarmIfWithOutPrice)
			{
				FrmPrice frm = new FrmPrice(ContextGuid, orderdetail, "");
				DialogResult result = ((Form)frm).ShowDialog(this);
				if (result == DialogResult.OK)
				{
					await orderdetail.SetPriceStringAsync(EnSystem.WinApplication, frm.Price.ToString(), default(CancellationToken));
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public async void Dgrid_KeyDown(object sender, KeyEventArgs e)
	{
		using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
		{
			try
			{
				PacketParser.Settings.Accounting.AccGlobalSettings settings = null;
				// The event is stored in _key before the first await.
				_key = e;
				switch (e.KeyCode)
				{
				// The checks run in order: a store invoice hands focus to the parent; Shift+Enter
				// moves back a column; with ViewPRDForm and no product the selection form opens;
				// without ViewPRDForm and with a product the row is edited; otherwise empty rows
				// are dropped and focus moves to the next column.
				case Keys.Return:
				{
					e.Handled = true;
					settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default(CancellationToken), "");
					if (_isStoreInvoice)
					{
						SetParentFocus();
						break;
					}
					if (e.Shift)
					{
						GOTOPreviwsCol();
						break;
					}
					if (settings.Factors.ViewPRDForm && (Current?.ProductGuid ?? Guid.Empty) == Guid.Empty)
					{
						// The monitor is ended before awaiting the interactive call.
						jaegerMonitor.Dispose();
						await SelectProductOrServiceAsync();
						break;
					}
					if (!settings.Factors.ViewPRDForm && (Current?.ProductGuid ?? Guid.Empty) != Guid.Empty)
					{
						jaegerMonitor.Dispose();
						await EditCurrentRowAsync();
						break;
					}
					// Rows without a product are disposed; ToList fixes the set first, so the loop
					// does not run over the lazy Where query while items are disposed.
					IEnumerable<OrderDetailBusiness> emptyRows = _order?.ListKala?.Where((OrderDetailBusiness q) => q.ProductGuid == Guid.Empty);
					if (emptyRows != null && emptyRows.Any())
					{
						foreach (OrderDetailBusiness item in emptyRows.ToList())
						{
							item.Dispose();
						}
					}
					await GOTONextColAsync();
					break;
				}
				// None and F7 both open the edit for the current row.
				case Keys.None:
				case Keys.F7:
					jaegerMonitor.Dispose();
					await EditCurrentRowAsync();
					break;
				case Keys.F10:
					CMSGetDataFrom.PerformClick();
					break;
				case Keys.Right:
					e.Handled = true;
					GOTOPreviwsCol();
					break;
				case Keys.Left:
					e.Handled = true;
					await GOTONextColAsync();
					break;
				case Keys.Back:
				case Keys.Delete:
				case Keys.D0:
				case Keys.D1:
				case Keys.D2:
				case Keys.D3:
				case Keys.D4:
				case Keys.D5:
				case Keys.D6:
				case Keys.D7:
				case Keys.D8:
				case Keys.D9:
				case Keys.NumPad0:
				case Keys.NumPad1:
				case Keys.NumPad2:
				case Keys.NumPad3:
				case Keys.NumPad4:
				case Keys.NumPad5:
				case Keys.NumPad6:
				case Keys.NumPad7:
				case Keys.NumPad8:
				case Keys.NumPad9:
				case Keys.Multiply:
				case Keys.Add:
				case Keys.Subtract:
				case Keys.Decimal:
				case Keys.Divide:
				case Keys.Oemplus:
				case Keys.OemMinus:
				case Keys.OemPeriod:
				case Keys.OemQuestion:
					// Editing keys do nothing on an empty grid. A null Current or column throws
					// and is logged by the outer catch. The current column picks the action:
					// quantity or price opens its dialog seeded with the typed key.
					e.Handled = true;
					settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default(CancellationToken), "");
					if (RowCount <= 0)
					{
						break;
					}
					if (Current == null)
					{
						throw new NullReferenceException("current is null!!");
					}
					if (Columns[CurrentCell.ColumnIndex] == null)
					{
						throw new NullReferenceException("Columns[CurrentCell.ColumnIndex] is null!!");
					}
					if (SelectionMode == DataGridViewSelectionMode.FullRowSelect && _isStoreInvoice)
					{
						SetParentFocus();
					}
					if (Columns[CurrentCell.ColumnIndex].Index == DgQuantity.Index)
					{
						jaegerMonitor.Dispose();
						await ((CacheBaseForm)new FrmQuantity(ContextGuid, Current, clsOrder.SetDecimal("", e))).ShowAsync(this);
					}
					else if (Columns[CurrentCell.ColumnIndex].Index == DgPrice.Index)
					{
						jaegerMonitor.Dispose();
						await ((CacheBaseForm)new FrmPrice(ContextGuid, Current, clsOrder.SetDecimal("", e))).ShowAsync(this);
					}
					else if (e.KeyCode == Keys.Delete && Current != null && MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به حذف (" + Current.ProductName + ") هستید؟"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
					{
						DeleteCurrentRow();
					}
					else if (Columns[CurrentCell.ColumnIndex].Index == DgCode.Index && settings.Factors.ViewPRDForm)
					{
						string code = clsOrder.SetDecimal(Current.Code, e);
						await Current.SetCodeAsync(code, EnSystem.WinApplication, false, default(CancellationToken));
					}
					else if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus || (e.Modifiers == Keys.Shift && e.KeyCode == Keys.OemMinus))
					{
						// Quantity 3 becomes "2"; quantity 1 gives 0, which fails the test, so the
						// row is disposed instead of reaching zero.
						if (Current.Quantity - decimal.One > decimal.Zero)
						{
							await Current.SetQuantityStringAsync(EnSystem.WinApplication, (Current.Quantity - decimal.One).ToString(), default(CancellationToken));
						}
						else
						{
							Current.Dispose();
						}
						Status = EntityChangeSt.Edited;
					}
					else if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus || (e.Modifiers == Keys.Shift && e.KeyCode == Keys.Oemplus))
					{
						// Plus adds one to the quantity with no upper check.
						await Current.SetQuantityStringAsync(EnSystem.WinApplication, (Current.Quantity + decimal.One).ToString(), default(CancellationToken));
						Status = EntityChangeSt.Edited;
					}
					break;
				case Keys.Up:
					// Ctrl+Up moves the row one place up, but never above ordinal 1.
					if (e.Control && Current.Ordinal > 1)
					{
						Current.SetOrdinalChange(EnSystem.WinApplication, Current.Ordinal - 1, Current, default(CancellationToken));
					}
					break;
				case Keys.Down:
					// Ctrl+Down stops at the last row: with 5 rows, ordinal 5 is left unchanged.
					if (e.Control && Current.Ordinal < _order.ListKala.Count)
					{
						Current.SetOrdinalChange(EnSystem.WinApplication, Current.Ordinal + 1, Current, default(CancellationToken));
					}
					break;
				case Keys.A:
					// Shift+A opens the rename form for the current row.
					if (e.Shift && Current != null)
					{
						jaegerMonitor.Dispose();
						await ((CacheBaseForm)new FRMPRDName_Change(ContextGuid, Current)).ShowAsync(this);
					}
					break;
				}
			}
			catch (Exception ex)
			{
				// Failures end here, including the NullReferenceExceptions thrown above, and are
				// only logged.
				Log.Error(ex, "");
			}
		}
	}
}
