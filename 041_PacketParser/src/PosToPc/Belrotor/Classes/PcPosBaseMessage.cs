/*
 * Base PC-POS frame. It keeps a list of fields ordered by Order and serializes them to bytes. The
 * constructor seeds STX and ETX; SetPacketType, SetVersion and SetSerialNo add the header fields;
 * subclasses add the rest through AddToFrame and read the result with GetFrame, GetFrameLength or
 * GetFrameRange. Each reader sorts first, so fields may be added in any order.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Text;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal abstract class PcPosBaseMessage
    {
        public abstract byte[] Body { get; }

        internal abstract byte[] Build();

        public EnBelrotorPacketType PacketType { get; private set; }

        public string SerialNo { get; private set; }

        public EnBelrotorFrameVersion Version { get; private set; }

        /// <summary>
        /// Frame fields. Subclasses reach this list only through the methods below.
        /// </summary>
        private List<MessageBuilder> items = new List<MessageBuilder>();

        #region *** Constructor ***
        public PcPosBaseMessage()
        {
            // STX at Order 0 and ETX at Order 5, so fields added later slot in between or after
            // them by their Order.
            items.Add(new ByteArrayMessageBuilder("STX", 0, new byte[] { StaticBytes.STX }, FramePduLen.Header));
            items.Add(new ByteArrayMessageBuilder("ETX", 5, new byte[] { StaticBytes.ETX }, FramePduLen.Footer));
        }
        #endregion

        #region *** Methods ***

        public void AddToFrame(MessageBuilder msg)
        {
            // Contains compares by Order only, so a field whose Order is already present is
            // silently ignored rather than replacing the existing one.
            if (!items.Contains(msg))
            {
                items.Add(msg);
            }
        }

        public byte[] GetFrame()
        {
            // Sorts in place on every call, so the stored list order changes too.
            Sort();
            List<byte> output = new List<byte>();
            foreach (var item in items)
            {
                if (item is StringMessageBuilder)
                {
                    StringMessageBuilder stringMessageBuilder = item as StringMessageBuilder;
                    // String fields are padded to MaxLength and encoded as ASCII; longer text
                    // passes through untruncated. A null Data is skipped, but an empty Data still
                    // pads to full width.
                    if (stringMessageBuilder.Data != null)
                    {
                        if (stringMessageBuilder.IsPadRight)
                            output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadRight(item.MaxLength, stringMessageBuilder.PadChar)));
                        else
                            output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadLeft(item.MaxLength, stringMessageBuilder.PadChar)));
                    }
                }
                else
                {
                    output.AddRange((item as ByteArrayMessageBuilder).Data);
                }
            }
            return output.ToArray();
        }

        /// <summary>
        /// Produces the byte count GetFrame would return, using the same padding rules without
        /// building the array.
        /// </summary>
        public int GetFrameLength()
        {
            Sort();
            int frameLength = 0;
            foreach (var item in items)
            {
                if (item is StringMessageBuilder)
                {
                    StringMessageBuilder stringMessageBuilder = item as StringMessageBuilder;
                    if (stringMessageBuilder.Data == null)
                        continue;
                    if (stringMessageBuilder.IsPadRight)
                        frameLength = checked(frameLength + Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadRight(item.MaxLength, stringMessageBuilder.PadChar)).Length);
                    else
                        frameLength = checked(frameLength + Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadLeft(item.MaxLength, stringMessageBuilder.PadChar)).Length);
                }
                else
                {
                    frameLength = checked(frameLength + (item as ByteArrayMessageBuilder).Data.Length);
                }
            }
            return frameLength;
        }
        /// <summary>
        /// Serializes the whole frame and then slices it, for example to compute an LRC over part
        /// of it.
        /// </summary>
        public byte[] GetFrameRange(int index, int count)
        {
            Sort();
            List<byte> output = new List<byte>();
            foreach (var item in items)
            {
                if (item is StringMessageBuilder)
                {
                    StringMessageBuilder stringMessageBuilder = item as StringMessageBuilder;
                    if (stringMessageBuilder.Data == null)
                        continue;
                    if (stringMessageBuilder.IsPadRight)
                        output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadRight(item.MaxLength, stringMessageBuilder.PadChar)));
                    else
                        output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadLeft(item.MaxLength, stringMessageBuilder.PadChar)));
                }
                else
                {
                    output.AddRange((item as ByteArrayMessageBuilder).Data);
                }
            }

            // Throws if index or count is negative or the range runs past the serialized frame.
            return output.GetRange(index, count).ToArray();

        }
        internal PcPosBaseMessage SetPacketType(EnBelrotorPacketType type)
        {
            PacketType = type;
            // Adds the field directly, bypassing AddToFrame, so each call appends another type
            // byte at Order 3. The byte is the enum value cast to byte.
            items.Add(new ByteArrayMessageBuilder("Message Type", 3, new byte[] { (byte)PacketType }, FramePduLen.Header));

            return this;
        }

        internal PcPosBaseMessage SetSerialNo(string serialNo)
        {
            SerialNo = serialNo;
            // A non-empty serial switches the frame to the encrypted version. A later SetVersion
            // call replaces that version again.
            if (!string.IsNullOrEmpty(serialNo))
            {
                SetVersion(EnBelrotorFrameVersion.BelrotorEncryption);
            }
            return this;
        }

        internal PcPosBaseMessage SetVersion(EnBelrotorFrameVersion version)
        {
            Version = version;
            // Removes the previous version field first so the latest call wins.
            items.RemoveAll(mb => mb.Order == 2);
            // The enum's integer value is written as decimal text, left-padded with '0' to
            // FramePduLen.Version.
            items.Add(new StringMessageBuilder("Message Version", 2, ((int)Version).ToString("d"), FramePduLen.Version, Encoding.ASCII, false, '0'));

            return this;
        }

        public void Sort()
        {
            items.Sort(new StringMessageBuilder());
        }
        #endregion
    }
}
