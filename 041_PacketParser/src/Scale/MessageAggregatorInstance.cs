/*
 * Keeps a static, thread-safe registry of one IMessageAggregator per scale number.
 */
using System.Collections.Concurrent;

namespace PacketParser.Scale
{
    public static class MessageAggregatorInstance
    {
        static ConcurrentDictionary<int, IMessageAggregator> _dic = new ConcurrentDictionary<int, IMessageAggregator>();
        public static void SetMessageAggregatorInstance(int scaleNumber, IMessageAggregator messageAggregator)
        {
            // Removing and then adding replaces any earlier instance; between the two calls a
            // reader can briefly find no instance.
            _dic.TryRemove(scaleNumber, out _);
            _dic.TryAdd(scaleNumber, messageAggregator);
        }
        public static IMessageAggregator GetInstance(int scaleNumber)
        {
            // Returns null when nothing is registered for that number.
            _dic.TryGetValue(scaleNumber, out var ret);
            return ret;

        }
    }
}
