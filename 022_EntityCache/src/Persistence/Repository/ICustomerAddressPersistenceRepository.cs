/*
 * Declares a disposable repository whose Equals overload compares a CustomerAddressBusiness under
 * a transaction name. It also redeclares GetHashCode and ToString.
 */
using System;
using EntityCache.Business;
using EntityCache.Interfaces;

namespace EntityCache.Persistence.Repository
{
    public interface ICustomerAddressPersistenceRepository :  IDisposable
    {
        bool Equals(CustomerAddressBusiness item, string tranName);
        int GetHashCode();
        string ToString();
    }
}
