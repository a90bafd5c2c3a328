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

        /// <summary>The person's contract in force on the date, from the contract cache.</summary>
        public static Task<GharardadNew> GetAsync(string contextGuid, int personId, DateTime date, CancellationToken token = default) =>
            Task.FromResult(CacheGharardads.Instance(contextGuid).GetByPersonId(personId, date));

        /// <summary>The person's contract over the period, from the contract cache.</summary>
        public static Task<GharardadNew> GetAsync(string contextGuid, int personId, DateTime dateStart, DateTime dateEnd, CancellationToken token = default) =>
            Task.FromResult(CacheGharardads.Instance(contextGuid).Get(personId, dateStart, dateEnd));
    }
}
