/*
 * Frames, validates and decodes terminal replies for activities that produce a typed result T.
 * Analyse skips to the first STX byte (2) and reads an ASCII length field. It then checks the ETX
 * byte (3) and the LRC byte, maps the packet-type byte onto the inherited State, and hands the
 * payload to the subclass's Deserialize when the packet is a Response. Transmitter sends a message
 * and re-analyses replies until State becomes Ack or Nack, so callers read both the returned
 * buffer and State afterwards. Every offset and span comes from FramePduLen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Interface;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    abstract class PcPosActivity<T> : PcPosActivity
    {
        internal abstract T Deserialize(byte[] buffer, string orderId);

        internal abstract T Start(string serialNo, string orderId);

        public string DllVersion { get; private set; }

        /// <summary>
        /// Keeps the modem that Transmitter sends through and that Analyse reads for its timeout
        /// flag.
        /// </summary>
        internal PcPosActivity(IModem modem, string dllVersion)
        {
            Modem = modem;
            DllVersion = dllVersion;
        }

        internal virtual T Analyse(byte[] buffer, string orderId, out int pcPosStatusCode)
        {
            // T needs a public parameterless constructor. This default instance is what callers
            // get back for every outcome other than a Response.
            var obj = (T) Activator.CreateInstance(typeof(T));

            try
            {
                var packetLength = 0;

                var bufferList = new List<byte>();
                // Discards every byte before the first STX (2), so leading noise is ignored. A
                // buffer with no STX leaves the list empty.
                bufferList.AddRange(buffer.SkipWhile(q => q != 2));

                if (bufferList.Count == 0)
                {
                    State = EnBelrotorPacketType.Unknown;
                    // With nothing framed, a canceled activity reports 2 unless the modem saw a
                    // timeout; every other case reports 0.
                    if (IsCanceled)
                        pcPosStatusCode = Modem.HasTimeoutError ? 0 : 2;
                    else
                        pcPosStatusCode = 0;
                }
                else
                {
                    // The length field is ASCII digits. Non-numeric text gives status 5 with the
                    // default object.
                    if (
                        !Int32.TryParse(
                            Encoding.ASCII.GetString(bufferList.GetRange(FramePduLen.Header, FramePduLen.Length).ToArray()),
                            out packetLength))
                    {
                        // parsing error
                        State = EnBelrotorPacketType.Unknown;
                        pcPosStatusCode = 5;
                    }
                    else
                    {
                        // packetLength counts everything after the length field, including ETX and
                        // LRC, so ETX sits Footer+Lrc bytes before the frame end. A buffer shorter
                        // than the declared length makes GetRange throw, which the catch below
                        // logs and rethrows.
                        if (!bufferList.GetRange(FramePduLen.Header + FramePduLen.Length + packetLength - FramePduLen.Footer - FramePduLen.Lrc, FramePduLen.Footer).ToArray().GetValue(0).Equals((byte) 3))
                        {
                            //3 is the ascii code for ETX byte
                            State = EnBelrotorPacketType.Unknown;
                            pcPosStatusCode = 5;
                            return obj;
                        }

                        // The LRC covers the bytes from the length field up to, but not including,
                        // the ETX byte.
                        var lrc = Utility.GetLRC(bufferList.GetRange(FramePduLen.Header, packetLength + FramePduLen.Length - FramePduLen.Lrc - FramePduLen.Footer).ToArray());

                        var autoLrc = bufferList.GetRange(FramePduLen.Header + FramePduLen.Length + packetLength - FramePduLen.Footer,
                            FramePduLen.Lrc);

                        // Equals compares the boxed received byte with the computed value. A
                        // mismatch gives Unknown and status 5.
                        if (autoLrc.ToArray().GetValue(0).Equals(lrc))
                        {
                            var pcpVersion = Encoding.ASCII.GetString(
                                bufferList.GetRange(FramePduLen.Header + FramePduLen.Length, FramePduLen.Version).ToArray());
                            var packetType = bufferList.GetRange(FramePduLen.Header + FramePduLen.Length + FramePduLen.Version,
                                FramePduLen.PacketType);
                            // The payload is what remains after the version and type bytes, ending
                            // just before ETX.
                            var inerr = bufferList.GetRange(FramePduLen.Header + FramePduLen.Length + FramePduLen.Version + FramePduLen.PacketType,
                                packetLength - FramePduLen.Lrc - FramePduLen.Footer - FramePduLen.Version - FramePduLen.PacketType).ToArray();
                            var packetTypeByte = (byte) packetType.ToArray().GetValue(0);

                            // The raw type byte becomes State directly, so a value not named in
                            // EnBelrotorPacketType still lands in State and falls to status 5.
                            State = (EnBelrotorPacketType) packetTypeByte;

                            // Status codes: 3 for EOT, 4 for a deserialized Response, 5 for any
                            // other packet type.
                            if (State == EnBelrotorPacketType.Eot)
                            {
                                pcPosStatusCode = 3;
                            }
                            else if (State == EnBelrotorPacketType.Response)
                            {
                                obj = Deserialize(inerr, orderId);
                                pcPosStatusCode = 4;
                            }
                            else
                                pcPosStatusCode = 5;
                        }
                        else
                        {
                            State = EnBelrotorPacketType.Unknown;
                            pcPosStatusCode = 5;
                            return obj;
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Logged and rethrown, so callers still see the original exception.
                Utility.LogPcPos(e);
                throw;
            }

            return obj;
        }

        internal T SetDllVersion(string version)
        {
            DllVersion = version;
            // Always returns default(T); only the DllVersion assignment has an effect.
            return default(T);
        }

        /// <summary>
        /// Each pass sends msg again and waits on Receive with 2000. The loop ends after four
        /// passes or as soon as State is Ack or Nack. It returns the last buffer, and
        /// pcPosStatusCode holds the status from the last Analyse call.
        /// </summary>
        internal Byte[] Transmitter(PcPosBaseMessage msg, string orderId, out int pcPosStatusCode)
        {

            var minAckNackCnt = 0;
            var buffer = new Byte[0];
            do
            {
                Modem.Send(msg);
                buffer = Modem.Receive(2000);
                Analyse(buffer, orderId, out pcPosStatusCode);
                minAckNackCnt++;
            } while (minAckNackCnt < 4 &&
                     !((State == EnBelrotorPacketType.Ack && State != EnBelrotorPacketType.Nack) ||
                       (State != EnBelrotorPacketType.Ack && State == EnBelrotorPacketType.Nack)));
            return buffer;
        }
    }
}
