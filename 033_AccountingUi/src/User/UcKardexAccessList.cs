using PacketParser.Access;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace AccountingUi.User
{
    /// <summary>
    /// The stock-record access list of a user group: one UcKardexAccess box per product group
    /// (or other access record), shown one under another.
    /// </summary>
    public class UcKardexAccessList : UserControl
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            AutoScroll = true,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false
        };

        public UcKardexAccessList()
        {
            Controls.Add(_panel);
        }

        /// <summary>Shows one box per record of the list; the boxes shown before are dropped.</summary>
        public void Init(List<clsKardexAccess> list, CancellationToken token)
        {
            try
            {
                _panel.Controls.Clear();
                foreach (var item in list ?? new List<clsKardexAccess>())
                {
                    if (token.IsCancellationRequested) return;
                    AddData(item);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Adds a box for the record unless one for its Guid is shown already.</summary>
        public void AddData(clsKardexAccess value)
        {
            if (value == null || Items.Any(q => q.Guid == value.Guid)) return;
            var box = new UcKardexAccess { Guid = value.Guid, Type = value.Type, GroupText = value.Name };
            box.SetData(value);
            _panel.Controls.Add(box);
        }

        public void RemoveData(Guid guid)
        {
            foreach (var box in Items.Where(q => q.Guid == guid).ToList())
            {
                _panel.Controls.Remove(box);
                box.Dispose();
            }
        }

        /// <summary>The records as the boxes now hold them.</summary>
        public List<clsKardexAccess> GetListData() => Items.Select(q => q.GetData()).Where(q => q != null).ToList();

        private IEnumerable<UcKardexAccess> Items => _panel.Controls.OfType<UcKardexAccess>();
    }
}
