using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Customers.MasterController
{
    /// <summary>
    /// One list of the customer window (titles, groups, roles, areas, supervisors, visitors): InitAsync reads it
    /// and hands it to what shows it, a combo (ForCombo) or a handler of the window.
    /// </summary>
    public class ListController<T>
    {
        private readonly Func<string, CancellationToken, Task<IEnumerable<T>>> _load;
        private readonly Func<IReadOnlyList<T>, CancellationToken, Task> _show;

        public ListController(Func<string, CancellationToken, Task<IEnumerable<T>>> load, Func<IReadOnlyList<T>, CancellationToken, Task> show)
        {
            _load = load;
            _show = show;
        }

        /// <summary>The list as last read.</summary>
        public IReadOnlyList<T> Items { get; private set; } = new List<T>();

        /// <summary>A list shown in a combo (or list box), by displayMember, with valueMember as its value.</summary>
        public static ListController<T> ForCombo(ListControl combo, Func<string, CancellationToken, Task<IEnumerable<T>>> load, string displayMember, string valueMember = "Guid")
            => new ListController<T>(load, (items, token) =>
            {
                if (!combo.IsDisposed)
                {
                    combo.DisplayMember = displayMember;
                    combo.ValueMember = valueMember;
                    combo.DataSource = items.ToList();
                }
                return Task.CompletedTask;
            });

        /// <summary>Reads the list and shows it; a list the context's store does not hold is logged and shows empty.</summary>
        public async Task InitAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                Items = (await _load(contextGuid, token))?.ToList() ?? new List<T>();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "ListController<{Type}>", typeof(T).Name);
                Items = new List<T>();
            }
            if (!token.IsCancellationRequested)
                await _show(Items, token);
        }
    }
}
