/*
 * Full-text word repository that keeps the base behaviour but refuses batch saves. SaveRangeAsync
 * always throws NotImplementedException, with its message passed through Utilities.GetTranslate.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using EntityCache.Business.Indexes;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class FullTextWordPersistenceRepository : FullTextWordPersistenceRepositoryBase
    {
        public FullTextWordPersistenceRepository(ContextHolder context) : base(context) { }
        /// <summary>
        /// Because the method is async, the exception is stored in the returned task and surfaces
        /// when the task is awaited.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<FullTextWordBusiness> lst, CancellationToken token, string tranName)
            => throw new NotImplementedException(Utilities.GetTranslate("توقع نداریم که فراخوانی بشه!"));
    }
}
