using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// The accounting document this invoice makes, checked before the save: every row names an
        /// account (moein) and the debit and credit columns balance (a difference under 1 is rounding).
        /// An invoice that posts no document (SanadAffective off, or temporary) passes, as does a type
        /// GenerateSanadAsync builds no document for (the save decides those).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SanadDetIsOkAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!SanadAffective || GetIsTemp())
                return ret;
            var sanad = await GenerateSanadAsync(system, token, tranName);
            if (sanad == null)
                return ret;
            var rows = (sanad.ListSanad_Det ?? new List<Sanad_DetBusiness>()).Where(p => p != null).ToList();
            if (rows.Any(p => p.MoeinGuid == Guid.Empty && (p.Debit != 0 || p.Credit != 0)))
                ret.AddError(system, "حساب معین یکی از ردیف های سند فاکتور مشخص نشده است");
            var debit = rows.Sum(p => p.Debit);
            var credit = rows.Sum(p => p.Credit);
            if (Math.Abs(debit - credit) >= 1)
                ret.AddError(system, $"سند فاکتور تراز نیست. بدهکار: {debit:N0} بستانکار: {credit:N0}");
            return ret;
        }
    }
}
