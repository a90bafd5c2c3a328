/*
 * Tests the card-reader library's reply parsing with frames built by the test. Frame lays out a
 * 16-byte header, the fields joined by 0x1C, and a SHA-1 over header and body. Read passes a frame
 * to parseFinancialResponse, then hands the first 16 bytes and the parsed transaction status to
 * SetSatus and copies its error outcome onto the parsed data. The tests check the fields read from
 * an approved reply. They also check that a decline code, a changed body byte and a frame cut
 * short each give an error.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PcPosClassLibrary;
using Xunit;

namespace Pos2PC.Tests
{
    /// <summary>
    /// The terminal's reply frames as the card-reader library's frame layer (058 NetworkManager) reads them:
    /// RecievedData.parseFinancialResponse, then SetSatus with the frame's header and the transaction status.
    /// </summary>
    public class ReplyParserTests
    {
        /// <summary>A reply as the terminal sends it: header (fields' length, class, type), the fields split by 0x1C, SHA-1.</summary>
        private static byte[] Frame(params string[] fields)
        {
            var body = Encoding.ASCII.GetBytes(string.Join("\u001C", fields));
            // 16 header bytes, then the body, then 20 bytes for the SHA-1 digest.
            var frame = new byte[16 + body.Length + 20];
            // The body length is stored big-endian in bytes 2 and 3; for example, a 300-byte body
            // gives 1 and 44.
            frame[2] = (byte)(body.Length / 256);
            frame[3] = (byte)(body.Length % 256);
            frame[4] = 0x02; frame[5] = 0xF9; frame[6] = 0x45; frame[7] = 0x70;
            Buffer.BlockCopy(body, 0, frame, 16, body.Length);
            // The digest covers the header and body only, so changing any of those bytes
            // afterwards breaks the match.
            var digest = SHA1.Create().ComputeHash(frame, 0, 16 + body.Length);
            Buffer.BlockCopy(digest, 0, frame, 16 + body.Length, 20);
            return frame;
        }

        private static RecievedData Read(byte[] frame)
        {
            var parser = new RecievedData();
            var rd = parser.parseFinancialResponse(frame, 1);
            // SetSatus gets only the 16-byte header, along with the status parsed from the body.
            var status = parser.SetSatus(frame.Take(16).ToArray(), rd.TransactionStatus);
            rd.HasError = status.HasError;
            rd.ErrorCode = status.ErrorCode;
            rd.ErrorMessage = status.ErrorMessage;
            return rd;
        }

        [Fact]
        public void ApprovedSaleReply_GivesTheCardAndReferenceTheSaleWindowShows()
        {
            // The second field 00 is a status that sets no error.
            var rd = Read(Frame("1245", "00", "1500000", "6037991234567890", "12345678", "000000000001", "123456", "987654321012", "14050924", "1"));

            Assert.False(rd.HasError);
            Assert.Equal("1500000", rd.Amount);
            Assert.Equal("6037991234567890", rd.CardNumber);
            Assert.Equal("12345678", rd.TerminalCode);
            Assert.Equal("000000000001", rd.MerchantCode);
            Assert.Equal("123456", rd.SequenceNumber);
            Assert.Equal("987654321012", rd.ReferenceNumber);
        }

        [Fact]
        public void DeclinedOrDamagedReply_IsAnError()
        {
            // Status 51 is expected back as ErrorCode 51.
            var declined = Read(Frame("1245", "51", "1500000", "6037991234567890"));
            Assert.True(declined.HasError);
            Assert.Equal(51, declined.ErrorCode);

            var damaged = Frame("1245", "00", "1500000", "6037991234567890");
            // Byte 20 lies in the body, which starts at 16. The frame therefore no longer matches
            // its digest, and the expected error code is errorTypes.Payload.
            damaged[20] ^= 0xFF;
            var unread = Read(damaged);
            Assert.True(unread.HasError);
            Assert.Equal((int)errorTypes.Payload, unread.ErrorCode);

            // The body here is 15 bytes, making the frame 51; keeping 30 leaves the header and 14
            // body bytes and drops the digest.
            var shortFrame = Frame("1245", "00", "1500000").Take(30).ToArray();
            Assert.True(Read(shortFrame).HasError);
        }
    }
}
