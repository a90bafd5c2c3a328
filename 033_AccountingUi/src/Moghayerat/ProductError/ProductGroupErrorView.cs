/*
 * Collects the active product groups of one system, runs each group's own validation, and keeps
 * only the groups whose validation reports an error, pairing each group with its validation
 * result. The wrapper's read-only properties read straight through to that pair and are bound by
 * name to grid columns. The private constructor means instances come only from the static loader.
 * Cancellation is checked after the fetch and before and after each validation, and a cancelled
 * token ends the method with the cancellation result instead of a partial list.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.ProductError
{
    public class ProductGroupErrorView
    {
        #region Properties
        public EntityCache.Business.PrdGroupBusiness ProductGroup { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }
        /// <summary>
        /// These getters read the wrapped group and validation result on every access, so both must
        /// be set; the grid binds to Code, Name and Guid by these property names.
        /// </summary>
        public Guid Guid => ProductGroup.Guid;
        public bool HasError => RetunedSavedValue.HasError;

        public string Name => ProductGroup.Name;

        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();
        public long Code => ProductGroup.FullCode;
        #endregion

        #region Ctor

        /// <summary>
        /// Private, so the static loader below is the only place that builds instances.
        /// </summary>
        private ProductGroupErrorView(EntityCache.Business.PrdGroupBusiness group, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                ProductGroup = group;
                RetunedSavedValue = retunedSavedValue;
            }

            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", ".ctor");
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the groups that failed validation; any exception is logged and added to the
        /// result instead of being thrown to the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ProductGroupErrorView>>> ProductGroupErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<ProductGroupErrorView>> retVal =
                        new ReturnedSaveFuncInfoWithValue<List<ProductGroupErrorView>>();

                try
                {
                    List<ProductGroupErrorView> lst = new List<ProductGroupErrorView>();

                    // The filter asks for active groups (Status = true) of the given system only,
                    // without building full names and without restricting the result to parent
                    // groups.
                    var model = await EntityCache.Business.PrdGroupBusiness.
                        GetAllAsync(contextGuid,
                                    new ProductGroupFilter
                                    {
                                        Status = true,
                                        System = system,
                                        FillFullGroupName = false,
                                        LoadParentWithGuidEmpty = false,
                                        LoadJustParents = false
                                    },
                                    token);

                    if (token.IsCancellationRequested)
                        return retVal.AddErrorTokenIsCancelled();

                    // A null model, null list or empty list skips the loop, and value is still set
                    // to an empty list.
                    if (model?.List?.Any() == true)
                        foreach (var item in model.List)
                        {
                            if (token.IsCancellationRequested)
                                return retVal.AddErrorTokenIsCancelled();

                            // Groups are validated one at a time, each awaited before the next
                            // starts.
                            var errorView = await item.CheckValidationAsync(system, token);

                            if (token.IsCancellationRequested)
                                return retVal.AddErrorTokenIsCancelled();

                            // Groups that pass validation are dropped, so the list holds only
                            // failing groups.
                            if (errorView.HasError)
                                lst.Add(new ProductGroupErrorView(item, errorView));
                        }
                    retVal.value = lst;
                }


                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "ProductGroupErrorViewAsync");
                    // On this path lst is never assigned to value.
                    retVal.AddReturnedValue(ex);
                }

                return retVal;
            }
        }
        #endregion
    }
}
