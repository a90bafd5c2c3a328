/*
 * Shows a list of kardex entries in a grid and lets the user pick one: double-click or Enter
 * closes with OK, Escape with Cancel. The constructor stores the list and starts LoadDataAsync on
 * a pool thread. That method waits for the window handle, then binds the list, newest DateM first,
 * on the UI thread. CurrentChanged keeps CurrentKardex on the selected row so the caller can read
 * it after closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Models;
using Serilog;

namespace AccountingUi.Factor;

public partial class frmProductKardex : AccountingBaseForm {

	private bool _isDisposed;
	private IEnumerable<KardexLinkedOrder>? _list;

	public new bool IsDisposed => base.IsDisposed || _isDisposed;
	public KardexLinkedOrder? CurrentKardex { get; private set; }

	private async Task LoadDataAsync(CancellationToken token = default) {
		try {
			// A null or empty list leaves the grid unbound.
			if (_list == null || !_list.Any() ) return;
			if (IsDisposed || token.IsCancellationRequested) return;
			// BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
			// giving up if the form is disposed or the token is cancelled.
			while (!this.IsHandleCreated) {
				await Task.Delay(100);
				if (IsDisposed || token.IsCancellationRequested) return;
			}
			if (IsDisposed || token.IsCancellationRequested) return;
			this.BeginInvoke(() => {
				// Checked again because the form may close between queuing and running this
				// delegate.
				if (IsDisposed || token.IsCancellationRequested) return;
				try {
					KardexBindingSource.DataSource = _list.OrderByDescending(q => q.DateM).ToSortableBindingList(token);

				}
				catch (Exception ex) {
					Log.Error(ex, "");
				}
			});
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	protected override void Dispose(bool disposing) {
		try {
			// FormClosed also calls Dispose(true), so this flag stops a second pass.
			if (_isDisposed) return;
			_isDisposed = true;
			components?.Dispose();
			base.Dispose(disposing);
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	public frmProductKardex(string contextGuid, IEnumerable<KardexLinkedOrder> lst) : base(contextGuid) {
		try {
			InitializeComponent();
			DGrid.Initialize(ApllicationSettings.APPSettings.Font, true);
			_list = lst;
			Task.Run(() => LoadDataAsync());
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	private void frmProductKardex_KeyDown(object sender, KeyEventArgs e) {
		try {
			if (e.KeyCode == Keys.Escape) {
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	private void frmProductKardex_FormClosed(object sender, FormClosedEventArgs e) {
		Dispose(true);
	}

	private void KardexBindingSource_CurrentChanged(object sender, EventArgs e) {
		try {
			// Current is null when nothing is selected, which leaves CurrentKardex null.
			CurrentKardex = (KardexLinkedOrder)KardexBindingSource.Current;
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	private void DGrid_DoubleClick(object sender, EventArgs e) {
		try {
			DialogResult = DialogResult.OK;
			Close();
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	private void DGrid_KeyDown(object sender, KeyEventArgs e) {
		try {
			if (e.KeyCode == Keys.Return) {
				// Marking Enter handled keeps the grid from moving to the next row before the
				// dialog closes.
				e.Handled = true;
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

	private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
		try {
			// Only columns whose style carries an ICustomFormatter, the FloatFormatter quantity
			// and price columns, are formatted here.
			if (e.CellStyle.FormatProvider is ICustomFormatter formatter) {
				e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
				e.FormattingApplied = true;
			}
		}
		catch (Exception ex) {
			Log.Error(ex, "");
		}
	}

}
