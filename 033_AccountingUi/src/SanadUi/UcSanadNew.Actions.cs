using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        /// <summary>
        /// Picks the ledger account of the current line (a key typed in the account code cell):
        /// the same pick as the account menu item, MenuItemKolMoein_Click.
        /// </summary>
        private Task SelectMoeinAsync()
        {
            MenuItemKolMoein_Click(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Deletes the current line after the user confirms (No is the default). Lines made by
        /// other documents are left alone; the voucher drops the disposed line and renumbers.
        /// </summary>
        private Task DeleteRowAsync()
        {
            try
            {
                DGrid.Focus();
                if (SelectedItem == null || DGrid.CurrentRow == null) return Task.CompletedTask;
                if (!IsManualSanad(DGrid.CurrentRow.Index)) return Task.CompletedTask;
                if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف سطر جاری هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) ==
                    DialogResult.Yes)
                {
                    SelectedItem.Dispose(Sysstem);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Fills the current manual line with what balances the voucher: the other lines' debit
        /// less their credit goes to this line's credit (or, when negative, to its debit). With no
        /// current line an empty one is added first.
        /// </summary>
        private async Task FillRests()
        {
            try
            {
                if (Sanad == null) return;
                if (SelectedItem == null) await AddEmpRowAsync(Sanad.NextOrdinal());
                var line = SelectedItem;
                if (line == null || DGrid.CurrentRow == null || !IsManualSanad(DGrid.CurrentRow.Index)) return;
                var others = Sanad.ListSanad_Det?.Where(p => p != null && !p.IsDisposed && p.Guid != line.Guid).ToList();
                var rest = (others?.Sum(p => p.Debit) ?? 0) - (others?.Sum(p => p.Credit) ?? 0);
                line.Debit = rest < 0 ? -rest : 0;
                line.Credit = rest > 0 ? rest : 0;
                DGrid.Refresh();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Shows only the voucher's manual lines (those IsManualSanad lets the user edit: free
        /// documents and lines of unknown source); picAllArticles shows them all again.
        /// </summary>
        private Task CreateManual()
        {
            try
            {
                sanadDetBusinessBindingSource.DataSource = Sanad?.ListSanad_Det?
                    .Where(p => p != null && (IsFromOrder || p.AsType == Document.FreeDocument || p.AsType == Document.Unknown))
                    .ToSortableBindingList();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }
    }
}
