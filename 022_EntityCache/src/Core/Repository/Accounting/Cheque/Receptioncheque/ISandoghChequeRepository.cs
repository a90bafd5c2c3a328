/*
 * Repository contract for SandoghChequeBusiness records. It takes all its members from
 * IRepository<SandoghChequeBusiness> and declares none of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque
{
    public interface ISandoghChequeRepository : IRepository<SandoghChequeBusiness>
    {
    }
}
