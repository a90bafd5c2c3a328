/*
 * Shows the mismatch rows it is given and fixes the selected ones. The fix button sends each
 * selected row, one after another, to FixData_MoghayeratAsync with the context's connection
 * string. Every result is gathered into one ReturnedSaveFuncInfo. Rows fixed without error leave
 * _list, and the grid is rebound to a fresh copy. Any errors are shown; if all went well and
 * nothing is left, the form closes.
 */
using AccountingDal.Bazsazi;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.Bazsazi
{
    /// <summary>
    /// Lists the account and product balance mismatches (clsMoghayeratDets, from sp_GlobalCheckAllHesab)
    /// that CLSMoghayerat found after its repair, and fixes the chosen rows with
    /// clsMoghayeratDets.FixData_MoghayeratAsync. (The document-level mismatch list is
    /// SanadUi.SanadEdit.FRMMoghayerat.)
    /// </summary>
    public class FRMMoghayerat : CacheBaseForm
    {
        private readonly List<clsMoghayeratDets> _list;
        private readonly DataGridView _grid = new DataGridView();
        private readonly Button _btnFix = new Button();

        public FRMMoghayerat(string contextGuid, List<clsMoghayeratDets> list) : base(contextGuid)
        {
            // A null list is shown as an empty grid.
            _list = list ?? new List<clsMoghayeratDets>();
            Text = "حساب های زیر دارای مغایرت می باشند";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(560, 400);
            // KeyPreview lets the form's KeyDown see Escape even while the grid has focus.
            KeyPreview = true;

            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoGenerateColumns = false;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsMoghayeratDets.Name), HeaderText = "عنوان", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsMoghayeratDets.Moghayerat), HeaderText = "مغایرت", Width = 140 });
            _btnFix.Dock = DockStyle.Bottom;
            _btnFix.Height = 32;
            _btnFix.Text = "اصلاح ردیف های انتخاب شده";
            _btnFix.Click += BtnFix_Click;
            Controls.Add(_grid);
            Controls.Add(_btnFix);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            // The grid is bound to a copy, so removing fixed rows from _list does not change the
            // bound list until it is rebound.
            Load += (s, e) => _grid.DataSource = _list.ToList();
        }

        private async void BtnFix_Click(object sender, EventArgs e)
        {
            try
            {
                // Full-row selection makes each selected row one item; rows not bound to a
                // clsMoghayeratDets are dropped.
                var selected = _grid.SelectedRows.Cast<DataGridViewRow>()
                    .Select(r => r.DataBoundItem as clsMoghayeratDets).Where(q => q != null).ToList();
                if (!selected.Any()) return;
                // Disabled while the awaits run, so a second click cannot start a parallel pass.
                _btnFix.Enabled = false;
                var connectionString = ContextGuid.GetSqlConnectionString();
                var res = new ReturnedSaveFuncInfo();
                foreach (var item in selected)
                {
                    // Rows are fixed one at a time, and a failure does not stop the remaining
                    // rows.
                    var one = await clsMoghayeratDets.FixData_MoghayeratAsync(item, connectionString);
                    res.AddReturnedValue(one);
                    // Failed rows stay in _list and can be selected again.
                    if (!one.HasError) _list.Remove(item);
                }

                if (IsDisposed) return;
                _grid.DataSource = _list.ToList();
                // With three rows listed and two fixed, one row remains and the form stays open.
                // It closes only when no error occurred and nothing is left.
                if (res.HasError)
                    MessageBox.Show(this, await res.GetErrorMessageAsync(), Text);
                else if (!_list.Any())
                    Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // Runs after an exception too, unless the form was closed during the fixes.
                if (!IsDisposed) _btnFix.Enabled = true;
            }
        }
    }
}
