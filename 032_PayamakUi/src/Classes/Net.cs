/*
 * Queues text messages on the SMS outbox hub of one application context, filling message
 * placeholders from phone book entries or business records. Each constructor stores the send
 * settings and looks up the context's PayamakClientHubInstances once. SaveAsync walks the number
 * list, fills [FieldN] values for each number and spreads the numbers over the scheduled dates
 * through GetDate. SendAsync turns a list of CheckItem, GhestMItem or CusCompactBusiness objects
 * into outbox rows. _itemIndex is the state shared between SaveAsync and GetDate: SaveAsync resets
 * it and each GetDate call advances it, so dates are handed out in number order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using PayamakDAL.Business;
using PacketParser.Entities;
using PayamakUi.Classes.Entities;
using SmsOutBox = PayamakUi.Classes.Entities.SmsOutBox;
using PacketParser.Payamak.Setting;
using ClientHub.AccountingHubs;
using PacketParser;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace PayamakUi.Classes
{
    /// <summary>
    /// The hub instance is captured when the object is built, so objects built earlier keep the
    /// instance that was current then, even after InitializeServiceAsync disposes and replaces it
    /// for the same context.
    /// </summary>
    public class Net
    {

        string _User = string.Empty;
        string _Pass = string.Empty;
        string _Sender_Number = string.Empty;
        string _Domain = string.Empty;
        Mode _SMSMode = Mode.Newjersy;
        string _Number = string.Empty;
        string _Message = string.Empty;
        SendType _SendType;
        /// <summary>
        /// Counts the numbers already given a date; GetDate increments it before using it, so the
        /// first number sees 1.
        /// </summary>
        int _itemIndex = 0;
        List<string> _MessageList;
        List<string> _Numbers;
        List<DateTime> _ScadulingDate;
        PayamakClientHubInstances _instance = null;

        /// <summary>
        /// Purpose: Send Inetrnet SMS
        /// </summary>
        public Net(string contextGuid, string message, List<string> Numbers, List<DateTime> Dates, string User, string Pass, string Sender_Number, string Domain)
        {
            // Any exception here is logged and swallowed, which leaves a partly filled object
            // instead of failing the caller.
            try
            {
                _Message = message;
                _Numbers = Numbers;
                _ScadulingDate = Dates;
                _User = User;
                _Pass = Pass;
                _Sender_Number = Sender_Number;
                _Domain = Domain;

                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Send Inetrnet SMS
        /// </summary>
        public Net(string contextGuid, string message, string Number, List<DateTime> Dates, string User, string Pass, string Sender_Number, string Domain)
        {
            try
            {
                _Message = message;
                _Number = Number;
                // Wrapping the single number in a list lets SaveAsync's loop and GetDate treat it
                // as a one-item batch.
                _Numbers = new List<string> { Number };
                _ScadulingDate = Dates;
                _User = User;
                _Pass = Pass;
                _Sender_Number = Sender_Number;
                _Domain = Domain;

                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Stores only the account settings, leaving the message empty and the schedule null, so
        /// this form suits SendAsync, which takes its texts from its list argument; SaveAsync on it
        /// fails on the null schedule and returns false.
        /// </summary>
        public Net(string contextGuid, string User, string Pass, string Sender_Number, string Domain)
        {
            try
            {
                _User = User;
                _Pass = Pass;
                _Sender_Number = Sender_Number;
                _Domain = Domain;

                _instance = PayamakClientHubInstances.GetInstance(contextGuid);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        /// <summary>
        /// Purpose: Send Inetrnet SMS
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            var _result = false;
            try
            {
                // Reading the count throws when no date list was given, and the catch turns that
                // into false.
                long DateCount = _ScadulingDate.Count;
                Boolean Parametric = false;
                // Any occurrence of "field" in any letter case, not only a placeholder, turns on
                // the phone book lookup for every number.
                if (_Message.ToUpper().Contains("FIELD")) Parametric = true;
                // Resetting here makes a second call on the same object start again at the first
                // date.
                _itemIndex = 0;
                foreach (string item in _Numbers)
                {
                    string msg = _Message;
                    if (Parametric)
                    {
                        // Normalises the all-lowercase and all-uppercase spellings, so "Hi
                        // [FIELD1]" becomes "Hi [Field1]" and then the contact's Field1; mixed
                        // forms such as "[fIeld1]" are left as they are.
                        msg = msg.Replace("[field", "[Field").Replace("[FIELD", "[Field");
                        // The lookup key is the number exactly as it appears in the list.
                        var pb = await PhoneBook.GetAsync(item.ToString());
                        msg = msg.Replace("[Field1]", pb.Field1);
                        msg = msg.Replace("[Field2]", pb.Field2);
                        msg = msg.Replace("[Field3]", pb.Field3);
                        msg = msg.Replace("[Field4]", pb.Field4);
                    }

                    // GetDate is called once per number, which keeps _itemIndex in step with the
                    // loop position.
                    if (GetDate() <= DateTime.Now)
                    {
                        Log.Error("پیامک آینده رو درست کنید"); 
                    }
                    else throw new InvalidOperationException("باید منطق این کد بررسی شود. چرا در زمان ثبت شماره در دیتابیس باید الزام به ارسال اش داشته باشیم از طریق ارسال اینترنتی ؟");

                }
                _result = true;
            }
            catch (Exception e)
            {
                Log.Error(e, ""); _result = false;
            }
            return _result;
        }
        /// <summary>
        /// Returns true unless reading the schedule count throws, which happens when the object was
        /// built without a date list.
        /// </summary>
        public bool Saveexcel()
        {
            try
            {
                var DateCount = _ScadulingDate.Count;
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, ""); return false;
            }
        }
        /// <summary>
        /// Splits the numbers into runs, one run per scheduled date, and returns the date for the
        /// next number; Count1 is the rounded run length and Count2 is _itemIndex/Count1 - 0.5,
        /// rounded half to even. With 10 numbers and 3 dates, Count1 = round(3.33) = 3; numbers 1-3
        /// give index 0 (3/3-0.5 = 0.5 rounds to 0), 4-5 give 1, 6-9 give 2, and number 10 gives 3,
        /// which is clamped to the last date. A failure returns the current time.
        /// </summary>
        private DateTime GetDate()
        {
            try
            {
                _itemIndex = _itemIndex + 1;
                var Count1 = (int)Math.Round((double)_Numbers.Count / (double)_ScadulingDate.Count);
                var Count2 = Math.Round((double)_itemIndex / (double)Count1 - 0.5);
                var Count = (int)Math.Round(Count2);
                if (Count < 0) Count = 0;
                if (Count < _ScadulingDate.Count) return _ScadulingDate[Count];
                else return _ScadulingDate[_ScadulingDate.Count - 1];
            }
            catch (Exception e)
            {
                Log.Error(e, ""); return DateTime.Now;
            }
        }
        /// <summary>
        /// Writes one outbox row per list item and awaits each save in order, so rows saved before
        /// a failure stay saved. CheckItem and GhestMItem carry their own calculated text, mobiles
        /// and send date; any other item is cast to CusCompactBusiness, and an item of another type
        /// fails that cast.
        /// </summary>
        public async Task<bool> SendAsync(List<object> List, string messageTemplate, int accountId)
        {
            try
            {
                // A null list reports false without queuing anything.
                if (List == null) return false;
                foreach (var item in List)
                {
                    if (item is CheckItem)
                    {
                        var itemm = (item as CheckItem);
                        await _instance.SmsOutBox.SaveAsync(new SmsOutBox(itemm.MessageCalced, itemm.Mobiles, 0, itemm.DateSendM) { SenderNumber = _Sender_Number, AccountId = accountId });
                    }
                    else if (item is GhestMItem)
                    {
                        var itemm = (item as GhestMItem);
                        await _instance.SmsOutBox.SaveAsync(new SmsOutBox(itemm.MessageCalced, itemm.Mobiles, 0, itemm.DateSendM) { SenderNumber = _Sender_Number, AccountId = accountId });
                    }
                    else
                    {
                        CusCompactBusiness compact = (CusCompactBusiness)item;
                        // Each number gets a leading "0", and all of them are joined with ";" into
                        // one recipient string, so values A and B become "0A;0B" on a single row.
                        var tafsilNumbers = (await compact.TafsilNumbers()).Select(p => { return string.Format("0{0}", p.CalcedNumber); });
                        // Only "[field2]"/"[Field2]" and "[field3]"/"[Field3]" are filled here,
                        // with the formatted account and the full name; other placeholders and
                        // spellings stay in the text, and no send date is passed.
                        await _instance.SmsOutBox.SaveAsync(new SmsOutBox(
                            messageTemplate.Replace("[field2]", Utilities.AccountFormated(compact.Account))
                            .Replace("[Field2]", Utilities.AccountFormated(compact.Account))
                            .Replace("[field3]", compact.FullName)
                            .Replace("[Field3]", compact.FullName),
                            string.Join(";", tafsilNumbers), 0, null) { SenderNumber = _Sender_Number, AccountId = accountId });
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures return false, so callers can tell a failed or partial send from success.
                return false;
            }

        }
    }
}
