/*
 * Builds and queues one SMS from a template using the GhestSH tokens. It sends to an explicit
 * receiver number instead of Mobiles. Callers construct it, set Message, then await SendAsync,
 * which reads MessageCalced at that moment. The account id and receiver are readonly fields fixed
 * by the constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;

namespace PacketParser.Payamak.Setting
{
    public class GhestShItem
    {
        private readonly int _accountId;
        private readonly string _reciverNumber;
        public string Message { get; set; } = "";
        public string GhestNo { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public decimal Price { get; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);
        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);
        public string FullName { get; } = "";
        /// <summary>
        /// Holds only "" and is not read by SendAsync.
        /// </summary>
        public string Mobiles { get; } = "";

        /// <summary>
        /// Replaces the Girande, number, date and price tokens in that order. A template with none
        /// of these tokens comes back as Text.FixString(Message) unchanged. On any exception, it
        /// logs and returns "".
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    string msgTemp = Text.FixString(Message);
                    if (msgTemp.Contains(GhestSH.Girande))
                        msgTemp = msgTemp.Replace(GhestSH.Girande, FullName);
                    if (msgTemp.Contains(GhestSH.GhestNO))
                        msgTemp = msgTemp.Replace(GhestSH.GhestNO, GhestNo);
                    if (msgTemp.Contains(GhestSH.GhestDate))
                        msgTemp = msgTemp.Replace(GhestSH.GhestDate, DateSh);
                    if (msgTemp.Contains(GhestSH.GhestPrice))
                        msgTemp = msgTemp.Replace(GhestSH.GhestPrice, Price.ToString("N0"));
                    return msgTemp;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return "";
            }
        }

        public GhestShItem(string reciverNumber, int accountId, string ghestNo, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName)
        {
            try
            {
                _reciverNumber = reciverNumber;
                _accountId = accountId;
                Message = Message;
                GhestNo = ghestNo;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = Mobiles;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// ReturnedSaveFuncInfo carries either the SaveAsync result or the exception. Callers must
        /// inspect it to learn whether the message was queued.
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
