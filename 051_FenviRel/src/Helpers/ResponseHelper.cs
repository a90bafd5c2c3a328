/*
 * Turns a service-layer web response into the API response shape, reducing its list of per-item
 * results to a single message string. A second overload wraps data and a message that the caller
 * has already built.
 */
using PacketParser.DepartmentApiModel;

namespace FenviRel.Helpers
{
    public static class ResponseHelper
    {
        public static ApiResponseModel<T> ToApiResponse<T>(WebResponseModel<T> webResponse)
        {
            var errorMsgs = webResponse.Result?
                .Where(r => r.State == PacketParser.Entities.ReturnedState.Error)
                .Select(r => r.Message);
            var warningMsgs = webResponse.Result?
                .Where(r => r.State == PacketParser.Entities.ReturnedState.Warning)
                .Select(r => r.Message);
            var infoMsgs = webResponse.Result?
                .Where(r => r.State == PacketParser.Entities.ReturnedState.Info)
                .Select(r => r.Message);

            // With no error, warnings take priority over info: one warning "A" plus two info
            // entries gives "A". With neither, the message is null. On error, all error messages
            // are joined with " | ", giving an empty string if Result is null.
            var message = !webResponse.HasError
                ? (warningMsgs != null && warningMsgs.Any() ? string.Join(" | ", warningMsgs) : (infoMsgs != null && infoMsgs.Any() ? string.Join(" | ", infoMsgs) : null))
                : string.Join(" | ", errorMsgs ?? Enumerable.Empty<string>());
            return new ApiResponseModel<T>
            {
                Data = webResponse.Value,
                Message = message
            };
        }

        public static ApiResponseModel<T> ToApiResponse<T>(T data, string message)
        {
            return new ApiResponseModel<T>
            {
                Data = data,
                Message = message
            };
        }
    }
}
