/*
 * Holds a list box of up to 50 customers that LoadDataAsync finds for a search text. The control
 * is visible only while there are matches. Picking an item stores it, hides the control and raises
 * SelectedGuidEvent with its Guid. SelectedCustomer prefers the highlighted item over the stored
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Sell_.UC
{
    /// <summary>
    /// The sale panel's customer drop list: the customers that match the typed code/name. Enter or a
    /// double click picks one (SelectedGuidEvent); Escape hides the list.
    /// </summary>
    public class UCCustomers : UserControl
    {
        private readonly ListBox _list;
        /// <summary>
        /// Set by Pick or by the host. It is returned only when no list item is highlighted.
        /// </summary>
        private CusCompactBusiness _selected;

        public event EventHandler<Guid> SelectedGuidEvent;

        public UCCustomers()
        {
            _list = new ListBox { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes, DisplayMember = nameof(CusCompactBusiness.Name) };
            _list.DoubleClick += (s, e) => Pick();
            _list.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Return) { e.Handled = true; Pick(); }
                else if (e.KeyCode == Keys.Escape) { e.Handled = true; Visible = false; }
            };
            Controls.Add(_list);
        }

        public int Count => _list.Items.Count;

        /// <summary>The highlighted customer, or the one set by the host.</summary>
        public CusCompactBusiness SelectedCustomer
        {
            get => _list.SelectedItem as CusCompactBusiness ?? _selected;
            set => _selected = value;
        }

        /// <summary>
        /// The new modifier hides the base Focus, so a call made through a UserControl reference
        /// runs only the base method.
        /// </summary>
        public new void Focus()
        {
            base.Focus();
            _list.Focus();
            // Selecting the first item lets Enter pick a customer at once.
            if (_list.Items.Count > 0 && _list.SelectedIndex < 0)
                _list.SelectedIndex = 0;
        }

        public async Task LoadDataAsync(string contextGuid, string search, CancellationToken token)
        {
            try
            {
                var res = await CusCompactBusiness.GetAllAsync(contextGuid, null, EnSystem.Accounting, search ?? "", null, token, true, top: 50);
                // A cancelled or failed search returns before touching the list, so its results
                // never replace the current items.
                if (token.IsCancellationRequested || IsDisposed || res.HasError)
                    return;
                var items = res.value?.ToList() ?? new List<CusCompactBusiness>();
                void Fill()
                {
                    _list.BeginUpdate();
                    _list.Items.Clear();
                    _list.Items.AddRange(items.Cast<object>().ToArray());
                    _list.EndUpdate();
                    // An empty result hides the control, and matches bring it in front of the
                    // other controls.
                    Visible = items.Count > 0;
                    if (Visible)
                        BringToFront();
                }
                // Fill changes controls, so it is posted to the UI thread when this code runs on
                // another thread.
                if (InvokeRequired)
                    BeginInvoke(new Action(Fill));
                else
                    Fill();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void Pick()
        {
            // With nothing highlighted, no customer is stored and no event is raised.
            if (!(_list.SelectedItem is CusCompactBusiness customer))
                return;
            _selected = customer;
            Visible = false;
            SelectedGuidEvent?.Invoke(this, customer.Guid);
        }
    }
}
