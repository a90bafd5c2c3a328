/*
 * Pastes voucher rows from the clipboard into a voucher. The clipboard text is read as JSON, and
 * each row is rebound to the target voucher with a fresh Guid. Rows without a MoeinGuid are then
 * cleared before the pasted rows are added.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingDal.ClipBoard
{
    public class ClipBoardDataParser
    {
        public async static Task ParseSanadDetailAsync(SanadBusiness sanad)
        {
            try
            {
                // Clipboard.GetText needs an STA thread, as Windows Forms requires; empty text
                // ends the paste without changes.
                var data = Clipboard.GetText();
                if (string.IsNullOrEmpty(data))
                    return ;
                List<Sanad_DetBusiness> list = Json.FromJson<List<Sanad_DetBusiness>>(data);
                if (list?.Any() == true)
                {
                    foreach (var item in list)
                    {
                        item.ContextGuid = sanad.ContextGuid;
                        item.Guid = Guid.NewGuid();
                        item.AsGuid = sanad.Guid;
                    }
                }
                // Nothing is removed from the voucher unless at least one row was read, so a null
                // or empty list leaves the voucher as it was.
                if (list?.Any() != true)
                    return ;
                var q = sanad.ListSanad_Det.Where(w => w.MoeinGuid == Guid.Empty).ToList();
                if (q != null && q.Any())
                {
                    foreach (var itm in q)
                    {
                        await sanad.RemoveFromListSanad(itm.Guid, PacketParser.Entities.EnSystem.Accounting);
                    }
                }
                await sanad.AddRangeToListSanadAsync(list, PacketParser.Entities.EnSystem.Accounting, true);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so the caller sees the failure; rows
                // already removed are not put back.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
