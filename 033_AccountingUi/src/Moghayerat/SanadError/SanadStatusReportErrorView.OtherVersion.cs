using EntityCache.Business.Report;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.SanadError
{
    /// <summary>
    /// Represents summary information for a Sanad (document) including its status and validation errors.
    /// </summary>
    public class SanadStatusReportErrorView
    {
        /// <summary>
        /// Gets the associated SanadStatusReportBusiness entity.
        /// </summary>
        /// <value>The SanadStatusReportBusiness instance.</value>
        public SanadStatusReportBusiness Item { get; private set; }

        /// <summary>
        /// Gets the result of the save or validation operation.
        /// </summary>
        /// <value>The ReturnedSaveFuncInfo result.</value>
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }

        /// <summary>
        /// Gets the unique identifier of the Sanad.
        /// </summary>
        /// <value>The GUID of the Sanad.</value>
        public Guid Guid => Item.Guid;

        /// <summary>
        /// Gets the type name of the Sanad for display purposes.
        /// </summary>
        /// <value>The type name as a string.</value>
        public string AsTypeForDisplay => Item.AsTypeName;

        /// <summary>
        /// Gets a value indicating whether there are errors in the Sanad.
        /// </summary>
        /// <value><c>true</c> if there are errors; otherwise, <c>false</c>.</value>
        public bool HasError => RetunedSavedValue.HasError;

        /// <summary>
        /// Gets the name of the Sanad.
        /// </summary>
        /// <value>The name as a string.</value>
        public string Name => Item.Name;

        /// <summary>
        /// Gets the error message from the validation process.
        /// </summary>
        /// <value>The error message as a string.</value>
        public string ErrorMessage => RetunedSavedValue.GetErrorMessage();

        /// <summary>
        /// Initializes a new instance of the <see cref="SanadStatusReportErrorView"/> class.
        /// </summary>
        /// <param name="item">The business entity instance containing Sanad details.</param>
        /// <param name="retunedSavedValue">Result of the validation or save operation.</param>
        public SanadStatusReportErrorView(SanadStatusReportBusiness item, ReturnedSaveFuncInfo retunedSavedValue)
        {
            // A failure here is logged and swallowed, so an instance can still be built; HasError
            // and ErrorMessage read the stored result on every access.
            try
            {
                Item = item;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Retrieves the Sanad records that fail validation, with their error information, asynchronously.
        /// </summary>
        /// <param name="contextGuid">Context identifier.</param>
        /// <param name="system">System enum used for validation context.</param>
        /// <param name="token">Cancellation token.</param>
        /// <returns>
        /// A task representing the asynchronous operation, containing:
        /// - <see cref="ReturnedSaveFuncInfoWithValue{T}"/> with a list of <see cref="SanadStatusReportErrorView"/> that have errors if successful.
        /// - An error message if cancellation is requested or an exception occurs.
        /// </returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>>> GetAllErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetAllErrorViewAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\SanadError\\SanadStatusReportErrorView.cs", 60000);        
            var res = new ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>>();
            var lst = new List<SanadStatusReportErrorView>();
            try
            {
                var item = await SanadStatusReportBusiness.GetAllAsync(contextGuid, null, null, true, token).ConfigureAwait(false);
                
                // A null or empty result from GetAllAsync is not treated as an error; it still
                // ends with an empty list assigned to the value.
                if (item != null && item.Any())
                {
                    foreach (var i in item)
                    {
                        // Cancellation is checked only between vouchers, so a validation already
                        // in progress is left to the token passed into it; once cancelled, the
                        // vouchers already collected are dropped and only the cancellation error
                        // is returned.
                        if (token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled("token is Cancelled!");
                        }

                        var itm = i;
                        // Each voucher is validated one at a time and awaited in turn, so the
                        // total time grows with the number of vouchers and calls to
                        // CheckValidationAsync never overlap.
                        var info = await i.CheckValidationAsync(system, token).ConfigureAwait(false);
                        var itmView = new SanadStatusReportErrorView(itm, info);

                        // Only failing vouchers are kept, so an empty list means every voucher
                        // passed validation or none were returned.
                        if (itmView.HasError)
                        {
                            lst.Add(itmView);
                        }
                        
                    }
                }

                // The value is set only when the loop completes, so callers see either the full
                // list of failures or, after an exception or cancellation, no list from this path.
                res.value = lst;
            }
            catch (Exception ex)
            {
                // An exception from loading or from any single voucher's validation ends the whole
                // run; it is logged and recorded on the result rather than thrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
