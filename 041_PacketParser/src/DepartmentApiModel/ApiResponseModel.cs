/*
 * Generic reply envelope: a message plus a typed payload that both Newtonsoft and System.Text.Json
 * map to the JSON key "Result".
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using System.Text.Json.Serialization;

namespace PacketParser.DepartmentApiModel
{
    public class ApiResponseModel<T>
    {
        public string Message { get; set; }

        [JsonProperty("Result")]
        [JsonPropertyName("Result")]
        public T Data { get; set; }
    }
}
