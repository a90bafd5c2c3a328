/*
 * Declares the repository contract for PhoneBookBusiness records, adding a filtered query.
 */
using EntityCache.Business.Accounting.PhoneBook;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters.Global;

namespace EntityCache.Core.Repository.Accounting.PhoneBook
{
    public interface IPhoneBookRepository:IRepository<PhoneBookBusiness>,INoGuidRepository<PhoneBookBusiness>,IDisposable
    {
        /// <summary>
        /// Yields PhoneBookReportBusiness items rather than PhoneBookBusiness, driven by a
        /// PhoneBookFilter.
        /// </summary>
        Task<IEnumerable<PhoneBookReportBusiness>> GetAllAsync(PhoneBookFilter filter, CancellationToken token, string tranName = null);
    }
}
