/*
 * JSON login result that maps lower-case token, username and expiration fields, with the
 * expiration read into a DateTime.
 */
using System;
using System.Text.Json.Serialization;


namespace PacketParser.Attendance.Entities
{
	public class LoginResponseEntity
	{
		[JsonPropertyName("token")]
		public string Token { get; set; }
		[JsonPropertyName("username")]
		public string Username { get; set; }
		[JsonPropertyName("expiration")]
		public DateTime Expiration { get; set; }
	}
}
