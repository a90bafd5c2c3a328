/*
 * Fetches AI models from the server and, when any arrive, saves them to local settings under
 * contextGuid; it also reduces a model list to its distinct providers for display. Errors travel
 * in a ReturnedSaveFuncInfoWithValue wrapper and stop processing early. Cancellation exceptions
 * are rethrown untouched, and other exceptions are logged through WebErrorLog and rethrown.
 */
using PacketParser.AI;
using PacketParser.AI.Records;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Advanced
{
   public class clsAIModels
    {

        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebAIModel>>> GetAllFromServerAsync(
            string contextGuid,
          CancellationToken token = default)
        {

            try
            {
                var res = new ReturnedSaveFuncInfoWithValue<List<WebAIModel>>();

                var bRes = await WebAIModel.GetAllFromServerAsync(token);
                // Merges the server call's errors into res, so a failed fetch returns the wrapper
                // without a value.
                res.AddReturnedValue(bRes);
                if (res.HasError)
                    return res;
                res.value = bRes.value;

                // A null or empty server list skips the save and leaves stored models unchanged.
                if (res.value?.Any() == true)
                {
                    var values = await EntityCache.Business.LocalSettingBusiness.GetAIModelsAsync(contextGuid, token);
                    values = res.value;
                    var setRes = await EntityCache.Business.LocalSettingBusiness.SetAIModelsAsync(contextGuid, values, token);
                    res.AddReturnedValue(setRes);
                    // On a save error the caller gets null instead of the wrapper.
                    if (res.HasError)
                        return null;

                }


                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        public static List<AIModelProviderForDisplay> GetAllProviders(
            List<WebAIModel> list,
          CancellationToken token)
        {

            try
            {
                if (list == null || !list.Any() == true)
                    return null;
                // Yields one entry per distinct Provider in first-seen order, so models from A, B
                // and A give A then B.
                var query = list.GroupBy(q => q.Provider)?.ToList();
                if (query == null || !query.Any() || token.IsCancellationRequested)
                    return null;

                var results = query.Select(q => new AIModelProviderForDisplay()
                {
                    Provider = q.Key,
                })?.ToList();

                return results;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

    }
}
