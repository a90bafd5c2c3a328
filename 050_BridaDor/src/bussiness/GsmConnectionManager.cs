using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Keeps, per API key, the positive reference ids of queued SMS messages.
    /// </summary>
    public static class GsmConnectionManager
    {
        static ConcurrentDictionary<string, HashSet<long>> _dic = new ConcurrentDictionary<string, HashSet<long>>();
        public static void Add2Queue(List<Sms.SmsOutBox> lst)
        {
            using var l4 = new JaegerMonitor();
            int i = 0;

            try
            {
                i = 1;
                if (!(lst?.Any() ?? false)) return;
                i = 2;
                // The key is taken from the first item only, so the whole list is assumed to share
                // one API key.
                _dic.TryGetValue(lst?.FirstOrDefault()?.ApiKey ?? "", out var hashSetRefrenceId);
                i = 3;
                if (hashSetRefrenceId == null) hashSetRefrenceId = new HashSet<long>();

                i = 5;
                // GetOrAdd returns the set already stored for the key, if any, so every call uses
                // the same set. HashSet isn't thread-safe, so adds to it are made under a lock.
                hashSetRefrenceId = _dic.GetOrAdd(lst[0].ApiKey, hashSetRefrenceId);
                i = 6;
                lock (hashSetRefrenceId)
                foreach (var item in lst)
                {
                    i = 7;
                    // Ids of zero or below, and null items, are skipped.
                    if (!hashSetRefrenceId.Contains(item?.RefrencedId ?? 0) && (item?.RefrencedId ?? 0) > 0)
                        hashSetRefrenceId.Add(item.RefrencedId);
                    i = 10;
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, string.Format("Line:{0}", i)); }
        }
    }
}
