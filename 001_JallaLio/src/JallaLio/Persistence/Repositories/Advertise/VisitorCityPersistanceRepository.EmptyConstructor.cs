using System;
using EntityCache.Business.Advertise;

namespace JallaLio.Persistence.Repositories.Advertise
{
    internal partial class VisitorCityPersistanceRepository
    {
        /// <summary>
        /// Lets the LINQ projections build business objects with an object initializer, because
        /// VisitorCityBusiness needs a context guid in its constructor.
        /// </summary>
        internal class VisitorCityBusinessWithEmptyConstructor : VisitorCityBusiness
        {
            public VisitorCityBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }
    }
}
