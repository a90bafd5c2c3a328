/*
 * Holds a department's WebHyperLink rows: a synchronous batch save, a load by int id, and an async
 * listing filtered by a modified date.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalHyperLink
    {
        void Save(short depId, IEnumerable<WebHyperLink> lst);


        WebHyperLink LoadData(short depId, int id);

        /// <summary>
        /// The token defaults, so callers may pass only depId and modified.
        /// </summary>
        Task<IEnumerable<WebHyperLink>> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken = default);

    }
}
