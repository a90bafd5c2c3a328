using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The two lookups GetAllQueryAsync (OrderPersistenceRepositoryBase.AllQuery.cs) makes for the
    /// customer-mobile criterion of the order list.
    /// </summary>
    internal abstract partial class OrderPersistenceRepositoryBase
    {
        /// <summary>
        /// Orders of this type whose printed addressee (SanadPrint, saved with the order) has this mobile number.
        /// </summary>
        private static Task<List<Guid>> GetAllOrderGuidsFromSanadPrintAsync(Acc_ModelContext context, Document factorType,
            long mobile, CancellationToken token) =>
            context.SanadPrint.Where(q => q.AsType == factorType && q.MobileLong == mobile)
                .Select(q => q.AsGuid).Distinct().ToListAsync(token);

        /// <summary>
        /// Orders of the query built so far whose customer has this number among its numbers (TafsilNumber).
        /// </summary>
        private static Task<List<Guid>> GetAllOrderGuidsFromTafsilNumbersAsync(Acc_ModelContext context, long mobile,
            IQueryable<Order> orders, CancellationToken token)
        {
            var tafsilGuids = context.TafsilNumber.Where(q => q.CalcedNumber == mobile || q.OriginalNumber == mobile)
                .Select(q => q.TafsilGuid);
            return orders.Where(q => tafsilGuids.Contains(q.TafsilGuid)).Select(q => q.Guid).ToListAsync(token);
        }
    }
}
