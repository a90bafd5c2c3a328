/*
 * Lets ProductCompactBusiness be created without arguments by passing Guid.Empty, as a string, to
 * its constructor.
 */
using System;
using EntityCache.Business;

namespace JallaLio.Persistence.Repositories
{
    internal class ProductCompactBusinessWithEmptyConstructor : ProductCompactBusiness
    {
        public ProductCompactBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {

        }
    }
}
