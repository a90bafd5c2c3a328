/*
 * Contract for ServiceReceiptDetailRelationBusiness rows, built on
 * INoGuidRepository<ServiceReceiptDetailRelationBusiness>, which adds no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IServiceReceiptDetailRelationRepository : INoGuidRepository<ServiceReceiptDetailRelationBusiness>
    {
    }
}
