/*
 * Untyped reply envelope: a message plus an object payload that both JSON libraries map to the key
 * "Result".
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using System.Text.Json.Serialization;

namespace PacketParser.DepartmentApiModel
{
    public class JsonResponseModel
    {
        public string Message { get; set; }

        [JsonProperty("Result")]
        [JsonPropertyName("Result")]
        public object Data { get; set; }
    }
}
