/*
 * JSON body carrying a username and password under lower-case property names.
 */
using System.Text.Json.Serialization;


namespace PacketParser.Attendance.Entities
{
	public class LoginRequestEntity
	{
		[JsonPropertyName("username")]
		public string Username { get; set; }
		[JsonPropertyName("password")]
		public string Password { get; set; }
	}
}
