using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    public partial class GharardadNew
    {
        /// <summary>The contracts of the people that touch the period, from the contract cache.</summary>
        public static Task<List<GharardadNew>> GetAllAsync(string contextGuid, List<int> personIds, DateTime dateStart,
            DateTime dateEnd, CancellationToken token = default) =>
            Task.FromResult(CacheGharardads.Instance(contextGuid).Get(personIds, dateStart, dateEnd));
    }
}
