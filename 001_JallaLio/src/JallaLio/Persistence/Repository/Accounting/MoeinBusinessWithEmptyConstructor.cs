/*
 * Subclasses MoeinBusiness, adding one settable Guid property and declaring no constructor.
 */
using EntityCache.Business.Accounting;
using System;

namespace JallaLio.Persistence.Repository.Accounting
{

    internal class MoeinBusinessWithEmptyConstructor : MoeinBusiness
    {
        public Guid KolGuidTempOnwithoutCtor { get;  set; }
    }
}
