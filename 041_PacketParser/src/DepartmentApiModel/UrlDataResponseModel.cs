namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Address that was called and the text it answered with.
    /// </summary>
    public class UrlDataResponseModel
    {
        public string Url { get; set; } = "";
        public string Data { get; set; } = "";
    }
}
