/*
 * Holds event payload types for connection and sleep notifications, plus a helper that copies
 * client configurations.
 */
using PacketParser.Connection;
using System;
using System.Collections.Generic;
using System.Threading;


namespace ClientHub
{
    public class SingleConnectionEventArgs : EventArgs
    {
        public string ConnectionUrl { get; set; }
        public CancellationToken cancellationToken { get; set; }
        public string ConnectionId { get; set; }

    }
    public class SleepEventArgs
    {
        public int SleepTime { get;  set; }
        public string ConnectionId { get;  set; }
        public string Url { get;  set; }
    }
    public static class Aux
    {
        /// <summary>
        /// Builds a new list of config.Copy() results in input order; an empty sequence gives an
        /// empty list, and a null one throws when enumerated.
        /// </summary>
        public static List<ClientConfig> CopyAll(this IEnumerable<ClientConfig> configs, bool different = true)
        {

            var res = new List<ClientConfig>();
            foreach (var config in configs)
            {

                res.Add(config.Copy());
            }
            return res;

        }
    }
}
