/*
 * Finds the Kol records that fail validation and pairs each one with its validation result for
 * display. KolErrorViewAsync loads all Kol records for the context and validates them one at a
 * time under the given system. It keeps only the records whose result reports an error. The view's
 * read-only properties forward to the wrapped record and result. Exceptions are logged and
 * returned inside the result rather than thrown, and cancellation returns an error result instead
 * of the partial list.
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
    public class KolErrorView
    {
        /// <summary>
        /// Stores the record and its validation result without checking either for null, so the
        /// forwarding properties fail later on a missing argument.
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

                WebErrorLog.Instance.StartLog(ex);   
            }
        }

        public KolBusiness Kol { get; private set; }


        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        /// <summary>
        /// These properties read the wrapped objects on every access and keep no copies of their
        /// values.
        /// </summary>
        public Guid guid => Kol.Guid;

        public long Code => Kol.Code;

        public bool HasError => RetunedSavedValue.HasError;

        public string Name => Kol.Name;

        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();

        public Guid GroupGuid => Kol.GroupGuid;



        /// <summary>
        /// On success the result's value holds only the failing views. After an exception the value
        /// is never assigned and the exception is recorded in the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<KolErrorView>>> KolErrorViewAsync(String contextGuid, EnSystem system,CancellationToken token)
        {
            using var monitor = new JaegerMonitor("KolErrorViewAsync");
            var ret = new ReturnedSaveFuncInfoWithValue<List<KolErrorView>>();

            var lst = new List<KolErrorView>();

            try
            {

                // The load gets CancellationToken.None, so the caller's token is only consulted
                // between validations below.
                var q = await KolBusiness.GetAllAsync(contextGuid, "", CancellationToken.None, true).ConfigureAwait(false);

                if (q != null && q.Any())
                {
                    foreach (var item in q)
                    {
                        // Checked before each record; on cancellation the failing views gathered
                        // so far are discarded.
                        if (token.IsCancellationRequested)
                        {
                            return (ret.AddErrorTokenIsCancelled("token is Cancelled!"));
                        }

                        var kol = item;
                        // Validation is awaited one record at a time, so the total time grows with
                        // the record count.
                        var v = await item.CheckValidationAsync(token, "",0, system).ConfigureAwait(false);
                        KolErrorView iv = new KolErrorView(kol, v);
                        if (iv.HasError)
                        {
                            lst.Add(iv);
                        }
                    }
                }

                // A null or empty load ends here with an empty list, not an error.
                ret.value = lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex,"");
                ret.AddReturnedValue(ex);
                
            }

            return ret;
        }


    }
}
