/*
 * Sends a packet with retries and waits for its acknowledgement. A static map holds one manager
 * per packet key, and each manager keeps a completion source per key and the connection ids that
 * have answered. Send attaches the static response handler on its first call, fires the send on
 * the thread pool, and waits for the source to complete or for a timeout. When a response arrives,
 * the handler finds the manager, records the responding connection id and completes the source.
 */
using PacketParser.TransferLayer.Interfaces;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;

namespace PacketParser
{
    public class PacketDeliveryManager
    {
        /// <summary>
        /// Send stores managers under packet.UniqueKey(), while the handler looks them up by
        /// PacketReferenceId followed by Part as strings, so the two must form the same text for a
        /// response to match.
        /// </summary>
        private static readonly ConcurrentDictionary<string, PacketDeliveryManager> _dic = new ConcurrentDictionary<string, PacketDeliveryManager>();

        public short TryCount { get; set; }
        /// <summary>
        /// TryAdd in the retry loop keeps the first source, so a response arriving during a retry
        /// delay still completes it and the next wait returns at once.
        /// </summary>
        public ConcurrentDictionary<string, TaskCompletionSource<bool>> dicPacketsUniqueKey { get; set; } = new ConcurrentDictionary<string, TaskCompletionSource<bool>>();
        public ConcurrentBag<string> Guids { get; set; } = new ConcurrentBag<string>();
        /// <summary>
        /// Static, so the handler is attached only to the webContext passed with the first Send.
        /// </summary>
        static bool Inited = false;
        public PacketDeliveryManager()
        {
            using var monitor = new JaegerMonitor();
        }

        /// <summary>
        /// Returns true only when a response arrives within TimeOutSeconds and either no connection
        /// id was given or that id has answered. With RetryCount 3, TimeOutSeconds 10 and
        /// NextRetrySeconds 5, a failing send takes about 45 seconds, because the delay also
        /// follows the last attempt. A RetryCount of zero or less sends nothing.
        /// </summary>
        public static async Task<bool> Send(ISender sender, Packet packet, WebContextHolder webContext, int TimeOutSeconds, short RetryCount, short NextRetrySeconds, string connectionUniqueId)
        {
            if (packet == null)
            {
                return false;
            }
            try
            {
                WebErrorLog.Instance.Trace($"http://DataSent.com{packet.PacketType}");
                if (!Inited)
                {
                    webContext.Packet.OnResponse += PacketInstance_OnResponse;
                }
                Inited = true;
                packet.DeliveryRequested = true;
                // GetOrAdd after the lookup makes concurrent senders of the same key share one
                // manager.
                _dic.TryGetValue(packet.UniqueKey(), out PacketDeliveryManager pManager);
                if (pManager == null)
                {
                    pManager = new PacketDeliveryManager();
                    pManager = _dic.GetOrAdd(packet.UniqueKey(), pManager);
                }
                for (var retryCount = 0; retryCount < RetryCount; retryCount++)
                {
                    pManager.dicPacketsUniqueKey.TryAdd(packet.UniqueKey(), new TaskCompletionSource<bool>());
                    // The send is not awaited, so its errors do not reach the catch below.
                    Task.Run(() => sender.SendData(packet, connectionUniqueId));
                    var result = await pManager.PartExistsWithTimeout(packet.Part, connectionUniqueId, packet, TimeOutSeconds);
                    if (result)
                    {
                        return result;
                    }
                    await Task.Delay(NextRetrySeconds * 1000);
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            packet.SendResult = false;
            return false;
        }

        private async Task<bool> PartExistsWithTimeout(int part, string guid, Packet packet, int timeOutSeconds)
        {
            try
            {
                // Races the completion source against a timer; a missing key throws, is logged,
                // and yields false.
                var timeout = Task.Delay(timeOutSeconds * 1000);
                var firstFinished = await Task.WhenAny(dicPacketsUniqueKey[packet.UniqueKey()].Task, timeout);
                if (firstFinished == timeout) // Timeout
                {
                    return false;
                }
                if (guid == null)
                {
                    return true;
                }
                return Guids.Contains(guid);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return false;
        }

        private static async Task PacketInstance_OnResponse(object sender, BaseEventArgs e)
        {
            int Line = 0;

            using var monitor = new JaegerMonitor();
            var LogText = "";
            try
            {
                Line = 1;
                WebErrorLog.Instance.Trace("PacketInstance_OnResponse:" + e.ToString());
                Line = 2;
                _dic.TryGetValue(e.PacketReferenceId.ToString() + e.Part.ToString(), out PacketDeliveryManager temp);
                Line = 3;
                if (temp != null)
                {
                    Line = 40;
                    LogText += $"//e.UniqueKey():{e.UniqueKey()}//";
                    Line = 41;
                    // Responses whose key Send never registered are ignored.
                    if (temp.dicPacketsUniqueKey.ContainsKey(e.UniqueKey()))
                    {
                        Line = 42;
                        LogText += $"//ConnectionUniqueId:{e.ConnectionUniqueId}//";
                        Line = 43;
                        LogText += $"//temp.guids:[{string.Join(",", temp.Guids)}]//";
                        Line = 44;
                        Line = 50;
                        // The id is added before the source completes, so the waiter finds it in
                        // Guids once it is released.
                        temp.Guids.Add(e.ConnectionUniqueId);
                        Line = 6;
                        temp.dicPacketsUniqueKey[e.UniqueKey()].TrySetResult(true);
                        Line = 7;
                    }
                    Line = 8;
                }
                Line = 9;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{Line}*{LogText}*"); }
        }
    }
}
