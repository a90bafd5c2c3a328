/*
 * Binds a list of Sanad_DetBusiness detail rows to the DGrid grid and applies single typed
 * characters to the grid's current cell. Small helper classes each hold the owning UcSanadNew and
 * a CancellationToken. The binders set sanadDetBusinessBindingSource from Sanad.ListSanad_Det,
 * either ordered by Ordinal or in list order; one of them restores the selected row by Guid
 * afterwards. KeyCharApplier edits the current cell for backspace, digits and the multiplier keys.
 * Most steps check IsDisposed and the token before touching the grid, and exceptions are logged
 * rather than rethrown.
 */
using AccountingDal;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.Hesab.Forms.Tafsil;
using BackUpDLL;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities;
using PayamakDAL;
using PayamakUi;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadUi;

public partial class UcSanadNew : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
	/// <summary>
	/// Predicates over detail rows: GetOrdinal and GetInitialOrdinal both return Ordinal, and the
	/// two AsType tests are exact complements on Document.BasketBond_Return, so together they split
	/// any list into two disjoint parts.
	/// </summary>
	private sealed class DetailSelectors
	{
		public static Func<Sanad_DetBusiness, int> OrdinalSelector;

		public static Func<Sanad_DetBusiness, int> InitialOrdinalSelector;

		public static Func<Sanad_DetBusiness, bool> NotBasketBondReturnFilter;

		public static Func<Sanad_DetBusiness, bool> BasketBondReturnFilter;

		public static readonly DetailSelectors Instance = new DetailSelectors();

		internal int GetOrdinal(Sanad_DetBusiness q)
		{
			return q.Ordinal;
		}

		internal int GetInitialOrdinal(Sanad_DetBusiness q)
		{
			return q.Ordinal;
		}

		internal bool IsNotBasketBondReturn(Sanad_DetBusiness q)
		{
			return q.AsType != Document.BasketBond_Return;
		}

		internal bool IsBasketBondReturn(Sanad_DetBusiness q)
		{
			return q.AsType == Document.BasketBond_Return;
		}
	}

	/// <summary>
	/// Carries a key event, a value and a token so that GridKeyPressAsync can be started later;
	/// only the event's KeyChar is passed on.
	/// </summary>
	private sealed class GridKeyPressClosure
	{
		public UcSanadNew owner;

		public KeyPressEventArgs e;

		public string value;

		public CancellationToken token;

		internal Task RunAsync()
		{
			return owner.GridKeyPressAsync(e.KeyChar, value, token);
		}
	}

	/// <summary>
	/// Rebinds the grid to the detail list in Ordinal order and makes sure the grid is not left
	/// with zero rows.
	/// </summary>
	private sealed class DetailsBinder
	{
		public UcSanadNew owner;

		public CancellationToken token;

		internal void Bind()
		{
			try
			{
				BindingSource bindingSource = owner.sanadDetBusinessBindingSource;
				SanadBusiness sanad = owner.Sanad;
				SortableBindingList<Sanad_DetBusiness> dataSource;
				// A null Sanad or a null ListSanad_Det clears the data source instead of throwing.
				if (sanad == null)
				{
					dataSource = null;
				}
				else
				{
					IReadOnlyList<Sanad_DetBusiness> listSanad_Det = sanad.ListSanad_Det;
					if (listSanad_Det == null)
					{
						dataSource = null;
					}
					else
					{
						// OrderBy is stable, so rows with equal Ordinal keep their list order.
						IOrderedEnumerable<Sanad_DetBusiness> source = Enumerable.OrderBy(listSanad_Det, (Sanad_DetBusiness q) => q.Ordinal);
						if (source == null)
						{
							dataSource = null;
						}
						else
						{
							dataSource = FormCustom.Utilities.ToSortableBindingList((IEnumerable<Sanad_DetBusiness>)source, token);
						}
					}
				}
				// The data source is replaced before the cancellation check, so a cancelled bind
				// still leaves the binding source updated.
				bindingSource.DataSource = dataSource;
				if (owner.IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				owner.DGrid.DataSource = owner.sanadDetBusinessBindingSource;
				// An empty grid gets a blank row numbered by Sanad.NextOrdinal(), which gives the
				// user a row to type into.
				if (owner.DGrid.RowCount == 0)
				{
					owner.AddEmpRowAsync(owner.Sanad.NextOrdinal());
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a null Sanad reaching NextOrdinal, is logged and
				// swallowed.
				Log.Error(ex, "");
			}
		}
	}

	/// <summary>
	/// Rebinds in Ordinal order and then moves the current cell back to the row that was selected,
	/// matched by Guid.
	/// </summary>
	private sealed class SelectionPreservingBinder
	{
		public UcSanadNew owner;

		public CancellationToken token;

		internal void Rebind()
		{
			try
			{
				if (owner.IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// The Guid is read before rebinding because replacing the data source changes the
				// current row; Guid.Empty means nothing to restore.
				Guid guid = owner.SelectedItem?.Guid ?? Guid.Empty;
				// Unlike DetailsBinder there are no null checks here; a null Sanad or list throws
				// and ends in the general catch.
				owner.sanadDetBusinessBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList((IEnumerable<Sanad_DetBusiness>)owner.Sanad.ListSanad_Det.OrderBy((Sanad_DetBusiness q) => q.Ordinal), token);
				if (guid != Guid.Empty)
				{
					// Linear scan of the DgGuid column that keeps the current column, so a
					// selected row that moved from index 2 to 5 after sorting is reselected at
					// index 5.
					for (int i = 0; i < owner.DGrid.Rows.Count; i++)
					{
						if ((Guid)owner.DGrid[owner.DgGuid.Index, i].Value == guid)
						{
							owner.DGrid.CurrentCell = owner.DGrid[owner.DGrid.CurrentCell.ColumnIndex, i];
							break;
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				// Cancellation is swallowed silently by the catch above; only other failures reach
				// the log.
				Log.Error(ex, "");
			}
		}
	}

	/// <summary>
	/// Same null handling as DetailsBinder, but it keeps the list's own order, does not pass the
	/// token to the conversion and does not touch DGrid.
	/// </summary>
	private sealed class UnsortedDetailsBinder
	{
		public UcSanadNew owner;

		public CancellationToken token;

		internal void Bind()
		{
			try
			{
				if (!owner.IsDisposed && !token.IsCancellationRequested)
				{
					BindingSource bindingSource = owner.sanadDetBusinessBindingSource;
					SanadBusiness sanad = owner.Sanad;
					SortableBindingList<Sanad_DetBusiness> dataSource;
					if (sanad == null)
					{
						dataSource = null;
					}
					else
					{
						IReadOnlyList<Sanad_DetBusiness> listSanad_Det = sanad.ListSanad_Det;
						if (listSanad_Det == null)
						{
							dataSource = null;
						}
						else
						{
							dataSource = FormCustom.Utilities.ToSortableBindingList(listSanad_Det);
						}
					}
					bindingSource.DataSource = dataSource;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}

	/// <summary>
	/// Predicate that finds a detail row by its Guid.
	/// </summary>
	private sealed class DetailGuidMatcher
	{
		public Guid detailGuid;

		internal bool Matches(Sanad_DetBusiness p)
		{
			return p.Guid == detailGuid;
		}
	}

	/// <summary>
	/// Predicate that selects relations of one EnMoeinTafsilRelationLevel.
	/// </summary>
	private sealed class RelationLevelMatcher
	{
		public EnMoeinTafsilRelationLevel level;

		internal bool Matches(MoeinTafsilGroupRelationsBusiness q)
		{
			return q.Level == level;
		}
	}

	/// <summary>
	/// Applies one typed character, ch, to DGrid's current cell; code is a prefix that digits are
	/// appended to in columns other than the two amount columns.
	/// </summary>
	private sealed class KeyCharApplier
	{
		public UcSanadNew owner;

		public CancellationToken token;

		public char ch;

		public string code;

		internal void Apply()
		{
			if (owner.IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			try
			{
				if (ch == '\b')
				{
					// Nothing is deleted when the cell has no value or empty text.
					if (owner.DGrid.CurrentCell.Value == null || (PacketParser.Utilities.ParseToDecimal(owner.DGrid.CurrentCell.Value.ToString(), 0m) == 0m && owner.DGrid.CurrentCell.Value.ToString().Length == 0))
					{
						return;
					}
					// In the DGBedehkar and DGBestankar amount columns, backspace drops the last
					// digit of the parsed number and shows the result with group separators.
					if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index || owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index)
					{
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						DataGridViewCell cell = owner.DGrid.CurrentCell;
						decimal? num;
						if (cell == null)
						{
							num = default(decimal?);
						}
						else
						{
							object value = cell.Value;
							if (value == null)
							{
								num = default(decimal?);
							}
							else
							{
								string text = value.ToString();
								num = ((text == null) ? ((decimal?)null) : new decimal?(PacketParser.Utilities.ParseToDecimal(text, 0m)));
							}
						}
						decimal value2 = (num ?? 0m);
						if (value2 > 0m)
						{
							// For example, a cell showing 12,345 parses to 12345, becomes "1234"
							// and is shown as 1,234; zero and negative values are left unchanged.
							value2 = PacketParser.Utilities.ParseToDecimal(value2.ToString().Remove(value2.ToString().Length - 1, 1), 0m);
						}
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						owner.DGrid.CurrentCell.Value = value2.ToString("N0");
					}
					else
					{
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						// In other columns the last character of the text is removed, and empty
						// text stays empty.
						string cellText = owner.DGrid.CurrentCell?.Value?.ToString() ?? "";
						if (cellText.Length > 0)
						{
							cellText = cellText.Remove(cellText.Length - 1, 1);
						}
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						owner.DGrid.CurrentCell.Value = cellText;
					}
					return;
				}
				if (owner.IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
				// In the description column every character except Enter and Tab is appended to
				// the Description property, unless _isCopied is set.
				if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGDescription.Index && ch != '\r' && ch != '\t' && !owner._isCopied)
				{
					string currentDescription = owner.DGrid[owner.DGDescription.Index, owner.DGrid.CurrentRow.Index].Value?.ToString() ?? "";
					owner.Description = currentDescription + ch;
				}
				else if (ch >= '0' && ch <= '9')
				{
					if (owner.IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
					if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index || owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index)
					{
						// A digit is appended only while the amount is below 10^13, which caps it
						// at 14 digits.
						if (PacketParser.Utilities.ParseToDecimal(owner.DGrid.CurrentCell.Value.ToString(), 0m) < 10000000000000L)
						{
							// Group separators are stripped before the digit is appended, so
							// "1,234" plus '5' becomes 12345.
							owner.DGrid.CurrentCell.Value = PacketParser.Utilities.ParseToDecimal(owner.DGrid.CurrentCell.Value.ToString().Replace(FormCustom.CurrencyTextBox.FormatNumbers.NumberFormat.NumberGroupingFormat, "") + ch, 0m);
						}
					}
					else
					{
						// Elsewhere the cell becomes code followed by the digit; for example code
						// "12" and '3' give 123.
						owner.DGrid.CurrentCell.Value = PacketParser.Utilities.ParseToDecimal(code + ch, 0m);
					}
					// Typing into the debit column zeroes a nonzero credit on the same row, and
					// the branch below does the reverse, so a row never keeps both amounts.
					if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index && owner.DGrid[owner.DGBestankar.Index, owner.DGrid.CurrentRow.Index].Value != null)
					{
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						if (PacketParser.Utilities.ParseToDecimal(owner.DGrid[owner.DGBestankar.Index, owner.DGrid.CurrentRow.Index].Value.ToString(), 0m) != 0m)
						{
							owner.DGrid[owner.DGBestankar.Index, owner.DGrid.CurrentRow.Index].Value = 0;
						}
					}
					else if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index && owner.DGrid[owner.DGBedehkar.Index, owner.DGrid.CurrentRow.Index].Value != null)
					{
						if (owner.IsDisposed || token.IsCancellationRequested)
						{
							return;
						}
						if (PacketParser.Utilities.ParseToDecimal(owner.DGrid[owner.DGBedehkar.Index, owner.DGrid.CurrentRow.Index].Value.ToString(), 0m) != 0m)
						{
							owner.DGrid[owner.DGBedehkar.Index, owner.DGrid.CurrentRow.Index].Value = 0;
						}
					}
				}
				else
				{
					if (owner.IsDisposed || token.IsCancellationRequested)
					{
						return;
					}
					// The multiplier keys scale Debit or Credit: '-' by 1000, '+' by 100 and '*'
					// by 1,000,000, so 5 followed by '-' gives 5000; any other character is
					// ignored.
					switch (ch)
					{
					case '-':
						if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index)
						{
							owner.Debit = owner.Debit * 1000m;
						}
						else if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index)
						{
							owner.Credit = owner.Credit * 1000m;
						}
						break;
					case '+':
						if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index)
						{
							owner.Debit = owner.Debit * 100m;
						}
						else if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index)
						{
							owner.Credit = owner.Credit * 100m;
						}
						break;
					case '*':
						if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBedehkar.Index)
						{
							owner.Debit = owner.Debit * 1000000m;
						}
						else if (owner.DGrid.CurrentCell.ColumnIndex == owner.DGBestankar.Index)
						{
							owner.Credit = owner.Credit * 1000000m;
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				// Grid or parsing failures are logged and the keystroke is dropped.
				Log.Error(ex, "");
			}
		}
	}
}
