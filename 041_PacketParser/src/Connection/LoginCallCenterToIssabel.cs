using System.Collections.Generic;

namespace PacketParser.Connection
{
	/// <summary>
	/// Carries the operator's extension number (the call-centre service's ReportHub keys the
	/// operator's connection by it) and a list of extension numbers; a null list and an empty list
	/// are both possible, since nothing here initialises it.
	/// </summary>
	public class LoginCallCenterToIssabel
	{
		public int ExtentionNumber { get; set; }
		public List<int> ExtentionNumberList { get; set; }
	}
}
