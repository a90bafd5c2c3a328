using System.Net;

namespace PacketParser.Entities
{
    /// <summary>
    /// What a web API call gave back: the HTTP status of the answer, the value read from its body
    /// (Data) and, when it failed, the text that explains why (Description).
    /// </summary>
    public class WebResponse<T>
    {
        public HttpStatusCode HttpClietnStatusCode { get; set; }
        public T Data { get; set; }
        public string Description { get; set; }
        /// <summary>Ok when the service answered with success (HTTP 200).</summary>
        public EnWebResult ResponseStatus => HttpClietnStatusCode == HttpStatusCode.OK ? EnWebResult.OK : EnWebResult.Failed;

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }

    public enum EnWebResult
    {
        Failed,
        OK
    }
}
