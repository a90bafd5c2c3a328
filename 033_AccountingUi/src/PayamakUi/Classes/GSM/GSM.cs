/*
 * Queues SMS messages into the outbox of a per-context hub instance. A constructor captures the
 * message, a recipient list or a single number, a priority, a delivery flag and optional schedule
 * dates, and looks up the hub instance by context GUID. SaveAsync walks the recipient list, fills
 * bracketed field placeholders from each number's phone book entry, and asks GetDate which
 * schedule date each message gets. SaveExcelAsync instead saves the single number once per
 * schedule date. GetDate keeps a running counter in _itemIndex, so dates are spread over
 * successive saved messages in order.
 */
using ClientHub.AccountingHubs;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakDAL.Business;
using PayamakSettings;
using PayamakUi.Classes.Entities;
using SmsOutBox = PayamakUi.Classes.Entities.SmsOutBox;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PayamakUi.Classes.GSM
{
    public class GSM
    {
        private string _Message = "";
        /// <summary>
        /// Count of messages dated so far by GetDate. It is never reset, so it keeps climbing
        /// across repeated SaveAsync calls on one instance.
        /// </summary>
        private int _itemIndex;
        private List<string> _MessageList;
        private List<string> _Numbers;
        private string _Number;
        private bool _Delivery;
        private short _Priority;
        /// <summary>
        /// When null, GetDate dates every message now. SaveExcelAsync also treats an empty list the
        /// same way.
        /// </summary>
        private List<DateTime> _ScadulingDate;
        private string _Encoding = "Unicode_16Bit";
        private PayamakClientHubInstances _instance;

        /// <summary>
        /// Each constructor assigns only the fields it takes, and the rest keep their defaults:
        /// null lists, priority 0 and no delivery flag. If the hub lookup throws, the error is
        /// logged and _instance stays null.
        /// </summary>
        public GSM(string contextGuid, string message, List<string> Numbers)
        {
            try
            {
                _Message = message;
                _Numbers = Numbers;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Single-number form with dates, used by SaveExcelAsync. SaveAsync does nothing with it
        /// because _Numbers stays null.
        /// </summary>
        public GSM(string contextGuid, string message, string Number, Int16 Priority, List<DateTime> ScadulingDate)
        {
            try
            {
                _Message = message;
                _Number = Number;
                _Priority = Priority;
                _ScadulingDate = ScadulingDate;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, string Number, Int16 Priority)
        {
            try
            {
                _Message = message;
                _Number = Number;
                _Priority = Priority;
                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, List<string> numbers, Int16 Priority)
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
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, List<string> numbers, Int16 Priority, bool Delivery)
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
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, List<string> numbers, Int16 Priority, bool Delivery, string Encoding)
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
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, List<string> numbers, Int16 Priority, bool Delivery, string Encoding, List<DateTime> ScadulingDate)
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
                Log.Error(ex, "");
            }
        }

        public GSM(string contextGuid, string message, string number, List<DateTime> ScadulingDate)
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Saves one outbox row for each non-empty number in _Numbers, and does nothing when the
        /// list is null or empty. Any exception ends the loop, so numbers after the failing one are
        /// not saved, and the error is logged with the last progress marker.
        /// </summary>
        public async Task SaveAsync()
        {
            // Progress marker reported with any exception, showing which step last ran before the
            // failure.
            int line = 0;
            try
            {
                line = 1;
                bool parametric = false;
                line = 2;
                // The check ignores case and matches FIELD anywhere in the text, so one match
                // turns on placeholder replacement for every recipient.
                if (_Message.ToUpper().Contains("FIELD"))
                {
                    line = 3;
                    parametric = true;
                    line = 4;
                }
                line = 5;
                if (_Numbers != null && _Numbers.Count > 0)
                {
                    foreach (string i in _Numbers)
                    {

                        if (!string.IsNullOrEmpty(i))
                        {
                            line = 6;
                            var msg = _Message;
                            line = 7;
                            if (parametric)
                            {
                                line = 8;
                                // Brings "[field" and "[FIELD" to "[Field" so the exact-case
                                // replacements below match. For example, [FIELD2] becomes [Field2]
                                // and then the phone book's Field2.
                                msg = msg.Replace("[field", "[Field").Replace("[FIELD", "[Field");
                                line = 9;
                                // Looked up once per number, so each recipient gets their own
                                // field values.
                                var ph = await PhoneBook.GetAsync(i);
                                line = 10;
                                msg = msg.Replace("[Field1]", ph.Field1);
                                line = 11;
                                msg = msg.Replace("[Field2]", ph.Field2);
                                line = 12;
                                msg = msg.Replace("[Field3]", ph.Field3);
                                line = 13;
                                msg = msg.Replace("[Field4]", ph.Field4);
                                line = 14;
                            }
                            line = 15;
                            // GetDate is called only here, once per saved message, and each call
                            // advances the schedule counter.
                            var sms = new SmsOutBox(msg, i, _Delivery, _Priority, GetDate());
                            line = 16;
                            await _instance.SmsOutBox.SaveAsync(sms);
                            line = 17;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
        }

        /// <summary>
        /// Works on _Number rather than _Numbers, and sends the same text to that number without
        /// placeholder replacement.
        /// </summary>
        public async Task SaveExcelAsync()
        {
            try
            {
                // A null or empty schedule produces a single message dated now.
                if (_ScadulingDate?.Any() != true)
                {
                    var dt = DateTime.Now;
                    var sms = new SmsOutBox(_Message, _Number, _Delivery, _Priority, dt);
                    await _instance.SmsOutBox.SaveAsync(sms);
                    return;
                }

                // One copy of the message is saved per scheduled date, so three dates yield three
                // outbox rows for the same number.
                foreach (var dt in _ScadulingDate)
                {
                    var sms = new SmsOutBox(_Message, _Number, _Delivery, _Priority, dt);

                    await _instance.SmsOutBox.SaveAsync(sms);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Splits the recipient list into roughly equal consecutive blocks, one block per schedule
        /// date, with any overflow going to the last date.
        /// </summary>
        private DateTime GetDate()
        {
            try
            {
                if (_ScadulingDate == null)
                {
                    return DateTime.Now;
                }

                _itemIndex++;

                // Block size. For example, 10 numbers over 2 dates gives c = 5.
                var c = (int)Math.Round((double)_Numbers.Count / _ScadulingDate.Count);
                // Zero-based block index, taken from the 1-based counter divided by c minus a
                // half, using Math.Round's default round-half-to-even. With c = 5, items 1 to 5
                // give 0 and items 6 to 9 give 1. Item 10 gives 1.5, which rounds to 2, and the
                // else branch then maps that to the last date.
                var i = (int)Math.Round(Math.Round(((double)_itemIndex / (double)c) - .5));
                if (i < 0)
                {
                    i = 0;
                }

                if (i < _ScadulingDate.Count)
                {
                    var d = _ScadulingDate[i];
                    return d;
                }
                else
                {
                    var d = _ScadulingDate[_ScadulingDate.Count - 1];
                    return d;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Any failure here falls back to the current time, so the message is still saved.
                return DateTime.Now;
            }
        }
    }
}
