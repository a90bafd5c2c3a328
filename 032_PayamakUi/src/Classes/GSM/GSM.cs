    /*
     * Turns a message and its recipients into outbox rows saved through a
     * PayamakClientHubInstances hub. The constructors only record the message, a recipient list or
     * a single number, priority, delivery flag, encoding and optional schedule dates. Nothing is
     * saved until SaveAsync or SaveExcelAsync runs, and each of them resolves the hub from its
     * context if no constructor did. SaveAsync writes one row per non-empty number, fills
     * [Field1]…[Field4] placeholders from the phone book or accounting records, and spreads rows
     * over the schedule dates through GetDate. SaveExcelAsync writes the single number once, or
     * once per schedule date.
     */
    using EntityCache.Business.Accounting;
    using PacketParser.Entities;
    using PayamakDAL.Business;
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
            #region fields
            private string _Message = "";

            private List<string> _MessageList;

            /// <summary>
            /// Recipient list read by SaveAsync; GetDate also uses its count.
            /// </summary>
            private List<string> _Numbers;

            /// <summary>
            /// Single recipient, read only by SaveExcelAsync.
            /// </summary>
            private string _Number;

            private string _Encoding = "Unicode_16Bit";

            private bool _Delivery;

            private short _Priority;

            /// <summary>
            /// Send dates; when null, every row is scheduled for the moment it is built.
            /// </summary>
            private List<DateTime> _ScadulingDate;

            /// <summary>
            /// Count of rows dated so far by GetDate. It is never reset, so a second SaveAsync on
            /// the same object continues from where the first stopped.
            /// </summary>
            private int _itemIndex;

            private ClientHub.AccountingHubs.PayamakClientHubInstances _instance;
            #endregion
            #region constructor
            /// <summary>
            /// Only this constructor resolves the hub instance that SaveAsync and SaveExcelAsync
            /// write through; for an object built by another, they resolve it from the context
            /// they are given.
            /// </summary>
            public GSM(string contextGuid, string message, System.Collections.Generic.List<string> Numbers)
            {
                try
                {
                    _Message = message;
                    _Numbers = Numbers;
                    _instance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(contextGuid);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, string Number, short Priority, List<DateTime> ScadulingDate)
            {
                try
                {
                    _Message = message;
                    _Number = Number;
                    _Priority = Priority;
                    _ScadulingDate = ScadulingDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, string Number, short Priority)
            {
                try
                {
                    _Message = message;
                    _Number = Number;
                    _Priority = Priority;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, List<string> numbers, short Priority)
            {
                try
                {
                    _Message = message;
                    _Numbers = numbers;
                    _Priority = Priority;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, List<string> numbers, short Priority, bool Delivery)
            {
                try
                {
                    _Message = message;
                    _Numbers = numbers;
                    _Priority = Priority;
                    _Delivery = Delivery;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, List<string> numbers, short Priority, bool Delivery, string Encoding)
            {
                try
                {
                    _Message = message;
                    _Numbers = numbers;
                    _Priority = Priority;
                    _Delivery = Delivery;
                    _Encoding = Encoding;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, List<string> numbers, short Priority, bool Delivery, string Encoding, List<DateTime> ScadulingDate)
            {
                try
                {
                    _Message = message;
                    _Numbers = numbers;
                    _Priority = Priority;
                    _Delivery = Delivery;
                    _Encoding = Encoding;
                    _ScadulingDate = ScadulingDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            public GSM(string message, string number, List<DateTime> ScadulingDate)
            {
                try
                {
                    _Message = message;
                    _Number = number;
                    _ScadulingDate = ScadulingDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            #endregion

            #region public method
            public async Task SaveAsync(string contextGuid)
            {
                // Progress marker written into the error log, so a failure report shows the last
                // step reached.
                int line = 0;
                try
                {
                    _instance ??= ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(contextGuid);
                    line = 1;
                    bool parametric = false;
                    line = 2;
                    // Case-insensitive test: "field" anywhere in the text turns on placeholder
                    // substitution for every recipient.
                    if (_Message.ToUpper().Contains("FIELD"))
                    {
                        line = 3;
                        parametric = true;
                        line = 4;
                    }
                    line = 5;
                    if (_Numbers != null && _Numbers.Count > 0)
                    {
                        foreach (var item in _Numbers)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                line = 6;
                                var msg = _Message;
                                line = 7;
                                if (parametric)
                                {
                                    line = 8;
                                    // Only the all-lower and all-upper spellings of "[field" are
                                    // normalized; other mixes such as "[fIeld1]" stay unreplaced.
                                    msg = msg.Replace("[field", "[Field").Replace("[FIELD", "[Field");
                                    line = 9;
                                    // A phone book contact with a positive Id counts as found and
                                    // supplies all four fields.
                                    var p = await PhoneBook.GetAsync(item.ToString());
                                    if (p.Id > 0)
                                    {
                                        line = 10;
                                        msg = msg.Replace("[Field1]", p.Field1);
                                        line = 11;
                                        msg = msg.Replace("[Field2]", p.Field2);
                                        line = 12;
                                        msg = msg.Replace("[Field3]", p.Field3);
                                        line = 13;
                                        msg = msg.Replace("[Field4]", p.Field4);
                                        line = 14;
                                    }
                                    else
                                    {
                                        // Otherwise the number, parsed as a long (0 if it doesn't
                                        // parse), is looked up among accounting detail numbers.
                                        // The first match's record supplies only Field2 and
                                        // Field3, which leaves [Field1] and [Field4] in the text.
                                        var tafsilNumber = await TafsilNumberBusiness.GetInfoAsync(contextGuid, PacketParser.Utilities.ParseToLong(item, 0), true);
                                        if (tafsilNumber != null && tafsilNumber.Any())
                                        {
                                            var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Basic, tafsilNumber.First().TafsilGuid);
                                            if (tafsil != null)
                                            {
                                                // Balance with group separators and no decimals:
                                                // 1234567 becomes "1,234,567" under a culture that
                                                // groups with commas.
                                                msg = msg.Replace("[Field2]", tafsil.Account.ToString("N0"));
                                                msg = msg.Replace("[Field3]", tafsil?.Name ?? "");
                                            }
                                        }
                                    }
                                }
                                line = 15;
                                // GetDate runs once per saved row, so blank entries do not use up
                                // a schedule slot.
                                var SmsOutBox = new SmsOutBox(msg, item, _Delivery, _Priority, GetDate());
                                line = 16;
                                // Rows are saved one at a time. If one fails, the loop stops;
                                // earlier rows stay saved and later ones are not written.
                                await _instance.SmsOutBox.SaveAsync(SmsOutBox);
                                line = 17;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors go to the web error log together with the progress marker, not to
                    // Serilog.
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
                }
            }

            public async Task SaveExcelAsync(string contextGuid)
            {
                try
                {
                    _instance ??= ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(contextGuid);
                    // No placeholder substitution here; the message is saved exactly as given.
                    if (_ScadulingDate == null || !_ScadulingDate.Any())
                    {
                        var date = DateTime.Now;
                        var SmsOutBox = new SmsOutBox(_Message, _Number, _Delivery, _Priority, date);
                        await _instance.SmsOutBox.SaveAsync(SmsOutBox);
                    }
                    else
                    {
                        // One row per date, each with the same message and number.
                        foreach (var item in _ScadulingDate)
                        {
                            var SmsOutBox = new SmsOutBox(_Message, _Number, _Delivery, _Priority, item);
                            await _instance.SmsOutBox.SaveAsync(SmsOutBox);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            #endregion

            #region private method
            private DateTime GetDate()
            {
                try
                {
                    if (_ScadulingDate == null)
                        return DateTime.Now;
                    _itemIndex = _itemIndex + 1;
                    // Rows per date is the list length, blank entries included, divided by the
                    // date count and rounded; 10 numbers over 2 dates gives 5.
                    int NumberOfLoopPerDay = (int)Math.Round((double)_Numbers.Count / (double)_ScadulingDate.Count);
                    // Math.Round rounds halves to even. With 5 per date, calls 1 to 5 give values
                    // from -0.3 to 0.5, all rounding to 0. Calls 6 to 9 round to 1. Call 10 gives
                    // 1.5, which rounds to 2; that is past the end, so it falls back to the last
                    // date. The first five rows thus take the first date and the next five the
                    // second.
                    var index = (int)Math.Round(Math.Round(_itemIndex / (double)NumberOfLoopPerDay - 0.5));
                    if (index < 0)
                        index = 0;
                    if (index < _ScadulingDate.Count)
                        return _ScadulingDate[index];
                    // Rows beyond the planned count all take the last date.
                    return _ScadulingDate[_ScadulingDate.Count - 1];
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // A failure here dates the row now instead of aborting the save.
                    return DateTime.Now;
                }
            }
            #endregion
        }
    }
