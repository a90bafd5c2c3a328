/*
 * Runs one sale against a PC-POS device in four steps. First an INM packet with the amount, which
 * must be Acked. Then the full request, which must also be Acked. Then it receives and parses the
 * response. Finally it sends Ack, Nack or Eot unless the activity is cancelled. Transmitter,
 * Analyse, State and the modem come from the base activity. State after each exchange decides
 * whether to go on or return a result with no card data. Connection, socket and IO failures map to
 * a ReadPortError result, and the modem is disconnected on every exit.
 */
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class Transaction : PcPosActivity<PosResult>
    {
        private string AdvertisementText { get; set; }

        private decimal Amount { get; set; }

        private string BillInfo { get; set; }

        private string CardInfo { get; set; }

        private int Count { get; set; }

        private string MultiAccountInfo { get; set; }

        private EnBelrotorProcessingCode ProcessingCode { get; set; }

        private int ProviderId { get; set; }

        private string SaleId { get; set; }

        private int ServiceCode { get; set; }

        #region *** Constructor ***

        internal Transaction(IModem modem, string dllVersion)
             : base(modem, dllVersion)
        {
            // Cleared at construction so the closing acknowledgement in Start is sent unless a
            // cancel sets this later.
            IsCanceled = false;
        }

        #endregion

        #region *** Methods ***

        internal override PosResult Deserialize(byte[] buffer, string orderId)
        {
            try
            {
                PosResult result = new PosResult();
                // The buffer is read as UTF-16 little-endian, so every field width below counts
                // characters of two bytes each.
                List<char> chars = Encoding.Unicode.GetChars(buffer).ToList();
                int index = 0;
                // Fields are fixed-width and trailing NULs are trimmed. The offsets run
                // ResponseCode 0, Amount 4, CardNo 17, ProcessingCode 34 and TransactionNo 41.
                result.ResponseCode = new string(chars.GetRange(index, 4).ToArray()).TrimEnd('\0');
                index = checked(index + 4);
                result.Amount = new string(chars.GetRange(index, 13).ToArray()).TrimEnd('\0');
                index = checked(index + 13);
                result.CardNo = new string(chars.GetRange(index, 17).ToArray()).TrimEnd('\0');
                index = checked(index + 17);
                result.ProcessingCode = new string(chars.GetRange(index, 7).ToArray()).TrimEnd('\0');
                index = checked(index + 7);
                result.TransactionNo = new string(chars.GetRange(index, 7).ToArray()).TrimEnd('\0');
                index = checked(index + 7);
                // Six characters at offset 48 are skipped, and the date and time come from the PC
                // clock, not from the buffer.
                index = checked(index + 6);
                result.TransactionDate = Utility.GetPersianPcDate();
                result.TransactionTime = Utility.GetPersianPcTime();
                // Eight more characters are skipped, so Rrn starts at 62, ApprovalCode at 75,
                // TerminalId at 82 and MerchantId at 91.
                index = checked(index + 8);
                result.Rrn = new string(chars.GetRange(index, 13).ToArray()).TrimEnd('\0');
                index = checked(index + 13);
                result.ApprovalCode = new string(chars.GetRange(index, 7).ToArray()).TrimEnd('\0');
                index = checked(index + 7);
                result.TerminalId = new string(chars.GetRange(index, 9).ToArray()).TrimEnd('\0');
                index = checked(index + 9);
                // MerchantId ends at character 107, so a buffer shorter than 214 bytes makes
                // GetRange throw; the exception is logged and rethrown.
                result.MerchantId = new string(chars.GetRange(index, 16).ToArray()).TrimEnd('\0');
                index = checked(index + 16);
                index = checked(index + 2);
                index = checked(index + 30);

                // Status code 4 is set on every result parsed here; Start overwrites it with the
                // status from Analyse.
                result.PcPosStatusCode = 4;
                result.OrderId = orderId;

                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        internal Transaction SetAmount(decimal amount)
        {
            Amount = amount;
            return this;
        }

        internal override PosResult Start(string serialNo, string orderId)
        {
            try
            {
                //set up POS device
                try
                {
                    // A connect failure returns at once with status 0 and ReadPortError; the outer
                    // finally still calls Disconnect.
                    Modem.Connect();
                }

                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return new PosResult()
                    {
                        OrderId = orderId,
                        PcPosStatusCode = 0,
                        ResponseCode = ((int)EnPcPosErrorCode.ReadPortError).ToString()
                    };
                }
                // Step1) PC-POS -> POS Device (Request - INM)
                TransactionMessage msg = new TransactionMessage();
                // Step 1 carries only the amount, the INM type and the plain frame version.
                msg
                    .SetAmount(Amount)
                    .SetPacketType(EnBelrotorPacketType.Inm)
                    .SetVersion(EnBelrotorFrameVersion.Belrotor);
                int statusCode;
                byte[] buffer = Transmitter(msg, orderId, out statusCode);

                // Transmitter leaves the device's reply type in State; anything but Ack ends the
                // sale with a result carrying no card data.
                if (State != EnBelrotorPacketType.Ack)
                {
                    return new PosResult()
                    {
                        Amount = Amount.ToString(),
                        TransactionDate = Utility.GetPersianPcDate(),
                        TransactionTime = Utility.GetPersianPcTime(),
                        ApprovalCode = "",
                        CardNo = "",
                        MerchantId = "",
                        SaleId = SaleId,
                        OrderId = orderId,
                        PcPosStatusCode = statusCode
                    };
                }
                // Step2) PC-POS -> POS Device (Request)
                msg = new TransactionMessage();
                msg.SetPacketType(EnBelrotorPacketType.Request);
                msg.SetVersion(EnBelrotorFrameVersion.Belrotor);
                msg.SetMessageType("0200");
                // The enum value is left-padded to six digits, so a value of 3100 becomes
                // "003100".
                msg.SetProcessingCode(((int)ProcessingCode).ToString().PadLeft(6, '0'));
                // A non-empty serial switches this request to the encrypted frame version,
                // overriding the SetVersion call above.
                msg.SetSerialNo(serialNo);
                msg.SetDllVersion(DllVersion);
                msg.SetAmount(Amount);
                msg.SetSaleId(SaleId);
                // Fixed-duty data is sent only when all three values are in range: ProviderId
                // 1–999, ServiceCode 1–9999, Count 1–999. For example, Count 0 omits the whole
                // field.
                if (ProviderId > 0 && ServiceCode > 0 && Count > 0 && ProviderId <= 999 && ServiceCode <= 9999 && Count <= 999)
                    msg.SetFixedDuty(ProviderId, ServiceCode, Count);
                msg.SetOrderId(orderId);
                msg.SetMultiAccount(MultiAccountInfo);
                msg.SetCardInfo(CardInfo);
                msg.SetBillInfo(BillInfo);
                msg.SetAdvertisement(AdvertisementText);

                buffer = Transmitter(msg, orderId, out statusCode);

                // The full request must also be Acked before the response is awaited.
                if (State != EnBelrotorPacketType.Ack)
                {
                    return new PosResult()
                    {
                        Amount = Amount.ToString(),
                        TransactionDate = Utility.GetPersianPcDate(),
                        TransactionTime = Utility.GetPersianPcTime(),
                        ApprovalCode = "",
                        CardNo = "",
                        MerchantId = "",
                        SaleId = SaleId,
                        OrderId = orderId,
                        PcPosStatusCode = statusCode
                    };
                }
                // Step3) POS Device -> PC-POS (Response)
                try
                {
                    buffer = Modem.Receive();
                    // Analyse sets State and statusCode for the reply; only a Response type goes
                    // on to the full result.
                    PosResult result = Analyse(buffer, orderId, out statusCode);
                    if (State != EnBelrotorPacketType.Response)
                    {
                        return new PosResult()
                        {
                            Amount = Amount.ToString(),
                            TransactionDate = Utility.GetPersianPcDate(),
                            TransactionTime = Utility.GetPersianPcTime(),
                            ApprovalCode = "",
                            CardNo = "",
                            MerchantId = "",
                            SaleId = SaleId,
                            OrderId = orderId,
                            PcPosStatusCode = statusCode
                        };
                    }
                    // SaleId is copied from this activity, and the status from Analyse replaces
                    // the one set during parsing.
                    result.SaleId = SaleId;
                    result.PcPosStatusCode = statusCode;
                    return result;
                }
                finally
                {
                    // Step4) PC-POS -> POS Device (Ack,Nack,Eot)
                    if (!IsCanceled)
                    {
                        msg = new TransactionMessage();
                        // This runs even after an early return or an exception from Receive or
                        // Analyse. A Response or Eot state is acknowledged with Ack.
                        if (State == EnBelrotorPacketType.Response || State == EnBelrotorPacketType.Eot)
                        {
                            msg.SetPacketType(EnBelrotorPacketType.Ack);
                        }
                        else if (!Modem.HasTimeoutError)
                            msg.SetPacketType(EnBelrotorPacketType.Nack);
                        else
                            msg.SetPacketType(EnBelrotorPacketType.Eot);
                        msg.SetVersion(EnBelrotorFrameVersion.Belrotor);
                        // An exception from Send here replaces the pending return value and is
                        // handled by the catches below.
                        Modem.Send(msg);
                    }
                }
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // Socket and IO failures at any step map to status 0 with ReadPortError.
                WebErrorLog.Instance.StartLog(ex);
                return new PosResult
                {
                    OrderId = orderId,
                    PcPosStatusCode = 0,
                    ResponseCode = ((int)EnPcPosErrorCode.ReadPortError).ToString()
                };
            }
            catch (System.IO.IOException ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new PosResult
                {
                    OrderId = orderId,
                    PcPosStatusCode = 0,
                    ResponseCode = ((int)EnPcPosErrorCode.ReadPortError).ToString()
                };
            }
            catch (Exception ex)
            {
                // Any other exception returns status 5 with no response code.
                WebErrorLog.Instance.StartLog(ex);
                return new PosResult
                {
                    OrderId = orderId,
                    PcPosStatusCode = 5
                };
            }
            finally
            {
                try
                {
                    // Disconnect errors are only logged, so they never replace the result already
                    // being returned.
                    Modem.Disconnect();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        #endregion
    }
}
