/*
 * Builds a non-transaction PC-POS packet in two layers. Set* calls queue body fields in a private
 * list; GetFrame lays them out by Order behind a three-digit data length; Body may then encrypt
 * the result. Build wraps that body in the base frame with a message length, the STX/ETX seeded by
 * the base constructor, and an LRC, and returns the base frame bytes. PacketType, Version and
 * SerialNo must be set through the base setters before Build, because Body reads all three.
 * GetFrame and Sort hide the base versions and work only on this class's own list.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class NonTransactionMessage : PcPosBaseMessage
    {
        public decimal Amount { get; private set; }

        public override byte[] Body
        {
            get
            {
                try
                {
                    List<byte> list = new List<byte>();
                    // Any packet type other than Request yields an empty body, because nothing is
                    // added to the list.
                    if (PacketType == EnBelrotorPacketType.Request)
                    {
                        list.AddRange(GetFrame());
                        // When the version is not the encrypted one, the plain body frame is sent
                        // as built.
                        if (!(Version == EnBelrotorFrameVersion.BelrotorEncryption))
                        {
                            return list.ToArray();
                        }

                        // The encrypted block is a three-digit ASCII length of the plain frame,
                        // then the frame, then the LRC of the frame. For example, a 27-byte frame
                        // gets the prefix "027".
                        byte[] key = new byte[16];
                        List<byte> dataLength = new List<byte>();
                        byte[] s1 = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };
                        byte[] s2 = Encoding.ASCII.GetBytes(SerialNo);

                        dataLength.AddRange(Encoding.ASCII.GetBytes(list.ToArray().Length.ToString("000")));
                        dataLength.AddRange(list);
                        dataLength.Add(Utility.GetLRC(list.ToArray()));
                        // The key mixes a fixed 16-byte table with the first 16 ASCII bytes of
                        // SerialNo. A serial shorter than 16 characters throws
                        // IndexOutOfRangeException, which is logged and rethrown below.
                        for (int index = 0; index < 16; index = checked(index + 1))
                        {
                            // The product keeps only its low 8 bits. For example, 17 * 20 = 340
                            // becomes 340 - 256 = 84.
                            key[index] = unchecked((byte)((uint)s1[index] * s2[index]));
                        }
                        // A 16-byte key gives two-key TripleDES. ECB with zero padding fills the
                        // last block to 8 bytes with zeros, so the output length is a multiple of
                        // 8.
                        TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
                        desProvider.Key = key;
                        desProvider.Mode = CipherMode.ECB;
                        desProvider.Padding = PaddingMode.Zeros;
                        ICryptoTransform Encryptor = desProvider.CreateEncryptor();
                        return Encryptor.TransformFinalBlock(dataLength.ToArray(), 0, dataLength.ToArray().Length);
                    }
                    else
                    {
                        return list.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public string DataLength
        {
            get
            {
                int length = 0;
                // Sums each field's Length. A left-padded string field counts as its full width
                // even when shorter, so "1500" in the 12-wide Amount field adds 12.
                items.ForEach(mb => length = checked(length + mb.Length));

                // Padded to at least three digits, for example 19 becomes "019". Sums of 1000 or
                // more keep all their digits.
                return length.ToString().PadLeft(3, '0');
            }
        }

        public string DllVersion { get; private set; }

        public string FunctionCode { get; private set; }

        public string OrderId { get; private set; }

        /// <summary>
        /// Body fields only. This list is separate from the base class's private frame list.
        /// </summary>
        private List<MessageBuilder> items = new List<MessageBuilder>();

        #region *** Constructor ***

        public NonTransactionMessage()
        { }
        #endregion

        #region *** Methods ***

        /// <summary>
        /// Reads Body first so that its length can feed the message length and the LRC range.
        /// </summary>
        internal override byte[] Build()
        {
            byte[] body = Body;

            // Adds the named fixed field widths from FramePduLen to the body length.
            int messageLen = FramePduLen.Version + FramePduLen.Lrc + FramePduLen.Footer + FramePduLen.Footer + body.Length;
            string strMessageLen = messageLen.ToString();

            // The length goes in as Order 1, left-padded with '0' to FramePduLen.Length.
            // AddToFrame drops it if an Order 1 field already exists, so a second Build keeps the
            // first length.
            AddToFrame(new StringMessageBuilder("Message Len", 1, strMessageLen, FramePduLen.Length, Encoding.ASCII, false, '0'));

            AddToFrame(new ByteArrayMessageBuilder("Message Body", 4, body, FramePduLen.Length));

            // The LRC range starts after the STX header and spans the length, version, type and
            // body fields, assuming each occupies its FramePduLen width.
            byte lrc = Utility.GetLRC(GetFrameRange(FramePduLen.Header, (FramePduLen.Length + FramePduLen.Version + FramePduLen.PacketType + body.Length)));

            AddToFrame(new ByteArrayMessageBuilder("Message Lrc", 6, new byte[] { lrc }, FramePduLen.Lrc));

            // Calls base.GetFrame explicitly, because the unqualified GetFrame in this class
            // serializes the body list instead.
            return base.GetFrame();
        }

        public new byte[] GetFrame()
        {
            // Replaces any earlier Data Length field, so repeated calls don't stack lengths.
            // DataLength is evaluated after the removal, so it never counts itself.
            items.RemoveAll(mb => mb.Order == 1);
            items.Add(new StringMessageBuilder("Data Length", 1, DataLength, 3, Encoding.ASCII, false, '0'));
            // Final body order: Function Code (0), Data Length (1), Amount (4), OrderId (5), DLL
            // Version (6).
            Sort();
            List<byte> output = new List<byte>();
            foreach (var item in items)
            {
                if (item is StringMessageBuilder)
                {
                    StringMessageBuilder stringMessageBuilder = item as StringMessageBuilder;
                    // Unlike the base serializer, this skips empty strings as well as null ones,
                    // although DataLength still counts them.
                    if (!string.IsNullOrEmpty(stringMessageBuilder.Data))
                    {
                        if (stringMessageBuilder.IsPadRight)
                            output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadRight(item.MaxLength,
                                                                    stringMessageBuilder.PadChar)));
                        else
                            output.AddRange(Encoding.ASCII.GetBytes(stringMessageBuilder.Data.PadLeft(item.MaxLength,
                                                                    stringMessageBuilder.PadChar)));
                    }
                }
                else
                {
                    // Any non-string field is cast to ByteArrayMessageBuilder; another subtype
                    // would make this cast null and throw.
                    output.AddRange((item as ByteArrayMessageBuilder).Data);
                }
            }
            return output.ToArray();
        }

        internal NonTransactionMessage SetAmount(decimal amount)
        {
            Amount = amount;
            // The amount text comes from decimal.ToString and is left-padded with '0' to 12, so
            // 1500 becomes "000000001500". Any fraction digits and separator follow the current
            // culture.
            items.Add(new StringMessageBuilder("Amount", 4, amount.ToString(), 12, Encoding.ASCII, false, '0'));
            return this;
        }

        internal NonTransactionMessage SetDllVersion(string value)
        {
            // An empty or null version adds no field.
            if (string.IsNullOrEmpty(value))
                return this;

            var length = value.Length;
            // Two-digit length prefix, so "1.2.3" becomes "051.2.3". Because that text is longer
            // than the width of 3, it is sent whole without padding.
            string sl = length.ToString("D2") + value;
            items.Add(new StringMessageBuilder("DLL Version", 6, sl, 3, Encoding.ASCII, false, '0'));
            return this;
        }

        internal NonTransactionMessage SetFunctionCode(string functionCode)
        {
            FunctionCode = functionCode;
            items.Add(new StringMessageBuilder("Function Code", 0, functionCode, 4, Encoding.ASCII, false, '0'));
            return this;
        }

        internal NonTransactionMessage SetOrderId(string orderId)
        {
            OrderId = orderId;
            StringBuilder data = new StringBuilder(100000);
            // A null orderId throws here. Ids of 100 or more characters get a three-digit prefix.
            var length = orderId.Length;
            data.Append(length.ToString("D2"));
            data.Append(orderId);
            // The width equals the prefixed text, so no padding applies. For example, "A123" is
            // sent as "04A123".
            items.Add(new StringMessageBuilder("OrderId", 5, data.ToString(), data.Length, Encoding.ASCII, false, '0'));
            return this;
        }

        public new void Sort()
        {
            // Any instance works as the comparer because Compare reads only the two arguments'
            // Order. List.Sort is not stable, so fields with equal Order may swap.
            items.Sort(new StringMessageBuilder());
        }

        #endregion
    }
}
