/*
 * Pairs each account record with the result of validating it, and collects only the records that
 * fail. The static KolErrorViewAsync loads every record for a context and validates them one at a
 * time. It wraps each record and its result in a KolErrorView and keeps the view only when the
 * result reports an error. The view's properties read straight through to the wrapped record and
 * result, so both must be set before any property is read.
 */
using AccountingDal;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.HesabError
{
   public class KolErrorView
    {
        public KolErrorView(KolBusiness kol, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Kol = kol;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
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
        /// Gives an empty list when the context has no records. On cancellation it returns early
        /// without setting a value. On an exception it logs it, records it on the result and leaves
        /// the value unset.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<KolErrorView>>> KolErrorViewAsync(string contextGuid, EnSystem system, System.Threading.CancellationToken token)
        {

            using var monitor = new JaegerMonitor("KolErrorViewAsync");

            var ret = new ReturnedSaveFuncInfoWithValue<List<KolErrorView>>();
            List<KolErrorView> lst = new();
            try
            {

                var kolLst = await KolBusiness.GetAllAsync(contextGuid, "");
                if (kolLst != null && kolLst.Any())
                {

                    foreach (KolBusiness item in kolLst)
                    {
                        // Checked once per record before validation starts, so a cancel during one
                        // validation takes effect at the next record.
                        if (token.IsCancellationRequested)
                        {
                            var retErr = ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                            return retErr;
                        }

                        KolBusiness kol = item;
                        ReturnedSaveFuncInfo retSave = await item.CheckValidationAsync(token, "", 0, system, false);

                        var ret1 = new KolErrorView(kol, retSave);

                        // Records that pass validation are dropped; for example, ten records with
                        // two failing produce a list of two.
                        if (ret1.HasError)
                            lst.Add(ret1);

                    }


                }
                // Assigned only after the loop finishes, so a list is exposed only once every
                // record has been checked.
                ret.value = lst;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;

        }





    }
}
