/*
 * Builds one outgoing SMS from a message template and a set of values, then queues it through an
 * ISmsOutBoxSignalRClient. The caller constructs a CheckItem with the account, serial, dates,
 * price, name and Mobiles. It then assigns the template to Message and calls SendAsync. SendAsync
 * reads MessageCalced, which swaps each CheckM placeholder token found in the template for the
 * matching value. The filled text goes to SaveAsync as a BaseSmsOutBox with Mobiles, DateSendM,
 * the account id and priority 1. Failures are logged through Serilog instead of being thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Payamak.Entities;

namespace PacketParser.Payamak.Setting
{
    public class CheckItem
    {
        /// <summary>
        /// Read only by SendAsync, where it becomes the BaseSmsOutBox AccountId.
        /// </summary>
        private int _accountId;
        /// <summary>
        /// No constructor takes the template. It must be assigned before MessageCalced or SendAsync
        /// is read, or the template stays "" and the queued text is empty.
        /// </summary>
        public string Message { get; set; } = "";
        public string CheckSerial { get; } = "";
        public string HesabNum { get; } = "";
        public DateTime DateM { get; } = DateTime.Now;
        public DateTime DateSendM { get; } = DateTime.Now;
        public decimal Price { get; }
        /// <summary>
        /// Recomputed from DateM on every read. This is the text that replaces the CheckM.CheckDate
        /// token.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string DateSendSh => Calendar.MiladiToShamsi(DateSendM);
        public string DateShHorofi => Calendar.MiladitoShamsiFarsi(DateM);
        public string FullName { get; } = "";
        public string Mobiles { get; }

        /// <summary>
        /// Replacement runs in a fixed order: name, serial, date, price. A value inserted by an
        /// earlier step that itself contains a later token would be replaced again. Both the
        /// template and every token pass through Text.FixString, so the Contains and Replace calls
        /// compare text in the same form.
        /// </summary>
        public string MessageCalced
        {
            get
            {
                try
                {
                    string msgTemp = Text.FixString(Message);
                    if (msgTemp.Contains(CheckM.FullName))
                        msgTemp = msgTemp.Replace(Setting.CheckM.FullName, FullName);
                    if (msgTemp.Contains(CheckM.CheckNO))
                        msgTemp = msgTemp.Replace(Setting.CheckM.CheckNO, CheckSerial);
                    if (msgTemp.Contains(CheckM.CheckDate))
                        msgTemp = msgTemp.Replace(Setting.CheckM.CheckDate, DateSh);
                    if (msgTemp.Contains(Setting.CheckM.CheckPrice))
                        msgTemp = msgTemp.Replace(Setting.CheckM.CheckPrice, Price.ToString("N0"));
                    return msgTemp;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
                // Reached only after an exception. SendAsync then queues an empty message.
                return "";
            }
        }

        public CheckItem(int accountId, string checkSerial, DateTime dateSarresiM, DateTime dateSend, decimal price, string customerFullName, string mobiles)
        {
            try
            {
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                DateSendM = dateSend;
                FullName = customerFullName;
                Mobiles = mobiles;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// DateSendM is not set here, so it keeps the DateTime.Now value taken when the object was
        /// created. The SMS is therefore scheduled for construction time.
        /// </summary>
        public CheckItem(int accountId, string checkSerial, DateTime dateSarresiM, decimal price, string customerFullName, string mobiles)
        {
            try
            {
                _accountId = accountId;
                Message = Message;
                CheckSerial = checkSerial;
                Price = price;
                DateM = dateSarresiM;
                FullName = customerFullName;
                Mobiles = mobiles;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo in both paths. It holds the SaveAsync result on success,
        /// or the caught exception on failure, so callers inspect it instead of catching.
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
