/*
 * Shows the sanad status records of one context in a grid that can be filtered by document type
 * and free text. Outside select mode it offers insert, edit and status-toggle actions; in select
 * mode it works as a checkbox picker that returns SelectedItems. The constructor starts two
 * background tasks, AccessControlAsync and LoadDataAsync. LoadDataAsync fills _listData and then
 * starts SearchAsync, which filters that list and posts the result to the grid's binding source on
 * the UI thread. Each reload or search cancels the previous token source and creates a new one
 * with a 60-second timeout, and Dispose cancels both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Report.ReportGenarator.Forms;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.SanadStatusReport
{
	public class frmSanadStatusReportMain : CacheBaseForm
	{
		/// <summary>
		/// True once the base control reports disposed or once this form's Dispose has run;
		/// background tasks poll it before they touch controls.
		/// </summary>
		public bool IsDisposed => base.IsDisposed || _isDisposed;

		private bool _isDisposed;
		/// <summary>
		/// Token for the filter pass in flight. Replacing it cancels the older pass so a stale
		/// result is not applied.
		/// </summary>
		private CancellationTokenSource _searchToken = new CancellationTokenSource();
		/// <summary>
		/// Shared by every load and by the access-control task from the constructor, so a reload
		/// started early also cancels AccessControlAsync.
		/// </summary>
		private CancellationTokenSource _loadDataToken = new CancellationTokenSource();

		/// <summary>
		/// Unfiltered result of the last load and the input of every SearchAsync pass.
		/// </summary>
		private IEnumerable<SanadStatusReportBusiness> _listData;

		public string SearchString { get; private set; }
		/// <summary>
		/// The list last bound to the grid; btnSelect_OnClick collects checked rows from it.
		/// </summary>
		private IEnumerable<SanadStatusReportBusiness> _filteredList;

		/// <summary>
		/// Tracks the binding source's current row through
		/// SanadStatusReportBindingSource_CurrentChanged; null when no row is current.
		/// </summary>
		public SanadStatusReportBusiness Current { get; private set; }
		public bool IsSelectMode { get; private set; }

        /// <summary>
        /// Document-type filter passed to GetAllAsync; set from the constructor argument and then
        /// from cmbSanadType.
        /// </summary>
        public Document? AsType { get; private set; }
        public List<SanadStatusReportBusiness> SelectedItems { get; private set; }

		/// <summary>
		/// Optional Id whitelist; null or empty leaves the rows unrestricted.
		/// </summary>
		List<int> _listValidStatus;

		private IContainer components;
		private BindingSource SanadStatusReportBindingSource;
		private DataGridView DGrid;
		private UcButtons BTNUpdate;
		private UcButtons BTNInsert;
		private UcButtons BTNDelete;
		private DataGridViewCheckBoxColumn dgIsChecked;
		private DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn AsTypeName;
		private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
		private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
		private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn metaDataDataGridViewTextBoxColumn;
		private DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
		private UcButtons btnSelect;
		private UcSearchBox ucSearchBox1;
		internal BindingSource DocumentBindingSource;
		internal ComboBox cmbSanadType;
		internal Label label6;

		/// <summary>
		/// Builds the document-type choices, fetches the records for AsType, binds the combo once
		/// the window handle exists, and then starts a fresh search over the new data.
		/// </summary>
		private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
				var documentList = new List<DocumentItem>
                {
	                new DocumentItem(Document.AllSanad),
	                new DocumentItem(Document.SanadADat),
	                new DocumentItem(Document.SanadNaghl),
	                new DocumentItem(Document.SanadAmani),
	                new DocumentItem(Document.SanadMuqat),
	                new DocumentItem(Document.SanadEkhtetam),
	                new DocumentItem(Document.SanadEslahi),
	                new DocumentItem(Document.FactorFouroush),
	                new DocumentItem(Document.FactorAzSanadAmaniKharid),
	                new DocumentItem(Document.FactorAzSanadAmaniForosh),
	                new DocumentItem(Document.FactorKharid),
	                new DocumentItem(Document.FactorPishKharid),
	                new DocumentItem(Document.Hazinehiranehkharid),
	                new DocumentItem(Document.FactorPishFroosh),
	                new DocumentItem(Document.FactorForoushFaal),
	                new DocumentItem(Document.HamlVaNaghlKala),
                    new DocumentItem(Document.FactorBarAsasSanadAmaniForoush)
                };

				if(IsDisposed || token.IsCancellationRequested) return;

                var list = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, AsType, true);

                _listData = list;

				if (IsDisposed || token.IsCancellationRequested) return;

				// BeginInvoke needs a window handle, so this polls every 100 ms until one exists
				// and gives up if the form is disposed or the token is cancelled meanwhile.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);

					if (IsDisposed || token.IsCancellationRequested) return;
				}

                BeginInvoke(new Action(() =>
                {
	                try
	                {
		                // Assigns the combo's list only the first time, so later reloads keep the
		                // user's current selection.
		                if (!(DocumentBindingSource.DataSource is List<DocumentItem>))
			                DocumentBindingSource.DataSource = documentList;
	                }
	                catch (Exception ex)
	                {
		                Log.Error(ex, "");
	                }
                }));


				// Re-runs the current SearchString over the freshly loaded _listData.
				_searchToken?.Cancel();
				_searchToken = new CancellationTokenSource(60000);
				var seToken = _searchToken.Token;
				_ = Task.Run(() => SearchAsync(seToken));
			}
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; callers wrap it in Task.Run. The Where
        /// calls only compose deferred queries, so the real filtering happens later when the list
        /// is enumerated.
        /// </summary>
        private Task SearchAsync(CancellationToken token)
        {
            try
            {
				var filteredList = _listData;

				if (token.IsCancellationRequested || IsDisposed) return Task.CompletedTask;

				// Example: with _listValidStatus = [2, 5], only rows whose Id is 2 or 5 remain.
				if (_listValidStatus?.Any() ?? false)
					filteredList = filteredList?.Where(q => _listValidStatus.Contains(q.Id));
				
				if (token.IsCancellationRequested || IsDisposed) return Task.CompletedTask;

				// Splits the search text on the listed separator characters. Each non-empty
				// keyword adds its own Where, so a row must match every keyword. A keyword matches
				// when it appears in Description, Name or AsTypeName, and the match is
				// case-sensitive.
				var key = SearchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

				if (key?.Count > 0)
					foreach (var item in key)
					{
						if (token.IsCancellationRequested || IsDisposed) return Task.CompletedTask;

						if (!string.IsNullOrEmpty(item))
							filteredList = filteredList?.Where(x =>
								x.Description.Contains(item) ||
								x.Name.Contains(item) ||
								x.AsTypeName.Contains(item));
					}

				if (token.IsCancellationRequested || IsDisposed) return Task.CompletedTask;
				
				// The deferred filters and the ascending Id sort are enumerated here on the UI
				// thread by ToSortableBindingList.
				BeginInvoke(new Action(() =>
				{
					try
					{
						// Checked again because a newer search may have cancelled this one between
						// the post and its execution.
						if(token.IsCancellationRequested || IsDisposed) return;

						_filteredList = filteredList;
						SanadStatusReportBindingSource.DataSource =
							filteredList?.OrderBy(q => q.Id).ToSortableBindingList(token);
					}
					catch (Exception ex)
					{
						Log.Error(ex, "");
					}
				}));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

			return Task.CompletedTask;
        }
		/// <summary>
		/// FormClosed already calls Dispose(true), so the _isDisposed guard turns any later call
		/// into a no-op. Cancelling both tokens stops the background loops. Fields are set to null,
		/// and the ?. operators elsewhere tolerate that.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            try
            {
				if(_isDisposed) return;

				_isDisposed = true;

				_searchToken?.Cancel();
				_searchToken?.Dispose();
				_searchToken = null;

				_loadDataToken?.Cancel();
				_loadDataToken?.Dispose();
				_loadDataToken = null;

				components?.Dispose();
				base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Loads the current cashier's user and applies its sanad-status permissions to the three
		/// edit buttons.
		/// </summary>
		private async Task AccessControlAsync(CancellationToken token = default)
        {
            try
            {
				if (IsDisposed || token.IsCancellationRequested) return;

				var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

				var user = await cashier.GetUserAsync();

				// A do-while always waits at least one 100 ms delay, even when the handle already
				// exists.
				do
                {
	                await Task.Delay(100);
	                
					if(IsDisposed || token.IsCancellationRequested) return;
				} while (!IsHandleCreated);

				if (IsDisposed || token.IsCancellationRequested) return;

				BeginInvoke(new Action(() =>
				{
					try
					{
						if(IsDisposed || token.IsCancellationRequested) return;

						BTNDelete.Enabled = user.UserAccess.SanadStatus.SanadStatus_Delete;
						BTNInsert.Enabled = user.UserAccess.SanadStatus.SanadStatus_Insert;
						BTNUpdate.Enabled = user.UserAccess.SanadStatus.SanadStatus_Update;
						
					}
					catch (Exception ex)
					{
						Log.Error(ex, "");
					}
				}));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Select mode shows the checkbox column and the select button and hides insert, update and
		/// delete. Both startup tasks share one token.
		/// </summary>
		public frmSanadStatusReportMain(string contextGuid, bool isSelectMode, Document? asType = null,
	        List<int> listValidStatuses = null) :
	        base(contextGuid)
        {
			try
            {
				InitializeComponent();

                DGrid.Initialize(ApllicationSettings.APPSettings.Font, true);

                IsSelectMode = isSelectMode;
                AsType = asType;

				dgIsChecked.Visible = IsSelectMode;
                btnSelect.Visible = IsSelectMode;
                BTNInsert.Visible = BTNUpdate.Visible = !IsSelectMode;
                BTNDelete.Visible = !IsSelectMode;

                _listValidStatus = listValidStatuses;

				// The field initializer has already created a source, so this cancels an unused
				// source before replacing it.
				_loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => AccessControlAsync(token));
                _ = Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// KeyPreview is on, so the form receives these keys before the focused control. Escape
		/// cancels and closes, Insert adds, F7 edits, and Return selects or edits. Other keys go to
		/// KeyManagment.
		/// </summary>
		private async void frmSanadStatusReportMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
	            if (e.KeyCode == Keys.Escape)
	            {
		            DialogResult = DialogResult.Cancel;
		            Close();

		            return;
	            }

	            if (e.KeyCode == Keys.Insert)
	            {
		            BTNInsert.PerformClick();

		            return;
	            }

	            if (e.KeyCode == Keys.F7)
	            {
		            BTNUpdate.PerformClick();

		            return;
	            }

	            if (e.KeyCode == Keys.Delete)
	            {
		            // Delete only triggers the delete button while the search box lacks focus, so
		            // deleting characters in the search box keeps working.
		            if (!ucSearchBox1.ContainsFocus) BTNDelete.PerformClick();

		            return;
	            }

	            if (e.KeyCode == Keys.Return)
	            {
		            e.Handled = true;

		            if (IsSelectMode)
		            {
			            btnSelect.PerformClick();

			            return;
		            }
		            BTNUpdate.PerformClick();

		            return;
	            }

                await new KeyManagment(ContextGuid, this, 0)
	                .PressAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Each text change cancels the previous search and starts a new one with the updated
		/// SearchString.
		/// </summary>
		private void ucSearchBox1_OnTextChanged(object sender, EventArgs e)
		{
			try
			{
				SearchString = ucSearchBox1.Text;

				_searchToken?.Cancel();
				_searchToken = new CancellationTokenSource(60000);
				var token = _searchToken.Token;
				_ = Task.Run(() => SearchAsync(token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Down or Return moves focus from the search box into the grid.
		/// </summary>
		private void ucSearchBox1_OnKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
				{
					DGrid.Focus();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			try
			{
				Current = (SanadStatusReportBusiness) SanadStatusReportBindingSource.Current;

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Typing a letter or digit in the grid moves focus to the search box. The box's text is
		/// replaced with that single character and the caret is placed after it.
		/// </summary>
		private void DGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar.IsStringOrNumber())
				{
					ucSearchBox1.Focus();

					ucSearchBox1.Text = e.KeyChar.ToString();
					ucSearchBox1.SelectionStart = 9999;
					ucSearchBox1.SelectionLength = 0;
				}

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		/// <summary>
		/// Opens the editor on a new record and reloads the list only when the dialog returns OK.
		/// </summary>
		private void BTNInsert_OnClick(object sender, EventArgs e)
		{
			try
			{
				var frm = new frmSanadStatusReport(ContextGuid,
					new SanadStatusReportBusiness(ContextGuid));
				if (frm.ShowDialog(this) != DialogResult.OK) return;
				
				_loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => LoadDataAsync(token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		private void frmSanadStatusReportMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
		/// <summary>
		/// Toggles IsChecked on the current row only when the click lands in the checkbox column. A
		/// checked row is painted LightCyan and an unchecked one White.
		/// </summary>
		private void DGrid_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
				if(DGrid?.CurrentCell == null ||
				    DGrid?.CurrentRow == null ||
				   DGrid?.CurrentCell.ColumnIndex != dgIsChecked.Index) return;

                Current.IsChecked = !Current.IsChecked;
                DGrid.CurrentRow.DefaultCellStyle.BackColor = Current.IsChecked
	                ? Color.LightCyan
	                : Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Requires a current row. Only checked rows still present in _filteredList are returned,
		/// so rows hidden by the current search are left out even if checked. The result can be an
		/// empty list.
		/// </summary>
		private void btnSelect_OnClick(object sender, EventArgs e)
        {
            using var jaeger = new JaegerMonitor();
            {
				try
				{
					if (Current == null)
					{
						DGrid.Focus();
						return;
					}

					SelectedItems = _filteredList
						?.Where(q => q.IsChecked)
						.ToList();

					DialogResult = DialogResult.OK;
					Close();

				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
            }

        }
		/// <summary>
		/// A double-click selects in select mode and edits otherwise.
		/// </summary>
		private void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
               if(IsSelectMode)
					btnSelect.PerformClick();
               else
                   BTNUpdate.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Re-fetches the record by Id so the editor works on a fresh copy. The list reloads only
		/// after the editor returns OK.
		/// </summary>
		private async void BTNUpdate_OnClick(object sender, EventArgs e)
        {
            try
            {
				if(Current == null) return;

				var item = await SanadStatusReportBusiness.GetAsync(ContextGuid,Current.Id);

				if(item == null) return;

                var frm = new frmSanadStatusReport(ContextGuid, item);
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
		/// <summary>
		/// Instead of removing the record, this flips its Status and saves it after a confirmation
		/// whose default button is No. Errors are collected in res. The finally block runs on every
		/// exit: it shows the errors if there are any and otherwise reloads. Early returns, such as
		/// no current row or the user answering No, also lead to a reload.
		/// </summary>
		private async void BTNDelete_OnClick(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
			var res = new ReturnedSaveFuncInfo();

			try
			{
                try
                {
					DGrid.Focus();

					if (Current == null) return;

                    var item = await SanadStatusReportBusiness.GetAsync(ContextGuid, Current.Id);

					if (MessageBox.Show("آیا برای حذف کردن مطمئن هستید؟",
						"هشدار",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button2,
						MessageBoxOptions.RightAlign) != DialogResult.Yes) return;
					
					item.Status = !item.Status;
					
                    res.AddReturnedValue(await item.SaveAsync(system, true));
				}
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    res.AddReturnedValue(ex, "");
                }
            }
			finally
			{
				if (res.HasError)
				{
					await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در حذف");
				}
				else
				{
					_loadDataToken?.Cancel();
					_loadDataToken = new CancellationTokenSource(60000);
					var token = _loadDataToken.Token;
					_ = Task.Run(() => LoadDataAsync(token));
				}
			}
        }
		/// <summary>
		/// ValueMember is "Document", so SelectedValue holds the chosen Document. The reload uses
		/// it as the new AsType.
		/// </summary>
		private void cmbSanadType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if(cmbSanadType.SelectedItem == null) return;

                AsType = (Document)cmbSanadType.SelectedValue;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => LoadDataAsync(token));
            }
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Designer layout. AutoGenerateColumns is off, so each grid column binds through its
		/// DataPropertyName, and dgIsChecked binds to IsChecked. The Guid, Modified, Status,
		/// ContextGuid, MetaData and AsType columns are hidden. The combo takes its items from
		/// DocumentBindingSource, showing DocumentStr and returning Document.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			var headerCellStyle = new DataGridViewCellStyle();
			var defaultCellStyle = new DataGridViewCellStyle();
			var rowHeaderCellStyle = new DataGridViewCellStyle();
			var rowsCellStyle = new DataGridViewCellStyle();
			this.DGrid = new DataGridView();
			this.dgIsChecked = new DataGridViewCheckBoxColumn();
			this.idDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.AsTypeName = new DataGridViewTextBoxColumn();
			this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
			this.contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.metaDataDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.asTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.SanadStatusReportBindingSource = new BindingSource(this.components);
			this.BTNUpdate = new UcButtons();
			this.BTNInsert = new UcButtons();
			this.BTNDelete = new UcButtons();
			this.btnSelect = new UcButtons();
			this.ucSearchBox1 = new UcSearchBox();
			this.DocumentBindingSource = new BindingSource(this.components);
			this.cmbSanadType = new ComboBox();
			this.label6 = new Label();
			((ISupportInitialize)this.DGrid).BeginInit();
			((ISupportInitialize)this.SanadStatusReportBindingSource).BeginInit();
			((ISupportInitialize)this.DocumentBindingSource).BeginInit();
			this.SuspendLayout();
			// 
			// DGrid
			// 
			this.DGrid.AllowUserToAddRows = false;
			this.DGrid.AllowUserToDeleteRows = false;
			this.DGrid.AllowUserToResizeRows = false;
			this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.DGrid.AutoGenerateColumns = false;
			this.DGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerCellStyle.BackColor = Color.FromArgb(192, 255, 255);
			headerCellStyle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			headerCellStyle.ForeColor = SystemColors.WindowText;
			headerCellStyle.SelectionBackColor = Color.DodgerBlue;
			headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
			headerCellStyle.WrapMode = DataGridViewTriState.True;
			this.DGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
			this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGrid.Columns.AddRange(new DataGridViewColumn[]
			{
				this.dgIsChecked,
				this.idDataGridViewTextBoxColumn,
				this.AsTypeName,
				this.nameDataGridViewTextBoxColumn,
				this.descriptionDataGridViewTextBoxColumn,
				this.guidDataGridViewTextBoxColumn,
				this.modifiedDataGridViewTextBoxColumn,
				this.statusDataGridViewCheckBoxColumn,
				this.contextGuidDataGridViewTextBoxColumn,
				this.metaDataDataGridViewTextBoxColumn,
				this.asTypeDataGridViewTextBoxColumn
			});
			this.DGrid.DataSource = this.SanadStatusReportBindingSource;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = Color.FromArgb(192, 255, 255);
			defaultCellStyle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = Color.DodgerBlue;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.DGrid.DefaultCellStyle = defaultCellStyle;
			this.DGrid.GridColor = Color.FromArgb(208, 215, 229);
			this.DGrid.Location = new Point(144, 51);
			this.DGrid.Name = "DGrid";
			this.DGrid.RightToLeft = RightToLeft.Yes;
			rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeaderCellStyle.BackColor = Color.FromArgb(192, 255, 255);
			rowHeaderCellStyle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			rowHeaderCellStyle.ForeColor = SystemColors.WindowText;
			rowHeaderCellStyle.SelectionBackColor = Color.DodgerBlue;
			rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
			this.DGrid.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
			this.DGrid.RowHeadersVisible = false;
			rowsCellStyle.BackColor = Color.FromArgb(192, 255, 255);
			rowsCellStyle.SelectionBackColor = Color.DodgerBlue;
			this.DGrid.RowsDefaultCellStyle = rowsCellStyle;
			this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.DGrid.Size = new Size(636, 507);
			this.DGrid.TabIndex = 36;
			this.DGrid.KeyPress += new KeyPressEventHandler(this.DGrid_KeyPress);
			this.DGrid.MouseClick += new MouseEventHandler(this.DGrid_MouseClick);
			this.DGrid.MouseDoubleClick += new MouseEventHandler(this.DGrid_MouseDoubleClick);
			// 
			// dgIsChecked
			// 
			this.dgIsChecked.DataPropertyName = "IsChecked";
			this.dgIsChecked.HeaderText = "";
			this.dgIsChecked.Name = "dgIsChecked";
			this.dgIsChecked.Width = 25;
			// 
			// idDataGridViewTextBoxColumn
			// 
			this.idDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.idDataGridViewTextBoxColumn.DataPropertyName = "Id";
			this.idDataGridViewTextBoxColumn.HeaderText = "شناسه";
			this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
			this.idDataGridViewTextBoxColumn.ReadOnly = true;
			this.idDataGridViewTextBoxColumn.Width = 67;
			// 
			// AsTypeName
			// 
			this.AsTypeName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.AsTypeName.DataPropertyName = "AsTypeName";
			this.AsTypeName.HeaderText = "نوع سند";
			this.AsTypeName.Name = "AsTypeName";
			this.AsTypeName.ReadOnly = true;
			this.AsTypeName.Width = 75;
			// 
			// nameDataGridViewTextBoxColumn
			// 
			this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
			this.nameDataGridViewTextBoxColumn.HeaderText = "عنوان";
			this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
			this.nameDataGridViewTextBoxColumn.ReadOnly = true;
			this.nameDataGridViewTextBoxColumn.Width = 62;
			// 
			// descriptionDataGridViewTextBoxColumn
			// 
			this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
			this.descriptionDataGridViewTextBoxColumn.HeaderText = "شرح";
			this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
			this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// guidDataGridViewTextBoxColumn
			// 
			this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
			this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
			this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
			this.guidDataGridViewTextBoxColumn.Visible = false;
			// 
			// modifiedDataGridViewTextBoxColumn
			// 
			this.modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
			this.modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
			this.modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
			this.modifiedDataGridViewTextBoxColumn.Visible = false;
			// 
			// statusDataGridViewCheckBoxColumn
			// 
			this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
			this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
			this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
			this.statusDataGridViewCheckBoxColumn.Visible = false;
			// 
			// contextGuidDataGridViewTextBoxColumn
			// 
			this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
			this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
			this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
			this.contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
			this.contextGuidDataGridViewTextBoxColumn.Visible = false;
			// 
			// metaDataDataGridViewTextBoxColumn
			// 
			this.metaDataDataGridViewTextBoxColumn.DataPropertyName = "MetaData";
			this.metaDataDataGridViewTextBoxColumn.HeaderText = "MetaData";
			this.metaDataDataGridViewTextBoxColumn.Name = "metaDataDataGridViewTextBoxColumn";
			this.metaDataDataGridViewTextBoxColumn.Visible = false;
			// 
			// asTypeDataGridViewTextBoxColumn
			// 
			this.asTypeDataGridViewTextBoxColumn.DataPropertyName = "AsType";
			this.asTypeDataGridViewTextBoxColumn.HeaderText = "AsType";
			this.asTypeDataGridViewTextBoxColumn.Name = "asTypeDataGridViewTextBoxColumn";
			this.asTypeDataGridViewTextBoxColumn.Visible = false;
			// 
			// SanadStatusReportBindingSource
			// 
			this.SanadStatusReportBindingSource.DataSource = typeof(SanadStatusReportBusiness);
			this.SanadStatusReportBindingSource.CurrentChanged += new EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
			// 
			// BTNUpdate
			// 
			this.BTNUpdate.BackColor = Color.Transparent;
			this.BTNUpdate.CornerType = EnButtonCornerType.Rounded;
			this.BTNUpdate.DisplayText = "ویرایش";
			this.BTNUpdate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.BTNUpdate.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.BTNUpdate.IsShowMoreDetails = false;
			this.BTNUpdate.Location = new Point(3, 80);
			this.BTNUpdate.Margin = new Padding(4, 5, 4, 5);
			this.BTNUpdate.Name = "BTNUpdate";
			this.BTNUpdate.RightToLeft = RightToLeft.Yes;
			this.BTNUpdate.Size = new Size(134, 28);
			this.BTNUpdate.TabIndex = 143;
			this.BTNUpdate.TitleFont = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.BTNUpdate.Type = EnButtonType.Normal;
			this.BTNUpdate.OnClick += new UcButtons.OnClickEventHandler(this.BTNUpdate_OnClick);
			// 
			// BTNInsert
			// 
			this.BTNInsert.BackColor = Color.Transparent;
			this.BTNInsert.CornerType = EnButtonCornerType.Rounded;
			this.BTNInsert.DisplayText = "افزودن";
			this.BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.BTNInsert.IsShowMoreDetails = false;
			this.BTNInsert.Location = new Point(3, 51);
			this.BTNInsert.Margin = new Padding(4, 5, 4, 5);
			this.BTNInsert.Name = "BTNInsert";
			this.BTNInsert.RightToLeft = RightToLeft.Yes;
			this.BTNInsert.Size = new Size(134, 28);
			this.BTNInsert.TabIndex = 144;
			this.BTNInsert.TitleFont = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.BTNInsert.Type = EnButtonType.Green;
			this.BTNInsert.OnClick += new UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
			// 
			// BTNDelete
			// 
			this.BTNDelete.BackColor = Color.Transparent;
			this.BTNDelete.CornerType = EnButtonCornerType.Rounded;
			this.BTNDelete.DisplayText = "حذف";
			this.BTNDelete.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.BTNDelete.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.BTNDelete.IsShowMoreDetails = false;
			this.BTNDelete.Location = new Point(3, 108);
			this.BTNDelete.Margin = new Padding(4, 5, 4, 5);
			this.BTNDelete.Name = "BTNDelete";
			this.BTNDelete.RightToLeft = RightToLeft.Yes;
			this.BTNDelete.Size = new Size(134, 28);
			this.BTNDelete.TabIndex = 145;
			this.BTNDelete.TitleFont = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.BTNDelete.Type = EnButtonType.Normal;
			this.BTNDelete.OnClick += new UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
			// 
			// btnSelect
			// 
			this.btnSelect.BackColor = Color.Transparent;
			this.btnSelect.CornerType = EnButtonCornerType.Rounded;
			this.btnSelect.DisplayText = "انتخاب";
			this.btnSelect.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnSelect.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnSelect.IsShowMoreDetails = false;
			this.btnSelect.Location = new Point(3, 51);
			this.btnSelect.Margin = new Padding(4, 5, 4, 5);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.RightToLeft = RightToLeft.Yes;
			this.btnSelect.Size = new Size(134, 28);
			this.btnSelect.TabIndex = 147;
			this.btnSelect.TitleFont = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.btnSelect.Type = EnButtonType.Green;
			this.btnSelect.OnClick += new UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
			// 
			// ucSearchBox1
			// 
			this.ucSearchBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.ucSearchBox1.BackColor = Color.Transparent;
			this.ucSearchBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.ucSearchBox1.IsSaerchBox = true;
			this.ucSearchBox1.Location = new Point(203, 5);
			this.ucSearchBox1.Margin = new Padding(4, 5, 4, 5);
			this.ucSearchBox1.Name = "ucSearchBox1";
			this.ucSearchBox1.RightToLeft = RightToLeft.Yes;
			this.ucSearchBox1.SelectionLength = 0;
			this.ucSearchBox1.SelectionStart = 0;
			this.ucSearchBox1.Size = new Size(547, 44);
			this.ucSearchBox1.TabIndex = 148;
			this.ucSearchBox1.OnTextChanged += new UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
			this.ucSearchBox1.OnKeyDown += new UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
			// 
			// DocumentBindingSource
			// 
			this.DocumentBindingSource.DataSource = typeof(DocumentItem);
			// 
			// cmbSanadType
			// 
			this.cmbSanadType.Cursor = Cursors.Hand;
			this.cmbSanadType.DataSource = this.DocumentBindingSource;
			this.cmbSanadType.DisplayMember = "DocumentStr";
			this.cmbSanadType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSanadType.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			this.cmbSanadType.FormattingEnabled = true;
			this.cmbSanadType.Location = new Point(3, 12);
			this.cmbSanadType.Name = "cmbSanadType";
			this.cmbSanadType.Size = new Size(134, 26);
			this.cmbSanadType.TabIndex = 149;
			this.cmbSanadType.ValueMember = "Document";
			this.cmbSanadType.SelectedIndexChanged += new EventHandler(this.cmbSanadType_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = Color.Transparent;
			this.label6.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			this.label6.Location = new Point(139, 15);
			this.label6.Name = "label6";
			this.label6.Size = new Size(54, 18);
			this.label6.TabIndex = 150;
			this.label6.Text = "نوع سند:";
			this.label6.TextAlign = ContentAlignment.MiddleRight;
			// 
			// frmSanadStatusReportMain
			// 
			this.AutoScaleDimensions = new SizeF(7F, 18F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(784, 561);
			this.Controls.Add(this.cmbSanadType);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.ucSearchBox1);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.BTNUpdate);
			this.Controls.Add(this.BTNInsert);
			this.Controls.Add(this.BTNDelete);
			this.Controls.Add(this.DGrid);
			this.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
			this.KeyPreview = true;
			this.Margin = new Padding(4);
			this.MinimumSize = new Size(800, 600);
			this.Name = "frmSanadStatusReportMain";
			this.RightToLeft = RightToLeft.Yes;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "لیست وضعیت اسناد";
			this.WindowState = FormWindowState.Maximized;
			this.FormClosed += new FormClosedEventHandler(this.frmSanadStatusReportMain_FormClosed);
			this.KeyDown += new KeyEventHandler(this.frmSanadStatusReportMain_KeyDown);
			((ISupportInitialize)this.DGrid).EndInit();
			((ISupportInitialize)this.SanadStatusReportBindingSource).EndInit();
			((ISupportInitialize)this.DocumentBindingSource).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
