/*
 * ConnectionLoggerDets accumulates traffic statistics for a connection. It keeps a packet count,
 * total bytes, total elapsed milliseconds, and a start time and last-seen time. Each call to
 * ProgressPacket adds one packet and overwrites packType with that packet's type.
 */
using System;

namespace PacketParser.Entities
{
    public class ConnectionLoggerDets
    {
        public PacketType packType { get; set; }
        public long totalBytes { get; set; }
        public short count { get; set; }
        public DateTime StarTime { get; set; } = DateTime.Now;
        public DateTime LastTime { get; set; } = DateTime.Now;
        public string ConnectionUniqueId;
        #region Methods
        public long TotalElapsedMiliseconds { get; set; }
        public void ProgressPacket(Packet pack,string ConnectionUniqueId,long elapsedTime)
        {
            using (new JaegerMonitor("ProgressPacket"))
            {
                int step = 0;
                try
                {
                    step = 1;
                    // A null packet is ignored without counting.
                    if (pack == null)
                        return;
                    step = 2;
                    packType = pack.PacketType;
                    step = 3;
                    // count is a short, so in an unchecked context it wraps to negative after
                    // 32,767 packets.
                    count++;
                    step = 4;
                    TotalElapsedMiliseconds += elapsedTime;
                    step = 5;
                    // Size is measured by serializing the packet uncompressed, so totals ignore
                    // any wire compression.
                    totalBytes += pack.ToBytes(ENCompressedMode.None).Length;
                    step = 6;
                    LastTime = DateTime.Now;
                    step = 7;
                }
                catch (Exception exc)
                {
                    // The log names the last step reached and the packet's text, or "is null!!".
                    WebErrorLog.ErrorLogInstance.StartLog(exc,string.Format("Line:{0} , Data:{1}", step,pack?.ToString(false) ?? "is null!!"));
                    
                }
            }
        }
        #endregion
    }
}
