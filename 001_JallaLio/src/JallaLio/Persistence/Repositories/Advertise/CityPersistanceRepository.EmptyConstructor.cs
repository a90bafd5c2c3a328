using System;
using EntityCache.Business.Advertise;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal partial class CityPersistanceRepository
    {
        /// <summary>
        /// Used only in query projections, where a parameterless constructor is needed. Its context
        /// id is the string form of Guid.Empty, so the results are not tied to any caller's
        /// context.
        /// </summary>
        internal class CityBusinessWithEmptyConstructor : CityBusiness
        {
            public CityBusinessWithEmptyConstructor() : base(Guid.Empty.ToString()) { }
        }
    }
}
