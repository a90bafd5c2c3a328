/*
 * JSON envelope that pairs a typed message payload with a status string, empty by default.
 */
using System.Text.Json.Serialization;


namespace PacketParser.Attendance.Entities
{
	public class ApiWrapperResponseEntity<T>
	{
		[JsonPropertyName("message")]
		public T Message { get; set; }
		[JsonPropertyName("status")]
		public string Status { get; set; } = "";
	}
}
