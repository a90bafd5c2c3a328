/*
 * Declares the repository contract for BillMasterBusiness rows. It inherits every member from
 * IRepository and adds none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Bill
{
    public interface IBillMasterRepository : IRepository<BillMasterBusiness>
    {
    }
}
