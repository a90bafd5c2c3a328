using PacketParser.BusinessLayer;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.UC
{
    /// <summary>
    /// A list window edited in its grid (the hotel's halls and facilities, the customer roles): a new row adds one,
    /// Save stores the rows that changed (those the window finds complete), Delete asks and makes the current one
    /// inactive; after each the list is read again.
    /// </summary>
    public abstract class EditableListWindowBase<T> : ListWindowBase where T : class
    {
        protected readonly BindingList<T> Rows = new BindingList<T>();
        private readonly HashSet<T> _changed = new HashSet<T>();

        protected EditableListWindowBase(string contextGuid, string title, int width, int height)
            : base(contextGuid, title, width, height)
        {
            DGrid.ReadOnly = false;
            DGrid.AllowUserToAddRows = true;
            DGrid.DataError += (s, e) => e.ThrowException = false;
            Rows.AllowNew = true;
            Rows.AddingNew += (s, e) => e.NewObject = NewRow();
            Rows.ListChanged += (s, e) =>
            {
                if (e.NewIndex >= 0 && e.NewIndex < Rows.Count && e.ListChangedType != ListChangedType.ItemDeleted)
                    _changed.Add(Rows[e.NewIndex]);
            };
            AddButton("ذخیره", SaveChangedAsync);
            AddButton("حذف", () => RemoveConfirmedAsync(() => Task.FromResult(CurrentRow), RemoveRowAsync));
        }

        /// <summary>The row a new grid line starts as.</summary>
        protected abstract T NewRow();

        /// <summary>The rows to show, in their order.</summary>
        protected abstract Task<IEnumerable<T>> ReadRowsAsync();

        /// <summary>Whether a changed row is complete enough to save (a title given).</summary>
        protected abstract bool IsComplete(T row);

        protected abstract Task<ReturnedSaveFuncInfo> SaveRowAsync(T row);

        /// <summary>Makes the row inactive and saves it.</summary>
        protected abstract Task<ReturnedSaveFuncInfo> RemoveRowAsync(T row);

        /// <summary>The current grid row where it is one of the list's.</summary>
        protected T CurrentRow => Selected<T>() is T row && Rows.Contains(row) ? row : null;

        protected override async Task<IList> ReadAsync()
        {
            var list = await ReadRowsAsync();
            Rows.RaiseListChangedEvents = false;
            Rows.Clear();
            foreach (var item in list ?? Enumerable.Empty<T>())
                Rows.Add(item);
            Rows.RaiseListChangedEvents = true;
            _changed.Clear();
            DGrid.DataSource = null;
            return Rows;
        }

        private async Task SaveChangedAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.EndEdit();
                foreach (var item in _changed.Where(IsComplete).ToList())
                    res.AddReturnedValue(await SaveRowAsync(item));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            await ReloadAsync();
        }
    }
}
