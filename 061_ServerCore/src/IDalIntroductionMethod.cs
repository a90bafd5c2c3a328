/*
 * Stores WebIntroductionMethod rows. Save takes depId and hashId and answers with a collection of
 * SaveResponse. Reads run per partition: GetPartitionsAsync lists the short partition numbers,
 * then GetAllAsync takes one partition with a connection.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalIntroductionMethod
    {
        Task<IEnumerable<WebIntroductionMethod>> GetAllAsync(IClsConnectionData connection, short partition);

        /// <summary>
        /// Takes no depId, so the Guid alone selects the row.
        /// </summary>
        Task<WebIntroductionMethod> LoadDataAsync(Guid guid);


        Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebIntroductionMethod> lst, ENSource source, CancellationToken token);

        Task<IEnumerable<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    }
}
