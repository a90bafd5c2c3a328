/*
 * Plain settable login payload carrying user name, password, extension number and login type, with
 * no validation.
 */
using PacketParser.Entities;

namespace PacketParser.Connection.Login
{
	public class LoginCallCenterToAccounting
	{
		public string UserName { get; set; }
		public string Password { get; set; }
		public int ExtentionNumber { get; set; }
		public TypeLogin TypeLogin { get; set; }
	}
}
