using System.Collections.Generic;

namespace PacketParser.Connection
{
	/// <summary>
	/// Carries only the list of extension numbers; a null list and an empty list are both possible,
	/// since nothing here initialises it.
	/// </summary>
	public class LoginCallCenterToIssabel
	{
		public List<int> ExtentionNumberList { get; set; }
	}
}
