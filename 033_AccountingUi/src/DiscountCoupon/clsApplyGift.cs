/*
 * Lets a user pick gift details for one gift through a modal dialog shown over a cached form,
 * returning null when nothing is chosen.
 */
using FormCustom.Cache;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Gift;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.DiscountCoupon
{
    public class clsApplyGift : IApplyGift
    {
        public string ContextGuid { get; private set; }
        public CacheBaseForm Owner { get; private set; }

        public clsApplyGift(string contextGuid, CacheBaseForm owner)
        {
            ContextGuid = contextGuid;
            Owner = owner;
        }

        public async Task<IEnumerable<IGiftDetail>> SelectGiftAsync(Guid giftGuid, CancellationToken token = default)
        {
            try
            {
                // An empty gift id yields null without opening the dialog.
                if (giftGuid == Guid.Empty)
                    return null;
                var frm = new Gift.frmSelectGift(ContextGuid, giftGuid);
                // Any dialog result other than OK, such as cancel or close, yields null.
                if (frm.ShowDialog(Owner) != System.Windows.Forms.DialogResult.OK)
                    return null;
                return frm.SelectedGifts;
            }
            catch (Exception exp)
            {
                // The exception is logged, and the bare throw then rethrows it with its original
                // stack trace.
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
        }
    }
}
