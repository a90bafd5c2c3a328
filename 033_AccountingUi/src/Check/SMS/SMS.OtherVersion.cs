/*
 * Turns stored check and installment records into SMS reminder items and hands them to a
 * background sender. Each constructor fills the shared _list with one record type. SendAsync then
 * loads the context's settings and walks _list, switching on each record's runtime type to find
 * the recipient name, numbers and dates. From these it builds CheckItem, CheckItemSh or GhestMItem
 * entries, then starts CheckAghsat.Send without awaiting it. The fori flag chooses between
 * immediate items and items scheduled at the due date plus a configured day offset plus nine
 * hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business;
using Payamak_Hesabdari;
using PacketParser.Entities;

namespace AccountingUi.Check.SMS
{
    /// <summary>
    /// Call a constructor first, then SendAsync; the instance keeps no other state between calls.
    /// </summary>
    public class SMS
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Holds records of mixed types, and SendAsync builds items in insertion order; null
        /// entries are filtered out by the typed constructors only.
        /// </summary>
        List<object> _list = new List<object>();

        /// <summary>
        /// A null sequence leaves _list empty, so SendAsync returns false. An exception during
        /// enumeration is logged, and records added before it stay in _list.
        /// </summary>
        public SMS(string contextGuid, IEnumerable<ReceptionCheckBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null) return;

                foreach (ReceptionCheckBusiness b in l)
                {
                    if (b != null)
                    {
                        this._list.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Same filtering and logging as the reception constructor; these paid-check records become
        /// CheckItemSh entries in SendAsync.
        /// </summary>
        public SMS(string contextGuid, IEnumerable<PardakhtCheckShBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null) return;

                foreach (PardakhtCheckShBusiness b in l)
                {
                    if (b != null)
                    {
                        this._list.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// These records are stored, but SendAsync only logs a NotSupportedException for them and
        /// adds no item.
        /// </summary>
        public SMS(string contextGuid, IEnumerable<AghsatShBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null) return;

                foreach (AghsatShBusiness b in l)
                {
                    if (b != null)
                    {
                        this._list.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Non-null installments stored here become GhestMItem entries in SendAsync.
        /// </summary>
        public SMS(string contextGuid, IEnumerable<AghsatMBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;
                
                if (l == null) return;

                foreach (AghsatMBusiness b in l)
                {
                    if (b != null)
                    {
                        this._list.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Unlike the typed constructors this one does no null filtering and has no try/catch, so a
        /// null sequence throws from AddRange. It is the only constructor through which
        /// ViewCheckMBusiness records can enter.
        /// </summary>
        public SMS(string contextGuid, IEnumerable<object> l)
        {
            _list.AddRange(l);
            ContextGuid = contextGuid;
        }

        public async Task<bool> SendAsync(bool fori, EnSystem system)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                List<object> items = new List<object>();

                // An empty batch returns false before any lookups.
                if (this._list == null || this._list.Count == 0) return false;

                foreach (var i in this._list)
                {
                    if (i is ViewCheckMBusiness cm)
                    {
                        // Example: if the parsed check date is midnight of day D and
                        // CheckAghsat_DaysAutoCount is 3, dSms becomes 09:00 on day D+3.
                        DateTime dCheck = PacketParser.Utilities.ParseToDate(cm.DateCheck);
                        DateTime dSms = dCheck.AddDays(setting.Payamak.CheckAghsat_DaysAutoCount);
                        dSms = dSms.AddHours(9);
                        var reception = await cm.GetReceptionAsync(system);
                        // A record with no reception or no print record is skipped silently; the
                        // rest of the batch continues.
                        if (reception == null) continue;
                        SanadPrintBusiness s = await SanadPrintBusiness.GetAsync(ContextGuid, reception.TafsilGuid);
                        if (s == null) continue;

                        // Immediate items pass cm.DateCheckM and no send time; scheduled items
                        // pass the parsed date and dSms.
                        if (fori)
                        {
                            var check = new PacketParser.Payamak.Setting.CheckItem(setting.Payamak.Account_ID, cm.Number, cm.DateCheckM, cm.Price, s.Name, s.Mob);
                            items.Add(check);
                        }
                        else
                        {
                            var check = new PacketParser.Payamak.Setting.CheckItem(setting.Payamak.Account_ID, cm.Number, dCheck, dSms, cm.Price, s.Name, s.Mob);
                            items.Add(check);
                        }
                    }
                    else if (i is ReceptionCheckBusiness c)
                    {
                        DateTime dSms = c.DateM.AddDays(setting.Payamak.CheckAghsat_DaysAutoCount);
                        dSms = dSms.AddHours(9);

                        var reception = await c.GetReceptionMasterAsync(system);
                        if (reception != null)
                        {
                            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, reception.TafsilGuid);
                            // Print-record contact data wins when it exists; otherwise the detail
                            // account's stored numbers and name are used.
                            var sms = await SanadPrintBusiness.GetAsync(this.ContextGuid, reception.Guid, Document.Reception);
                            var numbers = new List<string>();
                            string name = "";
                            if (sms == null)
                            {
                                var def = await EntityCache.Business.Accounting.TafsilNumberBusiness.GetAsync(ContextGuid, reception.TafsilGuid);
                                // A null def makes numbers null, which the check below treats the
                                // same as an empty list.
                                numbers = def?.Select(p => p.NumberForDisplay()).ToList();
                                name = tafsil?.Name ?? "";
                            }
                            else
                            {
                                name = sms.Name;
                                if (!string.IsNullOrEmpty(sms.Mob))
                                {
                                    numbers.Add(sms.Mob);
                                }
                                if (!string.IsNullOrEmpty(sms.Tel))
                                {
                                    numbers.Add(sms.Tel);
                                }
                            }
                            // Without any number the record is skipped. Otherwise all numbers are
                            // joined, so a mobile A and a phone B become "A,B".
                            if (numbers == null || !numbers.Any()) continue;
                            string othersMobiles = string.Join(",", numbers);
                            PacketParser.Payamak.Setting.CheckItem check = null;
                            if (fori)
                            {
                                check = new PacketParser.Payamak.Setting.CheckItem(setting.Payamak.Account_ID, c.Number, c.DateM, c.Price, name, othersMobiles);
                            }
                            else
                            {
                                check = new PacketParser.Payamak.Setting.CheckItem(setting.Payamak.Account_ID, c.Number, c.DateM, dSms, c.Price, name, othersMobiles);
                            }
                            items.Add(check);
                        }
                    }
                    else if (i is PardakhtCheckShBusiness psh)
                    {
                        DateTime dSms = psh.DateSaresid.AddDays(setting.Payamak.CheckAghsat_DaysAutoCount);
                        dSms = dSms.AddHours(9);
                        // A missing A2re_TafsilGuid is looked up as Guid.Empty, and a missing
                        // account gives an empty name in the item.
                        var tafsil = await TafsilBusiness.GetAsync(this.ContextGuid, system, psh.A2re_TafsilGuid ?? Guid.Empty);
                        var bank = await BankBusiness.GetAsync(this.ContextGuid, psh.BankTafsilGuid);

                        // The bank label is the bank name and branch separated by one space.
                        string tafsilBank = bank.Name + " " + bank.Shobe;
                        if (fori)
                        {
                            // Paid-check items carry the Payamak_Manage_Mobile setting rather than
                            // a number looked up for the counterparty.
                            var csh = new PacketParser.Payamak.Setting.CheckItemSh(setting.Payamak.Payamak_Manage_Mobile, setting.Payamak.Account_ID, psh.Number, psh.DateSaresid, psh.Price, tafsil?.Name ?? "", tafsilBank);
                            items.Add(csh);
                        }
                        else
                        {
                            var csh = new PacketParser.Payamak.Setting.CheckItemSh(setting.Payamak.Payamak_Manage_Mobile, setting.Payamak.Account_ID, psh.Number, psh.DateSaresid, dSms, psh.Price, tafsil?.Name ?? "", tafsilBank);
                            items.Add(csh);
                        }
                    }
                    else if (i is AghsatMBusiness atm)
                    {
                        // Same offset arithmetic as for checks, applied to the installment due
                        // date.
                        DateTime dSms = Convert.ToDateTime(atm.DateSarResid.AddDays(setting.Payamak.CheckAghsat_DaysAutoCount));
                        dSms = dSms.AddHours(9);
                        var sms = await SanadPrintBusiness.GetAsync(this.ContextGuid, atm.Guid);
                        if (sms == null) continue;

                        if (fori)
                        {
                            // For immediate sending the send time is DateTime.Now instead of dSms.
                            var atmItem = new PacketParser.Payamak.Setting.GhestMItem(setting.Payamak.Account_ID, atm.Id2.ToString(), atm.DateSarResid, DateTime.Now, atm.Price, sms.Name, sms.Mob, 1);
                            items.Add(atmItem);
                        }
                        else
                        {
                            var atmItem = new PacketParser.Payamak.Setting.GhestMItem(setting.Payamak.Account_ID, atm.Id2.ToString(), atm.DateSarResid, dSms, atm.Price, sms.Name, sms.Mob, 1);
                            items.Add(atmItem);
                        }
                    }
                    else if (i is AghsatShBusiness)
                    {
                        // Logged and skipped, so these records never reach the sender.
                        Serilog.Log.Error(new NotSupportedException("AghsatShBusiness"), "");
                    }
                    else
                    {
                        // Any other type, including a null from the object constructor, is logged
                        // with its JSON form and skipped.
                        Serilog.Log.Error(new NotSupportedException(), "str is :" + PacketParser.Json.ToStringJson(i, false));
                    }


                }
                // Gets both the receipt and paid-check message templates from settings along with
                // every collected item; the two empty strings are passed as given.
                CheckAghsat sender = new CheckAghsat(ContextGuid, setting.Payamak.CheckM_Message, setting.Payamak.CheckSH_Message, "", "", items, setting.Payamak.ShowForm);

                // The send task is not awaited. True means only that dispatch started, even if
                // every record was skipped, and exceptions inside Send are not caught by this
                // method.
                Task.Run(sender.Send);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during a lookup aborts the whole batch before the sender is
                // created, so nothing is sent.
                Serilog.Log.Error(ex, "");
                return false;
            }
        }
    }
}
