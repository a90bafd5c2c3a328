/*
 * Builds SMS reminder items from a mixed batch of check and instalment records and hands them to a
 * background sender. A constructor stores the records in one untyped list. SendAsync then loads
 * the context's SMS settings and branches on each record's runtime type. Each branch looks up the
 * name and phone number for that record and builds a CheckItem, CheckItemSh or GhestMItem. The
 * batch is passed to CheckAghsat, whose Send runs on the thread pool without being awaited.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Payamak.Setting;
using PacketParser.Settings.Accounting;
using Payamak_Hesabdari;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Check.SMS
{
    public class SMS
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// Holds records of several unrelated types, so SendAsync must pattern-match each one;
        /// types with no branch there produce no message.
        /// </summary>
        List<object> _list = new List<object>();

        /// <summary>
        /// The typed constructors skip null elements and leave the list empty when the sequence is
        /// null; any exception while copying is logged instead of thrown, leaving a partly filled
        /// instance.
        /// </summary>
        public SMS(string contextGuid,IEnumerable<ReceptionCheckBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null)
                    return;

                foreach (var c in l)
                {
                    if (c == null)
                        continue;

                    _list.Add(c);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }
        public SMS(string contextGuid, IEnumerable<PardakhtCheckShBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null)
                    return;

                foreach (var c in l)
                {
                    if (c == null)
                        continue;

                    _list.Add(c);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }
        public SMS(string contextGuid, IEnumerable<AghsatShBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null)
                    return;

                foreach (var c in l)
                {
                    if (c == null)
                        continue;

                    _list.Add(c);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }
        public SMS(string contextGuid, IEnumerable<AghsatMBusiness> l)
        {
            try
            {
                ContextGuid = contextGuid;

                if (l == null)
                    return;

                foreach (var c in l)
                {
                    if (c == null)
                        continue;

                    _list.Add(c);
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }
        /// <summary>
        /// Takes records of any type without a try block or null filtering. This is the only
        /// constructor through which a ViewCheckMBusiness can reach the list.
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
                // The settings are loaded before the empty check, so even an empty instance reads
                // them.
                var ss = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var list = new List<object>();

                // Returns false only when there is nothing to send; a non-empty list that yields
                // no items still returns true.
                if (_list == null || _list.Count == 0)
                    return false;

                foreach (var o in _list)
                {
                    if (o is ViewCheckMBusiness v)
                    {
                        var dateCheck = v.DateCheck;
                        var dateCecheckM = dateCheck.ParseToDate();

                        // The scheduled send time is the check date shifted by the configured day
                        // count, then moved to 09:00 if the date has no time part. For example, a
                        // count of 3 gives three days after the check date at 09:00.
                        var dueDate = dateCecheckM.AddDays(ss.Payamak.CheckAghsat_DaysAutoCount);
                        dueDate = dueDate.AddHours(9);
                        // Records with no reception, or no print record for the reception's
                        // tafsil, are skipped silently.
                        var r = await v.GetReceptionAsync(system);
                        if (r == null)
                            continue;
                        var tf = await SanadPrintBusiness.GetAsync(ContextGuid, r.TafsilGuid);
                        if (tf == null)
                            continue;

                        // With fori the item is built without a due date, using DateCheckM.
                        // Otherwise it uses the date parsed from the DateCheck string plus the
                        // computed send time.
                        if (fori)
                        {
                            var aa = new CheckItem(ss.Payamak.Account_ID, v.Number, v.DateCheckM, v.Price, tf.Name, tf.Mob);
                            list.Add(aa);
                        }
                        else
                        {
                            var aa = new CheckItem(ss.Payamak.Account_ID, v.Number, dateCecheckM, dueDate , v.Price, tf.Name, tf.Mob);
                            list.Add(aa);
                        }
                    }
                    else if (o is ReceptionCheckBusiness rc)
                    {
                        var dueDate = rc.DateM.AddDays(ss.Payamak.CheckAghsat_DaysAutoCount);
                        dueDate = dueDate.AddHours(9);


                        var reception = await rc.GetReceptionMasterAsync(system);

                        if (reception == null)
                            continue;


                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, reception.TafsilGuid);


                        // A print record for this reception takes priority as the source of name
                        // and numbers; tafsil data is used only when none exists.
                        var san = await SanadPrintBusiness.GetAsync(ContextGuid, reception.Guid, Document.CheckTafsilReceive);

                        var tafsilMobs = new List<string>();
                        string name = "";
                        if (san == null)
                        {
                            // Without a print record, every stored number of the tafsil is used; a
                            // null lookup result leaves tafsilMobs null, which the check below
                            // treats as empty.
                            tafsilMobs = (await TafsilNumberBusiness.GetAsync(ContextGuid, reception.TafsilGuid))?.Select(p => p.NumberForDisplay()).ToList();
                            name = tafsil?.Name ?? "";
                        }
                        else
                        {
                            name =  san.Name;
                            // The mobile and telephone of the print record are both collected when
                            // present, so a recipient may get two numbers.
                            if (!string.IsNullOrEmpty(san.Mob))
                                tafsilMobs.Add(san.Mob);

                            if (!string.IsNullOrEmpty(san.Tel))
                                tafsilMobs.Add(san.Tel);
                        }

                        // A cheque with no known number for its party is skipped rather than sent
                        // to nobody.
                        if (tafsilMobs == null || !tafsilMobs.Any())
                            continue;

                        // All numbers travel in one comma-separated string, e.g. a mobile and a
                        // telephone become "mob,tel".
                        string mobs = string.Join(",", tafsilMobs);

                        CheckItem item = null;

                        if (fori)
                        {
                            item = new CheckItem(ss.Payamak.Account_ID, rc.Number, rc.DateM, rc.Price, name, mobs);
                        }
                        else
                        {
                            item = new CheckItem(ss.Payamak.Account_ID, rc.Number, rc.DateM, dueDate, rc.Price, name, mobs);
                        }

                        list.Add(item);
                    }
                    else if (o is PardakhtCheckShBusiness psh)
                    {
                        var dueDate = psh.DateSaresid.AddDays(ss.Payamak.CheckAghsat_DaysAutoCount);
                        dueDate = dueDate.AddHours(9);
                        // A missing party guid is looked up as Guid.Empty, and a missing party
                        // falls back to an empty name.
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, psh.A2re_TafsilGuid??Guid.Empty);
                        var bank = await BankBusiness.GetAsync(ContextGuid, psh.BankTafsilGuid);
                        // The bank name and branch are joined with a space and passed along with
                        // the cheque details.
                        var bs = bank.Name + " " + bank.Shobe;
                        if (fori)
                        {

                            // Unlike received cheques, these items also receive the configured
                            // manager mobile from the settings.
                            var item = new CheckItemSh(ss.Payamak.Payamak_Manage_Mobile, ss.Payamak.Account_ID, psh.Number,
                                psh.DateSaresid, psh.Price, tafsil?.Name ?? "", bs);
                            list.Add(item);
                        }
                        else
                        {

                            var itemSh = new CheckItemSh(ss.Payamak.Payamak_Manage_Mobile, ss.Payamak.Account_ID, psh.Number,
                                psh.DateSaresid, dueDate, psh.Price, tafsil?.Name ?? "", bs);
                            list.Add(itemSh);
                        }

                    }
                    else if (o is AghsatMBusiness m)
                    {

                        var dueDate = Convert.ToDateTime(m.DateSarResid.AddDays(ss.Payamak.CheckAghsat_DaysAutoCount));
                        dueDate = dueDate.AddHours(9);

                        var san = await SanadPrintBusiness.GetAsync(ContextGuid, m.Guid);
                        if (san == null)
                            continue;

                        if (fori)
                        {
                            // With fori the second date is the current time instead of the
                            // computed send time; the instalment's Id2 is used as its number.
                            var c = new GhestMItem(ss.Payamak.Account_ID, m.Id2.ToString(),
                                m.DateSarResid, DateTime.Now, m.TotalPrice, san.Name, san.Mob, 1);
                            list.Add(c);
                        }
                        else
                        {
                            var item = new GhestMItem(ss.Payamak.Account_ID, m.Id2.ToString(),
                                m.DateSarResid, dueDate, m.TotalPrice, san.Name, san.Mob, 1);
                            list.Add(item);
                        }
                    }
                    else if (o is AghsatShBusiness)
                    {
                        // Instalment records of this type add no item; an error is logged and the
                        // loop continues.
                        Log.Error(new NotImplementedException("AghsatShBusiness"), "");
                    }
                    else
                    {
                        // Any other type, including a null element from the untyped constructor,
                        // is logged as JSON and skipped.
                        Log.Error(new NotImplementedException(), "str is :" + Json.ToStringJson(o));
                    }

                }

                // The sender is started on the thread pool and not awaited, so true means the
                // batch was handed off, not that messages were delivered; failures inside Send do
                // not reach this method.
                _ = Task.Run(new CheckAghsat(ContextGuid, ss.Payamak.CheckM_Message, ss.Payamak.CheckSH_Message, "", "", list, ss.Payamak.ShowForm).Send);

                return true;

            }
            catch (Exception exception)
            {
                // Any failure during settings load, lookups or item building aborts the whole
                // batch, and nothing is queued.
                Log.Error(exception, "");
                return false;

               
            }
        }
    }
}
