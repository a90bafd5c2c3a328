/*
 * Returns one BazsaziDataAccounting per context GUID. The instance is created on the first request
 * and kept in a static dictionary, so later calls with that GUID return the same object.
 */
using AccountingDal.Interfaces;
using System.Collections.Generic;
using System.Threading;

namespace AccountingUi.Bazsazi
{
    public class BazsaziFactory : IBazsaziFactory
    {
        private static Dictionary<string, IBazsazi> _store = new Dictionary<string, IBazsazi>();

        public IBazsazi Get(string contextGuid, CancellationToken token)
        {
            _store.TryGetValue(contextGuid, out var ret);

            if (ret == null)
            {
                ret = new BazsaziDataAccounting(contextGuid);
                _store.Add(contextGuid, ret);
            }

            return ret;
        }
    }
}
