/*
 * Builds one Belrotor transaction packet. Each setter appends a field builder, tagged with an
 * order number, to transactionItems. Optional fields also set or clear one bit of a one-byte
 * bitmap and then replace the bitmap item at order 5, so that item matches the latest state.
 * GetFrame sorts the items and turns them into bytes; Body wraps those bytes for Request packets
 * and can Triple DES encrypt them. Build then adds a length field, the body and an LRC to the base
 * frame, so setters must run before Build, and SetProcessingCode must run before SetBillInfo.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class TransactionMessage : PcPosBaseMessage
    {
        /// <summary>
        /// Largest number a three-digit length prefix can hold; each optional setter caps its
        /// prefix at this value.
        /// </summary>
        private const int OptionalFieldLength = 999;

        /// <summary>
        /// One bit per optional field: 0x01 Field1 (order 6), 0x02 Field2 or BCD sale id (order 7),
        /// 0x04 Field3 (8), 0x08 Field4 (9), 0x10 Field5 (10), 0x20 Field6 (11), 0x40 Field7 (12),
        /// 0x80 Field8 (13). It is serialized as the single byte of the order-5 item.
        /// </summary>
        private byte BitMap;
        /// <summary>
        /// Field builders for the message body, kept in insertion order until GetFrame sorts them;
        /// each item's Order value is also the key the setters use to remove or replace it.
        /// </summary>
        private List<MessageBuilder> transactionItems = new List<MessageBuilder>();

        public decimal Amount { get; private set; }
        public override byte[] Body
        {
            get
            {
                try
                {
                    byte[] data;
                    var frame = new List<byte>();
                    // Only Request packets carry content; for any other packet type the frame list
                    // stays empty and an empty array is returned.
                    if (this.PacketType == EnBelrotorPacketType.Request)
                    {
                        frame.AddRange(this.GetFrame());
                        // In the encrypted version the plaintext is a three-digit ASCII length of
                        // the frame, then the frame, then its LRC byte. For example, a 42-byte
                        // frame gives "042", the 42 bytes and one LRC byte, 46 bytes in all.
                        if (this.Version.Equals(EnBelrotorFrameVersion.BelrotorEncryption))
                        {
                            byte[] finalData, BelrotorKey = new byte[16];
                            var source = new List<byte>();
                            byte[] arPrivateKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                            // The key loop reads sixteen bytes of this array, so SerialNo must
                            // encode to at least 16 ASCII bytes; a shorter or null value throws,
                            // and the catch below logs and rethrows it.
                            byte[] DeviceKey = Encoding.ASCII.GetBytes(this.SerialNo);
                            // ToString("000") pads to three digits but never shortens, so a frame
                            // of 1000 bytes or more produces four digits here.
                            source.AddRange(Encoding.ASCII.GetBytes(frame.ToArray().Length.ToString("000")));
                            source.AddRange(frame);

                            source.Add(Utility.GetLRC(frame.ToArray()));
                            for (int I = 0; I < 16; I++)
                            {
                                BelrotorKey[I] = (byte)(arPrivateKey[I] * DeviceKey[I]);
                            }
                            // ECB with zero padding encrypts independent 8-byte blocks and fills
                            // the last block with zero bytes, so the 46-byte example comes out as
                            // 48 bytes. A 16-byte key selects two-key Triple DES.
                            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider()
                            {
                                Key = BelrotorKey,
                                Mode = CipherMode.ECB,
                                Padding = PaddingMode.Zeros
                            };
                            ICryptoTransform bla = tdes.CreateEncryptor();
                            finalData = bla.TransformFinalBlock(source.ToArray(), 0, source.ToArray().Length);
                            data = finalData;
                        }
                        else
                        {
                            data = frame.ToArray();
                        }
                    }
                    else
                    {
                        data = frame.ToArray();
                    }
                    return data;
                }
                catch (Exception ex)
                {
                    // Errors are logged through WebErrorLog and rethrown, so Build, which reads
                    // Body first, fails before any frame field is added.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
        public string Field1 { get; set; } = string.Empty;
        public string Field2 { get; set; } = string.Empty;
        public string Field3 { get; set; } = string.Empty;
        public string Field4 { get; set; } = string.Empty;
        public string Field5 { get; set; } = string.Empty;
        public string Field6 { get; set; } = string.Empty;
        public string Field7 { get; set; } = string.Empty;
        public string Field8 { get; set; } = string.Empty;
        public string FunctionCode { get; set; } = string.Empty;
        public string InvoiceNumber { get; set; } = string.Empty;
        public string MessageType { get; set; } = string.Empty;
        public string ProcessingCode { get; set; } = string.Empty;

        /// <summary>
        /// Seeds the invoice number and function code items with empty strings so orders 1 and 2
        /// are always present; the setters for these two later replace these items rather than
        /// append.
        /// </summary>
        public TransactionMessage()
        {
            SetInvoiceNumber("");
            SetFunctionCode("");
        }

        internal override byte[] Build()
        {
            // Body is computed once here and reused for both the length value and the LRC range.
            var transactionData = Body;
            // The declared length is Version 3 + Lrc 1 + Footer 1 counted twice + body, i.e. body
            // + 6, so a 40-byte body gives 46.
            var messageLen = FramePduLen.Version + FramePduLen.Lrc + FramePduLen.Footer + FramePduLen.Footer + transactionData.Length;
            var messageLen0 = messageLen.ToString();
            // These builder items go to the base frame through AddToFrame, not into
            // transactionItems; the length is written as ASCII text with '0' as pad character and
            // FramePduLen.Length (3) as width.
            AddToFrame(new StringMessageBuilder("Message Len", 1, messageLen0, FramePduLen.Length, Encoding.ASCII, false, '0'));
            AddToFrame(new ByteArrayMessageBuilder("Message Body", 4, transactionData, FramePduLen.Length));
            // GetFrameRange gets Header (1) and Length 3 + Version 3 + PacketType 1 + body length,
            // e.g. 47 for a 40-byte body; it runs after the length and body items are added so
            // they are part of the frame it reads.
            var lrc = Utility.GetLRC(GetFrameRange(FramePduLen.Header, FramePduLen.Length + FramePduLen.Version + FramePduLen.PacketType + transactionData.Length));
            AddToFrame(new ByteArrayMessageBuilder("Message Lrc", 6, new[] { lrc }, FramePduLen.Lrc));
            // base.GetFrame returns the assembled outer frame; it is a different method from this
            // class's own GetFrame, which only serializes transactionItems.
            return base.GetFrame();
        }

        public byte[] GetFrame()
        {
            // Sorting puts the items into the sequence the comparer defines, whatever order the
            // setters ran in.
            Sort();
            List<byte> _mesgBytes = new List<byte>();
            //---------------add message body---------------
            foreach (var item in transactionItems)
            {

                // Any item that is not a StringMessageBuilder is read as a ByteArrayMessageBuilder
                // and its Data bytes are copied unchanged, e.g. the bitmap byte and the BCD sale
                // id.
                if (!(item is StringMessageBuilder))
                {
                    _mesgBytes.AddRange((item as ByteArrayMessageBuilder).Data);
                }
                else
                {
                    StringMessageBuilder converter = (item as StringMessageBuilder);
                    byte[] bytes_Data = new byte[0];
                    // A string item with null Data contributes no bytes at all, not even padding.
                    if (converter.Data != null)
                    {
                        // UTF-8 and UTF-16 (Encoding.Unicode) text is encoded without padding, so
                        // its byte count follows the text; these checks compare encoding
                        // instances, not names.
                        if (ReferenceEquals(converter.Encoding, Encoding.UTF8))
                        {
                            bytes_Data = converter.Encoding.GetBytes(converter.Data);
                        }
                        else if (ReferenceEquals(converter.Encoding, Encoding.Unicode))
                        {
                            bytes_Data = converter.Encoding.GetBytes(converter.Data);
                        }
                        else if (ReferenceEquals(converter.Encoding, Encoding.ASCII))
                        {
                            // Only ASCII items are padded to MaxLength with PadChar, on the right
                            // or left as IsPadRight says. PadLeft and PadRight never cut, so
                            // longer text passes through whole; for example, "12" with MaxLength
                            // 10, pad ' ' and right padding gives "12" followed by eight spaces.
                            if (converter.IsPadRight)
                            {
                                bytes_Data = Encoding.ASCII.GetBytes(converter.Data.PadRight(item.MaxLength, converter.PadChar));
                            }
                            else
                            {
                                bytes_Data = Encoding.ASCII.GetBytes(converter.Data.PadLeft(item.MaxLength, converter.PadChar));
                            }
                        }
                        else
                        {
                            // Any other encoding, such as the code page 1256 used for the
                            // advertisement, is encoded without padding.
                            bytes_Data = converter.Encoding.GetBytes(converter.Data);
                        }

                        _mesgBytes.AddRange(bytes_Data);
                    }

                }
            }
            return _mesgBytes.ToArray();
        }

        internal TransactionMessage SetAdvertisement(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Optional text fields are written as a three-digit length prefix followed by the
                // value, e.g. "HELLO" becomes "005HELLO"; the other optional text setters below
                // use the same layout.
                var advertisementlen = value.Length <= OptionalFieldLength ? value.Length : OptionalFieldLength;
                Field6 = advertisementlen.ToString().PadLeft(3, '0') + value;
                BitMap = (byte)(BitMap | 0x20);
                // Only this field uses code page 1256, so GetFrame encodes it without the ASCII
                // padding step.
                transactionItems.Add(new StringMessageBuilder("Advertisement", 11, Field6, 3, Encoding.GetEncoding(1256), false, '0'));
            }
            else
            {
                Field6 = string.Empty;
                BitMap = (byte)(BitMap & 0xDF);
                // An empty value clears bit 0x20 (0xDF is its complement) and removes every
                // order-11 item.
                transactionItems.RemoveAll(mb => mb.Order == 11);
            }
            // In either branch any old bitmap item is dropped and a new one holding the current
            // BitMap is added, so exactly one order-5 item remains after the call.
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetAmount(decimal amount)
        {
            this.Amount = amount;
            // Amount is order 0 and its text comes from decimal.ToString() in the current culture,
            // so the separator can differ by machine, e.g. 1500.5 gives "1500.5" or "1500,5". Each
            // call appends another order-0 item.
            transactionItems.Add(new StringMessageBuilder("Amount", 0, amount.ToString(), 13, Encoding.ASCII, true, '\0'));
            return this;
        }
        internal TransactionMessage SetBillInfo(string billInfo)
        {
            // Bill info is applied only when ProcessingCode is "170000"; otherwise the call
            // changes nothing, not even the bitmap.
            if (ProcessingCode != (170000).ToString()) return this;
            if (!string.IsNullOrEmpty(billInfo))
            {
                int billinfolen = billInfo.Length <= OptionalFieldLength ? billInfo.Length : OptionalFieldLength;
                Field3 = billinfolen.ToString().PadLeft(3, '0') + billInfo;
                // Sets bit 0x04; the else branch clears it with the mask 0xFB.
                BitMap = (byte)(BitMap | 0x4);
                transactionItems.Add(new StringMessageBuilder("Bill Info", 8, Field3, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field3 = string.Empty;
                BitMap = (byte)(BitMap & 0xFB);
                transactionItems.RemoveAll(mb => mb.Order == 8);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetCardInfo(string cardInfo)
        {
            if (!string.IsNullOrEmpty(cardInfo))
            {
                int cardinfolen = cardInfo.Length <= OptionalFieldLength ? cardInfo.Length : OptionalFieldLength;
                Field4 = cardinfolen.ToString().PadLeft(3, '0') + cardInfo;
                BitMap = (byte)(BitMap | 0x8);
                transactionItems.Add(new StringMessageBuilder("Card Info", 9, Field4, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field4 = string.Empty;
                BitMap = (byte)(BitMap & 0xF7);
                transactionItems.RemoveAll(mb => mb.Order == 9);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetDllVersion(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var additionalfieldslen = value.Length <= OptionalFieldLength ? value.Length : OptionalFieldLength;
                Field8 = additionalfieldslen.ToString().PadLeft(3, '0') + value;
                BitMap = (byte)(BitMap | 0x80);
                transactionItems.Add(new StringMessageBuilder("Field 8", 13, Field8, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field8 = string.Empty;
                // ~0x80 is an int mask; after the AND, the cast back to byte keeps the low eight
                // bits with bit 0x80 cleared.
                BitMap = (byte)(BitMap & ~0x80);
                transactionItems.RemoveAll(mb => mb.Order == 13);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetField7(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var field7len = value.Length <= OptionalFieldLength ? value.Length : OptionalFieldLength;
                Field7 = field7len.ToString().PadLeft(3, '0') + value;
                BitMap = (byte)(BitMap | 0x40);
                transactionItems.Add(new StringMessageBuilder("Field 7", 12, Field7, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field7 = string.Empty;
                BitMap = (byte)(BitMap & 0xBF);
                transactionItems.RemoveAll(mb => mb.Order == 12);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetFixedDuty(int providerId, int serviceCode, int count)
        {
            // Provider id must be 1 to 999, service code 1 to 9999 and count 1 to 999; any value
            // outside these ranges clears Field2, bit 0x02 and the order-7 items.
            if (providerId <= 0 || serviceCode <= 0 || count <= 0 || providerId > OptionalFieldLength || serviceCode > 9999 || count > OptionalFieldLength)
            {
                Field2 = string.Empty;
                BitMap = (byte)(BitMap & 0xFD);
                transactionItems.RemoveAll(mb => mb.Order == 7);
            }
            else
            {
                // Fixed-width digits: provider 12, service 345 and count 2 give "0120345002", ten
                // characters, so Field2 becomes "010" followed by that value.
                var fixeddutyvalue = providerId.ToString("D3") + serviceCode.ToString("D4") + count.ToString("D3");
                var fixeddutylen = fixeddutyvalue.Length <= OptionalFieldLength ? fixeddutyvalue.Length : OptionalFieldLength;
                Field2 = fixeddutylen.ToString().PadLeft(3, '0') + fixeddutyvalue;
                // Bit 0x02 and order 7 are shared with both SetSaleId overloads, so whichever of
                // them runs last decides this bit.
                BitMap = (byte)(BitMap | 0x2);
                transactionItems.Add(new StringMessageBuilder("Fixed Duty", 7, Field2, 3, Encoding.ASCII, false, '0'));
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetFunctionCode(string functionCode)
        {
            FunctionCode = functionCode;
            transactionItems.RemoveAll(mb => mb.Order == 2);
            // Removing first keeps a single order-2 item, replacing the one the constructor added.
            transactionItems.Add(new StringMessageBuilder("Function Code", 2, functionCode, 4, Encoding.ASCII, true, ' '));
            return this;
        }
        internal TransactionMessage SetInvoiceNumber(string invoiceNumber)
        {
            InvoiceNumber = invoiceNumber;
            // Replaces the order-1 item the same way SetFunctionCode replaces order 2.
            transactionItems.RemoveAll(mb => mb.Order == 1);
            transactionItems.Add(new StringMessageBuilder("InvoiceNumber", 1, invoiceNumber, 10, Encoding.ASCII, true, ' '));
            return this;
        }
        internal TransactionMessage SetMessageType(string messageType)
        {
            MessageType = messageType;
            // No earlier order-3 item is removed here, so each call appends another Message Type
            // item.
            transactionItems.Add(new StringMessageBuilder("Message Type", 3, messageType, 4, Encoding.ASCII, true, ' '));
            return this;
        }
        internal TransactionMessage SetMultiAccount(string multiAccount)
        {
            if (!string.IsNullOrEmpty(multiAccount))
            {
                int multiAccountlen = multiAccount.Length <= OptionalFieldLength ? multiAccount.Length : OptionalFieldLength;
                // Sets bit 0x01, the lowest bitmap bit; an empty value clears it with 0xFE.
                Field1 = multiAccountlen.ToString().PadLeft(3, '0') + multiAccount;
                BitMap = (byte)(BitMap | 0x1);
                transactionItems.Add(new StringMessageBuilder("Multi-Iban", 6, Field1, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field1 = string.Empty;
                BitMap = (byte)(BitMap & 0xFE);
                transactionItems.RemoveAll(mb => mb.Order == 6);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetOrderId(string orderId)
        {
            if (!string.IsNullOrEmpty(orderId))
            {
                var orderidlen = orderId.Length <= OptionalFieldLength ? orderId.Length : OptionalFieldLength;
                Field5 = orderidlen.ToString().PadLeft(3, '0') + orderId;
                BitMap = (byte)(BitMap | 0x10);
                transactionItems.Add(new StringMessageBuilder("Order Id", 10, Field5, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field5 = string.Empty;
                BitMap = (byte)(BitMap & 0xEF);
                transactionItems.RemoveAll(mb => mb.Order == 10);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        internal TransactionMessage SetProcessingCode(string processingCode)
        {
            ProcessingCode = processingCode;
            // As with the message type, each call appends an order-4 item; the stored value is
            // what SetBillInfo checks against "170000".
            transactionItems.Add(new StringMessageBuilder("Processing Code", 4, processingCode, 6, Encoding.ASCII, true, ' '));
            return this;
        }
        internal TransactionMessage SetSaleId(string saleId)
        {
            if (!string.IsNullOrEmpty(saleId))
            {
                var saleidlen = saleId.Length <= OptionalFieldLength ? saleId.Length : OptionalFieldLength;
                // Text sale ids share order 7 and bit 0x02 with SetFixedDuty and the BCD overload;
                // for example, "ABC" gives Field2 "003ABC".
                Field2 = saleidlen.ToString().PadLeft(3, '0') + saleId;
                BitMap = (byte)(BitMap | 0x2);
                transactionItems.Add(new StringMessageBuilder("Sale Id", 7, Field2, 3, Encoding.ASCII, false, '0'));
            }
            else
            {
                Field2 = string.Empty;
                BitMap = (byte)(BitMap & 0xFD);
                transactionItems.RemoveAll(mb => mb.Order == 7);
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }

        internal TransactionMessage SetSaleId(SaleIdProvider bcdSaleId)
        {
            // A null provider or a Count of zero or less clears bit 0x02 and the order-7 items but
            // leaves Field2 as it was.
            if (bcdSaleId == null || bcdSaleId.Count <= 0)
            {
                BitMap = (byte)(BitMap & 0xFD);
                transactionItems.RemoveAll(mb => mb.Order == 7);
            }
            else
            {
                BitMap = (byte)(BitMap | 0x2);
                byte[] bcdData = bcdSaleId.ToBcd();
                int bcdDataLength = bcdData.Length <= OptionalFieldLength ? bcdData.Length : OptionalFieldLength;
                // The prefix counts BCD bytes, capped at 999 and written as three decimal digits
                // (6 bytes give "006"); it passes through Utility.ConvertToBinaryCodedDecimal
                // before the data is appended, and GetFrame copies the resulting byte item
                // unchanged.
                List<byte> buffer = new List<byte>(Utility.ConvertToBinaryCodedDecimal(false, bcdDataLength.ToString().PadLeft(3, '0')));
                buffer.AddRange(bcdData);
                transactionItems.Add(new ByteArrayMessageBuilder("Multi Sale Id", 7, buffer.ToArray(), 3));
            }
            transactionItems.RemoveAll(mb => mb.Order == 5);
            transactionItems.Add(new ByteArrayMessageBuilder("BitMap", 5, new[] { BitMap }, 1));
            return this;
        }
        public void Sort()
        {
            // A new StringMessageBuilder serves only as the comparer; List.Sort is not stable, so
            // items that compare equal may come out in any order.
            this.transactionItems.Sort(new StringMessageBuilder());
        }

    }
}
