using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces.Accounting;

namespace PacketParser.DalInterfaces
{
    /// <summary>
    /// Data source of a turnover ledger: the rows for a filter, and the lookups by guid that turn
    /// a row's guids into accounts, products, units and user names. The lookups are synchronous.
    /// </summary>
    public interface IDalTurnover
    {
        Task<ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsil>>> GetAllAsync(string contextGuid
            , GardeshTafsiliFilter filter
            , EnSystem system, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000);
        ITafsil GetTafsil(short depId, Guid guid);
        IKol GetKol(short depId, Guid guid);
        IMoein GetMoein(short depId, Guid guid, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000);
        IProduct GetProduct(short depId, Guid guid);
        IUserAcc GetUserAcc(short depId, Guid userAccGuid);
        string GetUserAccName(short depId, Guid userAccGuid);
        IPrdVahed GetPrdVahed(short depId, Guid guid);
    }
}
