/*
 * Starts the modem data layer and turns the text report from its Init into a success flag.
 */
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace Modem.Dal
{
	public class ModemListener
	{
		public async static Task<bool> StartListen(WebContextHolder context)
		{
			try
			{
				M = Dal.Instance;
				var result = await Dal.Instance.Init(context);
				// Reads the text after the last colon, so "Line(18) result:True" gives true.
				return bool.Parse(result.Substring(result.LastIndexOf(':') + 1));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				return false;
			}
		}

		public static Dal M;
	}
}
