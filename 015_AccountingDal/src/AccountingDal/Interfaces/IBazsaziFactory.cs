/*
 * Returns an IBazsazi bound to a context guid, with an optional cancellation token.
 */
using System.Threading;

namespace AccountingDal.Interfaces
{
    public interface IBazsaziFactory
    {
        IBazsazi Get(string contextGuid, CancellationToken token = default);
    }
}
