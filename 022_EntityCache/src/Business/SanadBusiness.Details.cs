using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class SanadBusiness
    {
        /// <summary>
        /// Adds a row that closes the given balance of the account: a positive (debit) balance is
        /// posted as credit and a negative one as debit. A zero balance adds nothing.
        /// </summary>
        public async Task<Sanad_DetBusiness> AddDetailAsync(Guid moeinGuid, Guid? tafsilGuid, decimal value, CancellationToken token = default, string tran = "")
        {
            if (value == 0)
                return null;
            var det = new Sanad_DetBusiness(ContextGuid, EnSystem.Accounting, Guid, Document.Sanad, 0)
            {
                MasterGuid = Guid,
            };
            await det.SetMoeinGuidAsync(moeinGuid, token, tran);
            if (tafsilGuid.HasValue)
                await det.SetTafsilGuidAsync(tafsilGuid, tran, token);
            if (value > 0)
                det.Credit = value;
            else
                det.Debit = -value;
            await AddRangeToListSanadAsync(new List<Sanad_DetBusiness> { det }, EnSystem.Accounting, true, token);
            return det;
        }

        /// <summary>
        /// A new voucher in the given context with every row of the source voucher on the other
        /// side (debit for credit), e.g. the opening voucher of a new year from the closing voucher
        /// of the old one.
        /// </summary>
        public static async Task<SanadBusiness> InverseAsync(string contextGuid, SanadBusiness source, string description, DateTime? dateM, int sanadNo, SanadType sanadType, string rowDescription, CancellationToken token = default, string tranName = "")
        {
            if (source == null)
                return null;
            var inverse = new SanadBusiness(contextGuid)
            {
                Guid = Guid.NewGuid(),
                DateM = dateM ?? DateTime.Now,
                Description = description,
                SanadNo = sanadNo,
                SanadType = sanadType,
                UserGuid = source.UserGuid,
            };
            var rows = new List<Sanad_DetBusiness>();
            foreach (var det in source.ListSanad_Det ?? new List<Sanad_DetBusiness>())
            {
                var row = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, inverse.Guid, Document.Sanad, 0)
                {
                    MasterGuid = inverse.Guid,
                    RowDesc = string.IsNullOrEmpty(rowDescription) ? det.RowDesc : rowDescription,
                };
                await row.SetMoeinGuidAsync(det.MoeinGuid, token, tranName);
                if (det.TafsilGuid.HasValue)
                    await row.SetTafsilGuidAsync(det.TafsilGuid, tranName, token);
                if (det.Debit != 0)
                    row.Credit = det.Debit;
                else
                    row.Debit = det.Credit;
                rows.Add(row);
            }
            await inverse.AddRangeToListSanadAsync(rows, EnSystem.Accounting, false, token);
            return inverse;
        }
    }
}
