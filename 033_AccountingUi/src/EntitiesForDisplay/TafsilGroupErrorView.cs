/*
 * Validates every TafsilGroup of a context and returns the failing groups as display rows. Each
 * check is fed with the Moein Guids related to that group. For each group,
 * TafsilGroupErrorViewAsync first loads the group's Moein–TafsilGroup relations, then validates
 * the group, then keeps it if the result has errors. Rows expose the group's name, code range and
 * error text from the stored group and result.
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
    public class TafsilGroupErrorView
    {
        public TafsilGroupErrorView(TafsilGroupBusiness tfGroup, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                TafsilGroup = tfGroup;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public TafsilGroupBusiness TafsilGroup { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        public Guid Guid
        {
            get { return TafsilGroup.Guid; }
        }
        public bool HasError
        {
            get { return RetunedSavedValue.HasError; }
        }
        public string Name
        {
            get { return TafsilGroup.Name; }
        }
        public string ErrorMessage
        {
            get { return RetunedSavedValue.GetErrorMessage(); }
        }

        /// <summary>
        /// MinCode and MaxCode return the group's CodeMin and CodeMax unchanged.
        /// </summary>
        public long MinCode
        {
            get { return TafsilGroup.CodeMin; }
        }
        public long MaxCode
        {
            get { return TafsilGroup.CodeMax; }
        }


        /// <summary>
        /// Runs two awaited queries per group, one after another, so the run time grows with the
        /// number of groups. Only groups whose validation reports HasError are returned; a null or
        /// empty load gives an empty list.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupErrorView>>> TafsilGroupErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("TafsilGroupErrorViewAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<TafsilGroupErrorView>>();
                List<TafsilGroupErrorView> lst = new List<TafsilGroupErrorView>();
                try
                {
                    var allItem = await TafsilGroupBusiness.GetAllAsync(contextGuid, true, default);

                    if (allItem != null && allItem.Any())
                    {
                        foreach (var item in allItem)
                        {
                            // Cancelling drops the rows found so far and returns only the
                            // cancellation error.
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                            // Looks up relations by this group's Guid, with null in the other
                            // filter position. The Moein Guids taken from them feed the validation
                            // below.
                            var allItemRelations = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, item.Guid, default);
                            var moeinGuids = allItemRelations?.Select(q => q.MoeinGuid);


                            // If the relation load returned null, the validation receives null
                            // instead of an empty list. ToList materialises the lazy Select before
                            // it is handed over.
                            TafsilGroupErrorView tfsErr = new TafsilGroupErrorView(item, await item.CheckValidationAsync(system, token, "", false, 0, moeinGuids != null ? moeinGuids.ToList() : null));
                            if (tfsErr.HasError)
                            {
                                lst.Add(tfsErr);
                            }
                        }
                    }
                    ret.value = lst;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Exceptions are logged and recorded in the result without a list.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
