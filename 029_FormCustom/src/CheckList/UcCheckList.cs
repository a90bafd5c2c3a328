using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Models;
using Serilog;

namespace FormCustom.CheckList
{
    /// <summary>
    /// A note's check list: one row a task, ticked when done. A new task is typed in the box
    /// under the list and added with Enter; Delete removes the selected row. CheckList gives the
    /// rows back in their order. Written from its caller (frmNoteNew).
    /// </summary>
    public class UcCheckList : UserControl
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _txtNew = new TextBox { Dock = DockStyle.Bottom };

        public UcCheckList()
        {
            Controls.Add(_list);
            Controls.Add(_txtNew);
            _txtNew.KeyDown += TxtNew_KeyDown;
            _list.KeyDown += List_KeyDown;
        }

        public List<CheckListModel> CheckList =>
            _list.Items.Cast<string>().Select((title, i) => new CheckListModel
            {
                Title = title,
                IsChecked = _list.GetItemChecked(i),
                Ordinal = i
            }).ToList();

        public Task InitAsync(string contextGuid, List<CheckListModel> items, CancellationToken token = default)
        {
            try
            {
                if (token.IsCancellationRequested) return Task.CompletedTask;
                void fill()
                {
                    _list.Items.Clear();
                    foreach (var item in (items ?? new List<CheckListModel>()).OrderBy(q => q.Ordinal))
                        _list.Items.Add(item.Title ?? "", item.IsChecked);
                }
                if (InvokeRequired) Invoke((Action)fill);
                else fill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private void TxtNew_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || string.IsNullOrWhiteSpace(_txtNew.Text)) return;
            _list.Items.Add(_txtNew.Text.Trim(), false);
            _txtNew.Clear();
            e.SuppressKeyPress = true;
        }

        private void List_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && _list.SelectedIndex >= 0)
                _list.Items.RemoveAt(_list.SelectedIndex);
        }
    }
}
