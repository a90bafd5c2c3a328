/*
 * Fills a template with GhestM tokens and queues the resulting SMS through
 * ISmsOutBoxSignalRClient, following the same pattern as CheckItem: construct, assign Message,
 * then await SendAsync. The single constructor takes every value, including the send date and a
 * Count. Only Message relies on its default and must be set afterwards. SendAsync targets Mobiles,
 * schedules at DateSendM with priority 1, and reports the outcome through ReturnedSaveFuncInfo.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;

namespace PacketParser.Payamak.Setting
{
    public class GhestMItem
    {
        private int _accountId;
        public string Message { get; set; } = "";
        public string GhestNo { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public decimal Price { get; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);
        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);
        public string FullName { get; } = "";
        public string Mobiles { get; }
        /// <summary>
        /// Inserted into the text through the GhestM.Count token and formatted with N0. For
        /// example, 1200 gives 1,200 where the group separator is a comma.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Five tokens are replaced in this order: Pardazande (filled with FullName), number, date,
        /// price, count. Each Contains check only skips a Replace that would change nothing. Any
        /// exception is logged and an empty string is returned, which SendAsync then queues as is.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    string msgTemp = Text.FixString(Message);
                    if (msgTemp.Contains(GhestM.Pardazande))
                        msgTemp = msgTemp.Replace(Setting.GhestM.Pardazande, FullName);
                    if (msgTemp.Contains(GhestM.GhestNO))
                        msgTemp = msgTemp.Replace(Setting.GhestM.GhestNO, GhestNo);
                    if (msgTemp.Contains(GhestM.GhestDate))
                        msgTemp = msgTemp.Replace(Setting.GhestM.GhestDate, DateSh);
                    if (msgTemp.Contains(Setting.GhestM.GhestPrice))
                        msgTemp = msgTemp.Replace(Setting.GhestM.GhestPrice, Price.ToString("N0"));
                    if (msgTemp.Contains(Setting.GhestM.Count))
                        msgTemp = msgTemp.Replace(Setting.GhestM.Count, Count.ToString("N0"));
                    return msgTemp;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                return "";
            }
        }

        public GhestMItem(int accountId, string ghestNo, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string mobiles, int count)
        {
            try
            {
                _accountId = accountId;
                Message = Message;
                GhestNo = ghestNo;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = mobiles;
                Count = count;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the info with the SaveAsync result, or with the caught exception. A failed save
        /// is logged and recorded but not rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(ISmsOutBoxSignalRClient service, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await service.SaveAsync(new BaseSmsOutBox
                {
                    Message = MessageCalced,
                    Number = Mobiles,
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
