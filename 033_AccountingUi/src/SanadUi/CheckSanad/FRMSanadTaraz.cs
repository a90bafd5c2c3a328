/*
 * Shows the results of two voucher checks in a right-to-left window with one tab per check. The
 * constructor builds two identical read-only grids. LoadDataAsync then runs the two queries on the
 * thread pool, one after the other, and binds both lists on the UI thread, either at once through
 * BeginInvoke or when Load fires. HasData reads the fields that LoadDataAsync replaces, so the
 * caller runs LoadDataAsync before checking HasData and before showing the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using FormCustom;
using Serilog;

namespace AccountingUi.SanadUi.CheckSanad
{
    /// <summary>
    /// Lists what the document check (clsSanadTaraz.CheckSanadAsync) found: the documents whose
    /// rows carry different dates and the documents whose debit and credit differ. The caller
    /// runs LoadDataAsync and shows the window only when HasData.
    /// </summary>
    public class FRMSanadTaraz : AccountingBaseForm
    {
        private readonly DataGridView dgDate;
        private readonly DataGridView dgTaraz;
        /// <summary>
        /// Both lists start empty, so HasData is false until LoadDataAsync replaces them.
        /// </summary>
        private List<clsSanadTaraz> _dateList = new List<clsSanadTaraz>();
        private List<clsSanadTaraz> _tarazList = new List<clsSanadTaraz>();

        public IMenuAccess Access { get; }

        /// <summary>True once LoadDataAsync has found a document in either list.</summary>
        public bool HasData => _dateList.Count > 0 || _tarazList.Count > 0;

        public FRMSanadTaraz(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            dgDate = NewGrid("dgDate");
            dgTaraz = NewGrid("dgTaraz");
            var tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true };
            var tpDate = new TabPage("اسناد با تاریخ های متفاوت");
            var tpTaraz = new TabPage("اسناد غیر تراز");
            tpDate.Controls.Add(dgDate);
            tpTaraz.Controls.Add(dgTaraz);
            // The unbalanced tab is added first, so it is the tab selected when the window opens.
            tabs.TabPages.Add(tpTaraz);
            tabs.TabPages.Add(tpDate);

            SuspendLayout();
            ClientSize = new Size(760, 420);
            Controls.Add(tabs);
            Name = "FRMSanadTaraz";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "بررسی تراز اسناد";
            ResumeLayout(false);
        }

        /// <summary>
        /// Both grids share these columns. A date-check row never sets Debit, Credit or Difference,
        /// so those cells show 0 in the date grid.
        /// </summary>
        private static DataGridView NewGrid(string name)
        {
            var grid = new DataGridView
            {
                Name = name,
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            // AutoGenerateColumns is off, so only these six properties appear, each matched by its
            // DataPropertyName.
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.SanadNo), HeaderText = "شماره سند", Width = 90 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.DateSh), HeaderText = "تاریخ", Width = 90 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.Debit), HeaderText = "بدهکار", Width = 110 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.Credit), HeaderText = "بستانکار", Width = 110 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.Difference), HeaderText = "اختلاف", Width = 110 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(clsSanadTaraz.Description), HeaderText = "شرح", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            return grid;
        }

        /// <summary>
        /// Reads both lists off the UI thread, then binds them on it (the form may not have a
        /// handle yet; the binding then waits for Load).
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                // The two queries run in sequence, and a null result becomes an empty list, so
                // HasData and Bind never see null.
                _dateList = await Task.Run(() => clsSanadTaraz.GetAllSanadDate(ContextGuid)) ?? new List<clsSanadTaraz>();
                _tarazList = await Task.Run(() => clsSanadTaraz.GetAllSanadTaraz(ContextGuid)) ?? new List<clsSanadTaraz>();
                // BeginInvoke needs a window handle. Until one exists, binding waits for the Load
                // event, which runs when the window is first shown.
                if (IsHandleCreated)
                    BeginInvoke(new Action(Bind));
                else
                    Load += (s, e) => Bind();
            }
            catch (Exception ex)
            {
                // The error is rethrown after logging, so the caller still receives the query
                // error.
                Log.Error(ex, "");
                throw;
            }
        }

        private void Bind()
        {
            // A plain List raises no change notifications, so later changes to the list do not
            // refresh the grid.
            dgDate.DataSource = _dateList;
            dgTaraz.DataSource = _tarazList;
        }
    }
}
