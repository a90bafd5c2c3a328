/*
 * Builds binary request packets for a POS terminal and signs them with a SHA-1 digest.
 * generatePacket picks class and type bytes, a four-character code and an amount for the message
 * type. It writes a 16-byte header and then a body of 0x1C-separated ASCII fields, and stores the
 * body length in the first four bytes. It then calls addDigestToPacket to append 20 digest bytes
 * covering header and body. The only shared state is the ASCII encoder, and each call builds its
 * own buffer.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace PcPosClassLibrary
{
    class MessagePcPos
    {
        /// <summary>
        /// Converts every text field to ASCII, turning characters outside ASCII into '?' bytes;
        /// string lengths are used as byte counts throughout.
        /// </summary>
        ASCIIEncoding encoding = new ASCIIEncoding();

        /// <summary>
        /// Returns the header, body and digest trimmed to exact size, or null for an Evoucher with
        /// an unsupported price. invoiceNumber and time must not be null because their Length and
        /// contents are read on every call; an empty time leaves out the time block.
        /// </summary>
        public byte[] generatePacket(MessageTypes messageType, long price, int voucherOperator, string billIdOrMulti, string billPaymentId, long insuranceId, string invoiceNumber, string time, bool inquiry)
        {
            string TID = "";
            string Amount = "";
            byte[] MSG_CLASS = new byte[2];
            byte[] MSG_TYPE = new byte[2];
            // Work buffer layout: bytes 0-3 hold the body length, 4-7 the class and type, 8-15
            // stay zero, the body starts at offset 16, and the digest follows the body.
            byte[] Packet = new byte[200];
            switch (messageType)
            {
                case MessageTypes.GeneralReport:
                    MSG_CLASS = new byte[] { 0x50, 0x50 };
                    MSG_TYPE = new byte[] { 0x50, 0x51 };
                    TID = "1234";
                    Amount = "10";
                    break;
                case MessageTypes.Sale:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x45, 0x70 };
                    TID = "1245";
                    Amount = Convert.ToString(price);
                    break;
                case MessageTypes.PCCancel:
                    MSG_CLASS = new byte[] { 0x0F, 0xF8 };
                    MSG_TYPE = new byte[] { 0x01, 0x70 };
                    TID = "0000";
                    Amount = "10";
                    break;
                case MessageTypes.Evoucher:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x52, 0x76 };
                    TID = "0000";
                    // Price is a unit count mapped to an amount string ten thousand times larger,
                    // so price 5 gives "50000"; any other value stops packet building.
                    if (price == 1)
                    {
                        Amount = "10000";
                    }
                    else if (price == 2)
                    {
                        Amount = "20000";
                    }
                    else if (price == 5)
                    {
                        Amount = "50000";
                    }
                    else if (price == 10)
                    {
                        Amount = "100000";
                    }
                    else if (price == 50)
                    {
                        Amount = "500000";
                    }
                    else
                    {
                        return null;
                    }
                    break;
                case MessageTypes.BalanceEnquiry:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x59, 0x62 };
                    TID = "0000";
                    Amount = "0";
                    break;
                case MessageTypes.BillPayment:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x4C, 0x62 };
                    TID = "0000";
                    Amount = "0";
                    break;
                case MessageTypes.Finish:
                    MSG_CLASS = new byte[] { 0x0F, 0xFF };
                    MSG_TYPE = new byte[] { 0x45, 0x70 };
                    TID = "0000";
                    Amount = "10";
                    break;
                case MessageTypes.Insurance:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x50, 0x52 };
                    TID = "1245";
                    Amount = "10";
                    break;
                case MessageTypes.MultiPaymentSale:
                    MSG_CLASS = new byte[] { 0x02, 0xF9 };
                    MSG_TYPE = new byte[] { 0x45, 0x70 };
                    TID = "1245";
                    Amount = Convert.ToString(price);
                    break;
                case MessageTypes.InqUniqInvNum:
                    MSG_CLASS = new byte[] { 0x0B, 0x6C };
                    MSG_TYPE = new byte[] { 0x70, 0x74 };
                    TID = "1245";
                    Amount = "0";
                    break;
                case MessageTypes.InqLastTran:
                    MSG_CLASS = new byte[] { 0x0B, 0x6C };
                    MSG_TYPE = new byte[] { 0x70, 0x71 };
                    TID = "1245";
                    Amount = "0";
                    break;
                case MessageTypes.InqSeqNum:
                    MSG_CLASS = new byte[] { 0x0B, 0x6C };
                    MSG_TYPE = new byte[] { 0x70, 0x72 };
                    TID = "1245";
                    Amount = "0";
                    break;
                case MessageTypes.InqDate:
                    MSG_CLASS = new byte[] { 0x0B, 0x6C };
                    MSG_TYPE = new byte[] { 0x70, 0x73 };
                    TID = "1245";
                    Amount = "0";
                    break;
                case MessageTypes.POSStatus:
                    MSG_CLASS = new byte[] { 0x0B, 0x6C };
                    MSG_TYPE = new byte[] { 0x80, 0x81 };
                    TID = "1245";
                    Amount = "0";
                    break;
            }
            int pos = 4;
            Packet[pos++] = MSG_CLASS[0];
            Packet[pos++] = MSG_CLASS[1];
            Packet[pos++] = MSG_TYPE[0];
            Packet[pos++] = MSG_TYPE[1];
            pos = 16;
            // Inquiry packets skip the code, amount and payment fields and carry only the time and
            // trailing fields below.
            if (!inquiry)
            {
                // The four-character code fills exactly four bytes at the start of the body.
                Buffer.BlockCopy(encoding.GetBytes(TID), 0, Packet, pos, 4);
                pos += 4;
                if (messageType == MessageTypes.Evoucher)
                {
                    // Operator 1 or 2 writes a second four-character code; any other value leaves
                    // those four bytes zero, but pos still advances so later fields keep their
                    // offsets.
                    if (voucherOperator == 1)
                    {
                        TID = "9912";
                        Buffer.BlockCopy(encoding.GetBytes(TID), 0, Packet, pos, 4);
                    }
                    else if (voucherOperator == 2)
                    {
                        TID = "9935";
                        Buffer.BlockCopy(encoding.GetBytes(TID), 0, Packet, pos, 4);
                    }
                    pos += 4;
                }
                // 0x1C separates fields, and message types that do not use a field still write its
                // separator so fields stay in position; a Sale body reads code, 0x1C, amount, then
                // four more 0x1C with empty fields between them.
                Packet[pos++] = 0x1C;
                // Amount is written as decimal ASCII digits of variable length, so a price of 1500
                // takes four bytes.
                Buffer.BlockCopy(encoding.GetBytes(Amount), 0, Packet, pos, encoding.GetBytes(Amount).Length);
                pos += encoding.GetBytes(Amount).Length;
                Packet[pos++] = 0x1C;
                if (messageType == MessageTypes.BillPayment)
                {
                    Buffer.BlockCopy(encoding.GetBytes(billIdOrMulti), 0, Packet, pos, encoding.GetBytes(billIdOrMulti).Length);
                    pos += encoding.GetBytes(billIdOrMulti).Length;
                }
                Packet[pos++] = 0x1C;
                if (messageType == MessageTypes.BillPayment)
                {
                    Buffer.BlockCopy(encoding.GetBytes(billPaymentId), 0, Packet, pos, encoding.GetBytes(billPaymentId).Length);
                    pos += encoding.GetBytes(billPaymentId).Length;
                }
                Packet[pos++] = 0x1C;
                Packet[pos++] = 0x1C;
                // Insurance adds two extra fields, each a separator followed by the decimal
                // insurance id.
                if (messageType == MessageTypes.Insurance)
                {
                    Packet[pos++] = 0x1C;
                    Buffer.BlockCopy(encoding.GetBytes(insuranceId.ToString()), 0, Packet, pos, insuranceId.ToString().Length);
                    pos += insuranceId.ToString().Length;
                }
                if (messageType == MessageTypes.Insurance)
                {
                    Packet[pos++] = 0x1C;
                    Buffer.BlockCopy(encoding.GetBytes(insuranceId.ToString()), 0, Packet, pos, insuranceId.ToString().Length);
                    pos += insuranceId.ToString().Length;
                }
                // Multi-payment sales add two empty fields, then the reference from billIdOrMulti,
                // then the invoice number only when it is 1 to 63 characters long.
                if (messageType == MessageTypes.MultiPaymentSale)
                {
                    Packet[pos++] = 0x1C;
                    Packet[pos++] = 0x1C;
                    String str = billIdOrMulti;//MultiReferenceNum
                    Buffer.BlockCopy(encoding.GetBytes(str), 0, Packet, pos, str.Length);
                    pos += str.Length;
                    if (invoiceNumber.Length > 0 && invoiceNumber.Length < 64)
                    {
                        Packet[pos++] = 0x1C;
                        Buffer.BlockCopy(encoding.GetBytes(invoiceNumber), 0, Packet, pos, invoiceNumber.Length);
                        pos += invoiceNumber.Length;
                    }
                }
            }
            // A packet with an invoice number that is not a multi-payment sale gets three more
            // separators outside inquiries; only InqSeqNum writes the number here, while Sale and
            // InqUniqInvNum append it at the end.
            if (invoiceNumber.Length > 0 && messageType != MessageTypes.MultiPaymentSale)
            {
                if (!inquiry)
                {
                    Packet[pos++] = 0x1C;
                    Packet[pos++] = 0x1C;
                    Packet[pos++] = 0x1C;
                }
                if (messageType == MessageTypes.InqSeqNum)
                {
                    Buffer.BlockCopy(encoding.GetBytes(invoiceNumber), 0, Packet, pos, invoiceNumber.Length);
                    pos += invoiceNumber.Length;
                }
            }
            // In inquiry packets the time and the four characters after it are each preceded by a
            // separator, even when time is empty; outside inquiries they follow the previous field
            // directly.
            if (inquiry)
            {
                Packet[pos++] = 0x1C;
            }
            if (time != "")
            {
                Buffer.BlockCopy(encoding.GetBytes(time), 0, Packet, pos, time.Length);
                pos += time.Length;
            }
            if (inquiry)
            {
                Packet[pos++] = 0x1C;
            }
            if (time != "")
            {
                Buffer.BlockCopy(encoding.GetBytes("1234"), 0, Packet, pos, "1234".Length);
                pos += "1234".Length;
            }
            // Sale and InqUniqInvNum end the body with the invoice number when one is given.
            if (messageType == MessageTypes.InqUniqInvNum || messageType == MessageTypes.Sale)
            {
                if (invoiceNumber.Length > 0)
                {
                    Buffer.BlockCopy(encoding.GetBytes(invoiceNumber), 0, Packet, pos, invoiceNumber.Length);
                    pos += invoiceNumber.Length;
                }
            }
            // The body length leaves out the 16-byte header and is stored big-endian across bytes
            // 0-3, high 16 bits first. For a 25-byte body, restLength is 0, so bytes 0-1 are 0;
            // then 25 gives byte 2 = 0 and byte 3 = 25.
            pos -= 16;
            int restLength = pos / 65536;
            Packet[0] = (byte)(restLength / 256);
            Packet[1] = (byte)(restLength % 256);
            restLength = pos % 65536;
            Packet[2] = (byte)(restLength / 256);
            Packet[3] = (byte)(restLength % 256);
            // The digest covers the header too, so the length bytes must be set before this call.
            addDigestToPacket(Packet, pos + 16);
            // Copies only the header, body and the 20 digest bytes, dropping the unused tail of
            // the work buffer.
            byte[] temp = new byte[pos + 16 + 20];
            Array.Copy(Packet, temp, pos + 16 + 20);
            return temp;
        }

        /// <summary>
        /// Hashes the first length bytes of packet with SHA-1 and writes the 20-byte result in
        /// place from offset length, so packet must hold at least length + 20 bytes.
        /// </summary>
        public void addDigestToPacket(byte[] packet, int length)
        {
            SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
            byte[] temp = provider.ComputeHash(packet, 0, length);
            Buffer.BlockCopy(temp, 0, packet, length, 20);
        }
    }
}
