/*
 * Follows the same template-to-SMS flow as CheckItem but uses the CheckSH token set, which has its
 * own name token and adds a bank-name token. The recipient comes from the reciverNumber
 * constructor argument, and SendAsync puts it in BaseSmsOutBox.Number; Mobiles keeps its empty
 * default. Message must be assigned after construction and before SendAsync, because MessageCalced
 * reads it at call time. Exceptions from substitution are logged, and exceptions from sending are
 * also returned inside ReturnedSaveFuncInfo.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Payamak.Entities;

namespace PacketParser.Payamak.Setting
{
    public class CheckItemSh
    {
        private int _accountId;
        /// <summary>
        /// The number SendAsync sends to. It is set once by either constructor.
        /// </summary>
        private string _reciverNumber;
        public string Message { get; set; } = "";
        public string CheckSerial { get; } = "";
        public string HesabNum { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public decimal Price { get; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);
        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);
        public string FullName { get; } = "";
        /// <summary>
        /// No constructor gives it another value and SendAsync does not read it, so it stays "".
        /// </summary>
        public string Mobiles { get; } = "";
        public string BankName { get; }

        /// <summary>
        /// Five replacements run in order: name, serial, date, price, bank name. If BankName or
        /// FullName is null, string.Replace with a null new value deletes the token from the text
        /// instead of throwing.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    string msgTemp = Text.FixString(Message);
                    if (msgTemp.Contains(CheckSH.FullName))
                        msgTemp = msgTemp.Replace(CheckSH.FullName, FullName);
                    if (msgTemp.Contains(CheckSH.CheckNO))
                        msgTemp = msgTemp.Replace(CheckSH.CheckNO, CheckSerial);
                    if (msgTemp.Contains(CheckSH.CheckDate))
                        msgTemp = msgTemp.Replace(CheckSH.CheckDate, DateSh);
                    if (msgTemp.Contains(CheckSH.CheckPrice))
                        msgTemp = msgTemp.Replace(CheckSH.CheckPrice, Price.ToString("N0"));
                    if (msgTemp.Contains(CheckSH.BankName))
                        msgTemp = msgTemp.Replace(CheckSH.BankName, BankName);
                    return msgTemp;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                // On failure the result is empty, and SendAsync still queues it.
                return "";
            }
        }

        public CheckItemSh(string reciverNumber, int accountId, string checkSerial, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string bankName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = Mobiles;
                BankName = bankName;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Without a send date, DateSendM is set to the current time, so the message is scheduled
        /// for immediately.
        /// </summary>
        public CheckItemSh(string reciverNumber, int accountId, string checkSerial, DateTime dateSarresiM, decimal price, string customerFullName, string bankName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = DateTime.Now;
                FullName = customerFullName;
                Mobiles = Mobiles;
                BankName = bankName;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Any exception from SaveAsync is logged and stored in the returned info instead of
        /// escaping. Callers must check the result to know whether the message was queued.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(ISmsOutBoxSignalRClient service, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await service.SaveAsync(new BaseSmsOutBox
                {
                    Message = MessageCalced,
                    Number = _reciverNumber,
                    Priority = 1,
                    SchadulingM = DateSendM,
                    AccountId = _accountId
                }, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

}
