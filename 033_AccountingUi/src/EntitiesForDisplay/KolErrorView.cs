/*
 * Validates every Kol record of a context and turns the failing ones into display rows.
 * KolErrorViewAsync loads the records, runs each one's validation in turn, and wraps each failure
 * together with its result in a KolErrorView whose properties read from those two objects. The
 * outcome comes back in a ReturnedSaveFuncInfoWithValue that carries the list or the error.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.EntitiesForDisplay
{
    public class KolErrorView
    {
        /// <summary>
        /// Only stores the two references. The properties dereference them, so a null Kol or result
        /// makes them throw when read.
        /// </summary>
        public KolErrorView(KolBusiness kol, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Kol = kol;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public KolBusiness Kol { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        public Guid guid
        {
            get { return Kol.Guid; }
        }
        public long Code
        {
            get { return Kol.Code; }
        }
        public bool HasError
        {
            get { return RetunedSavedValue.HasError; }
        }
        public string Name
        {
            get { return Kol.Name; }
        }
        public string ErrorMessage
        {
            get { return RetunedSavedValue.GetErrorMessage(); }
        }

        public Guid GroupGuid
        {
            get { return Kol.GroupGuid; }
        }


        /// <summary>
        /// Validates the records one after another and keeps those whose result reports HasError; a
        /// null or empty load gives an empty list. The token goes into each validation and is
        /// checked between records, but the load itself does not receive it.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<KolErrorView>>> KolErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("KolErrorViewAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<KolErrorView>>();
                List<KolErrorView> lst = new List<KolErrorView>();
                try
                {
                    var allItem = await KolBusiness.GetAllAsync(contextGuid, "", default, true);

                    if (allItem != null && allItem.Any())
                    {
                        foreach (var item in allItem)
                        {
                            // On cancellation the rows found so far are dropped: the result
                            // carries the cancellation error and value is never assigned.
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                            // Checked as a save (not a delete), with no auto-fix.
                            KolErrorView kolErr = new KolErrorView(item, await item.CheckValidationAsync(token, "", 0, system, false));
                            if (kolErr.HasError)
                            {
                                lst.Add(kolErr);
                            }
                        }
                    }
                    ret.value = lst;
                }
                catch (Exception ex)
                {
                    // The exception is recorded in the result, and value stays unassigned.
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
