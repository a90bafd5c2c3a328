/*
 * Converts a business result that carries a value into the WebResponseModel the hubs send. The
 * value is copied, then errors, warnings and informations are appended in that order, each tagged
 * with its state.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;

namespace PacketParser.Utility.Extensions
{
    /// <summary>
    /// A result as the hubs and controllers send it: its value and each of its messages.
    /// </summary>
    public static class ReturnedSaveFuncInfoExtensions
    {
        public static WebResponseModel<T> GetWebResponseModel<T>(this ReturnedSaveFuncInfoWithValue<T> ret)
        {
            var response = new WebResponseModel<T> { Value = ret.value };
            Add(response, ret.Errors, ReturnedState.Error);
            Add(response, ret.Warnings, ReturnedState.Warning);
            Add(response, ret.Informations, ReturnedState.Information);
            return response;
        }

        private static void Add<T>(WebResponseModel<T> response, List<Tuple<string, string>> messages, ReturnedState state)
        {
            // A null or empty list adds nothing, so a result with no messages leaves Result as it
            // was.
            if (messages == null || messages.Count == 0)
                return;
            // Worked example: the error ("Serial", "Invalid") becomes Key "Serial", Message
            // "Invalid", State Error.
            response.Result ??= new List<WebResponseModelDetail>();
            foreach (var message in messages)
                response.Result.Add(new WebResponseModelDetail { Key = message.Item1, Message = message.Item2, State = state });
        }
    }
}
