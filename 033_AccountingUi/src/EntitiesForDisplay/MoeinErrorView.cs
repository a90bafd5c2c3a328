/*
 * Validates every Moein record loaded for a context and returns the failing ones as display rows,
 * each pairing the MoeinBusiness with its validation result. MoeinErrorViewAsync drives the load,
 * the checks one record at a time and the filtering. It reports through a
 * ReturnedSaveFuncInfoWithValue that holds the list or the error.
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
    public class MoeinErrorView
    {
        public MoeinErrorView(MoeinBusiness moein, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Moein = moein;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public MoeinBusiness Moein { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        public Guid guid
        {
            get { return Moein.Guid; }
        }
        public long Code
        {
            get { return Moein.Code; }
        }
        public bool HasError
        {
            get { return RetunedSavedValue.HasError; }
        }
        public string Name
        {
            get { return Moein.Name; }
        }
        public string ErrorMessage
        {
            get { return RetunedSavedValue.GetErrorMessage(); }
        }

        /// <summary>
        /// Exposes the record's KolGuid so a grid can group or look up failing rows by it.
        /// </summary>
        public Guid KolGuid
        {
            get { return Moein.KolGuid; }
        }


        /// <summary>
        /// Keeps only records whose result reports HasError; a null or empty load gives an empty
        /// list. Unlike the Kol pass, the token is not passed to the validation call, so
        /// cancellation is seen only between records.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>> MoeinErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("MoeinErrorViewAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>();
                List<MoeinErrorView> lst = new List<MoeinErrorView>();
                try
                {
                    var allItem = await MoeinBusiness.GetAllAsync(contextGuid, "", status: true);

                    if (allItem != null && allItem.Any())
                    {
                        foreach (var item in allItem)
                        {
                            // Cancelling discards the rows gathered so far, and the result carries
                            // only the cancellation error.
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                            // Checked as a save (not a delete); the other options keep their defaults.
                            MoeinErrorView moinErr = new MoeinErrorView(item, await item.CheckValidationAsync(system, false));
                            if (moinErr.HasError)
                            {
                                lst.Add(moinErr);
                            }
                        }
                    }
                    ret.value = lst;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Any failure is logged and stored in the result, and no list is assigned.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
