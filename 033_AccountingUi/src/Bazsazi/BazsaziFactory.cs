/*
 * Hands out one BazsaziDataAccounting per context guid, creating it on first request and keeping
 * it in a static dictionary that every factory instance shares.
 */
using AccountingDal.Interfaces;
using System.Collections.Generic;
using System.Threading;

namespace AccountingUi.Bazsazi
{
    public class BazsaziFactory : IBazsaziFactory
    {
        static Dictionary<string, IBazsazi> _store = new Dictionary<string, IBazsazi>();
        public IBazsazi Get(string contextGuid, CancellationToken token = default)
        {
            _store.TryGetValue(contextGuid, out var result);

            if (result is null)
            {
                result = new BazsaziDataAccounting(contextGuid);
                _store.Add(contextGuid, result);
            }
            return result;
        }
    }
}
