using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// The notification panel: the unread notes (یادداشت ها) that are due by the end of today, newest due first, as
    /// NoteBusiness reads them; read again each time it is shown (LoadAsync).
    /// </summary>
    public class UcMainNotification : UserControl
    {
        private readonly ListBox _list;

        public UcMainNotification()
        {
            _list = new ListBox { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes, IntegralHeight = false };
            Controls.Add(_list);
        }

        public async Task LoadAsync(string contextGuid)
        {
            try
            {
                var filter = new NoteFilter { Status = NoteStatus.UnRead, DateSarresidTo = DateTime.Today.AddDays(1).AddSeconds(-1) };
                var notes = await NoteBusiness.GetAllAsync(contextGuid, EnSystem.Accounting, filter, default);
                if (IsDisposed)
                    return;
                _list.Items.Clear();
                foreach (var note in (notes ?? Enumerable.Empty<NoteBusiness>()).OrderByDescending(q => q.DateSarResidM))
                    _list.Items.Add($"{note.Title}: {note.Text}");
                if (_list.Items.Count == 0)
                    _list.Items.Add(PacketParser.Utilities.GetTranslate("یادداشتی برای امروز نیست"));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
