/*
 * Declares the Tolid formula repository. It adds to IRepository a lookup of every formula for one
 * product Guid, returned as a List.
 */
using EntityCache.Business.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    public interface ITolidFormulaRepository : IRepository<TolidFormulaBusiness>
    {
        Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token, string tranName);
    }
}
