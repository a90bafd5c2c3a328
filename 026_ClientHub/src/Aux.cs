/*
 * Extension that returns a new list holding a Copy() of each config, in enumeration order; the
 * second argument is not read.
 */
using PacketParser.Connection;
using System.Collections.Generic;

namespace ClientHub
{
    public static class Aux
    {
       public static List<ClientConfig> CopyAll(this IEnumerable<ClientConfig> configs, bool different = true)
        {
            var l = new List<ClientConfig>();
            foreach (var config in configs)
            {
                l.Add(config.Copy());
            }

            return l;
        }
    }
}
