/*
 * Lets KolBusiness be created with no arguments by passing the empty Guid as a string.
 */
using System;
using EntityCache.Business.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class KolBusinessWithEmptyConstructor : KolBusiness
    {
        /// <summary>
        /// Every instance passes the same value, so instances aren't distinguished by this
        /// argument.
        /// </summary>
        public KolBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
        {
        }
    }
}
