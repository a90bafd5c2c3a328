using PacketParser.BusinessLayer;

namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Merges the messages a web service returned in a WebResponseModel into a result.
    /// </summary>
    public static class WebResponseModelExtensions
    {
        public static ReturnedSaveFuncInfoWithValue<T> AddReturnedValue<T, TResponse>(this ReturnedSaveFuncInfoWithValue<T> ret, WebResponseModel<TResponse> response)
        {
            if (response?.Result == null) return ret;
            foreach (var detail in response.Result)
                ret.AddReturnedValue(detail.State, detail.Message, detail.Key);
            return ret;
        }
    }
}
