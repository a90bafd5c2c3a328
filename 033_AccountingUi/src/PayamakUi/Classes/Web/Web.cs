/*
 * Queues outgoing SMS into the outbox of the client hub instance chosen by a context guid. The
 * constructors only store the message, a single number or a list of numbers, the priority,
 * delivery flag, encoding and optional schedule dates, and they resolve the hub instance.
 * SaveAsync walks the number list and saves one outbox item per number. When the message mentions
 * FIELD, it first fills the [Field1] to [Field4] placeholders from each contact's phone book
 * entry. SaveExcelAsync saves one item for the single number. GetDate picks each item's send time,
 * spreading items across the schedule dates through a counter kept on the instance.
 */
using PacketParser.Payamak.Entities;
using PayamakDAL.Business;
using ClientHub.AccountingHubs;
using PayamakUi.Classes.Entities;
using SmsOutBox = PayamakUi.Classes.Entities.SmsOutBox;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PayamakUi.Classes.Web
{
    public class Web
    {
        /// <summary>
        /// Counts GetDate calls made while a schedule is set. It is only ever incremented, so a
        /// second save on the same instance continues from where the first stopped.
        /// </summary>
        private int _itemIndex;
        private String _Message = "";
        private List<string> _MessageList;
        private List<string> _Numbers;
        private String _Number;
        private bool _Delivery;
        private short _Priority;
        private String _Encoding = "Unicode_16Bit";
        private List<DateTime> _ScadulingDate;
        private PayamakClientHubInstances _instance;
        /// <summary>
        /// Constructors that take a single number set _Number and leave _Numbers null, so they pair
        /// with SaveExcelAsync. SaveAsync on such an instance throws in its loop and only logs.
        /// </summary>
        public Web(String contextGuid, String message, List<String> Numbers)
        {
            try
            {
                _Message = message;
                _Numbers = Numbers;
                // If the lookup throws, the error is logged and _instance stays null, so a later
                // save fails and is logged too.
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Web(String contextGuid, String message, String Number)
        {
            try
            {
                _Message = message;
                _Number = Number;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Web(String contextGuid, String message, List<String> numbers, short Priority)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Web(String contextGuid, String message, List<String> numbers, short Priority, bool Delivery)
        {
            try
            {
                _Message = message;
                _Numbers = numbers;
                _Priority = Priority;
                _Delivery = Delivery;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public Web(String contextGuid, String message, List<String> numbers, short Priority, bool Delivery, String Encoding)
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
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Web(String contextGuid, String message, List<String> numbers, short Priority, bool Delivery, String Encoding, List<System.DateTime> ScadulingDate)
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
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public Web(String contextGuid, String message, string number, List<System.DateTime> ScadulingDate)
        {
            try
            {
                _Message = message;
                _Number = number;
                _ScadulingDate = ScadulingDate;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task SaveAsync()
        {
            try
            {

                bool Parametric = false;
                // The check is case-insensitive and matches FIELD anywhere in the text, not only
                // inside brackets.
                if (_Message.ToUpper().Contains("FIELD")) Parametric = true;
                foreach (var item in _Numbers)
                {
                    string msg = _Message;
                    if (Parametric)
                    {
                        // Normalizes the two common casings so the [FieldN] replacements below
                        // match; mixed casings such as [fIeld1] stay untouched.
                        msg = msg.Replace("[field", "[Field").Replace("[FIELD", "[Field");
                        // One phone book lookup is awaited per recipient, and only for parametric
                        // messages.
                        PhoneBook Contact = await PhoneBook.GetAsync(item.ToString());
                        msg = msg.Replace("[Field1]", Contact.Field1);
                        msg = msg.Replace("[Field2]", Contact.Field2);
                        msg = msg.Replace("[Field3]", Contact.Field3);
                        msg = msg.Replace("[Field4]", Contact.Field4);
                    }



                    // GetDate is called once per recipient in list order, and each call advances
                    // the schedule counter.
                    var outBoxItem = new SmsOutBox(msg, item, _Delivery, _Priority, GetDate());
                   
                    // Saves run one after another. An exception stops the loop, so numbers after
                    // the failing one are not queued.
                    await _instance.SmsOutBox.SaveAsync(outBoxItem);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async Task SaveExcelAsync()
        {
            try
            {
                var req = new SmsOutBox(_Message, _Number, _Delivery, _Priority, GetDate());
                await _instance.SmsOutBox.SaveAsync(req);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

        private DateTime GetDate()
        {
            try
            {
                if (_ScadulingDate == null) return DateTime.Now;

                _itemIndex += 1;
                // Without a list, as in SaveExcelAsync, the first schedule date is used. An empty
                // schedule throws here, and the catch returns the current time.
                if (_Numbers == null) return _ScadulingDate[0];
                // Items per date, rounded: 10 numbers over 3 dates gives round(3.33) = 3.
                var _Qutient = (int)Math.Round((double)_Numbers.Count / _ScadulingDate.Count);
                // Converts the 1-based counter to a date index by subtracting 0.5 and rounding,
                // with Math.Round's default of rounding halves to even. With a quotient of 3,
                // items 1 to 10 get indexes 0,0,0,1,1,2,2,2,2,3.
                var _Res = (int)Math.Round((double)((double)_itemIndex / _Qutient - 0.5));
                if (_Res < 0) _Res = 0;

                if (_Res < _ScadulingDate.Count) return _ScadulingDate[_Res];
                // An index past the end, such as 3 for the tenth item above, falls back to the
                // last date.
                return _ScadulingDate[_ScadulingDate.Count - 1];
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return DateTime.Now;
            }
        }
    }
}
