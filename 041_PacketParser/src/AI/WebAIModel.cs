using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.AI
{
    /// <summary>
    /// One AI model the service offers, with its provider, as it travels between client and server.
    /// </summary>
    public class WebAIModel
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Provider { get; set; }
        public AIModelCategory Category { get; set; }

        /// <summary>
        /// Every model the service offers; an error result when it cannot be reached.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<List<WebAIModel>>> GetAllFromServerAsync(CancellationToken token = default)
            => GetAllAsync<WebAIModel>("AIModel/GetAll", token);

        internal static async Task<ReturnedSaveFuncInfoWithValue<List<T>>> GetAllAsync<T>(string action, CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<T>>();
            try
            {
                var res = await HttpHelpers.GetFromApi<List<T>>(HttpHelpers.ApiUrl + action, token).ConfigureAwait(false);
                result.AddReturnedValue(res, ReturnedState.GeneralError);
                if (result.HasError) return result;
                result.value = res.value?.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                result.AddReturnedValue(ex);
            }
            return result;
        }
    }

    /// <summary>
    /// One provider of AI models, as the model list shows it.
    /// </summary>
    public class AIModelProviderForDisplay
    {
        public string Provider { get; set; }
    }

    /// <summary>
    /// One AI container (a form or an action the AI can be called from) and how it is shown, as it
    /// travels between client and server.
    /// </summary>
    public class WebAIContainers
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public AIContainerType Type { get; set; }
        public AIContainerVisualStyle VisualStyle { get; set; }

        /// <summary>
        /// Every container the service keeps; an error result when it cannot be reached.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<List<WebAIContainers>>> GetAllFromServerAsync(CancellationToken token = default)
            => WebAIModel.GetAllAsync<WebAIContainers>("AIContainers/GetAll", token);
    }
}
