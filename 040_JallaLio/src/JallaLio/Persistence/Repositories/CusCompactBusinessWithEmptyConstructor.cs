/*
 * Gives CusCompactBusiness a parameterless constructor by passing Guid.Empty as text to the base.
 */
using EntityCache.Business;
using System;

namespace JallaLio.Persistence.Repositories;

internal class CusCompactBusinessWithEmptyConstructor : CusCompactBusiness
{
    public CusCompactBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
    {
    }
}
