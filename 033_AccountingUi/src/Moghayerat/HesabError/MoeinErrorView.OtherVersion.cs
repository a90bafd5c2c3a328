/*
 * Finds the Moein records that fail validation and pairs each one with its validation result.
 * MoeinErrorViewAsync loads all Moein records for the context and validates them sequentially
 * under the given system. It keeps only the records whose result has an error. The properties
 * forward to the wrapped record and result, and KolGuid exposes the record's parent Kol link for
 * grouping. Errors are logged and carried in the returned result instead of being thrown.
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

namespace AccountingUi.Moghayerat.HesabError
{
    public class MoeinErrorView
    {

        public MoeinBusiness Moein { get; private set; }

        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        /// <summary>
        /// These read through to the wrapped record and result on every access, so they throw if
        /// either was null at construction.
        /// </summary>
        public Guid guid => Moein.Guid;

        public long Code => Moein.Code;

        public bool HasError => RetunedSavedValue.HasError;

        public string Name => Moein.Name;

        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();

        public Guid KolGuid => Moein.KolGuid;

        /// <summary>
        /// Assigns both values with no validation; plain property assignment like this does not
        /// throw.
        /// </summary>
        public MoeinErrorView(MoeinBusiness moein, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Moein = moein;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }


        }



        /// <summary>
        /// Returns the failing views in load order. On an exception the value is left unassigned
        /// and the exception is added to the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>> MoeinErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("MoeinErrorViewAsync");
            var ret = new ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>();

            var lst = new List<MoeinErrorView>();


            try
            {


                // Loads all Moein records for the context, passing null for three of the optional
                // arguments.
                var q = await MoeinBusiness.GetAllAsync(contextGuid, "", null, null, null, true).ConfigureAwait(false);

                if (q != null && q.Any())
                {
                    foreach (var item in q)
                    {
                        // The caller's token is checked only here. Validation below receives
                        // CancellationToken.None, so a check already running always finishes.
                        if (token.IsCancellationRequested)
                        {
                            return (ret.AddErrorTokenIsCancelled("token is Cancelled!"));
                        }

                        var moein = item;
                        var v = await item.CheckValidationAsync(system, CancellationToken.None).ConfigureAwait(false);
                        MoeinErrorView iv = new MoeinErrorView(moein, v);
                        if (iv.HasError)
                        {
                            lst.Add(iv);
                        }
                    }
                }

                // If nothing was loaded, the value is an empty list.
                ret.value = lst;

            }
            catch (Exception ex)
            {
                // Logs the exception, then records it in the result so the caller sees the
                // failure.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);

            }
            return ret;
        }




    }
}
