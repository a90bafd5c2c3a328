using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PcPosClassLibrary
{
    /// <summary>
    /// One reply of the terminal as its callers read it (Pos2PC's Melbeza wrapper), and the reading of a reply frame
    /// that NetworkManager receives. A frame is laid out as MessagePcPos lays out a request: a 16-byte header (the
    /// fields' length, big-endian, in bytes 0-3; the message class and type in 4-7), the fields from offset 16 split by
    /// 0x1C, then the SHA-1 digest (20 bytes) of all that precedes it. A financial reply's fields, from the one NetworkManager
    /// names (1, or 5 after a general report's totals), are: transaction status, amount, card number, terminal,
    /// merchant, sequence number, reference number, date and request code; an inquiry reply holds one such run of
    /// fields per transaction after its first field. Status "00" is an approved transaction.
    /// </summary>
    public class RecievedData
    {
        private const byte Separator = 0x1C;
        private const int FieldsPerTransaction = 9;
        public const string Approved = "00";

        public bool HasError { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; } = "";
        public string CardNumber { get; set; } = "";
        public string MerchantCode { get; set; } = "";
        public string SequenceNumber { get; set; } = "";
        public string ReferenceNumber { get; set; } = "";
        public string TerminalCode { get; set; } = "";
        public string Amount { get; set; } = "";
        public string Date { get; set; } = "";
        public string RequestCode { get; set; } = "";
        /// <summary>The terminal's status of the transaction; null when the frame could not be read.</summary>
        public string TransactionStatus { get; set; }

        /// <summary>The financial reply whose fields start at firstField (counted from 0).</summary>
        public RecievedData parseFinancialResponse(byte[] frame, int firstField)
        {
            var fields = Fields(frame);
            return fields == null ? new RecievedData() : Read(fields, firstField);
        }

        /// <summary>Every transaction of an inquiry reply (at least one: an unreadable frame gives one with no status).</summary>
        public RecievedData[] parseInquiryResponse(byte[] frame)
        {
            var fields = Fields(frame);
            if (fields == null || fields.Count <= 1)
                return new[] { new RecievedData() };
            var result = new List<RecievedData>();
            for (int i = 1; i < fields.Count; i += FieldsPerTransaction)
                result.Add(Read(fields, i));
            return result.ToArray();
        }

        /// <summary>The error state of a reply with this header and transaction status.</summary>
        public RecievedData SetSatus(byte[] header, string transactionStatus)
        {
            if (header == null || header.Length < 16 || transactionStatus == null)
                return setError(Convert.ToInt16(errorTypes.Payload));
            if (transactionStatus == Approved)
                return new RecievedData();
            int.TryParse(transactionStatus, out var code);
            return new RecievedData { HasError = true, ErrorCode = code, ErrorMessage = "تراکنش ناموفق بود (کد " + transactionStatus + ")" };
        }

        /// <summary>A transaction that ended without a reply: 132 the terminal did not answer in time, 133 the connection closed.</summary>
        public RecievedData setErrorTransactionStatus(int code)
        {
            var message = code == 132 ? "پاسخی از کارتخوان در زمان مقرر نرسید"
                : code == 133 ? "ارتباط با کارتخوان قطع شد"
                : "تراکنش ناموفق بود (کد " + code + ")";
            return new RecievedData { HasError = true, ErrorCode = code, ErrorMessage = message };
        }

        /// <summary>A reply frame that could not be read (errorTypes).</summary>
        public RecievedData setError(int errorIndex)
            => new RecievedData { HasError = true, ErrorCode = errorIndex, ErrorMessage = "پاسخ کارتخوان ناقص یا نامعتبر است" };

        /// <summary>The frame's fields, or null when it is shorter than its header says or its digest does not match.</summary>
        private static List<string> Fields(byte[] frame)
        {
            if (frame == null || frame.Length < 36)
                return null;
            int length = (frame[0] << 24) | (frame[1] << 16) | (frame[2] << 8) | frame[3];
            if (length < 0 || frame.Length < 16 + length + 20)
                return null;
            using (var sha = SHA1.Create())
            {
                var digest = sha.ComputeHash(frame, 0, 16 + length);
                if (!digest.SequenceEqual(frame.Skip(16 + length).Take(20)))
                    return null;
            }
            return Encoding.ASCII.GetString(frame, 16, length).Split((char)Separator).ToList();
        }

        private static RecievedData Read(List<string> fields, int first)
        {
            string Field(int i) => first + i < fields.Count ? fields[first + i] : "";
            return new RecievedData
            {
                TransactionStatus = first < fields.Count ? fields[first] : null,
                Amount = Field(1),
                CardNumber = Field(2),
                TerminalCode = Field(3),
                MerchantCode = Field(4),
                SequenceNumber = Field(5),
                ReferenceNumber = Field(6),
                Date = Field(7),
                RequestCode = Field(8),
            };
        }
    }

    public delegate void DataRecievedEventHandler(object sender, DataRecievedArgs e);
}
