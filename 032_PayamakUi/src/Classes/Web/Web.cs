/*
 * Builds outbox rows for the SMS hub of one application context, one row per number, with an
 * optional priority, delivery flag and schedule. Each constructor fills the fields it takes and
 * looks up the context's hub instance. SaveAsync fills [FieldN] placeholders from each number's
 * phone book entry, asks GetDate for that number's send time and saves the row. SaveExcel saves a
 * single row for the single-number field. SaveAsync and GetDate share _itemIndex, which is never
 * reset between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using PayamakUi.Classes.Web;
using PayamakDAL.Business;
using PacketParser.Entities;
using PayamakUi.Forms;
using PayamakUi.Classes.Entities;
using SmsOutBox = PayamakUi.Classes.Entities.SmsOutBox;
using ClientHub.AccountingHubs;

namespace PayamakUi.Classes.Web
{
    /// <summary>
    /// Fields a constructor does not take keep their defaults: delivery false, priority 0 and no
    /// schedule, which GetDate turns into the current time.
    /// </summary>
    public class Web
    {
        private int _itemIndex = 0;
        private string _Message = "";
        private List<string> _MessageList;
        private List<string> _Numbers;
        private string _Number;
        private string _Encoding = "Unicode_16Bit";
        bool _Delivery = false;
        short _Priority;
        List<DateTime> _ScadulingDate;
        private PayamakClientHubInstances _instance = null;

        /// <summary>
        /// Purpose: Send Inetrnet SMS
        /// </summary>
        public Web(string contextGuid, string message, List<string> Numbers)
        {
            // Constructor failures are logged and swallowed.
            try
            {
                _Message = message;
                _Numbers = Numbers;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// This constructor leaves _Numbers null, so only SaveExcel produces a row for such an
        /// object; SaveAsync's loop fails and the failure is only logged.
        /// </summary>
        public Web(string contextGuid, string message, string Number)
        {
            try
            {
                _Message = message;
                _Number = Number;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public Web(string contextGuid, string message, List<string> numbers, short Priority)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public Web(string contextGuid, string message, List<string> numbers, short Priority, bool Delivery)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _Delivery = Delivery;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public Web(string contextGuid, string message, List<string> numbers, short Priority, bool Delivery, string Encoding)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _Delivery = Delivery;
                _Encoding = Encoding;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public Web(string contextGuid, string message, List<string> numbers, short Priority, bool Delivery, string Encoding, List<DateTime> ScadulingDate)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _Delivery = Delivery;
                _Encoding = Encoding;
                _ScadulingDate = ScadulingDate;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public Web(string contextGuid, string message, string number, List<DateTime> ScadulingDate)
        {
            try
            {
                _Message = message;
                _Number = number;
                _ScadulingDate = ScadulingDate;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Send Inetrnet SMS
        /// </summary>
        public async Task SaveAsync()
        {
            try
            {
                Boolean Parametric = false;
                // Any "field" in any letter case turns on a phone book lookup for each number,
                // even when the text has no placeholder.
                if (_Message.ToUpper().Contains("FIELD")) Parametric = true;
                foreach (string item in _Numbers)
                {
                    string msg = _Message;
                    if (Parametric)
                    {
                        // Only the all-lowercase and all-uppercase spellings are normalised, so
                        // both "[field2]" and "[FIELD2]" match "[Field2]".
                        msg = msg.Replace("[field", "[Field").Replace("[FIELD", "[Field");
                        var pb = await PhoneBook.GetAsync(item.ToString());
                        msg = msg.Replace("[Field1]", pb.Field1);
                        msg = msg.Replace("[Field2]", pb.Field2);
                        msg = msg.Replace("[Field3]", pb.Field3);
                        msg = msg.Replace("[Field4]", pb.Field4);
                    }
                    {
                        // GetDate is called once per number in list order, which spreads the
                        // numbers over the schedule; rows are awaited one at a time, rows saved
                        // before an exception stay saved, and the caller is not told about the
                        // failure.
                        var h = new SmsOutBox(msg, item, _Delivery, _Priority, GetDate());
                        await _instance.SmsOutBox.SaveAsync(h);
                    }

                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Failures are only logged, and the returned task completes normally either way.
        /// </summary>
        public async Task SaveExcel()
        {
            try
            {
                {
                    // Uses the single-number field; with no number list, GetDate gives the first
                    // scheduled date.
                    var h = new SmsOutBox(_Message, _Number, _Delivery, _Priority, GetDate());
                    await _instance.SmsOutBox.SaveAsync(h);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Divides the number list into runs of round(numbers / dates) and moves to the next date
        /// for each run, with the index rounded half to even and clamped to the last date. With 4
        /// numbers and 2 dates the run is 2, and numbers 1-4 give 0, 0.5→0, 1 and 1.5→2, which is
        /// clamped to 1, so the dates are 0, 0, 1, 1.
        /// </summary>
        private DateTime GetDate()
        {
            try
            {
                // With no schedule the counter is not advanced, and every row gets the current
                // time.
                if (_ScadulingDate == null) return DateTime.Now;
                _itemIndex = _itemIndex + 1;
                // Without a number list there is nothing to split, so the first date is used.
                if (_Numbers == null) return _ScadulingDate[0];
                var Count1 = (int)Math.Round((double)_Numbers.Count / (double)_ScadulingDate.Count);
                var Count2 = Math.Round((double)_itemIndex / (double)Count1 - 0.5);
                var Count = (int)Math.Round(Count2);
                if (Count < 0) Count = 0;
                if (Count < _ScadulingDate.Count) return _ScadulingDate[Count];
                else return _ScadulingDate[_ScadulingDate.Count - 1];
            }
            catch (Exception e)
            {
                // A failure falls back to the current time instead of stopping the save.
                Log.Error(e, ""); 
                return DateTime.Now;
            }
        }
    }
}
