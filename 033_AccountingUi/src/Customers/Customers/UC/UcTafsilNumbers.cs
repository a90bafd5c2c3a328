using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;

namespace AccountingUi.Customers.Customers.UC
{
    /// <summary>
    /// The phone numbers of a person (title and number a row), edited in a grid that always ends in an empty
    /// row to type the next number in (the grid's own new row binds no item under Mono, so what was typed
    /// there never reached the list); List hands the rows that hold a number to the person's save.
    /// </summary>
    public class UcTafsilNumbers : UserControl
    {
        private readonly DataGridView _grid;
        private readonly BindingList<TafsilNumberBusiness> _rows = new BindingList<TafsilNumberBusiness>();
        private string _contextGuid;
        private Guid _ownerGuid;

        public UcTafsilNumbers()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TafsilNumberBusiness.Title), HeaderText = "عنوان" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TafsilNumberBusiness.OriginalNumber), HeaderText = "شماره" });
            _grid.DataSource = _rows;
            _grid.CellValueChanged += (s, e) => AddEmptyRow();
            AddEmptyRow();
            Controls.Add(_grid);
        }

        /// <summary>The numbers typed, in their order; rows left without a number are dropped.</summary>
        public List<TafsilNumberBusiness> List
        {
            get
            {
                short ordinal = 0;
                var list = _rows.Where(q => q.OriginalNumber > 0).ToList();
                foreach (var row in list)
                {
                    row.Ordinal = ordinal++;
                    row.CalcedNumber = row.OriginalNumber;
                    row.TafsilGuid = _ownerGuid;
                    row.ContextGuid ??= _contextGuid;
                    row.Modified = DateTime.Now;
                }
                return list;
            }
        }

        /// <summary>
        /// Shows the stored numbers of the person (or its detail account) ownerGuid; with none stored (a
        /// person not saved yet) the rows given by SetNumbers stay.
        /// </summary>
        public async Task InitAsync(string contextGuid, Guid ownerGuid, CancellationToken token)
        {
            _contextGuid = contextGuid;
            _ownerGuid = ownerGuid;
            var numbers = ownerGuid == Guid.Empty ? new List<TafsilNumberBusiness>() : await TafsilNumberBusiness.GetAsync(contextGuid, ownerGuid, token);
            if (IsDisposed || token.IsCancellationRequested || numbers.Count == 0)
                return;
            SetNumbers(numbers);
        }

        /// <summary>Shows these numbers in place of the rows.</summary>
        public void SetNumbers(IEnumerable<TafsilNumberBusiness> numbers)
        {
            _rows.Clear();
            foreach (var number in (numbers ?? Enumerable.Empty<TafsilNumberBusiness>()).OrderBy(q => q.Ordinal))
                _rows.Add(number);
            AddEmptyRow();
        }

        /// <summary>Commits the cell being typed, so List holds it.</summary>
        public void EndEdit()
        {
            _grid.EndEdit();
            BindingContext[_rows].EndCurrentEdit();
        }

        private void AddEmptyRow()
        {
            if (_rows.Count == 0 || _rows[_rows.Count - 1].OriginalNumber > 0)
                _rows.Add(NewRow());
        }

        private TafsilNumberBusiness NewRow() => new TafsilNumberBusiness(_contextGuid) { TafsilGuid = _ownerGuid, Ordinal = (short)_rows.Count };
    }
}
